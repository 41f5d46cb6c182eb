/*
 * Takes one queued search-result entry, downloads its page and decides whether it goes to a
 * contact extractor or its domain is queued for a later crawl. ProcessQueue picks one of three
 * engine queues and removes the entry from both the queue and its on-screen list. It then folds
 * accents and applies the replacements table, scores two regex captures against allowList and
 * blockList, and counts allow-word matches across the whole page. Pages containing a marker string
 * are packed into a single separator-joined record for an extractor; other pages may have their
 * host handed to EnqueueUrl. The statusFlags slot is cleared on every exit path except the
 * extractor dispatch.
 */
namespace ContactExtraction
{
    using ContactExpress;
    using System;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Text.RegularExpressions;

    internal partial class AnalysisRequest
    {
        /// <summary>
        /// Pairs of LookupString identifiers. After the per-character pass, each row replaces every
        /// occurrence of the first string with the second, in row order, so a later row can rewrite
        /// text produced by an earlier one.
        /// </summary>
        private static readonly int[,] replacements = new int[,]
        {
            { 17744, 17760 }, { 17766, 17760 }, { 17782, 17760 }, { 17798, 17760 },
            { 17814, 17830 },
            { 17836, 17852 }, { 17858, 17852 }, { 17874, 17852 }, { 17890, 17852 },
            { 17906, 17922 }, { 17928, 17922 }, { 17944, 17922 }, { 17960, 17922 },
            { 17976, 17992 },
            { 17998, 18014 }, { 18020, 18014 }, { 18036, 18014 }, { 18052, 18014 },
            { 18068, 18084 },
            { 18090, 18106 },
            { 18112, 18130 },
            { 18136, 436 },
            { 18160, 15070 },
            { 18184, 18014 },
            { 18200, 18106 },
            { 21656, 17852 }, { 21676, 17760 }, { 21694, 17852 }, { 21712, 17852 }, { 21732, 17852 },
            { 21748, 17922 }, { 21764, 18014 }, { 21782, 18106 }, { 21800, 18106 },
            { 21820, 21840 }
        };

