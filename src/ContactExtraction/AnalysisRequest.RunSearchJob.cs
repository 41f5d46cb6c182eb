/*
 * Runs one crawl step inside the partial AnalysisRequest class, using state it shares with the
 * rest of that class: the three engine queues, the allow and block word lists, the byte array
 * statusFlags and the crawl queue fed by EnqueueUrl. An entry leaves its queue, and the matching
 * form list box, before the download starts, so it is processed at most once even if the download
 * fails. The page text is lower-cased and normalised before any test, because both the snippet
 * checks and the regex counts compare against that form. Every exit that does not hand off to an
 * extraction routine zeroes this job's status byte.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Specialized;

namespace ContactExtraction
{
    partial class AnalysisRequest
    {
        /// <summary>
        /// Takes no arguments and returns nothing. All input comes from shared fields and
        /// launcher-host settings, and all output goes to an extraction routine, EnqueueUrl, the
        /// log or the status byte.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void RunSearchJob()
        {
            // Index of this job's byte in statusFlags; it is also passed to the extraction routine
            // and chooses which routine runs below.
            int slot;
            string url;
            string query;
            string options;
            string engineName;
            System.Text.RegularExpressions.MatchCollection matches;

            // Fixed at 3, so the dispatch switch further down always calls ScanDomains.
            slot=3;
            // Starts empty so the catch block can log and parse it even when the failure comes
            // before an entry is taken.
            url=string.Empty;
            query=string.Empty;
            options=string.Empty;
            engineName=string.Empty;

            try
            {
                // With all three queues empty there is nothing to fetch, so the status byte is
                // cleared and the call ends.
                if(GetCount(bingUrls)==0 && GetCount(yahooUrls)==0 && GetCount(googleUrls)==0)
                {
                    statusFlags[slot]=0;
                    return;
                }

                // Picks one engine per call; the chosen queue may be empty while others still hold
                // entries.
                switch(NextRandom(engineSelector, 3))
                {
                    case 0:
                    {
                        // An empty chosen queue ends the job without trying the other two engines.
                        if(GetCount(bingUrls)==0)
                        {
                            statusFlags[slot]=0;
                            return;
                        }

                        // Engine label passed to the extraction routine along with the page.
                        engineName=(string)LookupString(16104);

                        // Index 0 is read and then removed, so each queue drains oldest entry
                        // first.
                        string entry=(string)GetStringAt(bingUrls, 0);
                        RemoveFromStringCollection(bingUrls, entry);

                        // Keeps the visible Bing list in step with the queue, but only once the
                        // configuration is loaded.
                        if(AppResources.LauncherHost.IsConfigLoaded)
                        RemoveListBoxItem(GetItems(((ContactExpress.FormMain)AppResources.LauncherHost.MainForm).listBoxUrlRechercheBing), entry);

                        query=(string)((object[])SplitString(entry, new char[]{'|'}))[0];
                        options=(string)((object[])SplitString(entry, new char[]{'|'}))[1];
                        url=(string)((object[])SplitString(entry, new char[]{'|'}))[2];
                    }
                    break;

                    case 1:
                    {
                        if(GetCount(yahooUrls)==0)
                        {
                            statusFlags[slot]=0;
                            return;
                        }

                        // Same steps as the Bing branch, using the Yahoo queue and list box.
                        engineName=(string)LookupString(16116);

                        string entry=(string)GetStringAt(yahooUrls, 0);
                        RemoveFromStringCollection(yahooUrls, entry);

                        if(AppResources.LauncherHost.IsConfigLoaded)
                        RemoveListBoxItem(GetItems(((ContactExpress.FormMain)AppResources.LauncherHost.MainForm).listBoxUrlRechercheYahoo), entry);

                        query=(string)((object[])SplitString(entry, new char[]{'|'}))[0];
                        options=(string)((object[])SplitString(entry, new char[]{'|'}))[1];
                        url=(string)((object[])SplitString(entry, new char[]{'|'}))[2];
                    }
                    break;

                    case 2:
                    {
                        if(GetCount(googleUrls)==0)
                        {
                            statusFlags[slot]=0;
                            return;
                        }

                        // Same steps again for the Google queue, with the same three-field layout.
                        engineName=(string)LookupString(16130);

                        string entry=(string)GetStringAt(googleUrls, 0);
                        RemoveFromStringCollection(googleUrls, entry);

                        if(AppResources.LauncherHost.IsConfigLoaded)
                        RemoveListBoxItem(GetItems(((ContactExpress.FormMain)AppResources.LauncherHost.MainForm).listBoxUrlRechercheGoogle), entry);

                        query=(string)((object[])SplitString(entry, new char[]{'|'}))[0];
                        options=(string)((object[])SplitString(entry, new char[]{'|'}))[1];
                        url=(string)((object[])SplitString(entry, new char[]{'|'}))[2];
                    }
                    break;
                }

                // A new downloader per call, so the header and timeout set next apply to this
                // fetch only.
                ContactExpress.WebDownload wd=new ContactExpress.WebDownload();
                string page=string.Empty;
                AddNameValue(GetWebHeaders(wd), LookupString(21488), LookupString(21512));
                SetDownloadTimeout(wd, wd.DOWNLOAD_TIMER_CONTROLE);
                try
                {
                    // The whole body is read as UTF-8 text. Any failure to open or read ends the
                    // job with the slot cleared and nothing logged.
                    using (StreamReader reader = new StreamReader((Stream)OpenReadUrl(wd, url), (Encoding)GetUtf8Encoding()))
                    {
                        page=(string)ReadAllText(reader);
                    }
                }
                catch
                {
                    statusFlags[slot]=0;
                    return;
                }

                // Lower-casing comes first, so the fold below only has to list lower-case accented
                // letters; "Élan" becomes "élan" and then "elan".
                page=(string)ToLowerText(page);

                StringBuilder sb=new StringBuilder();

                foreach(char c in ToCharArray(page))
                {
                    // Maps accented vowels, ç and ñ to their base letters and turns line feeds
                    // into spaces. Other characters, carriage returns included, pass through
                    // unchanged, so "café\r\n" becomes "cafe\r ".
                    if(c == '\u00e4' || c == '\u00e1' || c == '\u00e0' || c == '\u00e2' || c == '\u00e3' || c == '\u00e5')
                    AppendChar(sb, 'a');
                    else if(c == '\u00e9' || c == '\u00e8' || c == '\u00ea' || c == '\u00eb')
                    AppendChar(sb, 'e');
                    else if(c == '\u00ec' || c == '\u00ed' || c == '\u00ef' || c == '\u00ee')
                    AppendChar(sb, 'i');
                    else if(c == '\u00f2' || c == '\u00f3' || c == '\u00f4' || c == '\u00f6' || c == '\u00f5')
                    AppendChar(sb, 'o');
                    else if(c == '\u00f9' || c== '\u00fa' || c == '\u00fc' || c == '\u00fb')
                    AppendChar(sb, 'u');
                    else if(c == '\u00ff' || c == '\u00fd')
                    AppendChar(sb, 'y');
                    else if(c == '\u00e7')
                    AppendChar(sb, 'c');
                    else if(c == '\u00f1')
                    AppendChar(sb, 'n');
                    else if(c == '\n')
                    AppendChar(sb, ' ');
                    else
                    AppendChar(sb, c);
                }

                page=sb.ToString();

                // Each replacement runs on the result of the previous one, so order matters when
                // one output could match a later source; several sources share the same
                // replacement string.
                page=(string)ReplaceText(page, LookupString(17744), LookupString(17760));
                page=(string)ReplaceText(page, LookupString(17766), LookupString(17760));
                page=(string)ReplaceText(page, LookupString(17782), LookupString(17760));
                page=(string)ReplaceText(page, LookupString(17798), LookupString(17760));
                page=(string)ReplaceText(page, LookupString(17814), LookupString(17830));
                page=(string)ReplaceText(page, LookupString(17836), LookupString(17852));
                page=(string)ReplaceText(page, LookupString(17858), LookupString(17852));
                page=(string)ReplaceText(page, LookupString(17874), LookupString(17852));
                page=(string)ReplaceText(page, LookupString(17890), LookupString(17852));
                page=(string)ReplaceText(page, LookupString(17906), LookupString(17922));
                page=(string)ReplaceText(page, LookupString(17928), LookupString(17922));
                page=(string)ReplaceText(page, LookupString(17944), LookupString(17922));
                page=(string)ReplaceText(page, LookupString(17960), LookupString(17922));
                page=(string)ReplaceText(page, LookupString(17976), LookupString(17992));
                page=(string)ReplaceText(page, LookupString(17998), LookupString(18014));
                page=(string)ReplaceText(page, LookupString(18020), LookupString(18014));
                page=(string)ReplaceText(page, LookupString(18036), LookupString(18014));
                page=(string)ReplaceText(page, LookupString(18052), LookupString(18014));
                page=(string)ReplaceText(page, LookupString(18068), LookupString(18084));
                page=(string)ReplaceText(page, LookupString(18090), LookupString(18106));
                page=(string)ReplaceText(page, LookupString(18112), LookupString(18130));
                page=(string)ReplaceText(page, LookupString(18136), LookupString(436));
                page=(string)ReplaceText(page, LookupString(18160), LookupString(15070));
                page=(string)ReplaceText(page, LookupString(18184), LookupString(18014));
                page=(string)ReplaceText(page, LookupString(18200), LookupString(18106));
                page=(string)ReplaceText(page, LookupString(21656), LookupString(17852));
                page=(string)ReplaceText(page, LookupString(21676), LookupString(17760));
                page=(string)ReplaceText(page, LookupString(21694), LookupString(17852));
                page=(string)ReplaceText(page, LookupString(21712), LookupString(17852));
                page=(string)ReplaceText(page, LookupString(21732), LookupString(17852));
                page=(string)ReplaceText(page, LookupString(21748), LookupString(17922));
                page=(string)ReplaceText(page, LookupString(21764), LookupString(18014));
                page=(string)ReplaceText(page, LookupString(21782), LookupString(18106));
                page=(string)ReplaceText(page, LookupString(21800), LookupString(18106));
                page=(string)ReplaceText(page, LookupString(21820), LookupString(21840));
                // Flags for the first captured snippet; both stay false unless that snippet is
                // long enough to test.
                string firstFlags=string.Empty;
                bool firstAllowed=false;
                bool firstBlocked=false;
                // Group 1 of the first match of a table pattern; when nothing matches, its value
                // is empty and the tests below are skipped.
                string firstSnippet=(string)GetCaptureValue(GetGroupAt(GetGroups(MatchText(page,LookupString(21846))),1));

                // Snippets of ten characters or fewer are ignored, leaving both flags false.
                if(GetLength(firstSnippet)>10)
                {
                    // Stops at the first allow word found in the snippet; only whether there was a
                    // hit is kept, not which word or how many.
                    StringEnumerator words=(StringEnumerator)GetStringEnumerator(allowList);
                    while(MoveNextString(words))
                    {
                        string word=(string)GetStringCurrent(words);
                        if(ContainsText(firstSnippet, word))
                        {
                            firstAllowed=true;
                            break;
                        }
                    }

                    // Same single-hit test against the block list; one snippet can set both flags.
                    words=(StringEnumerator)GetStringEnumerator(blockList);
                    while(MoveNextString(words))
                    {
                        string word=(string)GetStringCurrent(words);
                        if(ContainsText(firstSnippet, word))
                        {
                            firstBlocked=true;
                            break;
                        }
                    }
                }
                // The flag string starts from a fixed prefix and gets one marker per true flag, so
                // it has four possible values.
                firstFlags = (string)LookupString(21892);
                if(firstAllowed)firstFlags=(string)ConcatObjects(firstFlags, LookupString(18234));
                if(firstBlocked)firstFlags=(string)ConcatObjects(firstFlags, LookupString(18240));

                string secondFlags=string.Empty;
                bool secondAllowed=false;
                bool secondBlocked=false;
                // Same test on a second pattern; besides its flag string, its two booleans decide
                // the strict-mode enqueue further down.
                string secondSnippet=(string)GetCaptureValue(GetGroupAt(GetGroups(MatchText(page,LookupString(21910))),1));

                if(GetLength(secondSnippet)>10)
                {
                    StringEnumerator words=(StringEnumerator)GetStringEnumerator(allowList);
                    while(MoveNextString(words))
                    {
                        string word=(string)GetStringCurrent(words);
                        if(ContainsText(secondSnippet, word))
                        {
                            secondAllowed=true;
                            break;
                        }
                    }

                    words=(StringEnumerator)GetStringEnumerator(blockList);
                    while(MoveNextString(words))
                    {
                        string word=(string)GetStringCurrent(words);
                        if(ContainsText(secondSnippet, word))
                        {
                            secondBlocked=true;
                            break;
                        }
                    }
                }
                secondFlags = (string)LookupString(21960);
                if(secondAllowed)secondFlags=(string)ConcatObjects(secondFlags, LookupString(18234));
                if(secondBlocked)secondFlags=(string)ConcatObjects(secondFlags, LookupString(18240));

                // Counts every regex match of every allow word across the whole page. Words are
                // used as patterns, so characters such as '.' or '+' act as regex syntax. Two
                // words matching 3 and 1 times give 4.
                int allowedMatches=0;
                StringEnumerator allowWords=(StringEnumerator)GetStringEnumerator(allowList);
                while(MoveNextString(allowWords))
                {
                    string word=(string)GetStringCurrent(allowWords);
                    matches=(System.Text.RegularExpressions.MatchCollection)MatchesRegex(page, word);
                    allowedMatches+=GetMatchCount(matches);
                }
                // The page goes further if any allow word matched, an item is selected in the
                // launcher, this is a first run, or the filter form's Mode is 0. Otherwise only
                // the status byte is cleared.
                if(allowedMatches>0
                || AppResources.LauncherHost.SelectedItem!=null
                || AppResources.LauncherHost.IsFirstRun
                || ((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).Mode==0
                )
                {
                    // A page containing this table string goes to an extraction routine; any other
                    // page can only yield a domain to queue.
                    if(ContainsText(page, LookupString(14566)))
                    {
                        // Rebuilds url as one record joined by a fixed separator, in the order
                        // secondFlags, query, options, firstFlags, allowedMatches, original url.
                        // The receiver thus gets the test results together with the address.
                        url=(string)ConcatStrings(new string[]{ secondFlags, (string)LookupString(15704), query,(string)LookupString(15704),options,(string)LookupString(15704),firstFlags,(string)LookupString(15704),allowedMatches.ToString(),(string)LookupString(15704),url});

                        // Each case returns before the status byte is cleared at the end of the
                        // try block. A slot outside 1 to 10 matches no case and reaches that
                        // clear.
                        switch(slot)
                        {
                            case 1:
                                ScanDomains(page,url,engineName, slot);
                                return;

                            case 2:
                                ScanDomainsAlternate(page,url,engineName, slot);
                                return;

                            case 3:
                                ScanDomains(page,url,engineName, slot);
                                return;

                            case 4:
                                ScanDomains(page,url,engineName, slot);
                                return;

                            case 5:
                                ScanDomains(page,url,engineName, slot);
                                return;

                            case 6:
                                ScanDomains(page,url,engineName, slot);
                                return;

                            case 7:
                                ScanDomainsInline(page,url,engineName, slot);
                                return;

                            case 8:
                                ScanDomainsDeferred(page,url,engineName, slot);
                                return;

                            case 9:
                                ScanDomains(page,url,engineName, slot);
                                return;

                            case 10:
                                ScanDomains(page,url,engineName, slot);
                                return;
                        }
                    }
                    else
                    {
                        // Host of the page address with one table string removed; a url that
                        // cannot be parsed leaves it empty.
                        string host=string.Empty;
                        try
                        {
                            host=(string)GetDnsSafeHost(new Uri(url));
                            host=(string)ReplaceText(host, LookupString(18968),  string.Empty);
                        }
                        catch
                        {
                            host = string.Empty;
                        }
                        // The host qualifies with more than three allow matches (4 passes, 3 does
                        // not) or on a first run, and Mode 0 lets any page through here. In the
                        // Mode 0 case the host is not checked for emptiness.
                        if((StringNotEquals(host, string.Empty) && allowedMatches>3) || ((StringNotEquals(host, string.Empty) &&
                        AppResources.LauncherHost.IsFirstRun) || ((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).Mode==0))
                        {
                            // Outside a first run, strict mode needs three things: the second
                            // snippet hit both lists, options carries a table marker, and the page
                            // holds at least two block-word regex matches. Non-strict mode needs
                            // only a different marker in options, or a first run.
                            if(((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).IsStrict)
                            {
                                if(AppResources.LauncherHost.IsFirstRun || (secondAllowed && secondBlocked && ContainsText(options,LookupString(18996))))
                                {
                                    int blockedMatches=0;

                                    StringEnumerator blockWords=(StringEnumerator)GetStringEnumerator(blockList);
                                    while(MoveNextString(blockWords))
                                    {
                                        string word=(string)GetStringCurrent(blockWords);
                                        blockedMatches+=GetMatchCount(MatchesRegex(page, word));
                                        // Counting stops at two, the only threshold used; a single
                                        // word matching twice is enough.
                                        if(blockedMatches>=2)break;
                                    }

                                    if(blockedMatches >=2 || AppResources.LauncherHost.IsFirstRun)
                                    EnqueueUrl(host);
                                }
                            }
                            else
                            if(ContainsText(options, LookupString(21976)) || AppResources.LauncherHost.IsFirstRun)
                            EnqueueUrl(host);
                        }
                    }
                }

                statusFlags[slot]=0;
            }
            catch(Exception ex)
            {
                // Logs the slot, url and exception message. If the failure came after the record
                // was built, url is the joined record rather than the page address.
                WriteLine(ConcatStrings(new string[]{(string)LookupString(21992), slot.ToString(), (string)LookupString(22040),url,(string)LookupString(8474),(string)GetExceptionMessage(ex),(string)LookupString(14796)}));
                statusFlags[slot]=0;

                // A failed page can still have its domain queued. Non-strict mode needs one
                // options marker; strict mode needs that marker plus a second one.
                if(
                  (!((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).IsStrict && ContainsText(options,LookupString(18980)))||
                  (((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).IsStrict && ContainsText(options,LookupString(18996)) && ContainsText(options,LookupString(18980)))
                   )
                {
                    try
                    {
                        // When url is empty or not a valid absolute address, new Uri throws and
                        // the inner catch logs it instead of queuing.
                        string host=(string)GetDnsSafeHost(new Uri(url));
                        host=(string)ReplaceText(host, LookupString(18968),  string.Empty);
                        EnqueueUrl(host);
                    }
                    catch
                    {
                        // The message written is that of the outer exception ex, not of this parse
                        // failure.
                        WriteLine(ConcatStrings(new string[]{(string)LookupString(22048),url, (string)LookupString(8474),(string)GetExceptionMessage(ex),(string)LookupString(14796)}));
                    }
                }
            }
        }
    }
}
