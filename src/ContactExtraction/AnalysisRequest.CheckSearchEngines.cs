/*
 * Takes one saved search entry from one of three URL lists, downloads the page it points to,
 * normalizes the text and scores it against allowList and blockList. It then either hands the page
 * to ScanDomainsAlternate or passes the site's host to EnqueueUrl. The chosen entry is removed
 * from its list, and from the matching list box on the main form when configuration is loaded.
 * Every exit except the hand-off to ScanDomainsAlternate sets byte slot 2 of statusFlags to 0,
 * including failures, which are logged with that slot number.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AppResources;
using Configuration;
using ContactExpress;

namespace ContactExtraction
{
	internal partial class AnalysisRequest
	{
		/// <summary>
		/// NoInlining keeps the JIT from merging this method into its callers, so it always runs as
		/// its own stack frame.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void CheckSearchEngines()
		{
			// Index into statusFlags that every exit path resets. It is also written to the error
			// log and passed on to ScanDomainsAlternate.
			int slot = 2;
			string url = string.Empty;
			string searchTerm = string.Empty;
			string searchOptions = string.Empty;
			string engineName = string.Empty;

			try
			{
				// With all three lists empty there is nothing to download, so the flag is cleared
				// and the call ends at once.
				if (GetCount(bingUrls) == 0 && GetCount(yahooUrls) == 0 && GetCount(googleUrls) == 0)
				{
					statusFlags[slot] = 0;
					return;
				}

				// The result selects one of the three branches below (0, 1 or 2). If the chosen
				// list is empty, the call ends without trying the other two lists.
				int engine = NextRandom(engineSelector, 3);

				if (engine == 0)
				{
					if (GetCount(bingUrls) == 0)
					{
						statusFlags[slot] = 0;
						return;
					}
					engineName = (string)LookupString(16104);
					// The entry is removed before it is parsed, so an entry that fails parsing or
					// downloading is not retried from this list.
					string entry = (string)GetStringAt(bingUrls, 0);
					RemoveFromStringCollection(bingUrls, entry);
					if (LauncherHost.IsConfigLoaded)
					{
						RemoveListBoxItem(GetItems(((FormMain)LauncherHost.MainForm).listBoxUrlRechercheBing), entry);
					}
					// Entries have the form term|options|address. With fewer than three fields,
					// the index throws into the outer catch while url is still empty, and that
					// handler's Uri parse then fails in its own inner catch.
					searchTerm = (string)((object[])SplitString(entry, new char[] { '|' }))[0];
					searchOptions = (string)((object[])SplitString(entry, new char[] { '|' }))[1];
					url = (string)((object[])SplitString(entry, new char[] { '|' }))[2];
				}
				if (engine == 1)
				{
					if (GetCount(yahooUrls) == 0)
					{
						statusFlags[slot] = 0;
						return;
					}
					engineName = (string)LookupString(16116);
					string entry = (string)GetStringAt(yahooUrls, 0);
					RemoveFromStringCollection(yahooUrls, entry);
					if (LauncherHost.IsConfigLoaded)
					{
						RemoveListBoxItem(GetItems(((FormMain)LauncherHost.MainForm).listBoxUrlRechercheYahoo), entry);
					}
					searchTerm = (string)((object[])SplitString(entry, new char[] { '|' }))[0];
					searchOptions = (string)((object[])SplitString(entry, new char[] { '|' }))[1];
					url = (string)((object[])SplitString(entry, new char[] { '|' }))[2];
				}
				if (engine == 2)
				{
					if (GetCount(googleUrls) == 0)
					{
						statusFlags[slot] = 0;
						return;
					}
					engineName = (string)LookupString(16130);
					string entry = (string)GetStringAt(googleUrls, 0);
					RemoveFromStringCollection(googleUrls, entry);
					if (LauncherHost.IsConfigLoaded)
					{
						RemoveListBoxItem(GetItems(((FormMain)LauncherHost.MainForm).listBoxUrlRechercheGoogle), entry);
					}
					searchTerm = (string)((object[])SplitString(entry, new char[] { '|' }))[0];
					searchOptions = (string)((object[])SplitString(entry, new char[] { '|' }))[1];
					url = (string)((object[])SplitString(entry, new char[] { '|' }))[2];
				}

				WebDownload client = new WebDownload();
				string page = string.Empty;
				// Adds one header name and value to the client before the request is sent.
				AddNameValue(GetWebHeaders(client), LookupString(21488), LookupString(21512));
				SetDownloadTimeout(client, client.DOWNLOAD_TIMER_CONTROLE);
				try
				{
					// Any download or read failure clears the flag and returns silently. It skips
					// the outer catch, so no log line is written and no host is enqueued.
					using (StreamReader reader = new StreamReader((Stream)OpenReadUrl(client, url), (Encoding)GetUtf8Encoding()))
					{
						page = (string)ReadAllText(reader);
					}
				}
				catch
				{
					statusFlags[slot] = 0;
					return;
				}

				// Lowercasing first means only lowercase accented letters need folding. For
				// example, "Été\nCafé" becomes "ete cafe".
				page = (string)ToLowerText(page);
				StringBuilder folded = new StringBuilder();
				foreach (char c in ToCharArray(page))
				{
					if (c == 'ä' || c == 'á' || c == 'à' || c == 'â' || c == 'ã' || c == 'å')
					{
						AppendChar(folded, 'a');
					}
					else if (c == 'é' || c == 'è' || c == 'ê' || c == 'ë')
					{
						AppendChar(folded, 'e');
					}
					else if (c == 'ì' || c == 'í' || c == 'ï' || c == 'î')
					{
						AppendChar(folded, 'i');
					}
					else if (c == 'ò' || c == 'ó' || c == 'ô' || c == 'ö' || c == 'õ')
					{
						AppendChar(folded, 'o');
					}
					else if (c == 'ù' || c == 'ú' || c == 'ü' || c == 'û')
					{
						AppendChar(folded, 'u');
					}
					else if (c == 'ÿ' || c == 'ý')
					{
						AppendChar(folded, 'y');
					}
					else if (c == 'ç')
					{
						AppendChar(folded, 'c');
					}
					else if (c == 'ñ')
					{
						AppendChar(folded, 'n');
					}
					else if (c == '\n')
					{
						AppendChar(folded, ' ');
					}
					else
					{
						AppendChar(folded, c);
					}
				}
				page = folded.ToString();

				// Each replacement runs on the output of the one before, so their order matters.
				// Several different source strings map to the same target string.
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

				string titleTag = string.Empty;
				bool titleAllowed = false;
				bool titleBlocked = false;
				// The title is capture group 1 of the looked-up pattern. Text of 10 characters or
				// fewer, including no match, skips both keyword checks, so both flags stay false.
				string title = (string)GetCaptureValue(GetGroupAt(GetGroups(MatchText(page, LookupString(21846))), 1));
				if (GetLength(title) > 10)
				{
					foreach (string word in allowList)
					{
						if (ContainsText(title, word))
						{
							titleAllowed = true;
							break;
						}
					}
					foreach (string word in blockList)
					{
						if (ContainsText(title, word))
						{
							titleBlocked = true;
							break;
						}
					}
				}
				// The tag always starts from the same base string, then gains the allowed suffix,
				// the blocked suffix, or both when both lists match.
				titleTag = (string)LookupString(21892);
				if (titleAllowed)
				{
					titleTag = (string)ConcatObjects(titleTag, LookupString(18234));
				}
				if (titleBlocked)
				{
					titleTag = (string)ConcatObjects(titleTag, LookupString(18240));
				}

				string descriptionTag = string.Empty;
				bool descriptionAllowed = false;
				bool descriptionBlocked = false;
				// Description is scored exactly like the title and uses the same two suffixes.
				string description = (string)GetCaptureValue(GetGroupAt(GetGroups(MatchText(page, LookupString(21910))), 1));
				if (GetLength(description) > 10)
				{
					foreach (string word in allowList)
					{
						if (ContainsText(description, word))
						{
							descriptionAllowed = true;
							break;
						}
					}
					foreach (string word in blockList)
					{
						if (ContainsText(description, word))
						{
							descriptionBlocked = true;
							break;
						}
					}
				}
				descriptionTag = (string)LookupString(21960);
				if (descriptionAllowed)
				{
					descriptionTag = (string)ConcatObjects(descriptionTag, LookupString(18234));
				}
				if (descriptionBlocked)
				{
					descriptionTag = (string)ConcatObjects(descriptionTag, LookupString(18240));
				}

				// Each allow word is used as a regex pattern over the whole folded page, and all
				// counts are summed. For example, words matching 2 and 3 times give hits = 5, and
				// text matched by two words counts twice.
				int hits = 0;
				foreach (string word in allowList)
				{
					MatchCollection matches = (MatchCollection)MatchesRegex(page, word);
					hits += GetMatchCount(matches);
				}

				// The page is processed further when any allow word matched, or when one of the
				// three host-level conditions holds even with zero hits.
				if (hits > 0 || LauncherHost.SelectedItem != null || LauncherHost.IsFirstRun || ((WordFilter)LauncherHost.PrimaryForm).Mode == 0)
				{
					if (ContainsText(page, LookupString(14566)))
					{
						// The separator-joined record replaces url. An exception raised inside
						// ScanDomainsAlternate is therefore logged with this whole record rather
						// than the bare address.
						url = (string)ConcatStrings(new string[]
						{
							descriptionTag,
							(string)LookupString(15704),
							searchTerm,
							(string)LookupString(15704),
							searchOptions,
							(string)LookupString(15704),
							titleTag,
							(string)LookupString(15704),
							hits.ToString(),
							(string)LookupString(15704),
							url
						});
						ScanDomainsAlternate(page, url, engineName, slot);
						return;
					}

					string host = string.Empty;
					try
					{
						// DnsSafeHost gives the address's host name, after which one looked-up
						// substring is removed. A malformed address leaves host empty.
						host = (string)GetDnsSafeHost(new Uri(url));
						host = (string)ReplaceText(host, LookupString(18968), string.Empty);
					}
					catch
					{
						host = string.Empty;
					}

					// The condition reads as (non-empty host and hits > 3) or (non-empty host and
					// first run) or Mode == 0. For example, a non-empty host with hits = 3 passes
					// only on first run or in mode 0.
					if (StringNotEquals(host, string.Empty) && hits > 3 || (StringNotEquals(host, string.Empty) && LauncherHost.IsFirstRun || ((WordFilter)LauncherHost.PrimaryForm).Mode == 0))
					{
						if (((WordFilter)LauncherHost.PrimaryForm).IsStrict)
						{
							// This evaluates as first run, or (description both allowed and
							// blocked, and the options contain the looked-up flag).
							if (LauncherHost.IsFirstRun || descriptionAllowed & descriptionBlocked && ContainsText(searchOptions, LookupString(18996)))
							{
								// Block words are counted as regex matches, stopping once the
								// total reaches 2. For example, two block words matching once each
								// give 2, and the host is enqueued.
								int blockHits = 0;
								foreach (string word in blockList)
								{
									blockHits += GetMatchCount(MatchesRegex(page, word));
									if (blockHits >= 2)
									{
										break;
									}
								}
								if (blockHits >= 2 || LauncherHost.IsFirstRun)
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
				statusFlags[slot] = 0;
			}
			catch (Exception ex)
			{
				// The log line records the slot, the current url value and the exception message
				// between looked-up text pieces.
				WriteLine(ConcatStrings(new string[]
				{
						(string)LookupString(21992),
						slot.ToString(),
						(string)LookupString(22040),
						url,
						(string)LookupString(8474),
						(string)GetExceptionMessage(ex),
						(string)LookupString(14796)
				}));

				statusFlags[slot] = 0;
				// In strict mode this needs both option flags; otherwise it needs only the second
				// one. When it holds, the host is still enqueued despite the failure.
				if (!((WordFilter)LauncherHost.PrimaryForm).IsStrict && ContainsText(searchOptions, LookupString(18980)) || ((WordFilter)LauncherHost.PrimaryForm).IsStrict && ContainsText(searchOptions, LookupString(18996)) && ContainsText(searchOptions, LookupString(18980)))
				{
					try
					{
						string host = (string)GetDnsSafeHost(new Uri(url));
						host = (string)ReplaceText(host, LookupString(18968), string.Empty);
						EnqueueUrl(host);
					}
					catch
					{
						// Reached when url cannot be parsed, for example when it is still empty.
						// This writes a second log line carrying the original exception's message.
						WriteLine(ConcatStrings(new string[]
						{
								(string)LookupString(22048),
								url,
								(string)LookupString(8474),
								(string)GetExceptionMessage(ex),
								(string)LookupString(14796)
						}));
					}
				}
			}
		}
	}
}
