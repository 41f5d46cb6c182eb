/*
 * Takes one queued search-result entry from a randomly chosen engine queue (Bing, Yahoo or Google)
 * and downloads its page. It normalises the page text, then checks two captured URLs from the page
 * against allowList and blockList and counts how many times allowList patterns match the text.
 * Depending on those results and on LauncherHost and WordFilter settings, it either passes a
 * composite record to a parser chosen by idl or queues the page's host through EnqueueUrl. Every
 * exit path clears statusFlags[idl], and failures are logged with the entry's URL.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;
using AppResources;
using Configuration;

namespace ContactExtraction
{
    internal partial class AnalysisRequest
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RunSearchScrape()
        {
            // idl is this worker's slot in statusFlags and also selects the parser at the dispatch
            // below; it is fixed at 6 and never reassigned.
            int idl = 6;
            string url_recherche = string.Empty, SEARCH_OPTION = string.Empty, KEYWORDS_EXLUDED = string.Empty, SEARCH_ENGINE = string.Empty;
            MatchCollection matches;

            try
            {
                // Returns at once when all three queues are empty, clearing the slot first so the
                // flag never stays set on an early exit.
                if (GetCount(this.bingUrls) == 0 && GetCount(this.yahooUrls) == 0 && GetCount(this.googleUrls) == 0) { this.statusFlags[idl] = 0; return; }

                #region/*LANGUEURS*/
                // The branches below handle results 0, 1 and 2. If the chosen queue is empty, the
                // call returns without trying another engine.
                int engine = NextRandom(this.engineSelector, 3);
                if (engine == 0)
                {
                    if (GetCount(this.bingUrls) == 0) { this.statusFlags[idl] = 0; return; }
                    SEARCH_ENGINE = (string)LookupString(16104);
                    // Takes the head of the queue and removes it, so each entry is processed by at
                    // most one call.
                    string url = (string)GetStringAt(this.bingUrls, 0);
                    RemoveFromStringCollection(this.bingUrls, url);
                    // Keeps the main form's Bing list box in step with the queue, but only once
                    // configuration is loaded.
                    if (LauncherHost.IsConfigLoaded) { RemoveListBoxItem(GetItems(((ContactExpress.FormMain)LauncherHost.MainForm).listBoxUrlRechercheBing), url); }
                    SEARCH_OPTION = (string)((object[])SplitString(url, new char[] { '|' }))[0];
                    KEYWORDS_EXLUDED = (string)((object[])SplitString(url, new char[] { '|' }))[1];
                    url_recherche = (string)((object[])SplitString(url, new char[] { '|' }))[2];
                }
                if (engine == 1)
                {
                    // Same steps as the Bing branch, applied to the Yahoo queue and list box.
                    if (GetCount(this.yahooUrls) == 0) { this.statusFlags[idl] = 0; return; }
                    SEARCH_ENGINE = (string)LookupString(16116);
                    string url = (string)GetStringAt(this.yahooUrls, 0);
                    RemoveFromStringCollection(this.yahooUrls, url);
                    if (LauncherHost.IsConfigLoaded) { RemoveListBoxItem(GetItems(((ContactExpress.FormMain)LauncherHost.MainForm).listBoxUrlRechercheYahoo), url); }
                    SEARCH_OPTION = (string)((object[])SplitString(url, new char[] { '|' }))[0];
                    KEYWORDS_EXLUDED = (string)((object[])SplitString(url, new char[] { '|' }))[1];
                    url_recherche = (string)((object[])SplitString(url, new char[] { '|' }))[2];
                }
                if (engine == 2)
                {
                    // Same steps as the Bing branch, applied to the Google queue and list box.
                    if (GetCount(this.googleUrls) == 0) { this.statusFlags[idl] = 0; return; }
                    SEARCH_ENGINE = (string)LookupString(16130);
                    string url = (string)GetStringAt(this.googleUrls, 0);
                    RemoveFromStringCollection(this.googleUrls, url);
                    if (LauncherHost.IsConfigLoaded) { RemoveListBoxItem(GetItems(((ContactExpress.FormMain)LauncherHost.MainForm).listBoxUrlRechercheGoogle), url); }
                    SEARCH_OPTION = (string)((object[])SplitString(url, new char[] { '|' }))[0];
                    KEYWORDS_EXLUDED = (string)((object[])SplitString(url, new char[] { '|' }))[1];
                    url_recherche = (string)((object[])SplitString(url, new char[] { '|' }))[2];
                }
                #endregion
                ContactExpress.WebDownload webDownload = new ContactExpress.WebDownload();
                string code = string.Empty;

                // Adds one name/value header pair to the request before the download starts.
                AddNameValue(GetWebHeaders(webDownload), LookupString(21488), LookupString(21512));
                SetDownloadTimeout(webDownload, webDownload.DOWNLOAD_TIMER_CONTROLE);

                // Reads the whole response as UTF-8. Any download or read failure clears the slot
                // and returns without logging.
                try
                {
                    using (StreamReader reader = new StreamReader((Stream)OpenReadUrl(webDownload, url_recherche), (Encoding)GetUtf8Encoding()))
                    {
                        code = (string)ReadAllText(reader);
                    }
                }

                catch { this.statusFlags[idl] = 0; return; }

                // The fold below lists only lowercase accented letters, so capitals depend on this
                // step to be folded.
                code = (string)ToLowerText(code);

                #region /*Encoder*/
                StringBuilder t = new StringBuilder();
                // Folds accented letters to their plain ASCII base and turns '\n' into a space, so
                // "café\n" becomes "cafe ". Carriage returns and every other character pass
                // through unchanged.
                foreach (char v in ToCharArray(code))
                {
                    if (v == 'ä' || v == 'á' || v == 'à' || v == 'â' || v == 'ã' || v == 'å') { AppendChar(t, 'a'); continue; }
                    else if (v == 'é' || v == 'è' || v == 'ê' || v == 'ë') { AppendChar(t, 'e'); continue; }
                    else if (v == 'ì' || v == 'í' || v == 'ï' || v == 'î') { AppendChar(t, 'i'); continue; }
                    else if (v == 'ò' || v == 'ó' || v == 'ô' || v == 'ö' || v == 'õ') { AppendChar(t, 'o'); continue; }
                    else if (v == 'ù' || v == 'ú' || v == 'ü' || v == 'û') { AppendChar(t, 'u'); continue; }
                    else if (v == 'ÿ' || v == 'ý') { AppendChar(t, 'y'); continue; }
                    else if (v == 'ç') { AppendChar(t, 'c');  continue; }
                    else if (v == 'ñ') { AppendChar(t, 'n'); continue; }
                    else if (v == '\n') { AppendChar(t, ' '); continue; }
                    else { AppendChar(t, v); continue; }
                }

                code = Convert.ToString(t);
                #endregion
                #region /*Nettoyage*/
                // These replacements run in sequence on the folded text, and each one sees the
                // output of the previous one, so reordering them can change the result. Many of
                // them share the same replacement string.
                code = (string)ReplaceText(code, LookupString(17744), LookupString(17760));
                code = (string)ReplaceText(code, LookupString(17766), LookupString(17760));
                code = (string)ReplaceText(code, LookupString(17782), LookupString(17760));
                code = (string)ReplaceText(code, LookupString(17798), LookupString(17760));
                code = (string)ReplaceText(code, LookupString(17814), LookupString(17830));
                code = (string)ReplaceText(code, LookupString(17836), LookupString(17852));
                code = (string)ReplaceText(code, LookupString(17858), LookupString(17852));
                code = (string)ReplaceText(code, LookupString(17874), LookupString(17852));
                code = (string)ReplaceText(code, LookupString(17890), LookupString(17852));
                code = (string)ReplaceText(code, LookupString(17906), LookupString(17922));
                code = (string)ReplaceText(code, LookupString(17928), LookupString(17922));
                code = (string)ReplaceText(code, LookupString(17944), LookupString(17922));
                code = (string)ReplaceText(code, LookupString(17960), LookupString(17922));
                code = (string)ReplaceText(code, LookupString(17976), LookupString(17992));
                code = (string)ReplaceText(code, LookupString(17998), LookupString(18014));
                code = (string)ReplaceText(code, LookupString(18020), LookupString(18014));
                code = (string)ReplaceText(code, LookupString(18036), LookupString(18014));
                code = (string)ReplaceText(code, LookupString(18052), LookupString(18014));
                code = (string)ReplaceText(code, LookupString(18068), LookupString(18084));
                code = (string)ReplaceText(code, LookupString(18090), LookupString(18106));
                code = (string)ReplaceText(code, LookupString(18112), LookupString(18130));
                code = (string)ReplaceText(code, LookupString(18136), LookupString(436));
                code = (string)ReplaceText(code, LookupString(18160), LookupString(15070));
                code = (string)ReplaceText(code, LookupString(18184), LookupString(18014));
                code = (string)ReplaceText(code, LookupString(18200), LookupString(18106));
                code = (string)ReplaceText(code, LookupString(21656), LookupString(17852));
                code = (string)ReplaceText(code, LookupString(21676), LookupString(17760));
                code = (string)ReplaceText(code, LookupString(21694), LookupString(17852));
                code = (string)ReplaceText(code, LookupString(21712), LookupString(17852));
                code = (string)ReplaceText(code, LookupString(21732), LookupString(17852));
                code = (string)ReplaceText(code, LookupString(21748), LookupString(17922));
                code = (string)ReplaceText(code, LookupString(21764), LookupString(18014));
                code = (string)ReplaceText(code, LookupString(21782), LookupString(18106));
                code = (string)ReplaceText(code, LookupString(21800), LookupString(18106));
                code = (string)ReplaceText(code, LookupString(21820), LookupString(21840));
                #endregion

                #region/*Finaliser l'analyse: RÉCUPÉRATION + PARSE*/
                string baseTags = string.Empty;
                bool bypassed = false, ignored = false;
                // Takes group 1 of the first match of a looked-up pattern. Without a match the
                // capture is empty and fails the length test below.
                string url_base = (string)GetCaptureValue(GetGroupAt(GetGroups(MatchText(code, LookupString(21846))), 1));
                // Captures of 10 characters or fewer skip both list checks, leaving both flags
                // false.
                if (GetLength(url_base) > 10)
                {
                    // Any allowList entry found inside the capture sets bypassed. The loop stops
                    // at the first hit, so one match is enough.
                    foreach (string allowed in this.allowList)
                    {
                        if (ContainsText(url_base, allowed)) { bypassed = true; break; }
                    }

                    // Any blockList entry found inside the capture sets ignored. Both flags can be
                    // true at the same time.
                    foreach (string blocked in this.blockList)
                    {
                        if (ContainsText(url_base, blocked)) { ignored = true; break; }
                    }
                }

                // baseTags starts as a fixed tag, and each flag appends its own suffix. With both
                // flags true it carries both suffixes, in this order.
                baseTags = (string)LookupString(21892);
                if (bypassed)
                {
                    baseTags += (string)LookupString(18234);
                }

                if (ignored)
                {
                    baseTags += (string)LookupString(18240);
                }

                #region RECONSTRUCTION de la privée

                string url_basePrivate = String.Empty, privateTags = String.Empty;
                bool bypassedPrivate = false, ignoredPrivate = false;

                // Repeats the same capture and list checks with a second pattern. The results feed
                // privateTags and the strict-mode test further down.
                url_basePrivate = (string)GetCaptureValue(GetGroupAt(GetGroups(MatchText(code, LookupString(21910))), 1));
                if (GetLength(url_basePrivate) > 10)
                {
                    foreach (string allowed in this.allowList)
                    {
                        if (ContainsText(url_basePrivate, allowed)) { bypassedPrivate = true; break; }
                    }

                    foreach (string blocked in this.blockList)
                    {
                        if (ContainsText(url_basePrivate, blocked)) { ignoredPrivate = true; break; }
                    }
                }

                // privateTags is built only from looked-up strings and the two flags, not from
                // the captured text.
                privateTags = (string)LookupString(21960);
                if (bypassedPrivate) { privateTags += (string)LookupString(18234); }
                if (ignoredPrivate) { privateTags += (string)LookupString(18240); }
                #endregion

                // Each allowList entry is also used as a regular expression over the whole page.
                // ContactsCount is the total of all matches, so two patterns matching 3 and 1
                // times give 4.
                int ContactsCount = 0;
                foreach (string contact in this.allowList)
                {
                    matches = (MatchCollection)MatchesRegex(code, contact);
                    ContactsCount += GetMatchCount(matches);
                }


                // Continues if any contact matched, or if a selected item exists, it is the first
                // run, or the filter mode is 0. Otherwise only the slot is cleared.
                if (ContactsCount > 0 || LauncherHost.SelectedItem != null || LauncherHost.IsFirstRun || ((WordFilter)LauncherHost.PrimaryForm).Mode == 0)
                {
                    // When the page contains this marker, url_recherche is overwritten with a
                    // six-field record joined by one separator: privateTags, option, excluded
                    // keywords, baseTags, count and the original URL. From here on, the catch
                    // block logs this record rather than the bare URL.
                    if (ContainsText(code, LookupString(14566)))
                    {
                        url_recherche = (string)ConcatStrings(new string[] { privateTags, (string)LookupString(15704), SEARCH_OPTION, (string)LookupString(15704), KEYWORDS_EXLUDED, (string)LookupString(15704), baseTags, (string)LookupString(15704), ContactsCount.ToString(), (string)LookupString(15704), url_recherche });
                        // idl picks which parser receives the page and record. With idl at 6,
                        // ScanDomains is called, and the return skips the host queueing
                        // below.
                        if (idl == 1) { ScanDomains(code, url_recherche, SEARCH_ENGINE, idl); return; }
                        else if (idl == 2) { ScanDomainsAlternate(code, url_recherche, SEARCH_ENGINE, idl); return; }
                        else if (idl == 3) { ScanDomains(code, url_recherche, SEARCH_ENGINE, idl); return; }
                        else if (idl == 4) { ScanDomains(code, url_recherche, SEARCH_ENGINE, idl); return; }
                        else if (idl == 5) { ScanDomains(code, url_recherche, SEARCH_ENGINE, idl); return; }
                        else if (idl == 6) { ScanDomains(code, url_recherche, SEARCH_ENGINE, idl); return; }
                        else if (idl == 7) { ScanDomainsInline(code, url_recherche, SEARCH_ENGINE, idl); return; }
                        else if (idl == 8) { ScanDomainsDeferred(code, url_recherche, SEARCH_ENGINE, idl); return; }
                        else if (idl == 9) { ScanDomains(code, url_recherche, SEARCH_ENGINE, idl); return; }
                        else if (idl == 10) { ScanDomains(code, url_recherche, SEARCH_ENGINE, idl); return; }
                        else { this.statusFlags[idl] = 0; return; }
                    }

                    string BaseUrl = String.Empty;

                    // Takes the DNS-safe host of the URL and removes a looked-up substring from
                    // it. A URL that Uri rejects leaves BaseUrl empty.
                    try { BaseUrl = (string)GetDnsSafeHost(new Uri(url_recherche)); BaseUrl = (string)ReplaceText(BaseUrl, LookupString(18968), string.Empty); }
                    catch { BaseUrl = string.Empty; }

                    // && binds tighter than ||. The test passes on a non-empty host with more than
                    // 3 contacts, or a non-empty host on first run, or mode 0 alone, and mode 0
                    // passes even with an empty host.
                    if (StringNotEquals(BaseUrl, string.Empty) && ContactsCount > 3 || (StringNotEquals(BaseUrl, string.Empty) && LauncherHost.IsFirstRun || ((WordFilter)LauncherHost.PrimaryForm).Mode == 0))
                    {
                        if (((WordFilter)LauncherHost.PrimaryForm).IsStrict)
                        {
                            // & is evaluated before &&, so this needs both private flags true and
                            // the excluded keywords to contain the marker. The first run bypasses
                            // all three conditions.
                            if (LauncherHost.IsFirstRun || bypassedPrivate & ignoredPrivate && ContainsText(KEYWORDS_EXLUDED, LookupString(18996)))
                            {
                                // Counts blockList regex matches over the page and stops as soon
                                // as the total reaches 2. For example, matches of 1 and then 1
                                // stop after the second pattern.
                                int blockMatches = 0;
                                foreach (string blocked in this.blockList)
                                {
                                    blockMatches += GetMatchCount(MatchesRegex(code, blocked));
                                    if (blockMatches >= 2) { break; }
                                }
                                if (blockMatches >= 2 || LauncherHost.IsFirstRun) { EnqueueUrl(BaseUrl); }
                            }
                        }
                        else
                        {
                            // Outside strict mode, the host is queued when the excluded-keywords
                            // field contains this marker, or on the first run.
                            if (ContainsText(KEYWORDS_EXLUDED, LookupString(21976)) || LauncherHost.IsFirstRun) { EnqueueUrl(BaseUrl); }
                        }
                    }
                }

                this.statusFlags[idl] = 0;
                #endregion /*Fin Finaliser*/

            }//Fin try
            catch (Exception ex)
            {
                // Logs the slot number, the current url_recherche and the exception message
                // between looked-up labels.
                WriteLine(ConcatStrings(new string[] { (string)LookupString(21992), idl.ToString(), (string)LookupString(22040), url_recherche, (string)LookupString(8474), (string)GetExceptionMessage(ex), (string)LookupString(14796) }));

                this.statusFlags[idl] = 0;

                // Reads as (not strict and marker A present) or (strict and marker B present and
                // marker A present). When true, the host is still queued despite the failure.
                if (!((WordFilter)LauncherHost.PrimaryForm).IsStrict && ContainsText(KEYWORDS_EXLUDED, LookupString(18980)) ||
                        ((WordFilter)LauncherHost.PrimaryForm).IsStrict && ContainsText(KEYWORDS_EXLUDED, LookupString(18996)) &&
                        ContainsText(KEYWORDS_EXLUDED, LookupString(18980)))
                {
                    try
                    {
                        // Rebuilds the host the same way as the main path. If url_recherche is
                        // empty or malformed, the Uri constructor throws into the catch below.
                        string BaseUrl = (string)GetDnsSafeHost(new Uri(url_recherche));
                        BaseUrl = (string)ReplaceText(BaseUrl, LookupString(18968), string.Empty);

                        // The catch below takes no variable, so its log repeats the message of ex,
                        // the first exception, alongside the URL.
                        EnqueueUrl(BaseUrl);
                    }
                    catch { WriteLine(ConcatStrings(new string[] { (string)LookupString(22048), url_recherche, (string)LookupString(8474), (string)GetExceptionMessage(ex), (string)LookupString(14796) })); }
                }
            }
        }
    }
}
