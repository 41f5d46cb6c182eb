/*
 * Pulls candidate e-mail addresses out of one page's text and queues each new one together with a
 * detail string made of marker text, the source URL and a keyword count for the whole page. Both
 * methods run the same steps in the same order. They remove a fixed series of substrings, require
 * a marker string, count block-list words when the primary form's WordFilter is strict, then pass
 * each regex match through length, substring, suffix and duplicate checks. The seenEmails
 * collection is shared by both methods, so an address is queued only once across pages. Each call
 * ends by writing zero into its statusFlags slot, whether it succeeded or failed.
 */
using System;
using System.Collections.Specialized;
using System.Text.RegularExpressions;

namespace ContactExtraction
{
    internal partial class AnalysisRequest
    {
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ScanDomains(string content, string source, string origin, int slot)
        {
            // Holds the page text with the 15442 string swapped out; it is rebuilt for each block
            // word that contains that string.
            string replaced = null;
            try
            {
                // Each removal works on the result of the one before it, so text that an earlier
                // removal joins together can still be caught by a later one.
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
                // The 19266 string is removed a second time here because the 19278 to 19350
                // removals can leave new instances of it behind.
                content = (string)ReplaceText(content, LookupString(19266), string.Empty);
                content = (string)ReplaceText(content, LookupString(22140), string.Empty);
                // A page that lacks the 14566 string is skipped, and nothing from it is queued.
                if (ContainsText(content, LookupString(14566)))
                {
                    // The regex is built from the 19368 string on every call and is run over the
                    // text after the removals.
                    Match match = (Match)MatchRegex(new Regex((string)LookupString(19368)), content);
                    // Stays zero unless the filter is strict; any total is for the whole page and
                    // is attached unchanged to every address queued from it.
                    int keywordCount = 0;
                    if (((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).IsStrict)
                    {
                        StringEnumerator words = (StringEnumerator)GetStringEnumerator(blockList);
                        while (MoveNextString(words))
                        {
                            string word = (string)GetStringCurrent(words);
                            // For a word containing the 15442 string, both the page and the word
                            // have it replaced by the 8502 string, so the two sides are matched in
                            // the same form.
                            if (ContainsText(word, LookupString(15442)))
                            {
                                replaced = (string)ReplaceText(content, LookupString(15442), LookupString(8502));
                                keywordCount += GetMatchCount(MatchesRegex(replaced, ReplaceText(word, LookupString(15442), LookupString(8502))));
                            }
                            else
                            {
                                keywordCount += GetMatchCount(MatchesRegex(content, word));
                            }
                        }
                    }

                    // Walks the matches in page order; the first failed match ends the loop.
                    while (IsGroupSuccess(match))
                    {
                        // Runs once per match, which lets pending events be handled during a long
                        // page.
                        ProcessEvents();
                        string email = match.ToString();
                        // The match is advanced before any check runs, so a `continue` on a
                        // rejected candidate cannot loop forever.
                        match = (Match)GetNextMatch(match);
                        if (!(ContainsText(email, LookupString(15650)) && GetLength(email) <= 45 && GetLength(email) >= 6))
                        {
                            continue;
                        }

                        // Only trailing dots are removed; a leading or inner dot stays in place.
                        email = (string)TrimEndChars(email, new char[] { '.' });
                        if (ContainsText(email, LookupString(19428))
                            || ContainsText(email, LookupString(19440))
                            || ContainsText(email, LookupString(19452))
                            || ContainsText(email, LookupString(19460))
                            || ContainsText(email, LookupString(19468))
                            || LastIndexOfChar(email, '.') < GetLength(email) - 5
                            || ContainsString(seenEmails, email))
                        {
                            continue;
                        }

                        string tags = string.Empty;
                        bool hasAllowWord = false;
                        bool hasBlockWord = false;
                        // The trimmed address is a prefix of a match from this same text, so the
                        // split always gives at least two parts; [0] ends at the first occurrence,
                        // and [1] stops at a second occurrence if there is one.
                        string before = ((string[])SplitText(content, new string[] { email }, StringSplitOptions.None))[0];
                        string after = ((string[])SplitText(content, new string[] { email }, StringSplitOptions.None))[1];
                        // Keeps the 500 characters nearest the address: with 1200 characters
                        // before it, the substring starts at 700.
                        if (GetLength(before) > 500)
                        {
                            before = (string)SubstringRange(before, GetLength(before) - 500, 500);
                        }

                        if (GetLength(after) > 500)
                        {
                            after = (string)SubstringRange(after, 0, 500);
                        }

                        // The halves are joined with no separator and lowercased, so a list word
                        // can match across the join and is compared against lowercase text.
                        string context = (string)ToLowerText(string.Concat(before, after));
                        StringEnumerator enumerator = (StringEnumerator)GetStringEnumerator(allowList);
                        // The first allow word found sets the flag and stops the scan.
                        while (MoveNextString(enumerator))
                        {
                            string allowWord = (string)GetStringCurrent(enumerator);
                            if (!ContainsText(context, allowWord))
                            {
                                continue;
                            }

                            hasAllowWord = true;
                            break;
                        }

                        // Checked independently of the allow result, so an address can carry both
                        // markers.
                        enumerator = (StringEnumerator)GetStringEnumerator(blockList);
                        while (MoveNextString(enumerator))
                        {
                            string blockWord = (string)GetStringCurrent(enumerator);
                            if (!ContainsText(context, blockWord))
                            {
                                continue;
                            }

                            hasBlockWord = true;
                            break;
                        }

                        // The tags always start with the 22166 string, then the allow marker and
                        // then the block marker are added, in that order.
                        tags = (string)LookupString(22166);
                        if (hasAllowWord)
                        {
                            tags += LookupString(18234);
                        }

                        if (hasBlockWord)
                        {
                            tags += LookupString(18240);
                        }

                        // Recorded before queuing, so no later page queues this address again.
                        AddString(seenEmails, email);
                        // The detail string is the tags, the source and the keyword count, joined
                        // by the 15704 string.
                        QueueContactEmail(email, (string)ConcatStrings(new string[] { tags, (string)LookupString(15704), source, (string)LookupString(15704), keywordCount.ToString() }), origin);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception stops work on the rest of this page, but addresses already queued
                // stay queued; the log line names the slot, the message and the source.
                WriteLine(ConcatStrings(new string[] { (string)LookupString(22186), slot.ToString(), (string)LookupString(8786), (string)GetExceptionMessage(ex), (string)LookupString(22232), source }));
            }

            // Reached on both success and failure, so the slot is always reset to zero.
            statusFlags[slot] = 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ScanDomainsAlternate(string content, string source, string origin, int slot)
        {
            string replaced = null;
            // Only the exception message is logged; the slot is still cleared after the catch.
            try
            {
                // The same ordered removals as in ScanDomains, including the second removal of the
                // 19266 string.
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
                content = (string)ReplaceText(content, LookupString(22140), string.Empty);
                if (ContainsText(content, LookupString(14566)))
                {
                    Match match = (Match)MatchRegex(new Regex((string)LookupString(19368)), content);
                    int keywordCount = 0;
                    // As in ScanDomains, block words are counted only in strict mode, and the
                    // count covers the whole page.
                    if (((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).IsStrict)
                    {
                        StringEnumerator words = (StringEnumerator)GetStringEnumerator(blockList);
                        while (MoveNextString(words))
                        {
                            string word = (string)GetStringCurrent(words);
                            if (ContainsText(word, LookupString(15442)))
                            {
                                replaced = (string)ReplaceText(content, LookupString(15442), LookupString(8502));
                                keywordCount += GetMatchCount(MatchesRegex(replaced, ReplaceText(word, LookupString(15442), LookupString(8502))));
                            }
                            else
                            {
                                keywordCount += GetMatchCount(MatchesRegex(content, word));
                            }
                        }
                    }

                    while (IsGroupSuccess(match))
                    {
                        ProcessEvents();
                        string email = match.ToString();
                        // The match is advanced first, so rejected candidates still move the loop
                        // forward.
                        match = (Match)GetNextMatch(match);
                        if (!(ContainsText(email, LookupString(15650)) && GetLength(email) <= 45 && GetLength(email) >= 6))
                        {
                            continue;
                        }

                        email = (string)TrimEndChars(email, new char[] { '.' });
                        // The same five substring rejections, the same four-character suffix limit
                        // and the same duplicate check as ScanDomains.
                        if (ContainsText(email, LookupString(19428))
                            || ContainsText(email, LookupString(19440))
                            || ContainsText(email, LookupString(19452))
                            || ContainsText(email, LookupString(19460))
                            || ContainsText(email, LookupString(19468))
                            || LastIndexOfChar(email, '.') < GetLength(email) - 5
                            || ContainsString(seenEmails, email))
                        {
                            continue;
                        }

                        string tags = string.Empty;
                        bool hasAllowWord = false;
                        bool hasBlockWord = false;
                        // Only the first occurrence of the address decides its context, even if
                        // the address appears again later in the page.
                        string before = ((string[])SplitText(content, new string[] { email }, StringSplitOptions.None))[0];
                        string after = ((string[])SplitText(content, new string[] { email }, StringSplitOptions.None))[1];
                        if (GetLength(before) > 500)
                        {
                            before = (string)SubstringRange(before, GetLength(before) - 500, 500);
                        }

                        if (GetLength(after) > 500)
                        {
                            after = (string)SubstringRange(after, 0, 500);
                        }

                        // The context is at most 1000 characters, 500 on each side, lowercased
                        // before the list words are searched.
                        string context = (string)ToLowerText(string.Concat(before, after));
                        StringEnumerator enumerator = (StringEnumerator)GetStringEnumerator(allowList);
                        while (MoveNextString(enumerator))
                        {
                            string allowWord = (string)GetStringCurrent(enumerator);
                            if (!ContainsText(context, allowWord))
                            {
                                continue;
                            }

                            hasAllowWord = true;
                            break;
                        }

                        enumerator = (StringEnumerator)GetStringEnumerator(blockList);
                        while (MoveNextString(enumerator))
                        {
                            string blockWord = (string)GetStringCurrent(enumerator);
                            if (!ContainsText(context, blockWord))
                            {
                                continue;
                            }

                            hasBlockWord = true;
                            break;
                        }

                        tags = (string)LookupString(22166);
                        if (hasAllowWord)
                        {
                            tags += LookupString(18234);
                        }

                        if (hasBlockWord)
                        {
                            tags += LookupString(18240);
                        }

                        // Adding to seenEmails before queuing keeps later pages from queuing this
                        // address again.
                        AddString(seenEmails, email);
                        QueueContactEmail(email, (string)ConcatStrings(new string[] { tags, (string)LookupString(15704), source, (string)LookupString(15704), keywordCount.ToString() }), origin);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLine(ConcatStrings(new string[] { (string)LookupString(22186), slot.ToString(), (string)LookupString(8786), (string)GetExceptionMessage(ex), (string)LookupString(22232), source }));
            }

            // The slot is cleared whether or not the scan threw.
            statusFlags[slot] = 0;
        }
    }
}
