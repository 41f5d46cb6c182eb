/*
 * Takes one queued search-result entry, downloads the page it names, folds the text to lowercase
 * unaccented form, scores its title, description and body against allow and block word lists, and
 * then either passes the page to a slot-specific handler or queues its host for crawling. Entries
 * come from three string collections, and when configuration is loaded the same entry is also
 * removed from a matching list box on the main form. The state it shares is the statusFlags byte
 * array indexed by slot, the allow and block lists, and the launcher host's first-run, selection
 * and filter settings. Every exit that does not hand the page to a handler writes 0 to
 * statusFlags[slot].
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Net.Security;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;
using System.Collections.Specialized;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.IO;
using System.Timers;

namespace ContactExtraction
{
    internal partial class AnalysisRequest
    {
        /// <summary>
        /// Handles one entry per call and never loops: it picks a queue, consumes its first entry,
        /// and either finishes with statusFlags[slot] set to 0 or passes the page, the composed
        /// record and slot to one handler and returns at once.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ScanSearchEngines()
        {
            // Slot is this worker's index into statusFlags and also selects the handler in the
            // dispatch below.
            int slot = 10;
            string url = string.Empty;
            string searchTerm = string.Empty;
            string criteria = string.Empty;
            string engineName = string.Empty;
            // Declared here because the allow-word count below reuses it.
            MatchCollection matches;
            try
            {
                // With all three queues empty there is nothing to consume, so the flag is cleared
                // and the method ends.
                if (GetCount(bingUrls) == 0 && GetCount(yahooUrls) == 0 && GetCount(googleUrls) == 0)
                {
                    statusFlags[slot] = 0;
                    return;
                }
                // The switch handles results 0, 1 and 2. If the chosen queue is empty the call
                // ends even when another queue still holds entries, so a later call may pick
                // again.
                switch (NextRandom(engineSelector, 3))
                {
                    case 0:
                        if (GetCount(bingUrls) == 0)
                        {
                            statusFlags[slot] = 0;
                            return;
                        }
                        engineName = (string)LookupString(16104);
                        // The entry is taken from index 0 and removed from the collection before
                        // the download, so a failed download still consumes it.
                        string bingEntry = (string)GetStringAt(bingUrls, 0);
                        RemoveFromStringCollection(bingUrls, bingEntry);
                        if (AppResources.LauncherHost.IsConfigLoaded)
                            RemoveListBoxItem(GetItems(((ContactExpress.FormMain)AppResources.LauncherHost.MainForm).listBoxUrlRechercheBing), bingEntry);
                        // Each entry has the form "term|criteria|url" and is split once per field.
                        // An entry with fewer than three fields throws IndexOutOfRangeException,
                        // which the outer catch logs.
                        searchTerm = ((string[])SplitString(bingEntry, new char[] { '|' }))[0];
                        criteria = ((string[])SplitString(bingEntry, new char[] { '|' }))[1];
                        url = ((string[])SplitString(bingEntry, new char[] { '|' }))[2];
                        break;
                    case 1:
                        if (GetCount(yahooUrls) == 0)
                        {
                            statusFlags[slot] = 0;
                            return;
                        }
                        engineName = (string)LookupString(16116);
                        string yahooEntry = (string)GetStringAt(yahooUrls, 0);
                        RemoveFromStringCollection(yahooUrls, yahooEntry);
                        if (AppResources.LauncherHost.IsConfigLoaded)
                            RemoveListBoxItem(GetItems(((ContactExpress.FormMain)AppResources.LauncherHost.MainForm).listBoxUrlRechercheYahoo), yahooEntry);
                        searchTerm = ((string[])SplitString(yahooEntry, new char[] { '|' }))[0];
                        criteria = ((string[])SplitString(yahooEntry, new char[] { '|' }))[1];
                        url = ((string[])SplitString(yahooEntry, new char[] { '|' }))[2];
                        break;
                    case 2:
                        if (GetCount(googleUrls) == 0)
                        {
                            statusFlags[slot] = 0;
                            return;
                        }
                        engineName = (string)LookupString(16130);
                        string googleEntry = (string)GetStringAt(googleUrls, 0);
                        RemoveFromStringCollection(googleUrls, googleEntry);
                        if (AppResources.LauncherHost.IsConfigLoaded)
                            RemoveListBoxItem(GetItems(((ContactExpress.FormMain)AppResources.LauncherHost.MainForm).listBoxUrlRechercheGoogle), googleEntry);
                        searchTerm = ((string[])SplitString(googleEntry, new char[] { '|' }))[0];
                        criteria = ((string[])SplitString(googleEntry, new char[] { '|' }))[1];
                        url = ((string[])SplitString(googleEntry, new char[] { '|' }))[2];
                        break;
                }
                ContactExpress.WebDownload download = new ContactExpress.WebDownload();
                string page = string.Empty;
                // The download gets one extra header, whose name and value both come from
                // LookupString, plus the class's control timeout.
                AddNameValue(GetWebHeaders(download), LookupString(21488), LookupString(21512));
                SetDownloadTimeout(download, download.DOWNLOAD_TIMER_CONTROLE);
                try {
                    // The whole response is decoded as UTF-8. Any failure, such as a timeout or a
                    // bad URL, clears the flag and returns without logging.
                    using (StreamReader reader = new StreamReader((Stream)OpenReadUrl(download, url), (Encoding)GetUtf8Encoding()))
                    {
                        page = (string)ReadAllText(reader);
                    }
                }
                catch
                {
                    statusFlags[slot] = 0;
                    return;
                }
                // Lowercasing comes first, so the character table below only needs the lowercase
                // accented codes.
                page = (string)ToLowerText(page);
                StringBuilder builder = new StringBuilder();
                // Codes 224 to 255 fold to their base letter, for example 233 to 'e' and 231 to
                // 'c'. A '\n' becomes a space, while '\r' passes through unchanged.
                foreach (char ch in ToCharArray(page))
                {
                    if (ch == 228 || ch == 225 || ch == 224 || ch == 226 || ch == 227 || ch == 229)
                        AppendChar(builder, 'a');
                    else if (ch == 233 || ch == 232 || ch == 234 || ch == 235)
                        AppendChar(builder, 'e');
                    else if (ch == 236 || ch == 237 || ch == 239 || ch == 238)
                        AppendChar(builder, 'i');
                    else if (ch == 242 || ch == 243 || ch == 244 || ch == 246 || ch == 245)
                        AppendChar(builder, 'o');
                    else if (ch == 249 || ch == 250 || ch == 252 || ch == 251)
                        AppendChar(builder, 'u');
                    else if (ch == 255 || ch == 253)
                        AppendChar(builder, 'y');
                    else if (ch == 231)
                        AppendChar(builder, 'c');
                    else if (ch == 241)
                        AppendChar(builder, 'n');
                    else if (ch == '\n')
                        AppendChar(builder, ' ');
                    else
                        AppendChar(builder, ch);
                }
                page = builder.ToString();
                // These replacements run in order, each on the output of the one before. A later
                // pair therefore sees text that earlier pairs have already rewritten, and several
                // sources share one replacement, so reordering them can change the result.
                page = (string)ReplaceText(page, LookupString(17744), LookupString(17760));
                page = (string)ReplaceText(page, LookupString(17766), LookupString(17760));
                page = (string)ReplaceText(page, LookupString(17782), LookupString(17760));
                page = (string)ReplaceText(page, LookupString(17798), LookupString(17760));
                page = (string)ReplaceText(page, LookupString(17814), LookupString(17830));
                page = (string)ReplaceText(page, LookupString(17836), LookupString(17852));
                page = (string)ReplaceText(page, LookupString(17858), LookupString(17852));
                page = (string)ReplaceText(page, LookupString(17874), LookupString(17852));
                page = (string)ReplaceText(page, LookupString(17890), LookupString(17852));
                page = (string)ReplaceText(page, LookupString(17906), LookupString(17922));
                page = (string)ReplaceText(page, LookupString(17928), LookupString(17922));
                page = (string)ReplaceText(page, LookupString(17944), LookupString(17922));
                page = (string)ReplaceText(page, LookupString(17960), LookupString(17922));
                page = (string)ReplaceText(page, LookupString(17976), LookupString(17992));
                page = (string)ReplaceText(page, LookupString(17998), LookupString(18014));
                page = (string)ReplaceText(page, LookupString(18020), LookupString(18014));
                page = (string)ReplaceText(page, LookupString(18036), LookupString(18014));
                page = (string)ReplaceText(page, LookupString(18052), LookupString(18014));
                page = (string)ReplaceText(page, LookupString(18068), LookupString(18084));
                page = (string)ReplaceText(page, LookupString(18090), LookupString(18106));
                page = (string)ReplaceText(page, LookupString(18112), LookupString(18130));
                page = (string)ReplaceText(page, LookupString(18136), LookupString(436));
                page = (string)ReplaceText(page, LookupString(18160), LookupString(15070));
                page = (string)ReplaceText(page, LookupString(18184), LookupString(18014));
                page = (string)ReplaceText(page, LookupString(18200), LookupString(18106));
                page = (string)ReplaceText(page, LookupString(21656), LookupString(17852));
                page = (string)ReplaceText(page, LookupString(21676), LookupString(17760));
                page = (string)ReplaceText(page, LookupString(21694), LookupString(17852));
                page = (string)ReplaceText(page, LookupString(21712), LookupString(17852));
                page = (string)ReplaceText(page, LookupString(21732), LookupString(17852));
                page = (string)ReplaceText(page, LookupString(21748), LookupString(17922));
                page = (string)ReplaceText(page, LookupString(21764), LookupString(18014));
                page = (string)ReplaceText(page, LookupString(21782), LookupString(18106));
                page = (string)ReplaceText(page, LookupString(21800), LookupString(18106));
                page = (string)ReplaceText(page, LookupString(21820), LookupString(21840));
                // The flag strings start from a fixed base string and add one marker for each list
                // that matched, so a downstream reader can tell allowed, blocked, both or neither.
                string titleFlags = string.Empty;
                bool titleHasAllowed = false;
                bool titleHasBlocked = false;
                StringEnumerator words;
                // The title is capture group 1 of the LookupString pattern. Text of 10 characters
                // or fewer is not checked, which leaves both title flags false.
                string titleText = (string)GetCaptureValue(GetGroupAt(GetGroups(MatchText(page, LookupString(21846))), 1));
                if (GetLength(titleText) > 10)
                {
                    // Each list scan stops at the first word found as a substring. Only whether
                    // any word matched is recorded, not how many.
                    words = (StringEnumerator)GetStringEnumerator(allowList);
                    while (MoveNextString(words))
                    {
                        string word = (string)GetStringCurrent(words);
                        if (!ContainsText(titleText, word))
                            continue;
                        titleHasAllowed = true;
                        break;
                    }
                    words = (StringEnumerator)GetStringEnumerator(blockList);
                    while (MoveNextString(words))
                    {
                        string word = (string)GetStringCurrent(words);
                        if (!ContainsText(titleText, word))
                            continue;
                        titleHasBlocked = true;
                        break;
                    }
                }
                titleFlags = (string)LookupString(21892);
                if (titleHasAllowed)
                    titleFlags = (string)ConcatObjects(titleFlags, LookupString(18234));
                if (titleHasBlocked)
                    titleFlags = (string)ConcatObjects(titleFlags, LookupString(18240));
                string descriptionFlags = string.Empty;
                bool descriptionHasAllowed = false;
                bool descriptionHasBlocked = false;
                // Same test as for the title, run on group 1 of a second pattern. The description
                // flags later feed the strict-mode decision.
                string descriptionText = (string)GetCaptureValue(GetGroupAt(GetGroups(MatchText(page, LookupString(21910))), 1));
                if (GetLength(descriptionText) > 10)
                {
                    words = (StringEnumerator)GetStringEnumerator(allowList);
                    while (MoveNextString(words))
                    {
                        string word = (string)GetStringCurrent(words);
                        if (!ContainsText(descriptionText, word))
                            continue;
                        descriptionHasAllowed = true;
                        break;
                    }
                    words = (StringEnumerator)GetStringEnumerator(blockList);
                    while (MoveNextString(words))
                    {
                        string word = (string)GetStringCurrent(words);
                        if (!ContainsText(descriptionText, word))
                            continue;
                        descriptionHasBlocked = true;
                        break;
                    }
                }
                descriptionFlags = (string)LookupString(21960);
                if (descriptionHasAllowed)
                    descriptionFlags = (string)ConcatObjects(descriptionFlags, LookupString(18234));
                if (descriptionHasBlocked)
                    descriptionFlags = (string)ConcatObjects(descriptionFlags, LookupString(18240));
                // Each allow word is used as a regular expression over the whole normalised page,
                // and the counts are added. For example, words matching 3 times and once give 4,
                // which also clears the matchCount > 3 test further down.
                int matchCount = 0;
                words = (StringEnumerator)GetStringEnumerator(allowList);
                while (MoveNextString(words))
                {
                    string word = (string)GetStringCurrent(words);
                    matches = (MatchCollection)MatchesRegex(page, word);
                    matchCount += GetMatchCount(matches);
                }
                // The page goes on to handling when it has any allow-word hit, when the launcher
                // has a selected item, on first run, or when the word filter's Mode is 0.
                if (matchCount > 0 || AppResources.LauncherHost.SelectedItem != null || AppResources.LauncherHost.IsFirstRun || ((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).Mode == 0)
                {
                    // Pages containing this marker string go to a handler. The others fall through
                    // to host queueing.
                    if (ContainsText(page, LookupString(14566)))
                    {
                        // Url is overwritten with a record joined by the LookupString separator in
                        // this order: description flags, term, criteria, title flags, match count,
                        // original url. After this point the catch block logs the record, not the
                        // bare address.
                        url = (string)ConcatStrings(new string[] { descriptionFlags, (string)LookupString(15704), searchTerm, (string)LookupString(15704), criteria, (string)LookupString(15704), titleFlags, (string)LookupString(15704), matchCount.ToString(), (string)LookupString(15704), url });
                        // Each handler receives slot and returns straight away, leaving
                        // statusFlags[slot] to the handler.
                        if (slot == 1)
                        {
                            ScanDomains(page, url, engineName, slot);
                            return;
                        }
                        else if (slot == 2)
                        {
                            ScanDomainsAlternate(page, url, engineName, slot);
                            return;
                        }
                        else if (slot == 3)
                        {
                            ScanDomains(page, url, engineName, slot);
                            return;
                        }
                        else if (slot == 4)
                        {
                            ScanDomains(page, url, engineName, slot);
                            return;
                        }
                        else if (slot == 5)
                        {
                            ScanDomains(page, url, engineName, slot);
                            return;
                        }
                        else if (slot == 6)
                        {
                            ScanDomains(page, url, engineName, slot);
                            return;
                        }
                        else if (slot == 7)
                        {
                            ScanDomainsInline(page, url, engineName, slot);
                            return;
                        }
                        else if (slot == 8)
                        {
                            ScanDomainsDeferred(page, url, engineName, slot);
                            return;
                        }
                        else if (slot == 9)
                        {
                            ScanDomains(page, url, engineName, slot);
                            return;
                        }
                        else if (slot == 10)
                        {
                            ScanDomains(page, url, engineName, slot);
                            return;
                        }
                        statusFlags[slot] = 0;
                        return;
                    }
                    string host = string.Empty;
                    try
                    {
                        // Host is taken from the entry's url, and a LookupString substring is
                        // stripped from it. Any parse failure leaves host empty.
                        host = (string)GetDnsSafeHost(new Uri(url));
                        host = (string)ReplaceText(host, LookupString(18968), string.Empty);
                    }
                    catch
                    {
                        host = string.Empty;
                    }
                    // Because && binds tighter than ||, this passes when host is non-empty and
                    // matchCount > 3, or host is non-empty on first run, or Mode is 0 whatever the
                    // host holds.
                    if (StringNotEquals(host, string.Empty) && matchCount > 3 || (StringNotEquals(host, string.Empty) && AppResources.LauncherHost.IsFirstRun || ((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).Mode == 0))
                    {
                        // In strict mode, outside first run, the description must contain both an
                        // allowed and a blocked word and the criteria must contain a marker
                        // string. After that, at least two block-list matches in the page are
                        // required before the host is queued.
                        if (((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).IsStrict)
                        {
                            if (AppResources.LauncherHost.IsFirstRun || descriptionHasAllowed && descriptionHasBlocked && ContainsText(criteria, LookupString(18996)))
                            {
                                int blockCount = 0;
                                words = (StringEnumerator)GetStringEnumerator(blockList);
                                // Counting stops at 2, the only threshold tested. For example, one
                                // word matching twice ends the loop after that word.
                                while (MoveNextString(words))
                                {
                                    string word = (string)GetStringCurrent(words);
                                    blockCount += GetMatchCount(MatchesRegex(page, word));
                                    if (blockCount >= 2)
                                        break;
                                }
                                if (blockCount >= 2 || AppResources.LauncherHost.IsFirstRun)
                                    EnqueueUrl(host);
                            }
                        }
                        else if (ContainsText(criteria, LookupString(21976)) || AppResources.LauncherHost.IsFirstRun)
                            EnqueueUrl(host);
                    }
                }
                statusFlags[slot] = 0;
            }
            catch (Exception ex)
            {
                // The log line records slot, url and the exception message between fixed
                // LookupString fragments.
                WriteLine(ConcatStrings(new string[] { (string)LookupString(21992), slot.ToString(), (string)LookupString(22040), url, (string)LookupString(8474), (string)GetExceptionMessage(ex), (string)LookupString(14796) }));
                statusFlags[slot] = 0;
                // Even after an error the host may be queued: in non-strict mode when the criteria
                // contain the first marker, and in strict mode only when they contain both
                // markers.
                if (!((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).IsStrict && ContainsText(criteria, LookupString(18980)) || ((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).IsStrict && ContainsText(criteria, LookupString(18996)) && ContainsText(criteria, LookupString(18980)))
                {
                    try
                    {
                        // Url may be empty, a bare address or the composed record, depending on
                        // where the exception was raised. If it does not parse as a Uri, the inner
                        // catch logs it instead.
                        string failedHost = (string)GetDnsSafeHost(new Uri(url));
                        failedHost = (string)ReplaceText(failedHost, LookupString(18968), string.Empty);
                        EnqueueUrl(failedHost);
                    }
                    catch
                    {
                        WriteLine(ConcatStrings(new string[] { (string)LookupString(22048), url, (string)LookupString(8474), (string)GetExceptionMessage(ex), (string)LookupString(14796) }));
                    }
                }
            }
        }
    }
}
