/*
 * Takes one queued search result from a randomly chosen engine queue, downloads the page it points
 * to and turns it into lowercase, accent-free text. Two regex captures from that text are tested
 * against the allow and block lists to build short summary strings, and the allow-list entries are
 * also counted as regex matches across the whole page. If the page passes the gate and contains
 * the marker string, a record of the summaries, title, snippet and URL goes to the extractor
 * selected by robotIndex; otherwise its host may be queued through EnqueueUrl. The shared
 * statusFlags byte for this robot is cleared on most exits, and each call removes one entry from
 * an engine queue and from its list box.
 */
namespace ContactExtraction
{
    internal partial class AnalysisRequest
    {
        /// <summary>
        /// Handles one result per call, so repeated calls drain the engine queues. Failures in the
        /// body reach the outer handler, which logs them, clears the robot's flag and may still
        /// queue the host.
        /// </summary>
        private void ScanSearchResults()
        {
            // This is the slot of this robot in statusFlags and the key for the dispatch further
            // down. With the value 5, the dispatch reaches ScanDomains.
            int robotIndex = 5;
            // These are declared outside the try so the catch handler can still log the URL and
            // test the snippet after a failure. They stay empty if the failure happens before an
            // entry is parsed.
            string resultUrl = string.Empty;
            string resultTitle = string.Empty;
            string resultSnippet = string.Empty;
            string engineName = string.Empty;
            System.Text.RegularExpressions.MatchCollection matches = null;

            try
            {
                // When all three engine queues are empty there is nothing to scan, so the robot's
                // flag is cleared and the call ends at once.
                if (GetCount(this.bingUrls) == 0 && GetCount(this.yahooUrls) == 0 && GetCount(this.googleUrls) == 0)
                {
                    ((byte[])this.statusFlags)[robotIndex] = 0;
                    return;
                }
                // Picks an engine by comparing the value with 0, 1 and 2. Any other value skips
                // all three branches and leaves resultUrl, title and snippet empty.
                int engine = NextRandom(this.engineSelector, 3);
                if (engine == 0)
                {
                    // Only the chosen queue is checked. If it is empty, the call ends even when
                    // the other engines still have entries, and a later call draws again.
                    if (GetCount(this.bingUrls) == 0)
                    {
                        ((byte[])this.statusFlags)[robotIndex] = 0;
                        return;
                    }
                    // engineName travels with the page to the extractor and names the source
                    // engine.
                    engineName = (string)LookupString(16104);
                    // Always takes the head of the queue, so each engine's results are processed
                    // in queue order.
                    string entry = (string)GetStringAt(this.bingUrls, 0);
                    // The entry is removed before it is parsed, so a malformed entry is dropped
                    // rather than retried on the next call.
                    RemoveFromStringCollection(this.bingUrls, entry);
                    // The same entry is removed from the main form's list box, but only once the
                    // configuration is loaded.
                    if (AppResources.LauncherHost.IsConfigLoaded)
                    {
                        RemoveListBoxItem(GetItems(((ContactExpress.FormMain)AppResources.LauncherHost.MainForm).listBoxUrlRechercheBing), entry);
                    }
                    resultTitle = (string)((object[])SplitString(entry, new char[] { '|' }))[0];
                    resultSnippet = (string)((object[])SplitString(entry, new char[] { '|' }))[1];
                    resultUrl = (string)((object[])SplitString(entry, new char[] { '|' }))[2];
                }

                // Same steps as the first engine, applied to the Yahoo queue and list box.
                if (engine == 1)
                {
                    if (GetCount(this.yahooUrls) == 0)
                    {
                        ((byte[])this.statusFlags)[robotIndex] = 0;
                        return;
                    }
                    engineName = (string)LookupString(16116);
                    string entry = (string)GetStringAt(this.yahooUrls, 0);
                    RemoveFromStringCollection(this.yahooUrls, entry);
                    if (AppResources.LauncherHost.IsConfigLoaded)
                    {
                        RemoveListBoxItem(GetItems(((ContactExpress.FormMain)AppResources.LauncherHost.MainForm).listBoxUrlRechercheYahoo), entry);
                    }
                    resultTitle = (string)((object[])SplitString(entry, new char[] { '|' }))[0];
                    resultSnippet = (string)((object[])SplitString(entry, new char[] { '|' }))[1];
                    resultUrl = (string)((object[])SplitString(entry, new char[] { '|' }))[2];
                }

                // Same steps again, applied to the Google queue and list box.
                if (engine == 2)
                {
                    if (GetCount(this.googleUrls) == 0)
                    {
                        ((byte[])this.statusFlags)[robotIndex] = 0;
                        return;
                    }
                    engineName = (string)LookupString(16130);
                    string entry = (string)GetStringAt(this.googleUrls, 0);
                    RemoveFromStringCollection(this.googleUrls, entry);
                    if (AppResources.LauncherHost.IsConfigLoaded)
                    {
                        RemoveListBoxItem(GetItems(((ContactExpress.FormMain)AppResources.LauncherHost.MainForm).listBoxUrlRechercheGoogle), entry);
                    }
                    resultTitle = (string)((object[])SplitString(entry, new char[] { '|' }))[0];
                    resultSnippet = (string)((object[])SplitString(entry, new char[] { '|' }))[1];
                    resultUrl = (string)((object[])SplitString(entry, new char[] { '|' }))[2];
                }

                // A fresh downloader is created for each call. One header pair from the string
                // table is added, and the downloader's own control value is used as its timeout
                // before the request is made.
                ContactExpress.WebDownload download = new ContactExpress.WebDownload();
                string pageText = string.Empty;
                AddNameValue(GetWebHeaders(download), LookupString(21488), LookupString(21512));
                SetDownloadTimeout(download, download.DOWNLOAD_TIMER_CONTROLE);
                try
                {
                    // Reads the whole response as UTF-8 text. Any download or decoding failure
                    // clears the flag and ends the call, skipping both the keyword logic and the
                    // enqueue fallback in the outer catch.
                    using (System.IO.StreamReader reader = new System.IO.StreamReader((System.IO.Stream)OpenReadUrl(download, resultUrl), (System.Text.Encoding)GetUtf8Encoding()))
                    {
                        pageText = (string)ReadAllText(reader);
                    }
                }
                catch
                {
                    ((byte[])this.statusFlags)[robotIndex] = 0;
                    return;
                }

                // The folding below only tests lowercase Latin-1 codes, so it relies on this step
                // having turned capitals into lowercase first.
                pageText = (string)ToLowerText(pageText);
                System.Text.StringBuilder builder = new System.Text.StringBuilder();

                // Folds accented lowercase Latin-1 letters to their base letter and turns line
                // feeds into spaces, so later substring and regex tests see one continuous line.
                // Every other character is copied unchanged; for example, "café\nbar" becomes
                // "cafe bar".
                foreach (char character in ToCharArray(pageText))
                {
                    // Codes 224 to 229 are à, á, â, ã, ä and å, all folded to a.
                    if (character == 228 || character == 225 || character == 224 || character == 226 || character == 227 || character == 229)
                    {
                        AppendChar(builder, 'a');
                    }
                    else if (character == 233 || character == 232 || character == 234 || character == 235)
                    {
                        AppendChar(builder, 'e');
                    }
                    else if (character == 236 || character == 237 || character == 239 || character == 238)
                    {
                        AppendChar(builder, 'i');
                    }
                    else if (character == 242 || character == 243 || character == 244 || character == 246 || character == 245)
                    {
                        AppendChar(builder, 'o');
                    }
                    else if (character == 249 || character == 250 || character == 252 || character == 251)
                    {
                        AppendChar(builder, 'u');
                    }
                    else if (character == 255 || character == 253)
                    {
                        AppendChar(builder, 'y');
                    }
                    else if (character == 231)
                    {
                        AppendChar(builder, 'c');
                    }
                    else if (character == 241)
                    {
                        AppendChar(builder, 'n');
                    }
                    else if (character == '\n')
                    {
                        // Only the line feed is replaced; carriage returns stay in the text.
                        AppendChar(builder, ' ');
                    }
                    else
                    {
                        // Letters such as æ, ø and ß have no branch and pass through unchanged.
                        AppendChar(builder, character);
                    }
                }

                pageText = builder.ToString();
                // Each replacement runs on the output of the one before, so order matters: a later
                // pattern sees text that earlier steps have already rewritten. Several inputs
                // share one replacement string, which maps them onto a single output before the
                // keyword tests run.
                pageText = (string)ReplaceText(pageText, LookupString(17744), LookupString(17760));
                pageText = (string)ReplaceText(pageText, LookupString(17766), LookupString(17760));
                pageText = (string)ReplaceText(pageText, LookupString(17782), LookupString(17760));
                pageText = (string)ReplaceText(pageText, LookupString(17798), LookupString(17760));
                pageText = (string)ReplaceText(pageText, LookupString(17814), LookupString(17830));
                pageText = (string)ReplaceText(pageText, LookupString(17836), LookupString(17852));
                pageText = (string)ReplaceText(pageText, LookupString(17858), LookupString(17852));
                pageText = (string)ReplaceText(pageText, LookupString(17874), LookupString(17852));
                pageText = (string)ReplaceText(pageText, LookupString(17890), LookupString(17852));
                pageText = (string)ReplaceText(pageText, LookupString(17906), LookupString(17922));
                pageText = (string)ReplaceText(pageText, LookupString(17928), LookupString(17922));
                pageText = (string)ReplaceText(pageText, LookupString(17944), LookupString(17922));
                pageText = (string)ReplaceText(pageText, LookupString(17960), LookupString(17922));
                pageText = (string)ReplaceText(pageText, LookupString(17976), LookupString(17992));
                pageText = (string)ReplaceText(pageText, LookupString(17998), LookupString(18014));
                pageText = (string)ReplaceText(pageText, LookupString(18020), LookupString(18014));
                pageText = (string)ReplaceText(pageText, LookupString(18036), LookupString(18014));
                pageText = (string)ReplaceText(pageText, LookupString(18052), LookupString(18014));
                pageText = (string)ReplaceText(pageText, LookupString(18068), LookupString(18084));
                pageText = (string)ReplaceText(pageText, LookupString(18090), LookupString(18106));
                pageText = (string)ReplaceText(pageText, LookupString(18112), LookupString(18130));
                pageText = (string)ReplaceText(pageText, LookupString(18136), LookupString(436));
                pageText = (string)ReplaceText(pageText, LookupString(18160), LookupString(15070));
                pageText = (string)ReplaceText(pageText, LookupString(18184), LookupString(18014));
                pageText = (string)ReplaceText(pageText, LookupString(18200), LookupString(18106));
                pageText = (string)ReplaceText(pageText, LookupString(21656), LookupString(17852));
                pageText = (string)ReplaceText(pageText, LookupString(21676), LookupString(17760));
                pageText = (string)ReplaceText(pageText, LookupString(21694), LookupString(17852));
                pageText = (string)ReplaceText(pageText, LookupString(21712), LookupString(17852));
                pageText = (string)ReplaceText(pageText, LookupString(21732), LookupString(17852));
                pageText = (string)ReplaceText(pageText, LookupString(21748), LookupString(17922));
                pageText = (string)ReplaceText(pageText, LookupString(21764), LookupString(18014));
                pageText = (string)ReplaceText(pageText, LookupString(21782), LookupString(18106));
                pageText = (string)ReplaceText(pageText, LookupString(21800), LookupString(18106));
                pageText = (string)ReplaceText(pageText, LookupString(21820), LookupString(21840));
                // The first capture is tested against both lists. The two flags record whether any
                // allow keyword and any block keyword occur in it, and both can be true at once.
                string firstSummary = string.Empty;
                bool firstAllowed = false;
                bool firstBlocked = false;
                // Takes group 1 of the first match of a fixed pattern. When nothing matches, .NET
                // returns an empty group value and the length check below skips the list tests.
                string firstCapture = (string)GetCaptureValue(GetGroupAt(GetGroups(MatchText(pageText, LookupString(21846))), 1));
                // One enumerator variable and one disposable variable are reused for every list
                // walk below.
                System.Collections.Specialized.StringEnumerator enumerator;
                System.IDisposable disposable;

                // Captures of ten characters or fewer count as absent and leave both flags false;
                // an 11-character capture is the shortest one tested.
                if (GetLength(firstCapture) > 10)
                {
                    // Stops at the first allow keyword that ContainsText finds in the capture,
                    // since one hit is enough to set the flag.
                    enumerator = (System.Collections.Specialized.StringEnumerator)GetStringEnumerator(this.allowList);
                    try
                    {
                        while (MoveNextString(enumerator))
                        {
                            string keyword = (string)GetStringCurrent(enumerator);
                            if (ContainsText(firstCapture, keyword))
                            {
                                firstAllowed = true;
                                break;
                            }
                        }
                    }
                    finally
                    {
                        disposable = (object)enumerator as System.IDisposable;
                        if (disposable != null)
                            DisposeObject(disposable);
                    }

                    // Same search against the block list, independent of the allow result.
                    enumerator = (System.Collections.Specialized.StringEnumerator)GetStringEnumerator(this.blockList);
                    try
                    {
                        while (MoveNextString(enumerator))
                        {
                            string keyword = (string)GetStringCurrent(enumerator);
                            if (ContainsText(firstCapture, keyword))
                            {
                                firstBlocked = true;
                                break;
                            }
                        }
                    }
                    finally
                    {
                        disposable = (object)enumerator as System.IDisposable;
                        if (disposable != null)
                            DisposeObject(disposable);
                    }
                }

                // The summary always starts from a fixed label, then gets the allow suffix and the
                // block suffix appended in that order. With both flags set it carries both
                // suffixes, and with neither set it is the bare label.
                firstSummary = (string)LookupString(21892);
                if (firstAllowed)
                    firstSummary = string.Concat(firstSummary, LookupString(18234));
                if (firstBlocked)
                    firstSummary = string.Concat(firstSummary, LookupString(18240));

                string secondSummary = string.Empty;
                bool secondAllowed = false;
                bool secondBlocked = false;

                // Same test on group 1 of a second fixed pattern. Its flags feed the strict-mode
                // check further down, and its summary becomes the first field of the record.
                string secondCapture = (string)GetCaptureValue(GetGroupAt(GetGroups(MatchText(pageText, LookupString(21910))), 1));
                if (GetLength(secondCapture) > 10)
                {
                    enumerator = (System.Collections.Specialized.StringEnumerator)GetStringEnumerator(this.allowList);
                    try
                    {
                        while (MoveNextString(enumerator))
                        {
                            string keyword = (string)GetStringCurrent(enumerator);
                            if (ContainsText(secondCapture, keyword))
                            {
                                secondAllowed = true;
                                break;
                            }
                        }
                    }
                    finally
                    {
                        disposable = (object)enumerator as System.IDisposable;
                        if (disposable != null)
                            DisposeObject(disposable);
                    }

                    enumerator = (System.Collections.Specialized.StringEnumerator)GetStringEnumerator(this.blockList);
                    try
                    {
                        while (MoveNextString(enumerator))
                        {
                            string keyword = (string)GetStringCurrent(enumerator);
                            if (ContainsText(secondCapture, keyword))
                            {
                                secondBlocked = true;
                                break;
                            }
                        }
                    }
                    finally
                    {
                        disposable = (object)enumerator as System.IDisposable;
                        if (disposable != null)
                            DisposeObject(disposable);
                    }
                }

                secondSummary = (string)LookupString(21960);
                if (secondAllowed)
                    secondSummary = string.Concat(secondSummary, LookupString(18234));
                if (secondBlocked)
                    secondSummary = string.Concat(secondSummary, LookupString(18240));

                // Sums the number of regex matches of every allow entry across the whole folded
                // page; for example, entries matching 2 and 3 times give 5. Here the allow entries
                // are used as regex patterns, so an entry that is not a valid regex throws and
                // ends in the outer catch.
                int matchCount = 0;

                enumerator = (System.Collections.Specialized.StringEnumerator)GetStringEnumerator(this.allowList);
                try
                {
                    while (MoveNextString(enumerator))
                    {
                        string pattern = (string)GetStringCurrent(enumerator);
                        matches = (System.Text.RegularExpressions.MatchCollection)MatchesRegex(pageText, pattern);
                        matchCount += GetMatchCount(matches);
                    }
                }
                finally
                {
                    disposable = (object)enumerator as System.IDisposable;
                    if (disposable != null)
                        DisposeObject(disposable);
                }

                // Any of four conditions lets the page through: at least one allow match, a
                // selected item in the launcher, a first run, or filter mode 0. Otherwise the call
                // only clears the flag.
                if (matchCount > 0 || AppResources.LauncherHost.SelectedItem != null || AppResources.LauncherHost.IsFirstRun || ((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).Mode == 0)
                {
                    // Pages that contain the marker string go to an extractor; all other pages can
                    // only contribute their host to the crawl queue.
                    if (ContainsText(pageText, LookupString(14566)))
                    {
                        // Replaces resultUrl with a record of six fields joined by one separator:
                        // second summary, title, snippet, first summary, allow match count and the
                        // original URL. The extractors receive this record, not the bare URL.
                        resultUrl = (string)ConcatStrings(new string[] { secondSummary, (string)LookupString(15704), resultTitle, (string)LookupString(15704), resultSnippet, (string)LookupString(15704), firstSummary, (string)LookupString(15704), matchCount.ToString(), (string)LookupString(15704), resultUrl });

                        // Each dispatch branch returns before the flag is cleared, so the slot
                        // stays set after a page is handed on. An index with no branch falls
                        // through to the flag reset at the end.
                        if (robotIndex == 1)
                        {
                            ScanDomains(pageText, resultUrl, engineName, robotIndex);
                            return;
                        }

                        if (robotIndex == 2)
                        {
                            ScanDomainsAlternate(pageText, resultUrl, engineName, robotIndex);
                            return;
                        }

                        if (robotIndex == 3)
                        {
                            ScanDomains(pageText, resultUrl, engineName, robotIndex);
                            return;
                        }

                        if (robotIndex == 4)
                        {
                            ScanDomains(pageText, resultUrl, engineName, robotIndex);
                            return;
                        }

                        if (robotIndex == 5)
                        {
                            ScanDomains(pageText, resultUrl, engineName, robotIndex);
                            return;
                        }

                        if (robotIndex == 6)
                        {
                            ScanDomains(pageText, resultUrl, engineName, robotIndex);
                            return;
                        }

                        if (robotIndex == 7)
                        {
                            ScanDomainsInline(pageText, resultUrl, engineName, robotIndex);
                            return;
                        }

                        if (robotIndex == 8)
                        {
                            ScanDomainsDeferred(pageText, resultUrl, engineName, robotIndex);
                            return;
                        }

                        if (robotIndex == 9)
                        {
                            ScanDomains(pageText, resultUrl, engineName, robotIndex);
                            return;
                        }

                        if (robotIndex == 10)
                        {
                            ScanDomains(pageText, resultUrl, engineName, robotIndex);
                            return;
                        }
                    }
                    else
                    {
                        // The host is reduced to its DNS-safe form with one fixed substring
                        // removed. A URL that cannot be parsed leaves the host empty instead of
                        // throwing.
                        string host = string.Empty;
                        try
                        {
                            host = (string)GetDnsSafeHost(new System.Uri(resultUrl));
                            host = (string)ReplaceText(host, LookupString(18968), string.Empty);
                        }
                        catch
                        {
                            host = string.Empty;
                        }

                        // Because && binds tighter than ||, this reads as: a host with more than
                        // three allow matches, or a host on a first run, or filter mode 0. The
                        // last case passes even when the host is empty.
                        if (StringNotEquals(host, string.Empty) && matchCount > 3 || StringNotEquals(host, string.Empty) && AppResources.LauncherHost.IsFirstRun || ((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).Mode == 0)
                        {
                            // Strict mode requires more evidence before queuing the host than the
                            // non-strict branch below.
                            if (((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).IsStrict)
                            {
                                // The single & evaluates both second-capture flags, and the &&
                                // then also requires a fixed string in the snippet. A first run
                                // bypasses the whole test.
                                if (AppResources.LauncherHost.IsFirstRun || secondAllowed & secondBlocked && ContainsText(resultSnippet, LookupString(18996)))
                                {
                                    // Counts block-list regex matches over the page and stops once
                                    // the total reaches two, since the test below needs no more.
                                    // For example, patterns matching 1 and then 3 times give 1,
                                    // then 4, and the loop ends.
                                    int blockCount = 0;

                                    enumerator = (System.Collections.Specialized.StringEnumerator)GetStringEnumerator(this.blockList);
                                    try
                                    {
                                        while (MoveNextString(enumerator))
                                        {
                                            string pattern = (string)GetStringCurrent(enumerator);
                                            blockCount += GetMatchCount(MatchesRegex(pageText, pattern));
                                            if (blockCount >= 2)
                                                break;
                                        }
                                    }
                                    finally
                                    {
                                        disposable = (object)enumerator as System.IDisposable;
                                        if (disposable != null)
                                            DisposeObject(disposable);
                                    }

                                    // The host is queued only when there are at least two
                                    // block-list matches, or on any first run.
                                    if (blockCount >= 2 || AppResources.LauncherHost.IsFirstRun)
                                        EnqueueUrl(host);
                                }
                            }
                            else if (ContainsText(resultSnippet, LookupString(21976)) || AppResources.LauncherHost.IsFirstRun)
                            {
                                // Non-strict mode queues the host when the snippet contains one
                                // fixed string, or on a first run.
                                EnqueueUrl(host);
                            }
                        }
                    }
                }

                ((byte[])this.statusFlags)[robotIndex] = 0;
            }
            catch (System.Exception exception)
            {
                // Logs the robot index, the URL as it stood when the failure occurred and the
                // exception message. If the failure came after the record was built, the logged
                // URL is the joined record.
                WriteLine(ConcatStrings(new string[] { (string)LookupString(21992), robotIndex.ToString(), (string)LookupString(22040), resultUrl, (string)LookupString(8474), (string)GetExceptionMessage(exception), (string)LookupString(14796) }));
                ((byte[])this.statusFlags)[robotIndex] = 0;

                // Even after a failure the host can be queued from the snippet alone. Non-strict
                // mode needs one fixed string in the snippet; strict mode needs that string and a
                // second one.
                if (!((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).IsStrict && ContainsText(resultSnippet, LookupString(18980)) ||
                    ((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).IsStrict && ContainsText(resultSnippet, LookupString(18996)) && ContainsText(resultSnippet, LookupString(18980)))
                {
                    try
                    {
                        // The URL is parsed again here. If it is empty or is already the joined
                        // record, the Uri constructor can throw, and the inner catch logs the
                        // failure.
                        string host = (string)GetDnsSafeHost(new System.Uri(resultUrl));
                        host = (string)ReplaceText(host, LookupString(18968), string.Empty);
                        EnqueueUrl(host);
                    }
                    catch
                    {
                        // This log line reuses the message of the outer exception, not the message
                        // of the parsing error.
                        WriteLine(ConcatStrings(new string[] { (string)LookupString(22048), resultUrl, (string)LookupString(8474), (string)GetExceptionMessage(exception), (string)LookupString(14796) }));
                    }
                }
            }
        }
    }
}
