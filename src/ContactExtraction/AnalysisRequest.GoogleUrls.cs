/*
 * Sorts each search-result address using two word lists and either follows it or records it, and
 * also pulls candidate contact addresses out of page text. ProcessGoogleUrl checks the address
 * and its host against addressKeywords and, in strict mode, blockList, and builds a tag from the matches.
 * It then either hands the address to EnqueueHost or stores a labelled entry in googleUrls and the
 * main form's list. QueueBingPageEmails cleans the text, scans it with a regex and passes filtered,
 * unseen matches to QueueContactEmail.
 */
using System;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using AppResources;
using Configuration;

namespace ContactExtraction
{
    internal partial class AnalysisRequest
    {
        /// <summary>
        /// Host matches take precedence over address-only matches, both for the tag and for whether
        /// the link is followed.
        /// </summary>
        private void ProcessGoogleUrl(string url, string keyword)
        {
            if (StopRequested)
            {
                NormalizeAddress(url);
            }

            string lowerUrl = (string)ToLowerText(url);
            string host = string.Empty;
            // If Uri cannot parse the address, host stays empty and the exception is swallowed, so
            // matching goes on with the lowercased address alone.
            try
            {
                host = (string)ReplaceText(GetDnsSafeHost(new Uri(url)), LookupString(18968), string.Empty);
            }
            catch
            {
            }

            bool urlMatchesLine = false;
            bool hostMatchesLine = false;
            StringEnumerator lines = (StringEnumerator)GetStringEnumerator(addressKeywords);
            // The loop stops at the first line found in the host, so urlMatchesLine only reflects
            // the lines checked up to that point.
            while (MoveNextString(lines))
            {
                string line = (string)GetStringCurrent(lines);
                if (ContainsText(lowerUrl, line))
                {
                    urlMatchesLine = true;
                }
                if (ContainsText(host, line))
                {
                    hostMatchesLine = true;
                    break;
                }
            }

            bool urlBlocked = false;
            bool hostBlocked = false;
            // The block list is read only in strict mode; otherwise both blocked flags stay false.
            if (((WordFilter)LauncherHost.PrimaryForm).IsStrict)
            {
                StringEnumerator blockedWords = (StringEnumerator)GetStringEnumerator(blockList);
                while (MoveNextString(blockedWords))
                {
                    string word = (string)GetStringCurrent(blockedWords);
                    if (ContainsText(lowerUrl, word))
                    {
                        urlBlocked = true;
                    }
                    if (ContainsText(host, word))
                    {
                        hostBlocked = true;
                        break;
                    }
                }
            }

            // The tag holds at most one wanted marker and, in strict mode, at most one block
            // marker, with the host taking precedence in each; a host match plus an address-only
            // block yields both markers in that order.
            string tag = string.Empty;
            if (hostMatchesLine)
            {
                tag = (string)ConcatObjects(tag, LookupString(18980));
            }
            else if (urlMatchesLine)
            {
                tag = (string)ConcatObjects(tag, LookupString(18988));
            }

            if (((WordFilter)LauncherHost.PrimaryForm).IsStrict)
            {
                if (hostBlocked)
                {
                    tag = (string)ConcatObjects(tag, LookupString(18996));
                }
                else if (urlBlocked)
                {
                    tag = (string)ConcatObjects(tag, LookupString(19004));
                }
            }

            // On a first run with Mode 0, every address is listed and none is sent to EnqueueHost.
            bool listAll = LauncherHost.IsFirstRun && ((WordFilter)LauncherHost.PrimaryForm).Mode == 0;
            // Only a link whose address matches but whose non-empty host does not is followed;
            // such links are neither counted nor listed.
            if (!listAll && urlMatchesLine && !hostMatchesLine && StringNotEquals(host, string.Empty))
            {
                AddString(pendingUrls, url);
                EnqueueHost(url);
                return;
            }

            GoogleCount++;
            url = (string)ConcatStrings(new string[] { (string)LookupString(19012), keyword, (string)LookupString(19036), tag, (string)LookupString(15704), url });
            // Tagged entries are inserted at index 0 so the newest one shows first, while untagged
            // ones are appended; googleUrls is always updated, but the list box only once
            // configuration is loaded.
            if (StringNotEquals(tag, string.Empty))
            {
                if (LauncherHost.IsConfigLoaded)
                {
                    InsertItem(GetItems(((ContactExpress.FormMain)LauncherHost.MainForm).listBoxUrlRechercheGoogle), 0, url);
                }
                InsertString(googleUrls, 0, url);
            }
            else
            {
                if (LauncherHost.IsConfigLoaded)
                {
                    AddItem(GetItems(((ContactExpress.FormMain)LauncherHost.MainForm).listBoxUrlRechercheGoogle), url);
                }
                AddString(googleUrls, url);
            }
        }

