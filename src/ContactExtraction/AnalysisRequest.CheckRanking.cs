/*
 * Takes one queued search-result entry from a randomly chosen engine queue, downloads the page,
 * and folds it to lowercase text without accents. It then rates the e-mails and phone numbers it
 * finds against the shared allow and block lists. The allow list also serves as a set of regex
 * patterns, and their match total becomes the contact count. Pages that pass the gate are either
 * packed into a separator-joined record and handed to a scan or extraction handler, or reduced to
 * their host, which may be queued through EnqueueUrl. Failures and the non-handler exits set this
 * worker's byte in statusFlags to 0.
 */
using System;
using System.Collections.Specialized;
using System.Text;
using System.Text.RegularExpressions;

namespace ContactExtraction
{
    internal partial class AnalysisRequest
    {
        /// <summary>
        /// Handles at most one queue entry per call and returns nothing. Its effects are the shrunk
        /// queue and list box, the handler or EnqueueUrl call, the log lines and the status byte.
        /// </summary>
        private void CheckRanking()
        {
            // Slot in statusFlags that is reset on exit. The handler dispatch below also compares
            // against this value, so the two meanings must stay in step.
            int index = 8;
            string keyword = string.Empty;
            string filter = string.Empty;
            string url = string.Empty;
            string engineLabel = string.Empty;
            try 
			{
				// Returns at once when all three queues are empty, so a call on an idle tool does
				// no network work.
				if (GetCount(bingUrls) == 0 && GetCount(yahooUrls) == 0 && GetCount(googleUrls) == 0)
                {
					statusFlags[index] = 0;
					return;
                }
                // Picks engine 0, 1 or 2 at random. If the chosen queue is empty, the call ends
                // even when the other queues still hold entries, because nothing falls back to
                // another engine.
                int engine = NextRandom(engineSelector, 3);
                if (engine == 0)
                {
					if (GetCount(bingUrls) == 0)
					{
						statusFlags[index] = 0;
						return;
					}
                    engineLabel = (string)LookupString(16104);
                    // Takes the head of the queue and removes it before any parsing or download,
                    // so an entry that later fails is dropped rather than retried.
                    string entry = (string)GetStringAt(bingUrls, 0);
                    RemoveFromStringCollection(bingUrls, entry);
                    // The list box mirrors the queue for display and is updated only once
                    // configuration is loaded; before that, only the collection shrinks.
                    if (AppResources.LauncherHost.IsConfigLoaded)
                        RemoveListBoxItem(GetItems(((ContactExpress.FormMain)AppResources.LauncherHost.MainForm).listBoxUrlRechercheBing), entry);
                    keyword = (string)((object[])SplitString(entry, new char[] { '|' }))[0];
                    filter = (string)((object[])SplitString(entry, new char[] { '|' }))[1];
                    url = (string)((object[])SplitString(entry, new char[] { '|' }))[2];//URL
                }
                // Same steps as the first engine branch, run against the second queue and its own
                // list box.
                if (engine == 1)
                {
					if (GetCount(yahooUrls) == 0)
					{
						statusFlags[index] = 0;
						return;
					}
                    engineLabel = (string)LookupString(16116);
                    string entry = (string)GetStringAt(yahooUrls, 0);
                    RemoveFromStringCollection(yahooUrls, entry);
                    if (AppResources.LauncherHost.IsConfigLoaded)
                        RemoveListBoxItem(GetItems(((ContactExpress.FormMain)AppResources.LauncherHost.MainForm).listBoxUrlRechercheYahoo), entry);
                    keyword = (string)((object[])SplitString(entry, new char[] { '|' }))[0];
                    filter = (string)((object[])SplitString(entry, new char[] { '|' }))[1];
                    url = (string)((object[])SplitString(entry, new char[] { '|' }))[2];//URL
                }
                if (engine == 2)
                {
					if (GetCount(googleUrls) == 0)
					{
						statusFlags[index] = 0;
						return;
					}
                    engineLabel = (string)LookupString(16130);
                    string entry = (string)GetStringAt(googleUrls, 0);
                    RemoveFromStringCollection(googleUrls, entry);
                    if (AppResources.LauncherHost.IsConfigLoaded)
                        RemoveListBoxItem(GetItems(((ContactExpress.FormMain)AppResources.LauncherHost.MainForm).listBoxUrlRechercheGoogle), entry);
                    keyword = (string)((object[])SplitString(entry, new char[] { '|' }))[0];
                    filter = (string)((object[])SplitString(entry, new char[] { '|' }))[1];
                    url = (string)((object[])SplitString(entry, new char[] { '|' }))[2];//URL
                }
                // Uses a fresh downloader per call. It gets one extra request header and the
                // control timeout defined on the downloader itself.
                ContactExpress.WebDownload download = new ContactExpress.WebDownload();
                string page = string.Empty;

                AddNameValue(GetWebHeaders(download), LookupString(21488), LookupString(21512));
                SetDownloadTimeout(download, download.DOWNLOAD_TIMER_CONTROLE);

                try
                {
                    // Reads the whole response as UTF-8 text. Any failure here, whether a bad
                    // address, a timeout or a read error, resets the flag and returns without
                    // logging, unlike errors later in the method.
                    using (System.IO.StreamReader reader = new System.IO.StreamReader((System.IO.Stream)OpenReadUrl(download, url), (Encoding)GetUtf8Encoding()))
                    {
                        page = (string)ReadAllText(reader); //On lit le contenu de l'objet réseau avec un "streamReader"  
                    }
                }
                catch
                {
					statusFlags[index] = 0;
					return;
                }
                // Lower-casing comes first so the accent map below only has to list lower-case
                // letters, and so the later substring and regex checks all see lower-case text.
                page = (string)ToLowerText(page);

                // Supprime les caractères accentués
                StringBuilder builder = new StringBuilder();
                // Folds accented lower-case vowels, ç and ñ to plain letters and turns each line
                // feed into a space, one character at a time. For example, "élève\n" becomes
                // "eleve ". Carriage returns and accented letters not listed pass through
                // unchanged.
                foreach (char car in ToCharArray(page))
                {
                    if (car == 'à' || car == 'á' || car == 'â' || car == 'ã' || car == 'ä' || car == 'å')
                        AppendChar(builder, 'a');
                    else if (car == 'è' || car == 'é' || car == 'ê' || car == 'ë')
                        AppendChar(builder, 'e');
                    else if (car == 'ì' || car == 'í' || car == 'ï' || car == 'î')
                        AppendChar(builder, 'i');
                    else if (car == 'ò' || car == 'ó' || car == 'ô' || car == 'ö' || car == 'õ')
                        AppendChar(builder, 'o');
                    else if (car == 'ù' || car == 'ú' || car == 'ü' || car == 'û')
                        AppendChar(builder, 'u');
                    else if (car == 'ÿ' || car == 'ý')
                        AppendChar(builder, 'y');
                    else if (car == 'ç')
                        AppendChar(builder, 'c');
                    else if (car == 'ñ')
                        AppendChar(builder, 'n');
                    else if (car == Convert.ToChar(10))
                        AppendChar(builder, ' ');
                    else
                        AppendChar(builder, car);
                }
                page = builder.ToString();
                // A fixed chain of text replacements taken from the lookup table. Each pass runs
                // on the result of the one before, so moving a step can change the output when one
                // replacement produces text that another one matches.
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
                string emailStatus = string.Empty;
                bool emailInAllowList = false;
                bool emailInBlockList = false;
                // Keeps only group 1 of the first match of the looked-up pattern. The list checks
                // below run only when that text is longer than ten characters; a shorter or absent
                // capture leaves both flags false.
                string emails = (string)GetCaptureValue(GetGroupAt(GetGroups(MatchText(page, LookupString(21846))), 1)); // Liste tous les mails
                StringEnumerator enumerator;
                if (GetLength(emails) > 10)
                {
                    // Tests allow-list entries as plain substrings of the captured text and stops
                    // at the first hit. The same entries are later used as regex patterns when
                    // contacts are counted.
                    enumerator = (StringEnumerator)GetStringEnumerator(allowList);
                    while (MoveNextString(enumerator))
                    {
                        string allowed = (string)GetStringCurrent(enumerator);
                        if (ContainsText(emails, allowed))
                        {
                            emailInAllowList = true;
                            break;
                        }
                    }
                    // ********** SERVICES INTERDITS ********
                    enumerator = (StringEnumerator)GetStringEnumerator(blockList);
                    // Same first-hit substring test against the block list. A capture can set both
                    // flags at once.
                    while (MoveNextString(enumerator))
                    {
                        string service = (string)GetStringCurrent(enumerator);
                        if (ContainsText(emails, service))
                        {
                            emailInBlockList = true;
                            break;
                        }
                    }
                }
                // The status starts from a base label. The allow marker and then the block marker
                // are appended for each flag that is set, so the status has four possible forms.
                emailStatus = (string)LookupString(21892);
                if (emailInAllowList)
                    emailStatus = (string)ConcatObjects(emailStatus, LookupString(18234));
                if (emailInBlockList)
                    emailStatus = (string)ConcatObjects(emailStatus, LookupString(18240));

                string phoneStatus = string.Empty;
                bool phoneInAllowList = false;
                bool phoneInBlockList = false;
                // The phone capture goes through the same ten-character threshold and is tested
                // against the same allow and block lists as the e-mails.
                string phones = (string)GetCaptureValue(GetGroupAt(GetGroups(MatchText(page, LookupString(21910))), 1)); // Liste tous les numeros de telephone
                if (GetLength(phones) > 10)
                {
                    enumerator = (StringEnumerator)GetStringEnumerator(allowList);
                    while (MoveNextString(enumerator))
                    {
                        string allowed = (string)GetStringCurrent(enumerator);
                        if (ContainsText(phones, allowed))
                        {
                            phoneInAllowList = true;
                            break;
                        }
                    }
                    // ********** SERVICES INTERDITS ********
                    enumerator = (StringEnumerator)GetStringEnumerator(blockList);
                    while (MoveNextString(enumerator))
                    {
                        string service = (string)GetStringCurrent(enumerator);
                        if (ContainsText(phones, service))
                        {
                            phoneInBlockList = true;
                            break;
                        }
                    }
                }
                phoneStatus = (string)LookupString(21960);
                if (phoneInAllowList)
                    phoneStatus = (string)ConcatObjects(phoneStatus, LookupString(18234));
                if (phoneInBlockList)
                    phoneStatus = (string)ConcatObjects(phoneStatus, LookupString(18240));

                int contactCount = 0;
                // Counts every regex match of every allow-list entry over the whole normalised
                // page. Overlapping entries are each counted; for example, two entries matching
                // three and two times give a count of 5.
                enumerator = (StringEnumerator)GetStringEnumerator(allowList);
                while (MoveNextString(enumerator))
                {
                    string pattern = (string)GetStringCurrent(enumerator);
                    MatchCollection matches = (MatchCollection)MatchesRegex(page, pattern);
                    contactCount += GetMatchCount(matches); //Add Contact Count
                }

                // The page goes further when it has at least one contact, or an item is selected
                // on the launcher, or this is the first run, or the primary word filter's Mode is
                // 0. Otherwise only the flag is reset.
                if (contactCount > 0 || AppResources.LauncherHost.SelectedItem != null || AppResources.LauncherHost.IsFirstRun || ((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).Mode == 0)
                {
                    // Pages containing the looked-up marker are passed to a handler as a record;
                    // the others are reduced to their host for possible queueing.
                    if (ContainsText(page, LookupString(14566)))
                    {
                        // Reuses url to hold the record, built from phone status, keyword, filter,
                        // e-mail status, contact count and the original address. These are joined
                        // by one looked-up separator in that fixed order, and the handlers receive
                        // the result as their url argument.
                        url = (string)ConcatStrings(new string[] { phoneStatus, (string)LookupString(15704), keyword, (string)LookupString(15704), filter, (string)LookupString(15704), emailStatus, (string)LookupString(15704), contactCount.ToString(), (string)LookupString(15704), url });
                        // The handler is chosen by the same index as the status slot. Each branch
                        // returns straight away, which skips the flag reset at the end of the try
                        // block.
                        if (index == 1)
                        {
                            ScanDomains(page, url, engineLabel, index);
                            return;
                        }
                        else if (index == 2)
                        {
                            ScanDomainsAlternate(page, url, engineLabel, index);
                            return;
                        }
                        else if (index == 3)
                        {
                            ScanDomains(page, url, engineLabel, index);
                            return;
                        }
                        else if (index == 4)
                        {
                            ScanDomains(page, url, engineLabel, index);
                            return;
                        }
                        else if (index == 5)
                        {
                            ScanDomains(page, url, engineLabel, index);
                            return;
                        }
                        else if (index == 6)
                        {
                            ScanDomains(page, url, engineLabel, index);
                            return;
                        }
                        else if (index == 7)
                        {
                            ScanDomainsInline(page, url, engineLabel, index);
                            return;
                        }
                        else if (index == 8)
                        {
                            ScanDomainsDeferred(page, url, engineLabel, index);
                            return;
                        }
                        else if (index == 9)
                        {
                            ScanDomains(page, url, engineLabel, index);
                            return;
                        }
                        else if (index == 10)
                        {
                            ScanDomains(page, url, engineLabel, index);
                            return;
                        }
                    }
                    else
                    {
                        string host = string.Empty;
                        try
                        {
                            // Any address that Uri cannot parse leaves host empty, and an empty
                            // host fails the checks below. A looked-up substring is stripped from
                            // a parsed host.
                            host = (string)GetDnsSafeHost(new Uri(url));
                            host = (string)ReplaceText(host, LookupString(18968), string.Empty);
                        }
                        catch
                        {
                            host = string.Empty;
                        }

                        // Because && binds tighter than ||, this reads as: host non-empty with
                        // more than three contacts, or host non-empty on the first run, or the
                        // primary filter's Mode is 0 on its own.
                        if (StringNotEquals(host, string.Empty) && contactCount > 3 || (StringNotEquals(host, string.Empty) && AppResources.LauncherHost.IsFirstRun || ((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).Mode == 0))
                        {
                            if (((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).IsStrict)
                            {
                                // Strict mode goes on to the block-list count on the first run, or
                                // when the phone capture hit both lists and the filter contains a
                                // looked-up marker.
                                if (AppResources.LauncherHost.IsFirstRun || phoneInAllowList && phoneInBlockList && ContainsText(filter, LookupString(18996)))
                                {
                                    int i = 0;
                                    // Runs block-list entries as regexes over the page and sums
                                    // their matches, stopping once the total reaches 2. For
                                    // example, one entry matching twice queues the host, while a
                                    // single match in all does not, unless this is the first run.
                                    enumerator = (StringEnumerator)GetStringEnumerator(blockList);
                                    while (MoveNextString(enumerator))
                                    {
                                        string service = (string)GetStringCurrent(enumerator);
                                        i += GetMatchCount(MatchesRegex(page, service));
                                        if (i >= 2)
                                            break;
                                    }
                                    if (i >= 2 || AppResources.LauncherHost.IsFirstRun)
                                        EnqueueUrl(host);
                                }
                            }
                            else if (ContainsText(filter, LookupString(21976)) || AppResources.LauncherHost.IsFirstRun)
                                EnqueueUrl(host);
                        }
                    }
                }
				statusFlags[index] = 0;
            }        
			catch (Exception ex) 
			{
				// Any other failure is logged with the status index, the current url value and the
				// exception message, then the flag is reset.
				WriteLine(ConcatStrings(new string[] { (string)LookupString(21992), index.ToString(), (string)LookupString(22040), url, (string)LookupString(8474), (string)GetExceptionMessage(ex), (string)LookupString(14796) }));
				statusFlags[index] = 0;
				// A failed page may still have its host queued. In non-strict mode this happens
				// when the filter holds one marker; in strict mode, when it holds both that marker
				// and the strict marker used above.
				if (!((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).IsStrict && ContainsText(filter, LookupString(18980)) || ((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).IsStrict && ContainsText(filter, LookupString(18996)) && ContainsText(filter, LookupString(18980)))
				{
                    try
                    {
                        // If the address cannot be parsed into a host, a second log line is
                        // written instead and nothing is queued.
                        string fallbackHost = (string)GetDnsSafeHost(new Uri(url));
                        fallbackHost = (string)ReplaceText(fallbackHost, LookupString(18968), string.Empty);
                        EnqueueUrl(fallbackHost);
                    }
                    catch
					{WriteLine(ConcatStrings(new string[] { (string)LookupString(22048), url, (string)LookupString(8474), (string)GetExceptionMessage(ex), (string)LookupString(14796) }));
					}
				}
			}
        }
    }
}
