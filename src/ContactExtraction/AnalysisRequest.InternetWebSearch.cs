/*
 * Takes one queued search-result entry, downloads the page it points to, normalizes the text,
 * scores it against the allowList and blockList keyword collections, and then either hands it to
 * an extraction routine or queues its host for later. An engine queue (bingUrls, yahooUrls or
 * googleUrls) is picked at random, and its first entry is removed from both the collection and the
 * matching main-form list box. The page is lowercased, accent-folded and passed through a fixed
 * chain of replacements. Two regex captures and a regex match count then decide which branch runs.
 * The statusFlags byte at index typeMoteur is shared state: the switch branches and the domain and
 * exception paths leave it to other code, and every other exit sets it to 0.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;

namespace ContactExtraction
{
	internal partial class AnalysisRequest
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InternetWebSearch()
		{
			// typeMoteur indexes statusFlags and selects the extraction routine in the switch
			// below; URL is rewritten there, so the exception log may show either the raw link or
			// the composed record.
			int typeMoteur = default;
			string URL = default;
			string nomMoteur = default;
			string keyword = default;
			string criteria = default;
			MatchCollection matches = default;
			// This is the only assignment to typeMoteur in this method, so with the value 7 the
			// switch below calls ScanDomainsInline.
			typeMoteur = 7;
			URL = "";
			keyword = "";
			criteria = "";
			nomMoteur = "";
			try
			{
				// If all three engine queues are empty, the method resets the status byte and
				// returns before any download or random draw.
				if (GetCount(bingUrls) == 0 && GetCount(yahooUrls) == 0 && GetCount(googleUrls) == 0)
				{
					statusFlags[typeMoteur] = 0;
					return;
				}
				// NextRandom(engineSelector, 3) chooses the queue; each branch below rechecks its
				// own queue, because the check above only proves that at least one queue is
				// non-empty.
				int engine = NextRandom(engineSelector, 3);
				if (engine == 0)
				{
					if (GetCount(bingUrls) == 0)
					{
						statusFlags[typeMoteur] = 0;
						return;
					}
					nomMoteur = (string)LookupString(16104);
					// The entry is removed before it is parsed or downloaded, so an entry that
					// fails later is dropped rather than retried.
					string searchEntry = (string)GetStringAt(bingUrls, 0);
					RemoveFromStringCollection(bingUrls, searchEntry);
					// The list-box copy is touched only once configuration is loaded; before that,
					// only the string collection is updated.
					if (global::AppResources.LauncherHost.IsConfigLoaded)
					{
						RemoveListBoxItem(GetItems(((global::ContactExpress.FormMain)global::AppResources.LauncherHost.MainForm).listBoxUrlRechercheBing), searchEntry);
					}
					// Entries have the form keyword|criteria|URL, and the string is split once per
					// field. An entry with fewer than three fields throws here, and the outer
					// catch logs it and clears the status byte.
					keyword = (string)((object[])SplitString(searchEntry, new char[] { '|' }))[0];
					criteria = (string)((object[])SplitString(searchEntry, new char[] { '|' }))[1];
					URL = (string)((object[])SplitString(searchEntry, new char[] { '|' }))[2];
				}
				if (engine == 1)
				{
					if (GetCount(yahooUrls) == 0)
					{
						statusFlags[typeMoteur] = 0;
						return;
					}
					nomMoteur = (string)LookupString(16116);
					string searchEntry = (string)GetStringAt(yahooUrls, 0);
					RemoveFromStringCollection(yahooUrls, searchEntry);
					if (global::AppResources.LauncherHost.IsConfigLoaded)
					{
						RemoveListBoxItem(GetItems(((global::ContactExpress.FormMain)global::AppResources.LauncherHost.MainForm).listBoxUrlRechercheYahoo), searchEntry);
					}
					keyword = (string)((object[])SplitString(searchEntry, new char[] { '|' }))[0];
					criteria = (string)((object[])SplitString(searchEntry, new char[] { '|' }))[1];
					URL = (string)((object[])SplitString(searchEntry, new char[] { '|' }))[2];
				}
				if (engine == 2)
				{
					if (GetCount(googleUrls) == 0)
					{
						statusFlags[typeMoteur] = 0;
						return;
					}
					nomMoteur = (string)LookupString(16130);
					string searchEntry = (string)GetStringAt(googleUrls, 0);
					RemoveFromStringCollection(googleUrls, searchEntry);
					if (global::AppResources.LauncherHost.IsConfigLoaded)
					{
						RemoveListBoxItem(GetItems(((global::ContactExpress.FormMain)global::AppResources.LauncherHost.MainForm).listBoxUrlRechercheGoogle), searchEntry);
					}
					keyword = (string)((object[])SplitString(searchEntry, new char[] { '|' }))[0];
					criteria = (string)((object[])SplitString(searchEntry, new char[] { '|' }))[1];
					URL = (string)((object[])SplitString(searchEntry, new char[] { '|' }))[2];
				}
				global::ContactExpress.WebDownload webDownload = new global::ContactExpress.WebDownload();
				string pageContent = "";
				// The request header and timeout must be set on webDownload before OpenReadUrl,
				// because the stream is opened with whatever settings exist at that point.
				AddNameValue(GetWebHeaders(webDownload), LookupString(21488), LookupString(21512));
				SetDownloadTimeout(webDownload, webDownload.DOWNLOAD_TIMER_CONTROLE);
				try
				{
					// The whole response is read as UTF-8; any failure to open or read returns
					// quietly with the flag reset and no log line, unlike the outer catch.
					using (StreamReader reader = new StreamReader((Stream)OpenReadUrl(webDownload, URL), (Encoding)GetUtf8Encoding()))
					{
						pageContent = (string)ReadAllText(reader);
					}
				}
				catch
				{
					statusFlags[typeMoteur] = 0;
					return;
				}
				// The accent map below lists only lowercase accented letters, so it relies on this
				// lowering step to cover uppercase ones.
				pageContent = (string)ToLowerText(pageContent);
				StringBuilder stringBuilder = new StringBuilder();
				// The text is rebuilt one character at a time; for example, "café\nété" becomes
				// "cafe ete". Only '\n' becomes a space, and '\r' passes through unchanged.
				foreach (char c in ToCharArray(pageContent))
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
				// Each replacement works on the output of the one before it, so text produced by
				// an earlier step can be matched again by a later step; several source strings
				// collapse to the same target.
				pageContent = (string)ReplaceText(stringBuilder.ToString(), LookupString(17744), LookupString(17760));
				pageContent = (string)ReplaceText(pageContent, LookupString(17766), LookupString(17760));
				pageContent = (string)ReplaceText(pageContent, LookupString(17782), LookupString(17760));
				pageContent = (string)ReplaceText(pageContent, LookupString(17798), LookupString(17760));
				pageContent = (string)ReplaceText(pageContent, LookupString(17814), LookupString(17830));
				pageContent = (string)ReplaceText(pageContent, LookupString(17836), LookupString(17852));
				pageContent = (string)ReplaceText(pageContent, LookupString(17858), LookupString(17852));
				pageContent = (string)ReplaceText(pageContent, LookupString(17874), LookupString(17852));
				pageContent = (string)ReplaceText(pageContent, LookupString(17890), LookupString(17852));
				pageContent = (string)ReplaceText(pageContent, LookupString(17906), LookupString(17922));
				pageContent = (string)ReplaceText(pageContent, LookupString(17928), LookupString(17922));
				pageContent = (string)ReplaceText(pageContent, LookupString(17944), LookupString(17922));
				pageContent = (string)ReplaceText(pageContent, LookupString(17960), LookupString(17922));
				pageContent = (string)ReplaceText(pageContent, LookupString(17976), LookupString(17992));
				pageContent = (string)ReplaceText(pageContent, LookupString(17998), LookupString(18014));
				pageContent = (string)ReplaceText(pageContent, LookupString(18020), LookupString(18014));
				pageContent = (string)ReplaceText(pageContent, LookupString(18036), LookupString(18014));
				pageContent = (string)ReplaceText(pageContent, LookupString(18052), LookupString(18014));
				pageContent = (string)ReplaceText(pageContent, LookupString(18068), LookupString(18084));
				pageContent = (string)ReplaceText(pageContent, LookupString(18090), LookupString(18106));
				pageContent = (string)ReplaceText(pageContent, LookupString(18112), LookupString(18130));
				pageContent = (string)ReplaceText(pageContent, LookupString(18136), LookupString(436));
				pageContent = (string)ReplaceText(pageContent, LookupString(18160), LookupString(15070));
				pageContent = (string)ReplaceText(pageContent, LookupString(18184), LookupString(18014));
				pageContent = (string)ReplaceText(pageContent, LookupString(18200), LookupString(18106));
				pageContent = (string)ReplaceText(pageContent, LookupString(21656), LookupString(17852));
				pageContent = (string)ReplaceText(pageContent, LookupString(21676), LookupString(17760));
				pageContent = (string)ReplaceText(pageContent, LookupString(21694), LookupString(17852));
				pageContent = (string)ReplaceText(pageContent, LookupString(21712), LookupString(17852));
				pageContent = (string)ReplaceText(pageContent, LookupString(21732), LookupString(17852));
				pageContent = (string)ReplaceText(pageContent, LookupString(21748), LookupString(17922));
				pageContent = (string)ReplaceText(pageContent, LookupString(21764), LookupString(18014));
				pageContent = (string)ReplaceText(pageContent, LookupString(21782), LookupString(18106));
				pageContent = (string)ReplaceText(pageContent, LookupString(21800), LookupString(18106));
				pageContent = (string)ReplaceText(pageContent, LookupString(21820), LookupString(21840));
				string firstSummary = string.Empty;
				bool firstAllowed = false;
				bool firstBlocked = false;
				// Group 1 of the first regex match is the text that is checked; with no match, the
				// capture is empty.
				string firstCapture = (string)GetCaptureValue(GetGroupAt(GetGroups(MatchText(pageContent, LookupString(21846))), 1));
				StringEnumerator enumerator;
				// Keyword checks run only on captures longer than 10 characters; otherwise both
				// flags stay false and the summary is just its base string.
				if (GetLength(firstCapture) > 10)
				{
					enumerator = (StringEnumerator)GetStringEnumerator(allowList);
					try
					{
						while (MoveNextString(enumerator))
						{
							if (ContainsText(firstCapture, (string)GetStringCurrent(enumerator)))
							{
								firstAllowed = true;
								break;
							}
						}
					}
					finally
					{
						if (enumerator is IDisposable)
						{
							DisposeObject(enumerator);
						}
					}
					enumerator = (StringEnumerator)GetStringEnumerator(blockList);
					try
					{
						while (MoveNextString(enumerator))
						{
							if (ContainsText(firstCapture, (string)GetStringCurrent(enumerator)))
							{
								firstBlocked = true;
								break;
							}
						}
					}
					finally
					{
						if (enumerator is IDisposable)
						{
							DisposeObject(enumerator);
						}
					}
				}
				// The summary is a base string followed by one marker per flag; with both flags
				// set, it is base + allow marker + block marker, in that order.
				firstSummary = (string)LookupString(21892);
				if (firstAllowed)
				{
					firstSummary = (string)ConcatObjects(firstSummary, LookupString(18234));
				}
				if (firstBlocked)
				{
					firstSummary = (string)ConcatObjects(firstSummary, LookupString(18240));
				}
				string secondSummary = string.Empty;
				bool secondAllowed = false;
				bool secondBlocked = false;
				// The same allow/block check is repeated on group 1 of a second pattern and feeds
				// secondSummary and the strict-mode test further down.
				string secondCapture = (string)GetCaptureValue(GetGroupAt(GetGroups(MatchText(pageContent, LookupString(21910))), 1));
				if (GetLength(secondCapture) > 10)
				{
					enumerator = (StringEnumerator)GetStringEnumerator(allowList);
					try
					{
						while (MoveNextString(enumerator))
						{
							if (ContainsText(secondCapture, (string)GetStringCurrent(enumerator)))
							{
								secondAllowed = true;
								break;
							}
						}
					}
					finally
					{
						if (enumerator is IDisposable)
						{
							DisposeObject(enumerator);
						}
					}
					enumerator = (StringEnumerator)GetStringEnumerator(blockList);
					try
					{
						while (MoveNextString(enumerator))
						{
							if (ContainsText(secondCapture, (string)GetStringCurrent(enumerator)))
							{
								secondBlocked = true;
								break;
							}
						}
					}
					finally
					{
						if (enumerator is IDisposable)
						{
							DisposeObject(enumerator);
						}
					}
				}
				secondSummary = (string)LookupString(21960);
				if (secondAllowed)
				{
					secondSummary = (string)ConcatObjects(secondSummary, LookupString(18234));
				}
				if (secondBlocked)
				{
					secondSummary = (string)ConcatObjects(secondSummary, LookupString(18240));
				}
				// Unlike the ContainsText checks above, each allowList entry is used here as a
				// regex pattern, and every match across all patterns adds to email_count; three
				// patterns matching 2, 0 and 1 times give 3.
				int email_count = 0;
				enumerator = (StringEnumerator)GetStringEnumerator(allowList);
				try
				{
					while (MoveNextString(enumerator))
					{
						string pattern = (string)GetStringCurrent(enumerator);
						matches = (MatchCollection)MatchesRegex(pageContent, pattern);
						email_count += GetMatchCount(matches);
					}
				}
				finally
				{
					if (enumerator is IDisposable)
					{
						DisposeObject(enumerator);
					}
				}
				// The page goes on to routing if it had at least one match, or if the host has a
				// selected item, is on a first run, or has WordFilter.Mode 0.
				if (email_count > 0 || global::AppResources.LauncherHost.SelectedItem != null || global::AppResources.LauncherHost.IsFirstRun || ((global::Configuration.WordFilter)global::AppResources.LauncherHost.PrimaryForm).Mode == 0)
				{
					// When the page contains this marker, it is sent to an extraction routine;
					// otherwise only its host may be queued.
					if (ContainsText(pageContent, LookupString(14566)))
					{
						// The URL becomes one record of six fields joined by the same separator:
						// secondSummary, keyword, criteria, firstSummary, email_count, then the
						// original link.
						URL = (string)ConcatStrings(new string[11]
						{
							secondSummary,
							(string)LookupString(15704),
							keyword,
							(string)LookupString(15704),
							criteria,
							(string)LookupString(15704),
							firstSummary,
							(string)LookupString(15704),
							email_count.ToString(),
							(string)LookupString(15704),
							URL
						});
						// Each case returns straight away, so the statusFlags reset after this
						// block does not run on these paths.
						switch (typeMoteur)
						{
							case 1:
								ScanDomains(pageContent, URL, nomMoteur, typeMoteur);
								return;
							case 2:
								ScanDomainsAlternate(pageContent, URL, nomMoteur, typeMoteur);
								return;
							case 3:
								ScanDomains(pageContent, URL, nomMoteur, typeMoteur);
								return;
							case 4:
								ScanDomains(pageContent, URL, nomMoteur, typeMoteur);
								return;
							case 5:
								ScanDomains(pageContent, URL, nomMoteur, typeMoteur);
								return;
							case 6:
								ScanDomains(pageContent, URL, nomMoteur, typeMoteur);
								return;
							case 7:
								ScanDomainsInline(pageContent, URL, nomMoteur, typeMoteur);
								return;
							case 8:
								ScanDomainsDeferred(pageContent, URL, nomMoteur, typeMoteur);
								return;
							case 9:
								ScanDomains(pageContent, URL, nomMoteur, typeMoteur);
								return;
							case 10:
								ScanDomains(pageContent, URL, nomMoteur, typeMoteur);
								return;
						}
					}
					else
					{
						// The host comes from Uri.DnsSafeHost, with one fixed substring removed; a
						// relative or malformed URL makes new Uri throw, and the host falls back
						// to empty.
						string host = string.Empty;
						try
						{
							host = (string)GetDnsSafeHost(new Uri(URL));
							host = (string)ReplaceText(host, LookupString(18968), string.Empty);
						}
						catch
						{
							host = string.Empty;
						}
						// Because && binds tighter than ||, this passes for a non-empty host with
						// more than 3 matches, or a non-empty host on a first run, or whenever
						// Mode is 0, even when the host is empty.
						if (StringNotEquals(host, string.Empty) && email_count > 3 || (StringNotEquals(host, string.Empty) && global::AppResources.LauncherHost.IsFirstRun || ((global::Configuration.WordFilter)global::AppResources.LauncherHost.PrimaryForm).Mode == 0))
						{
							if (((global::Configuration.WordFilter)global::AppResources.LauncherHost.PrimaryForm).IsStrict)
							{
								// & binds tighter than &&, so outside a first run this needs both
								// secondAllowed and secondBlocked, and a criteria string
								// containing the marker.
								if (global::AppResources.LauncherHost.IsFirstRun || secondAllowed & secondBlocked && ContainsText(criteria, LookupString(18996)))
								{
									// Regex matches from blockList patterns are totalled; the loop
									// stops as soon as the total reaches 2, since only that
									// threshold is tested afterwards.
									int blockCount = 0;
									enumerator = (StringEnumerator)GetStringEnumerator(blockList);
									try
									{
										while (MoveNextString(enumerator))
										{
											blockCount += GetMatchCount(MatchesRegex(pageContent, (string)GetStringCurrent(enumerator)));
											if (blockCount >= 2)
											{
												break;
											}
										}
									}
									finally
									{
										if (enumerator is IDisposable)
										{
											DisposeObject(enumerator);
										}
									}
									if (blockCount >= 2 || global::AppResources.LauncherHost.IsFirstRun)
									{
										EnqueueUrl(host);
									}
								}
							}
							else if (ContainsText(criteria, LookupString(21976)) || global::AppResources.LauncherHost.IsFirstRun)
							{
								EnqueueUrl(host);
							}
						}
					}
				}
				statusFlags[typeMoteur] = 0;
			}
			catch (Exception ex)
			{
				// The failure is logged with the engine index, the current URL value and the
				// exception message, and the status byte is then cleared.
				WriteLine(ConcatStrings(new string[7]
				{
					(string)LookupString(21992),
					typeMoteur.ToString(),
					(string)LookupString(22040),
					URL,
					(string)LookupString(8474),
					(string)GetExceptionMessage(ex),
					(string)LookupString(14796)
				}));
				statusFlags[typeMoteur] = 0;
				// Outside strict mode, one criteria marker is enough to queue the host; in strict
				// mode, criteria must contain both that marker and the strict-mode marker.
				if ((!((global::Configuration.WordFilter)global::AppResources.LauncherHost.PrimaryForm).IsStrict && ContainsText(criteria, LookupString(18980))) || (((global::Configuration.WordFilter)global::AppResources.LauncherHost.PrimaryForm).IsStrict && ContainsText(criteria, LookupString(18996)) && ContainsText(criteria, LookupString(18980))))
				{
					try
					{
						// The host is rebuilt here because the failure may have happened before it
						// was computed; if the URL cannot be parsed, a second log line records the
						// original exception message.
						string fallbackHost = (string)GetDnsSafeHost(new Uri(URL));
						fallbackHost = (string)ReplaceText(fallbackHost, LookupString(18968), string.Empty);
						EnqueueUrl(fallbackHost);
					}
					catch
					{
						WriteLine(ConcatStrings(new string[5]
						{
							(string)LookupString(22048),
							URL,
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