        /// <summary>
        /// Any exception ends the whole scan and is written out with its message.
        /// </summary>
        private void QueueBingPageEmails(string content)
        {
            Match match;
            string address;
            try
            {
                content = (string)ToLowerText(content);
                content = (string)ReplaceText(content, LookupString(17034), string.Empty);
                content = (string)ReplaceText(content, LookupString(17054), string.Empty);
                content = (string)ToLowerText(content);
                content = (string)ReplaceText(content, LookupString(17034), string.Empty);
                content = (string)ReplaceText(content, LookupString(17054), string.Empty);
                content = (string)ReplaceRegex(content, LookupString(17726), LookupString(8502));
                content = (string)ReplaceText(content, LookupString(19050), string.Empty);
                content = (string)ReplaceText(content, LookupString(19072), string.Empty);
                content = (string)ReplaceText(content, LookupString(19094), string.Empty);
                content = (string)ReplaceText(content, LookupString(19106), string.Empty);
                content = (string)ReplaceText(content, LookupString(19126), string.Empty);
                content = (string)ReplaceText(content, LookupString(19146), string.Empty);
                content = (string)ReplaceText(content, LookupString(19164), string.Empty);
                content = (string)ReplaceText(content, LookupString(19180), string.Empty);
                content = (string)ReplaceText(content, LookupString(19198), string.Empty);
                content = (string)ReplaceText(content, LookupString(19218), string.Empty);
                content = (string)ReplaceText(content, LookupString(19230), string.Empty);
                content = (string)ReplaceText(content, LookupString(19266), string.Empty);
                content = (string)ReplaceText(content, LookupString(19278), string.Empty);
                content = (string)ReplaceText(content, LookupString(19298), string.Empty);
                content = (string)ReplaceText(content, LookupString(19330), string.Empty);
                content = (string)ReplaceText(content, LookupString(19350), string.Empty);
                content = (string)ReplaceText(content, LookupString(19266), string.Empty);

                // Both markers must appear in the cleaned text, otherwise the regex scan is
                // skipped.
                if (!ContainsText(content, LookupString(14566)))
                {
                    return;
                }
                if (!ContainsText(content, LookupString(15650)))
                {
                    return;
                }

                match = (Match)MatchRegex(new Regex((string)LookupString(19368)), content);
                while (IsGroupSuccess(match))
                {
                    ProcessEvents();
                    address = match.ToString();
                    // The next match is fetched before the filters, so each continue moves on to a
                    // new candidate instead of repeating the same one.
                    match = (Match)GetNextMatch(match);

                    if (!ContainsText(address, LookupString(15650)))
                    {
                        continue;
                    }
                    // Length bounds are checked before trailing dots are trimmed: 45 characters
                    // passes, while 46 or 5 is skipped.
                    if (GetLength(address) > 45)
                    {
                        continue;
                    }
                    if (GetLength(address) < 6)
                    {
                        continue;
                    }
                    address = (string)TrimEndChars(address, new char[] { '.' });
                    if (ContainsText(address, LookupString(17678))
                        || ContainsText(address, LookupString(19428))
                        || ContainsText(address, LookupString(19440))
                        || ContainsText(address, LookupString(19452))
                        || ContainsText(address, LookupString(19460))
                        || ContainsText(address, LookupString(19468)))
                    {
                        continue;
                    }
                    if (LastIndexOfChar(address, '.') < GetLength(address) - 5)
                    {
                        continue;
                    }
                    address = (string)ToLowerText(address);
                    // An address already in seenEmails is not queued again.
                    if (ContainsString(seenEmails, address))
                    {
                        continue;
                    }
                    QueueContactEmail(address, (string)LookupString(19476), (string)LookupString(16104));
                }
            }
            catch (Exception ex)
            {
                WriteLine(ConcatObjects(LookupString(19504), GetExceptionMessage(ex)));
            }
        }
    }
}
