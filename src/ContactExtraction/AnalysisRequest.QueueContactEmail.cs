/*
 * Filters one scraped email address and adds it as a row to the main results list, or queues it
 * when another call is still working. The isQueueingEmail flag marks a call in progress: it is set
 * before filtering and cleared on every exit path. The pipe-separated details string is turned
 * into option flags, checked against the shared addressKeywords, blockList, addedKeys and domainKeywords
 * collections, and passed to AnalyzeContact, whose status sets the row's label and colour.
 * Afterwards the local part is counted in seenLocalParts and repeatedLocalParts, which can set IsPaused.
 */
using System;
using System.Collections.Specialized;

namespace ContactExtraction
{
    internal partial class AnalysisRequest
    {
        /// <summary>
        /// details must hold at least eight pipe-separated fields. Fields 0 to 5 are option texts,
        /// field 6 is the real details text and field 7 is a number passed on as limit. A string
        /// with fewer fields throws, and the catch block logs the failure.
        /// </summary>
        private void QueueContactEmail(string email, string details, string url)
        {
            try
            {
                // While isStopped is set, the address is dropped without being queued, and the
                // in-progress flag is cleared.
                if (isStopped)
                {
                    isQueueingEmail = false;
                    return;
                }
                // A set flag means another call has not finished. The entry is kept as email,
                // details and url joined by the same looked-up separator, instead of being
                // processed now.
                if (isQueueingEmail)
                {
                    AddString(pendingEmails, ConcatStrings(new string[] { email, (string)LookupString(22748), details, (string)LookupString(22748), url }));
                    if (AppResources.LauncherHost.IsConfigLoaded)
                    {
                        AddItem(GetItems(((ContactExpress.FormMain)AppResources.LauncherHost.MainForm).listBoxEmailAttente), ConcatStrings(new string[] { email, (string)LookupString(22748), details, (string)LookupString(22748), url }));
                    }
                    return;
                }
                // The flag is set before any work, and every later return clears it again.
                isQueueingEmail = true;
                // The ending is taken from the last dot onward. If it is not in domainFilter,
                // short endings are rejected unless this is a first run with WordFilter mode 0.
                // For example, ".fr" (length 3) is dropped and ".com" (length 4) goes on.
                if (!ContainsText(domainFilter, SubstringFrom(email, LastIndexOfChar(email, '.'))))
                {
                    if (!AppResources.LauncherHost.IsFirstRun || ((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).Mode != 0)
                    {
                        if (GetLength(SubstringFrom(email, LastIndexOfChar(email, '.'))) <= 3)
                        {
                            isQueueingEmail = false;
                            return;
                        }
                    }
                }
                string primaryNote = string.Empty;
                string secondaryNote = string.Empty;
                // Each flag records whether one option field contains one of two looked-up
                // markers, an A and a B variant. All of them are passed to AnalyzeContact.
                bool part4HasA = false;
                bool part1HasA = false;
                bool part3HasC = false;
                bool part3HasD = false;
                bool part0HasA = false;
                bool part2HasA = false;
                bool isSkipped = false;
                string category = string.Empty;
                bool matchesUrlLine = false;
                bool isBlocked = false;
                bool part4HasB = false;
                bool part1HasB = false;
                bool part3HasE = false;
                bool part3HasF = false;
                bool part0HasB = false;
                bool part2HasB = false;
                // The original string is kept so the option prefix can be rebuilt later by
                // removing field 6 from it.
                string originalDetails = details;
                string part0 = (string)((object[])SplitString(details, new char[] { '|' }))[0];
                string part1 = (string)((object[])SplitString(details, new char[] { '|' }))[1];
                string part2 = (string)((object[])SplitString(details, new char[] { '|' }))[2];
                string part3 = (string)((object[])SplitString(details, new char[] { '|' }))[3];
                string part4 = (string)((object[])SplitString(details, new char[] { '|' }))[4];
                string part5 = (string)((object[])SplitString(details, new char[] { '|' }))[5];
                int limit = ToInt16FromText(((object[])SplitString(details, new char[] { '|' }))[7]);
                // details is reassigned only after field 7 is read, because every split above must
                // work on the full original string.
                details = (string)((object[])SplitString(details, new char[] { '|' }))[6];
                if (ContainsText(part4, LookupString(18234)))
                {
                    part4HasA = true;
                }
                if (ContainsText(part1, LookupString(18234)))
                {
                    part1HasA = true;
                }
                if (ContainsText(part2, LookupString(18234)))
                {
                    part2HasA = true;
                }
                // Either field 3 marker sets the same note text. A second match overwrites the
                // note rather than adding to it.
                if (ContainsText(part3, LookupString(18988)))
                {
                    part3HasC = true;
                    primaryNote = (string)LookupString(22754);
                }
                if (ContainsText(part3, LookupString(18980)))
                {
                    part3HasD = true;
                    primaryNote = (string)LookupString(22754);
                }
                if (ContainsText(part0, LookupString(18234)))
                {
                    part0HasA = true;
                }
                if (StringEquals(part4, LookupString(22766)))
                {
                    isSkipped = true;
                }
                if (ContainsText(part4, LookupString(18240)))
                {
                    part4HasB = true;
                }
                if (ContainsText(part1, LookupString(18240)))
                {
                    part1HasB = true;
                }
                if (ContainsText(part2, LookupString(18240)))
                {
                    part2HasB = true;
                }
                if (ContainsText(part3, LookupString(19004)))
                {
                    part3HasE = true;
                    secondaryNote = (string)LookupString(22754);
                }
                if (ContainsText(part3, LookupString(18996)))
                {
                    part3HasF = true;
                    secondaryNote = (string)LookupString(22754);
                }
                if (ContainsText(part0, LookupString(18240)))
                {
                    part0HasB = true;
                }
                // The three category checks run in order, so when several match, the last one
                // decides the category. The note text is appended once for each match.
                if (ContainsText(details, LookupString(16462)))
                {
                    category = (string)LookupString(16104);
                    primaryNote = (string)ConcatObjects(primaryNote, LookupString(22792));
                }
                if (ContainsText(details, LookupString(16560)))
                {
                    category = (string)LookupString(16116);
                    primaryNote = (string)ConcatObjects(primaryNote, LookupString(22792));
                }
                if (ContainsText(details, LookupString(16642)))
                {
                    category = (string)LookupString(16130);
                    primaryNote = (string)ConcatObjects(primaryNote, LookupString(22792));
                }
                ComponentOwl.BetterListView.BetterListViewItem item;
                // Only the first addressKeywords entry found inside the email counts. It sets
                // matchesUrlLine and appends one note.
                StringEnumerator entries = (StringEnumerator)GetStringEnumerator(addressKeywords);
                while (MoveNextString(entries))
                {
                    string line = (string)GetStringCurrent(entries);
                    if (ContainsText(email, line))
                    {
                        matchesUrlLine = true;
                        primaryNote = (string)ConcatObjects(primaryNote, LookupString(22810));
                        break;
                    }
                }
                // A blocked address still gets a row. The match only adds a note to secondaryNote
                // and passes isBlocked to AnalyzeContact.
                entries = (StringEnumerator)GetStringEnumerator(blockList);
                while (MoveNextString(entries))
                {
                    string blocked = (string)GetStringCurrent(entries);
                    if (ContainsText(email, blocked))
                    {
                        isBlocked = true;
                        secondaryNote = (string)ConcatObjects(secondaryNote, LookupString(22810));
                        break;
                    }
                }
                // The email is both the item text and its name. The first subitem is field 6, so
                // the later subitems follow it in a fixed column order.
                item = new ComponentOwl.BetterListView.BetterListViewItem();
                SetItemText(item, email);
                SetElementName(item, email);
                AddSubItem(GetSubItems(item), details);
                // When field 4 equals the skip marker exactly, the row is added at once with the
                // fixed light-green status. AnalyzeContact and the domain lookups are not used.
                if (isSkipped)
                {
                    AddSubItem(GetSubItems(item), secondaryNote);
                    AddSubItem(GetSubItems(item), primaryNote);
                    AddSubItem(GetSubItems(item), LookupString(22826));
                    AddSubItem(GetSubItems(item), LookupString(22832));
                    AddSubItem(GetSubItems(item), LookupString(22832));
                    SetItemBackColor(item, GetLightGreenColor());
                    SetElementForeColor(item, GetBlackColor());
                    AddListItem(AppResources.LauncherHost.MainForm, item, RetryOnError);
                }
                else
                {
                    string analysis;
                    string status;
                    string statusDetail;
                    // The domain lookup only runs when no addressKeywords entry matched. The searched
                    // text runs from the '@' onward, for example "@mail.example.org".
                    if (!matchesUrlLine)
                    {
                        bool knownDomain = false;
                        // addedKeys caches domains that matched before, so a repeat domain is
                        // found here without scanning domainKeywords.
                        if (GetCount(addedKeys) >= 1)
                        {
                            entries = (StringEnumerator)GetStringEnumerator(addedKeys);
                            while (MoveNextString(entries))
                            {
                                string added = (string)GetStringCurrent(entries);
                                if (ContainsText(SubstringFrom(email, IndexOfChar(email, '@')), added))
                                {
                                    primaryNote = (string)ConcatObjects(primaryNote, LookupString(22854));
                                    knownDomain = true;
                                    break;
                                }
                            }
                        }
                        if (!knownDomain)
                        {
                            // On a first match, the domain is added to addedKeys so later
                            // addresses with it hit the cache. Both paths append the same note.
                            entries = (StringEnumerator)GetStringEnumerator(domainKeywords);
                            while (MoveNextString(entries))
                            {
                                string domain = (string)GetStringCurrent(entries);
                                if (ContainsText(SubstringFrom(email, IndexOfChar(email, '@')), domain))
                                {
                                    AddString(addedKeys, domain);
                                    primaryNote = (string)ConcatObjects(primaryNote, LookupString(22854));
                                    break;
                                }
                            }
                        }
                    }
                    // AnalyzeContact must return "status|detail". Both parts are read by index, so
                    // a result without a pipe throws and goes to the catch block.
                    analysis = AnalyzeContact(details, email, url, part5, part4HasB, part0HasB, isBlocked, part3HasE, part3HasF, part2HasB, part1HasB, part4HasA, part0HasA, matchesUrlLine, part3HasC, part3HasD, part2HasA, part1HasA, category, limit);
                    status = (string)((object[])SplitString(analysis, new char[] { '|' }))[0];
                    statusDetail = (string)((object[])SplitString(analysis, new char[] { '|' }))[1];
                    AddSubItem(GetSubItems(item), secondaryNote);
                    AddSubItem(GetSubItems(item), primaryNote);
                    // Three outcomes add a row: the first looked-up status in light green, the
                    // second in khaki, and an empty status in white only on a first run. Any other
                    // status rejects the address without a row.
                    if (StringEquals(status, LookupString(22826)))
                    {
                        AddSubItem(GetSubItems(item), LookupString(22826));
                        // ReplaceText removes every occurrence of field 6 from the original
                        // string, which leaves the option prefix. For example,
                        // "a|b|c|d|e|f|TEXT|5" with details "TEXT" gives "a|b|c|d|e|f||5",
                        // followed by a separator and the url.
                        AddSubItem(GetSubItems(item), ConcatThree(ReplaceText(originalDetails, details, string.Empty), LookupString(15442), url));
                        AddSubItem(GetSubItems(item), statusDetail);
                        SetItemBackColor(item, GetLightGreenColor());
                        SetElementForeColor(item, GetBlackColor());
                        AddListItem(AppResources.LauncherHost.MainForm, item, RetryOnError);
                    }
                    else if (StringEquals(status, LookupString(18234)))
                    {
                        AddSubItem(GetSubItems(item), LookupString(18234));
                        AddSubItem(GetSubItems(item), ConcatThree(ReplaceText(originalDetails, details, string.Empty), LookupString(15442), url));
                        AddSubItem(GetSubItems(item), statusDetail);
                        SetItemBackColor(item, GetKhakiColor());
                        SetElementForeColor(item, GetBlackColor());
                        AddListItem(AppResources.LauncherHost.MainForm, item, RetryOnError);
                    }
                    else if (StringEquals(status, string.Empty) && AppResources.LauncherHost.IsFirstRun)
                    {
                        AddSubItem(GetSubItems(item), LookupString(22868));
                        AddSubItem(GetSubItems(item), ConcatThree(ReplaceText(originalDetails, details, string.Empty), LookupString(15442), url));
                        AddSubItem(GetSubItems(item), statusDetail);
                        SetItemBackColor(item, GetWhiteColor());
                        SetElementForeColor(item, GetBlackColor());
                        AddListItem(AppResources.LauncherHost.MainForm, item, RetryOnError);
                    }
                    else
                    {
                        // Rejection must clear the flag, or every later address would be queued
                        // instead of processed.
                        isQueueingEmail = false;
                        return;
                    }
                }
                // Key tracking runs only while not paused. The first sighting of a local part goes
                // to seenLocalParts and a second to repeatedLocalParts. A third sighting, when the part is
                // already in both, becomes lastKey.
                if (!IsPaused)
                {
                    string localPart = (string)SubstringRange(email, 0, IndexOfText(email, LookupString(14566)));
                    if (!ContainsString(seenLocalParts, localPart))
                    {
                        AddString(seenLocalParts, localPart);
                    }
                    else if (ContainsString(repeatedLocalParts, localPart))
                    {
                        lastKey = localPart;
                    }
                    else
                    {
                        AddString(repeatedLocalParts, localPart);
                    }
                    // Once lastKey is non-empty, IsPaused is set, and that also stops this
                    // tracking for later calls.
                    if (StringNotEquals(lastKey, string.Empty) && !IsPaused)
                    {
                        IsPaused = true;
                    }
                }
                // Clearing the flag lets the next call process its address instead of queuing it.
                isQueueingEmail = false;
            }
            catch (Exception ex)
            {
                // details may already hold only field 6 here, if the failure came after the split.
                // The flag is cleared so that one failure does not leave all later addresses
                // queued.
                WriteLine(ConcatStrings(new string[] { (string)LookupString(22874), (string)GetExceptionMessage(ex), (string)LookupString(22924), email, (string)LookupString(22942), details, (string)LookupString(22956), url }));
                isQueueingEmail = false;
            }
        }
    }
}
