/*
 * Takes one queued search-result entry, downloads the page it points to and normalizes the text,
 * then scores it against the shared allow and block lists. Each queue entry holds three
 * '|'-separated fields: search terms, options, and the page URL. A page that passes and contains a
 * marker string is handed on as a composite record to a per-slot scanning method. Otherwise, the
 * page's host may be added to the crawl queue. The status byte for the slot is cleared on every
 * path except the hand-off to a scanner.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Web;
using AppResources;
using Configuration;
using ContactExpress;

namespace ContactExtraction
{
	internal partial class AnalysisRequest
	{
		/// <summary>
		/// Runs one search job for slot 1. The chosen queue entry is removed from the shared
		/// collection and, when the config is loaded, from the matching main-form list box, so the
		/// job consumes it even if the download later fails.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ProcessSearchJob()
		{
			int slot = 1;
			string pageUrl = string.Empty;
			string searchTerms = string.Empty;
			string searchOptions = string.Empty;
			string engineName = string.Empty;
			try
			{
				// With all three queues empty there is nothing to do. The slot flag is cleared so
				// the slot is not left marked.
				if (GetCount(bingUrls) == 0 && GetCount(yahooUrls) == 0 && GetCount(googleUrls) == 0)
				{
					statusFlags[slot] = 0;
					return;
				}
				// The random value selects one of three queues. If the selected queue is empty,
				// the job ends even when the other queues still hold entries, and a later call
				// tries again.
				int engine = NextRandom(engineSelector, 3);
				if (engine == 0)
				{
					if (GetCount(bingUrls) == 0)
					{
						statusFlags[slot] = 0;
						return;
					}
					engineName = (string)LookupString(16104);
					// Entry zero is taken first, and it is removed by value. If the same entry
					// appears twice, each call consumes one copy.
					string bingEntry = (string)GetStringAt(bingUrls, 0);
					RemoveFromStringCollection(bingUrls, bingEntry);
					if (LauncherHost.IsConfigLoaded)
					{
						RemoveListBoxItem(GetItems(((FormMain)LauncherHost.MainForm).listBoxUrlRechercheBing), bingEntry);
					}
					// The entry is split three times with the same separator. Field 0 holds the
					// terms, field 1 the options and field 2 the URL, so an entry needs at least
					// three fields.
					searchTerms = (string)((object[])SplitString(bingEntry, new char[1]
					{
						'|'
					}))[0];
					searchOptions = (string)((object[])SplitString(bingEntry, new char[1]
					{
						'|'
					}))[1];
					pageUrl = (string)((object[])SplitString(bingEntry, new char[1]
					{
						'|'
					}))[2];
				}
				if (engine == 1)
				{
					if (GetCount(yahooUrls) == 0)
					{
						statusFlags[slot] = 0;
						return;
					}
					engineName = (string)LookupString(16116);
					string yahooEntry = (string)GetStringAt(yahooUrls, 0);
					RemoveFromStringCollection(yahooUrls, yahooEntry);
					if (LauncherHost.IsConfigLoaded)
					{
						RemoveListBoxItem(GetItems(((FormMain)LauncherHost.MainForm).listBoxUrlRechercheYahoo), yahooEntry);
					}
					searchTerms = (string)((object[])SplitString(yahooEntry, new char[1]
					{
						'|'
					}))[0];
					searchOptions = (string)((object[])SplitString(yahooEntry, new char[1]
					{
						'|'
					}))[1];
					pageUrl = (string)((object[])SplitString(yahooEntry, new char[1]
					{
						'|'
					}))[2];
				}
				if (engine == 2)
				{
					if (GetCount(googleUrls) == 0)
					{
						statusFlags[slot] = 0;
						return;
					}
					engineName = (string)LookupString(16130);
					string googleEntry = (string)GetStringAt(googleUrls, 0);
					RemoveFromStringCollection(googleUrls, googleEntry);
					if (LauncherHost.IsConfigLoaded)
					{
						RemoveListBoxItem(GetItems(((FormMain)LauncherHost.MainForm).listBoxUrlRechercheGoogle), googleEntry);
					}
					searchTerms = (string)((object[])SplitString(googleEntry, new char[1]
					{
						'|'
					}))[0];
					searchOptions = (string)((object[])SplitString(googleEntry, new char[1]
					{
						'|'
					}))[1];
					pageUrl = (string)((object[])SplitString(googleEntry, new char[1]
					{
						'|'
					}))[2];
				}
				// A header is added and a timeout is set before the page is opened. The body is
				// read as UTF-8 whatever charset the server declares.
				WebDownload webDownload = new WebDownload();
				string pageText = string.Empty;
				AddNameValue(GetWebHeaders(webDownload), LookupString(21488), LookupString(21512));
				SetDownloadTimeout(webDownload, webDownload.DOWNLOAD_TIMER_CONTROLE);
				try
				{
					// A failed download or read only clears the slot flag and returns. Unlike the
					// outer catch, it writes no log line and never queues the host.
					using (StreamReader reader = new StreamReader((Stream)OpenReadUrl(webDownload, pageUrl), (Encoding)GetUtf8Encoding()))
					{
						pageText = (string)ReadAllText(reader);
					}
				}
				catch
				{
					statusFlags[slot] = 0;
					return;
				}
				// Lowercasing comes first, so the fold below only has to map lowercase accented
				// letters. For example, "É" becomes "é" and then "e", and "Ñ" ends up as "n".
				pageText = (string)ToLowerText(pageText);
				StringBuilder stringBuilder = new StringBuilder();
				char[] characters = ToCharArray(pageText);
				foreach (char c in characters)
				{
					if (c == '\u00e4' || c == '\u00e1' || c == '\u00e0' || c == '\u00e2' || c == '\u00e3' || c == '\u00e5')
					{
						AppendChar(stringBuilder, 'a');
					}
					else if (c == '\u00e9' || c == '\u00e8' || c == '\u00ea' || c == '\u00eb')
					{
						AppendChar(stringBuilder, 'e');
					}
					else if (c == '\u00ec' || c == '\u00ed' || c == '\u00ef' || c == '\u00ee')
					{
						AppendChar(stringBuilder, 'i');
					}
					else if (c == '\u00f2' || c == '\u00f3' || c == '\u00f4' || c == '\u00f6' || c == '\u00f5')
					{
						AppendChar(stringBuilder, 'o');
					}
					else if (c == '\u00f9' || c == '\u00fa' || c == '\u00fc' || c == '\u00fb')
					{
						AppendChar(stringBuilder, 'u');
					}
					else if (c == '\u00ff' || c == '\u00fd')
					{
						AppendChar(stringBuilder, 'y');
					}
					else if (c == '\u00e7')
					{
						AppendChar(stringBuilder, 'c');
					}
					else if (c == '\u00f1')
					{
						AppendChar(stringBuilder, 'n');
					}
					else if (c == '\n')
					{
						AppendChar(stringBuilder, ' ');
					}
					else
					{
						AppendChar(stringBuilder, c);
					}
				}
				pageText = stringBuilder.ToString();
				// The replacements run in a fixed order on the folded text, each pass working on
				// the output of the one before. Reordering them could change results wherever one
				// pattern contains another.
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
				string titleInfo = string.Empty;
				bool titleAllowed = false;
				bool titleBlocked = false;
				// Group 1 of the regex match is the title text. The allow and block lists are only
				// tested when it is longer than 10 characters, so a short or missing title leaves
				// both flags false.
				string title = (string)GetCaptureValue(GetGroupAt(GetGroups(MatchText(pageText, LookupString(21846))), 1));
				StringEnumerator enumerator;
				if (GetLength(title) > 10)
				{
					enumerator = (StringEnumerator)GetStringEnumerator(allowList);
					// Each loop stops at the first list entry found as a substring, so the flag
					// only records that some entry matched, not how many.
					while (MoveNextString(enumerator))
					{
						string word = (string)GetStringCurrent(enumerator);
						if (ContainsText(title, word))
						{
							titleAllowed = true;
							break;
						}
					}
					enumerator = (StringEnumerator)GetStringEnumerator(blockList);
					while (MoveNextString(enumerator))
					{
						string word = (string)GetStringCurrent(enumerator);
						if (ContainsText(title, word))
						{
							titleBlocked = true;
							break;
						}
					}
				}
				// The label starts from a fixed base string, and a suffix is appended for each
				// flag set. With both flags set, it carries both suffixes in allow-then-block
				// order.
				titleInfo = (string)LookupString(21892);
				if (titleAllowed)
				{
					titleInfo = (string)ConcatObjects(titleInfo, LookupString(18234));
				}
				if (titleBlocked)
				{
					titleInfo = (string)ConcatObjects(titleInfo, LookupString(18240));
				}
				string descriptionInfo = string.Empty;
				bool descriptionAllowed = false;
				bool descriptionBlocked = false;
				// The description follows the same rules as the title: capture group 1, a length
				// above 10, substring checks and the same suffixes on its label.
				string description = (string)GetCaptureValue(GetGroupAt(GetGroups(MatchText(pageText, LookupString(21910))), 1));
				if (GetLength(description) > 10)
				{
					enumerator = (StringEnumerator)GetStringEnumerator(allowList);
					while (MoveNextString(enumerator))
					{
						string word = (string)GetStringCurrent(enumerator);
						if (ContainsText(description, word))
						{
							descriptionAllowed = true;
							break;
						}
					}
					enumerator = (StringEnumerator)GetStringEnumerator(blockList);
					while (MoveNextString(enumerator))
					{
						string word = (string)GetStringCurrent(enumerator);
						if (ContainsText(description, word))
						{
							descriptionBlocked = true;
							break;
						}
					}
				}
				descriptionInfo = (string)LookupString(21960);
				if (descriptionAllowed)
				{
					descriptionInfo = (string)ConcatObjects(descriptionInfo, LookupString(18234));
				}
				if (descriptionBlocked)
				{
					descriptionInfo = (string)ConcatObjects(descriptionInfo, LookupString(18240));
				}
				int keywordHits = 0;
				// In the body, allow-list entries are used as regex patterns and every match
				// counts. Two entries matching 3 and 1 times give keywordHits = 4.
				enumerator = (StringEnumerator)GetStringEnumerator(allowList);
				while (MoveNextString(enumerator))
				{
					string pattern = (string)GetStringCurrent(enumerator);
					MatchCollection matchCollection = (MatchCollection)MatchesRegex(pageText, pattern);
					keywordHits += GetMatchCount(matchCollection);
				}
				// The page goes on if any keyword matched, if an item is selected, on a first run,
				// or when the word filter mode is 0.
				if (keywordHits > 0 || LauncherHost.SelectedItem != null || LauncherHost.IsFirstRun || ((WordFilter)LauncherHost.PrimaryForm).Mode == 0)
				{
					if (ContainsText(pageText, LookupString(14566)))
					{
						// pageUrl is replaced by a record joined with one separator: description
						// label, terms, options, title label, hit count and URL, in that order.
						// Whatever reads it depends on that field order.
						pageUrl = (string)ConcatStrings(new string[]
						{
							descriptionInfo, (string)LookupString(15704), searchTerms, (string)LookupString(15704), searchOptions, (string)LookupString(15704), titleInfo, (string)LookupString(15704), keywordHits.ToString(), (string)LookupString(15704), pageUrl
						});
						// Dispatch uses slot, which is 1 in this method. Each case returns before
						// the flag-clearing line, so the flag is left as is on this path.
						switch (slot)
						{
						case 1:
							ScanDomains(pageText, pageUrl, engineName, slot);
							return;
						case 2:
							ScanDomainsAlternate(pageText, pageUrl, engineName, slot);
							return;
						case 3:
							ScanDomains(pageText, pageUrl, engineName, slot);
							return;
						case 4:
							ScanDomains(pageText, pageUrl, engineName, slot);
							return;
						case 5:
							ScanDomains(pageText, pageUrl, engineName, slot);
							return;
						case 6:
							ScanDomains(pageText, pageUrl, engineName, slot);
							return;
						case 7:
							ScanDomainsInline(pageText, pageUrl, engineName, slot);
							return;
						case 8:
							ScanDomainsDeferred(pageText, pageUrl, engineName, slot);
							return;
						case 9:
							ScanDomains(pageText, pageUrl, engineName, slot);
							return;
						case 10:
							ScanDomains(pageText, pageUrl, engineName, slot);
							return;
						}
					}
					else
					{
						string host = string.Empty;
						try
						{
							// The host is taken from the URL and one substring is removed from it.
							// An unparsable URL leaves it empty.
							host = (string)GetDnsSafeHost(new Uri(pageUrl));
							host = (string)ReplaceText(host, LookupString(18968), string.Empty);
						}
						catch
						{
							host = string.Empty;
						}
						// Because && binds tighter than ||, this passes when the host is non-empty
						// and there are more than 3 hits, or when the host is non-empty on a first
						// run, or whenever the filter mode is 0.
						if (StringNotEquals(host, string.Empty) && keywordHits > 3 || (StringNotEquals(host, string.Empty) && LauncherHost.IsFirstRun || ((WordFilter)LauncherHost.PrimaryForm).Mode == 0))
						{
							if (((WordFilter)LauncherHost.PrimaryForm).IsStrict)
							{
								// Strict mode requires a first run, or both description flags
								// together with an option marker, before the block list is even
								// counted.
								if (LauncherHost.IsFirstRun || (descriptionAllowed && descriptionBlocked && ContainsText(searchOptions, LookupString(18996))))
								{
									int blockedHits = 0;
									enumerator = (StringEnumerator)GetStringEnumerator(blockList);
									// Block-list entries are counted as regex matches, and
									// counting stops once the total reaches 2. Entries matching 1
									// and then 3 times stop at 4 after the second entry, and the
									// host is queued.
									while (MoveNextString(enumerator))
									{
										string word = (string)GetStringCurrent(enumerator);
										blockedHits += GetMatchCount(MatchesRegex(pageText, word));
										if (blockedHits >= 2)
										{
											break;
										}
									}
									if (blockedHits >= 2 || LauncherHost.IsFirstRun)
									{
										EnqueueUrl(host);
									}
								}
							}
							else if (ContainsText(searchOptions, LookupString(21976)) || LauncherHost.IsFirstRun)
							{
								EnqueueUrl(host);
							}
						}
					}
				}
				statusFlags[slot] = 0;
			}
			catch (Exception ex)
			{
				// Any other failure is logged with the slot, the URL (or the composite record if
				// it was already built) and the exception message, and the slot flag is cleared.
				WriteLine(ConcatStrings(new string[]
				{
					(string)LookupString(21992), slot.ToString(), (string)LookupString(22040), pageUrl, (string)LookupString(8474), (string)GetExceptionMessage(ex), (string)LookupString(14796)
				}));
				statusFlags[slot] = 0;
				// Even a failed page can still have its host queued. Outside strict mode this
				// needs one option marker; in strict mode it needs that marker and a second one.
				if (!((WordFilter)LauncherHost.PrimaryForm).IsStrict && ContainsText(searchOptions, LookupString(18980)) || (((WordFilter)LauncherHost.PrimaryForm).IsStrict && ContainsText(searchOptions, LookupString(18996)) && ContainsText(searchOptions, LookupString(18980))))
				{
					try
					{
						string failedHost = (string)GetDnsSafeHost(new Uri(pageUrl));
						failedHost = (string)ReplaceText(failedHost, LookupString(18968), string.Empty);
						EnqueueUrl(failedHost);
					}
					catch
					{
						// If the URL cannot be parsed, this logs the outer exception's message,
						// not the parse error.
						WriteLine(ConcatStrings(new string[]
						{
							(string)LookupString(22048), pageUrl, (string)LookupString(8474), (string)GetExceptionMessage(ex), (string)LookupString(14796)
						}));
					}
				}
			}
		}
	}
}