        /// <summary>
        /// Handles exactly one queue entry per call. Download failures, missing queue entries and
        /// exceptions all end by resetting statusFlags[index] to 0, so nothing is retried here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessQueue()
        {
            // Fixed at 4: it picks the statusFlags slot to clear, appears in the error log and
            // selects case 4 of the dispatch switch below.
            int index = 4;
            string pageUrl = string.Empty;
            string keyword = string.Empty;
            string zone = string.Empty;
            string engineLabel = string.Empty;
            // Any exception in the body lands in the outer catch, which logs the entry and may
            // still queue its host.
            try
            {
                // With all three queues empty, return at once after clearing the flag, without
                // drawing an engine.
                if ((this.bingUrls.Count == 0) && (this.yahooUrls.Count == 0) && (this.googleUrls.Count == 0))
                {
                    this.statusFlags[index] = 0;
                    return;
                }
                // Each of the three branches below handles one engine value. If the drawn engine's
                // queue is empty, the call returns even when another queue still holds entries.
                int engine = this.engineSelector.Next(3);
                if (engine == 0)
                {
                    if (this.bingUrls.Count == 0)
                    {
                        this.statusFlags[index] = 0;
                        return;
                    }
                    engineLabel = (string) LookupString(16104);
                    // Entries are "keyword|zone|url". The entry is taken from the front and
                    // removed before it is parsed, so a malformed entry with fewer than three
                    // fields is dropped and reported by the outer catch. A URL that contains '|'
                    // is cut at that character.
                    string entry = this.bingUrls[0];
                    this.bingUrls.Remove(entry);
                    // The list box is only touched when IsConfigLoaded, keeping the visible list
                    // in step with the queue.
                    if (AppResources.LauncherHost.IsConfigLoaded)
                    {
                        ((ContactExpress.FormMain) AppResources.LauncherHost.MainForm).listBoxUrlRechercheBing.Items.Remove(entry);
                    }
                    keyword = entry.Split(new char[] { '|' })[0];
                    zone = entry.Split(new char[] { '|' })[1];
                    pageUrl = entry.Split(new char[] { '|' })[2];
                }
                if (engine == 1)
                {
                    if (this.yahooUrls.Count == 0)
                    {
                        this.statusFlags[index] = 0;
                        return;
                    }
                    engineLabel = (string) LookupString(16116);
                    string entry = this.yahooUrls[0];
                    this.yahooUrls.Remove(entry);
                    if (AppResources.LauncherHost.IsConfigLoaded)
                    {
                        ((ContactExpress.FormMain) AppResources.LauncherHost.MainForm).listBoxUrlRechercheYahoo.Items.Remove(entry);
                    }
                    keyword = entry.Split(new char[] { '|' })[0];
                    zone = entry.Split(new char[] { '|' })[1];
                    pageUrl = entry.Split(new char[] { '|' })[2];
                }
                if (engine == 2)
                {
                    if (this.googleUrls.Count == 0)
                    {
                        this.statusFlags[index] = 0;
                        return;
                    }
                    engineLabel = (string) LookupString(16130);
                    string entry = this.googleUrls[0];
                    this.googleUrls.Remove(entry);
                    if (AppResources.LauncherHost.IsConfigLoaded)
                    {
                        ((ContactExpress.FormMain) AppResources.LauncherHost.MainForm).listBoxUrlRechercheGoogle.Items.Remove(entry);
                    }
                    keyword = entry.Split(new char[] { '|' })[0];
                    zone = entry.Split(new char[] { '|' })[1];
                    pageUrl = entry.Split(new char[] { '|' })[2];
                }

                // A fresh WebDownload is built per page, with one extra header and the
                // DOWNLOAD_TIMER_CONTROLE timeout applied before OpenRead.
                WebDownload download = new WebDownload();
                string page = string.Empty;
                download.Headers.Add((string) LookupString(21488), (string) LookupString(21512));
                SetDownloadTimeout(download, download.DOWNLOAD_TIMER_CONTROLE);
                try
                {
                    // The body is always decoded as UTF-8, whatever charset the page declares.
                    using (StreamReader reader = new StreamReader(download.OpenRead(pageUrl), Encoding.UTF8))
                    {
                        page = reader.ReadToEnd();
                    }
                }
                catch
                {
                    // The entry was already removed from its queue, so a page that cannot be
                    // fetched is dropped.
                    this.statusFlags[index] = 0;
                    return;
                }
                // Lowercasing comes first, so the folding loop only needs lowercase accented
                // letters. Uppercase accented letters are handled only if ToLower maps them into
                // that set.
                page = page.ToLower();
                StringBuilder builder = new StringBuilder();
                // Folds accented Latin letters to plain ASCII, so "café" becomes "cafe" and word
                // lists need no accented variants.
                foreach (char ch in page.ToCharArray())
                {
                    if ((((ch == '\x00e4') || (ch == '\x00e1')) || (ch == '\x00e0')) || (((ch == '\x00e2') || (ch == '\x00e3')) || (ch == '\x00e5')))
                    {
                        builder.Append('a');
                    }
                    else if ((((ch == '\x00e9') || (ch == '\x00e8')) || (ch == '\x00ea')) || (ch == '\x00eb'))
                    {
                        builder.Append('e');
                    }
                    else if ((((ch == '\x00ec') || (ch == '\x00ed')) || (ch == '\x00ef')) || (ch == '\x00ee'))
                    {
                        builder.Append('i');
                    }
                    else if ((((ch == '\x00f2') || (ch == '\x00f3')) || ((ch == '\x00f4') || (ch == '\x00f6'))) || (ch == '\x00f5'))
                    {
                        builder.Append('o');
                    }
                    else if (((ch == '\x00f9') || (ch == '\x00fa')) || ((ch == '\x00fc') || (ch == '\x00fb')))
                    {
                        builder.Append('u');
                    }
                    else if ((ch == '\x00ff') || (ch == '\x00fd'))
                    {
                        builder.Append('y');
                    }
                    else if (ch == '\x00e7')
                    {
                        builder.Append('c');
                    }
                    else if (ch == '\x00f1')
                    {
                        builder.Append('n');
                    }
                    else if (ch == '\n')
                    {
                        // Newlines become spaces because '.' in .NET regexes does not match '\n'
                        // by default, letting the captures below span line breaks. Carriage
                        // returns are kept.
                        builder.Append(' ');
                    }
                    else
                    {
                        builder.Append(ch);
                    }
                }
                page = builder.ToString();
                // The replacements run on the folded text, so their search strings must already be
                // in folded, lowercase form.
                for (int i = 0; i < replacements.GetLength(0); i++)
                {
                    page = page.Replace((string) LookupString(replacements[i, 0]), (string) LookupString(replacements[i, 1]));
                }

                string firstLabel = string.Empty;
                bool firstAllowed = false;
                bool firstBlocked = false;
                // Groups[1] is empty when the pattern does not match, and that empty text fails
                // the length test.
                string firstCapture = Regex.Match(page, (string) LookupString(21846)).Groups[1].Value;
                // Captures of 10 characters or fewer are never scored, so both flags stay false
                // and the label gets no suffix.
                if (firstCapture.Length > 10)
                {
                    foreach (string word in this.allowList)
                    {
                        if (firstCapture.Contains(word))
                        {
                            firstAllowed = true;
                            break;
                        }
                    }
                    foreach (string word in this.blockList)
                    {
                        if (firstCapture.Contains(word))
                        {
                            firstBlocked = true;
                            break;
                        }
                    }
                }
                // The label is the base string, then the allowed suffix, then the blocked suffix.
                // A capture holding both kinds of word gets both suffixes.
                firstLabel = (string) LookupString(21892);
                if (firstAllowed)
                {
                    firstLabel = firstLabel + (string) LookupString(18234);
                }
                if (firstBlocked)
                {
                    firstLabel = firstLabel + (string) LookupString(18240);
                }

                string secondLabel = string.Empty;
                bool secondAllowed = false;
                bool secondBlocked = false;
                // Scored the same way as the first capture, but with its own pattern and base
                // label.
                string secondCapture = Regex.Match(page, (string) LookupString(21910)).Groups[1].Value;
                if (secondCapture.Length > 10)
                {
                    foreach (string word in this.allowList)
                    {
                        if (secondCapture.Contains(word))
                        {
                            secondAllowed = true;
                            break;
                        }
                    }
                    foreach (string word in this.blockList)
                    {
                        if (secondCapture.Contains(word))
                        {
                            secondBlocked = true;
                            break;
                        }
                    }
                }
                secondLabel = (string) LookupString(21960);
                if (secondAllowed)
                {
                    secondLabel = secondLabel + (string) LookupString(18234);
                }
                if (secondBlocked)
                {
                    secondLabel = secondLabel + (string) LookupString(18240);
                }

                // Each allowList entry is used as a regex pattern, so metacharacters in a word
                // change what it matches. For example, words matching 2 and 3 times give
                // allowMatches = 5.
                int allowMatches = 0;
                foreach (string pattern in this.allowList)
                {
                    allowMatches += Regex.Matches(page, pattern).Count;
                }

                // Any one condition lets the page through: an allow-word match, a selected item,
                // first run, or filter Mode 0. Otherwise the method only clears the flag.
                if ((allowMatches > 0) || (AppResources.LauncherHost.SelectedItem != null) || AppResources.LauncherHost.IsFirstRun || (((Configuration.WordFilter) AppResources.LauncherHost.PrimaryForm).Mode == 0))
                {
                    // Pages containing the marker string go to an extractor; all other pages go to
                    // the domain-queueing branch.
                    if (page.Contains((string) LookupString(14566)))
                    {
                        string separator = (string) LookupString(15704);
                        // The record field order is secondLabel, keyword, zone, firstLabel,
                        // allowMatches, original URL. Extractors receive it in place of the bare
                        // URL, so this order must match how they split it.
                        pageUrl = string.Concat(new string[] { secondLabel, separator, keyword, separator, zone, separator, firstLabel, separator, allowMatches.ToString(), separator, pageUrl });
                        // Because index is 4, this always reaches ScanDomains. Each case
                        // returns before statusFlags is cleared at the end of the method.
                        switch (index)
                        {
                            case 1:
                                ScanDomains(page, pageUrl, engineLabel, index);
                                return;
                            case 2:
                                ScanDomainsAlternate(page, pageUrl, engineLabel, index);
                                return;
                            case 3:
                                ScanDomains(page, pageUrl, engineLabel, index);
                                return;
                            case 4:
                                ScanDomains(page, pageUrl, engineLabel, index);
                                return;
                            case 5:
                                ScanDomains(page, pageUrl, engineLabel, index);
                                return;
                            case 6:
                                ScanDomains(page, pageUrl, engineLabel, index);
                                return;
                            case 7:
                                ScanDomainsInline(page, pageUrl, engineLabel, index);
                                return;
                            case 8:
                                ScanDomainsDeferred(page, pageUrl, engineLabel, index);
                                return;
                            case 9:
                                ScanDomains(page, pageUrl, engineLabel, index);
                                return;
                            case 10:
                                ScanDomains(page, pageUrl, engineLabel, index);
                                return;
                        }
                    }
                    else
                    {
                        string host = string.Empty;
                        try
                        {
                            // DnsSafeHost gives the bare host name, and the looked-up prefix
                            // string is then stripped from it. A URL the Uri constructor rejects
                            // leaves host empty.
                            host = new Uri(pageUrl).DnsSafeHost;
                            host = host.Replace((string) LookupString(18968), string.Empty);
                        }
                        catch
                        {
                            host = string.Empty;
                        }
                        Configuration.WordFilter filter = (Configuration.WordFilter) AppResources.LauncherHost.PrimaryForm;
                        // A non-empty host needs more than 3 allow-word matches, or first run.
                        // Mode 0 passes regardless of host or count.
                        if (((host != string.Empty) && (allowMatches > 3)) || ((host != string.Empty) && AppResources.LauncherHost.IsFirstRun) || (filter.Mode == 0))
                        {
                            if (filter.IsStrict)
                            {
                                // In strict mode, outside first run, the second capture must
                                // contain both an allowed and a blocked word, and zone must
                                // contain a looked-up string.
                                if (AppResources.LauncherHost.IsFirstRun || ((secondAllowed & secondBlocked) && zone.Contains((string) LookupString(18996))))
                                {
                                    int blockMatches = 0;
                                    // Counting stops as soon as two blocked-word matches are seen,
                                    // since two is all the test below needs.
                                    foreach (string pattern in this.blockList)
                                    {
                                        blockMatches += Regex.Matches(page, pattern).Count;
                                        if (blockMatches >= 2)
                                        {
                                            break;
                                        }
                                    }
                                    if ((blockMatches >= 2) || AppResources.LauncherHost.IsFirstRun)
                                    {
                                        EnqueueUrl(host);
                                    }
                                }
                            }
                            else if (zone.Contains((string) LookupString(21976)) || AppResources.LauncherHost.IsFirstRun)
                            {
                                EnqueueUrl(host);
                            }
                        }
                    }
                }
                this.statusFlags[index] = 0;
            }
            catch (Exception exception)
            {
                // Logs the engine slot, the page URL and the exception message. pageUrl may still
                // be empty if the failure happened before an entry was parsed.
                WriteLine(string.Concat(new string[] { (string) LookupString(21992), index.ToString(), (string) LookupString(22040), pageUrl, (string) LookupString(8474), exception.Message, (string) LookupString(14796) }));
                this.statusFlags[index] = 0;
                Configuration.WordFilter filter = (Configuration.WordFilter) AppResources.LauncherHost.PrimaryForm;
                // Even after a failure, the host may be queued. In non-strict mode this needs one
                // zone marker; in strict mode it needs both markers.
                if ((!filter.IsStrict && zone.Contains((string) LookupString(18980))) || (filter.IsStrict && zone.Contains((string) LookupString(18996)) && zone.Contains((string) LookupString(18980))))
                {
                    try
                    {
                        string host = new Uri(pageUrl).DnsSafeHost;
                        host = host.Replace((string) LookupString(18968), string.Empty);
                        EnqueueUrl(host);
                    }
                    catch
                    {
                        // Reached when the URL cannot be parsed into a host, or EnqueueUrl itself
                        // throws. The original exception's message is logged again.
                        WriteLine(string.Concat(new string[] { (string) LookupString(22048), pageUrl, (string) LookupString(8474), exception.Message, (string) LookupString(14796) }));
                    }
                }
            }
        }
    }
}
