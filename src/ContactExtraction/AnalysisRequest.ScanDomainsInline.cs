/*
 * Extracts candidate e-mail addresses from one page's text and queues each new one with a detail
 * string holding marker text, the source URL and a page-wide keyword count. Both methods run the
 * same steps: strip a fixed series of substrings, require a marker string, count block-list words
 * when the primary form's WordFilter is strict, then walk the regex matches through length,
 * substring, suffix and duplicate checks. The shared seenEmails collection is what stops an
 * address being queued twice across pages. Each call ends by writing zero into its statusFlags
 * slot, whether it succeeded or failed.
 */
using System;
using System.Collections.Specialized;
using System.Text.RegularExpressions;

namespace ContactExtraction
{
    internal partial class AnalysisRequest
    {
        /// <summary>
        /// Strips the page, finds addresses, marks each by the allow and block words in the 1000
        /// characters around its first occurrence, and queues it; ScanDomainsDeferred has the same
        /// body, so any change here must be made there too.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ScanDomainsInline(string pageText, string sourceUrl, string searchTag, int slotIndex)
        {
            string normalizedText = default(string);
            try
            {
                // The removals run in order on the output of the previous one, so text left joined
                // by an earlier removal can be caught by a later one; this is why the string at
                // 19266 is removed again after 19330 and 19350.
                pageText = (string)ReplaceText(pageText, LookupString(19050), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19072), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19094), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19106), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19126), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19146), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19164), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19180), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19198), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19218), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19230), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19266), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19278), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19298), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19330), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19350), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19266), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(22140), string.Empty);
                // Pages without this marker string are skipped entirely, and nothing is queued for
                // them.
                if (ContainsText(pageText, LookupString(14566)))
                {
                    Match match = (Match)MatchRegex(new Regex((string)LookupString(19368)), pageText);
                    GetMatchCount(MatchesRegex(pageText, LookupString(14566)));
                    // Stays zero when the filter is not strict; otherwise it holds one total for
                    // the whole page, and every address queued from this page carries that same
                    // number.
                    int keywordHits = 0;
                    if (((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).IsStrict)
                    {
                    StringEnumerator filterWordEnumerator = (StringEnumerator)GetStringEnumerator(blockList);
                    while (filterWordEnumerator.MoveNext())
                    {
                        string filterWord = filterWordEnumerator.Current;
                        // For a block word containing the 15442 string, both the page and the word
                        // have that string swapped for the 8502 string before matching, so the two
                        // sides compare in the same form; other words are matched against the page
                        // as it stands.
                        if (ContainsText(filterWord, LookupString(15442)))
                        {
                            normalizedText = (string)ReplaceText(pageText, LookupString(15442), LookupString(8502));
                            keywordHits += GetMatchCount(MatchesRegex(normalizedText, ReplaceText(filterWord, LookupString(15442), LookupString(8502))));
                            continue;
                        }

                        keywordHits += GetMatchCount(MatchesRegex(pageText, filterWord));
                    }
                    }

                    // Matches are walked in page order through Match.NextMatch-style chaining
                    // until a failed match ends the chain.
                    while (IsGroupSuccess(match))
                    {
                        // Runs once per match, so a page with many matches still gives the host a
                        // chance to handle pending events between them.
                        ProcessEvents();
                        string email = match.ToString();
                        // The match is advanced before any filter runs, so every rejected
                        // candidate still moves the loop forward.
                        match = (Match)GetNextMatch(match);
                        // The length bounds of 6 to 45 are inclusive and are checked before the
                        // trailing dots are trimmed.
                        if (ContainsText(email, LookupString(15650)) && GetLength(email) <= 45 && GetLength(email) >= 6)
                        {
                            email = (string)TrimEndChars(email, new char[] { '.' });
                            if (!ContainsText(email, LookupString(19428)) && !ContainsText(email, LookupString(19440)) && !ContainsText(email, LookupString(19452)) && !ContainsText(email, LookupString(19460)) && !ContainsText(email, LookupString(19468)))
                            {
                                if (LastIndexOfChar(email, '.') >= GetLength(email) - 5 && !ContainsString(seenEmails, email))
                                {
                                    string flags = string.Empty;
                                    bool isAllowed = false;
                                    bool isBlocked = false;
                                    // The split uses the trimmed address, which came from this
                                    // same page text, so it occurs at least once and index 1
                                    // always exists; [0] is everything before its first
                                    // occurrence, and [1] runs only up to a second occurrence if
                                    // there is one.
                                    string textBefore = (string)((object[])SplitText(pageText, new string[] { email }, System.StringSplitOptions.None))[0];
                                    string textAfter = (string)((object[])SplitText(pageText, new string[] { email }, System.StringSplitOptions.None))[1];
                                    // Keeps the 500 characters nearest the address: the tail of
                                    // the text before it here, and the head of the text after it
                                    // below.
                                    if (GetLength(textBefore) > 500)
                                    {
                                        textBefore = (string)SubstringRange(textBefore, GetLength(textBefore) - 500, 500);
                                    }

                                    if (GetLength(textAfter) > 500)
                                    {
                                        textAfter = (string)SubstringRange(textAfter, 0, 500);
                                    }

                                    // The two halves are joined with no separator and lowercased,
                                    // so the allow and block words are matched against lowercase
                                    // text, and a word can also match across the join.
                                    string context = (string)ToLowerText(ConcatObjects(textBefore, textAfter));
                                    StringEnumerator allowWordEnumerator = (StringEnumerator)GetStringEnumerator(allowList);
                                    // The first allow word found is enough to set isAllowed; the
                                    // remaining words are not checked.
                                    while (allowWordEnumerator.MoveNext())
                                    {
                                        string allowWord = allowWordEnumerator.Current;
                                        if (ContainsText(context, allowWord))
                                        {
                                            isAllowed = true;
                                            break;
                                        }
                                    }

                                    // Independent of the allow result, so one address can be both
                                    // allowed and blocked and then carry both markers.
                                    StringEnumerator blockWordEnumerator = (StringEnumerator)GetStringEnumerator(blockList);
                                    while (blockWordEnumerator.MoveNext())
                                    {
                                        string blockWord = blockWordEnumerator.Current;
                                        if (ContainsText(context, blockWord))
                                        {
                                            isBlocked = true;
                                            break;
                                        }
                                    }

                                    // The flags always start with the 22166 string; the allow
                                    // marker and then the block marker are appended in that fixed
                                    // order.
                                    flags = (string)LookupString(22166);
                                    if (isAllowed)
                                    {
                                        flags = (string)ConcatObjects(flags, LookupString(18234));
                                    }

                                    if (isBlocked)
                                    {
                                        flags = (string)ConcatObjects(flags, LookupString(18240));
                                    }

                                    // The address is recorded before queuing, so it is not queued
                                    // again later, even by another page.
                                    AddString(seenEmails, email);
                                    QueueContactEmail(email, (string)ConcatStrings(new string[] { flags, (string)LookupString(15704), sourceUrl, (string)LookupString(15704), keywordHits.ToString() }), searchTag);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends processing for the rest of this page, but addresses already
                // queued stay queued; the log line names the slot, the message and the URL.
                WriteLine(ConcatStrings(new string[] { (string)LookupString(22186), slotIndex.ToString(), (string)LookupString(8786), (string)GetExceptionMessage(ex), (string)LookupString(22232), sourceUrl }));
            }

            statusFlags[slotIndex] = 0;
        }

        /// <summary>
        /// Same steps and same shared state as ScanDomainsInline, line for line; the two must be
        /// kept identical.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ScanDomainsDeferred(string pageText, string sourceUrl, string searchTag, int slotIndex)
        {
            string normalizedText = default(string);
            try
            {
                // The same ordered removals as in ScanDomainsInline, including removing the 19266
                // string a second time near the end.
                pageText = (string)ReplaceText(pageText, LookupString(19050), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19072), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19094), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19106), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19126), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19146), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19164), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19180), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19198), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19218), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19230), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19266), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19278), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19298), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19330), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19350), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(19266), string.Empty);
                pageText = (string)ReplaceText(pageText, LookupString(22140), string.Empty);
                if (ContainsText(pageText, LookupString(14566)))
                {
                    // The regex is built from the 19368 string on every call and run over the
                    // stripped text.
                    Match match = (Match)MatchRegex(new Regex((string)LookupString(19368)), pageText);
                    GetMatchCount(MatchesRegex(pageText, LookupString(14566)));
                    int keywordHits = 0;
                    // Block-list counting only happens in strict mode; the total is attached
                    // unchanged to every address from this page.
                    if (((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).IsStrict)
                    {
                    StringEnumerator filterWordEnumerator = (StringEnumerator)GetStringEnumerator(blockList);
                    while (filterWordEnumerator.MoveNext())
                    {
                        string filterWord = filterWordEnumerator.Current;
                        if (ContainsText(filterWord, LookupString(15442)))
                        {
                            normalizedText = (string)ReplaceText(pageText, LookupString(15442), LookupString(8502));
                            keywordHits += GetMatchCount(MatchesRegex(normalizedText, ReplaceText(filterWord, LookupString(15442), LookupString(8502))));
                            continue;
                        }

                        keywordHits += GetMatchCount(MatchesRegex(pageText, filterWord));
                    }
                    }

                    while (IsGroupSuccess(match))
                    {
                        ProcessEvents();
                        string email = match.ToString();
                        // Advanced first, so candidates rejected by the checks below still move
                        // the loop forward.
                        match = (Match)GetNextMatch(match);
                        if (ContainsText(email, LookupString(15650)) && GetLength(email) <= 45 && GetLength(email) >= 6)
                        {
                            email = (string)TrimEndChars(email, new char[] { '.' });
                            if (!ContainsText(email, LookupString(19428)) && !ContainsText(email, LookupString(19440)) && !ContainsText(email, LookupString(19452)) && !ContainsText(email, LookupString(19460)) && !ContainsText(email, LookupString(19468)))
                            {
                                // Same four-character suffix limit and seenEmails duplicate check
                                // as ScanDomainsInline.
                                if (LastIndexOfChar(email, '.') >= GetLength(email) - 5 && !ContainsString(seenEmails, email))
                                {
                                    string flags = string.Empty;
                                    bool isAllowed = false;
                                    bool isBlocked = false;
                                    // As in ScanDomainsInline, only the first occurrence of the
                                    // address in the page decides its context.
                                    string textBefore = (string)((object[])SplitText(pageText, new string[] { email }, System.StringSplitOptions.None))[0];
                                    string textAfter = (string)((object[])SplitText(pageText, new string[] { email }, System.StringSplitOptions.None))[1];
                                    if (GetLength(textBefore) > 500)
                                    {
                                        textBefore = (string)SubstringRange(textBefore, GetLength(textBefore) - 500, 500);
                                    }

                                    if (GetLength(textAfter) > 500)
                                    {
                                        textAfter = (string)SubstringRange(textAfter, 0, 500);
                                    }

                                    // The context holds at most 1000 characters, 500 on each side,
                                    // lowercased before the list words are searched.
                                    string context = (string)ToLowerText(ConcatObjects(textBefore, textAfter));
                                    StringEnumerator allowWordEnumerator = (StringEnumerator)GetStringEnumerator(allowList);
                                    while (allowWordEnumerator.MoveNext())
                                    {
                                        string allowWord = allowWordEnumerator.Current;
                                        if (ContainsText(context, allowWord))
                                        {
                                            isAllowed = true;
                                            break;
                                        }
                                    }

                                    StringEnumerator blockWordEnumerator = (StringEnumerator)GetStringEnumerator(blockList);
                                    while (blockWordEnumerator.MoveNext())
                                    {
                                        string blockWord = blockWordEnumerator.Current;
                                        if (ContainsText(context, blockWord))
                                        {
                                            isBlocked = true;
                                            break;
                                        }
                                    }

                                    flags = (string)LookupString(22166);
                                    if (isAllowed)
                                    {
                                        flags = (string)ConcatObjects(flags, LookupString(18234));
                                    }

                                    if (isBlocked)
                                    {
                                        flags = (string)ConcatObjects(flags, LookupString(18240));
                                    }

                                    // Adding to the shared seenEmails before queuing keeps later
                                    // pages from queuing this address again.
                                    AddString(seenEmails, email);
                                    QueueContactEmail(email, (string)ConcatStrings(new string[] { flags, (string)LookupString(15704), sourceUrl, (string)LookupString(15704), keywordHits.ToString() }), searchTag);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logging is the only handling; the method continues on to release its slot
                // afterwards.
                WriteLine(ConcatStrings(new string[] { (string)LookupString(22186), slotIndex.ToString(), (string)LookupString(8786), (string)GetExceptionMessage(ex), (string)LookupString(22232), sourceUrl }));
            }

            statusFlags[slotIndex] = 0;
        }
    }
}
