/*
 * Downloads one queued search-result URL and decides what happens to the page, in a
 * lead-collection tool. CheckSearchRanking takes an entry from one of three engine queues and
 * mirrors the removal in the main form. It fetches the page, lowercases it, folds accents and
 * normalises it through a replacement chain. It then scores two heading regions and pattern hits
 * against allowList and blockList. A page with that fixed query prefix goes to a scanner with a
 * composite descriptor; any other page may have its host queued via EnqueueUrl. Every path that
 * finishes inside this method sets statusFlags[slotIndex] back to 0.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.IO.Compression;
using ContactExpress;

namespace ContactExtraction {
	internal partial class AnalysisRequest {
		/// <summary>
		/// Handles one queued entry per call, so repeated calls drain bingUrls, yahooUrls and
		/// googleUrls.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    private void CheckSearchRanking(	) {
			Int32 slotIndex;
			string siteUrl, keyword, searchUrl, engineLabel;
			MatchCollection matches;
			keyword = string.Empty;
			// slotIndex stays 9 throughout, so statusFlags[9] is the flag this method clears and
			// the dispatch below always goes to case 9.
			slotIndex = 9;
			searchUrl = string.Empty;
			siteUrl = string.Empty;
			engineLabel = string.Empty;
			try {
				// With all three queues empty there is nothing to fetch, so the slot flag is
				// cleared and the call ends.
				if (bingUrls.Count == 0 && yahooUrls.Count == 0 && googleUrls.Count == 0) {
					statusFlags[slotIndex]								= 0;
					return;
				}
				// engineSelector.Next(3) picks case 0, 1 or 2. If the chosen queue is empty the
				// call ends, even when another queue still has entries.
				switch (engineSelector.Next(3)) {
				case 0:
					if (bingUrls.Count == 0) {
						statusFlags[slotIndex]							= 0;
						return;
					}
					engineLabel											= "Recherche URL Bing.";
					// The head of the queue is removed before the download, so an entry whose
					// download fails is not retried.
					string bingEntry									= bingUrls[0];
					bingUrls.Remove(bingEntry);
					// The matching list box item is removed only when the configuration is loaded,
					// keeping the visible queue in step with the list.
					if (AppResources.LauncherHost.IsConfigLoaded) {
						((FormMain)AppResources.LauncherHost.MainForm).listBoxUrlRechercheBing.Items.Remove(bingEntry);
					}
					// Entries have the form keyword|siteUrl|searchUrl. An entry with fewer than
					// three parts throws here, and the outer catch handles it while searchUrl is
					// still empty.
					keyword												= bingEntry.Split('|')[0];
					siteUrl												= bingEntry.Split('|')[1];
					searchUrl											= bingEntry.Split('|')[2];
					break;
				case 1:
					if (yahooUrls.Count == 0) {
						statusFlags[slotIndex]							= 0;
						return;
					}
					engineLabel											= "Recherche URL Yahoo.";
					string yahooEntry								    = yahooUrls[0];
					yahooUrls.Remove(yahooEntry);
					if (AppResources.LauncherHost.IsConfigLoaded) {
						((FormMain)AppResources.LauncherHost.MainForm).listBoxUrlRechercheYahoo.Items.Remove(yahooEntry);
					}
					keyword												= yahooEntry.Split('|')[0];
					siteUrl												= yahooEntry.Split('|')[1];
					searchUrl											= yahooEntry.Split('|')[2];
					break;
				case 2:
					if (googleUrls.Count == 0) {
						statusFlags[slotIndex]							= 0;
						return;
					}
					engineLabel											= "Recherche URL Google.";
					string googleEntry					                = googleUrls[0];
					googleUrls.Remove(googleEntry);
					if (AppResources.LauncherHost.IsConfigLoaded) {
						((FormMain)AppResources.LauncherHost.MainForm).listBoxUrlRechercheGoogle.Items.Remove(googleEntry);
					}
					keyword												= googleEntry.Split('|')[0];
					siteUrl												= googleEntry.Split('|')[1];
					searchUrl											= googleEntry.Split('|')[2];
					break;
				}
				WebDownload client                                      = new WebDownload();
				string page                                             = string.Empty;
				// Sends one extra request header, whose name and value come from the string table.
				client.Headers.Add((string)LookupString(21488), (string)LookupString(21512));
				client.Timeout											= client.DOWNLOAD_TIMER_CONTROLE;
				try {
					// The response is read as UTF-8. Any download or read error only clears the
					// flag and returns, skipping the enqueue fallback in the outer catch.
					using (StreamReader reader = new StreamReader(client.OpenRead(searchUrl), Encoding.UTF8)) {
						page											= reader.ReadToEnd();
					}
				} catch (System.Exception) {
					statusFlags[slotIndex]								= 0;
					return;
				}
				// The page is lowercased first, so the folding loop only needs lowercase accented
				// letters. 'É' becomes 'é' here and then 'e'.
				page													= page.ToLower();
				StringBuilder builder                                   = new StringBuilder();
				// Folds each accented vowel, 'ç', 'ñ' and 'ÿ'/'ý' to its plain letter and each
				// newline to a space. For example, "café\nÉté" becomes "cafe ete", so later
				// regexes can match across former line breaks.
				foreach (Char ch in page.ToCharArray()) {
					      if (ch == 'ä' || ch == 'á' || ch == 'à' || ch == 'â' || ch == 'ã' || ch == 'å') {
						builder                                     .Append("a");
					} else if (ch == 'é' || ch == 'è' || ch == 'ê' || ch == 'ë') {
						builder                                     .Append("e");
					} else if (ch == 'ì' || ch == 'í' || ch == 'ï' || ch == 'î') {
						builder                                     .Append("i");
					} else if (ch == 'ò' || ch == 'ó' || ch == 'ô' || ch == 'ö' || ch == 'õ') {
						builder                                     .Append("o");
					} else if (ch == 'ù' || ch == 'ú' || ch == 'ü' || ch == 'û') {
						builder                                     .Append("u");
					} else if (ch == 'ÿ' || ch == 'ý') {
						builder                                     .Append("y");
					} else if (ch == 'ç') {
						builder                                     .Append("c");
					} else if (ch == 'ñ') {
						builder                                     .Append("n");
					} else if (ch == '\n') {
						builder                                     .Append(" ");
					} else {
						builder                                     .Append(ch);
					}
				}
				page													= builder.ToString();
				// Applies a fixed chain of replacements from the string table, with many sources
				// mapping to the same few targets. Each Replace works on the previous one's
				// output, so reordering the chain can change the result.
				page													= page													.Replace((string)LookupString(17744), (string)LookupString(17760))
																		                                                        .Replace((string)LookupString(17766), (string)LookupString(17760))
																		                                                        .Replace((string)LookupString(17782), (string)LookupString(17760))
																		                                                        .Replace((string)LookupString(17798), (string)LookupString(17760))
																		                                                        .Replace((string)LookupString(17814), (string)LookupString(17830))
																		                                                        .Replace((string)LookupString(17836), (string)LookupString(17852))
																		                                                        .Replace((string)LookupString(17858), (string)LookupString(17852))
																		                                                        .Replace((string)LookupString(17874), (string)LookupString(17852))
																		                                                        .Replace((string)LookupString(17890), (string)LookupString(17852))
																		                                                        .Replace((string)LookupString(17906), (string)LookupString(17922))
																		                                                        .Replace((string)LookupString(17928), (string)LookupString(17922))
																		                                                        .Replace((string)LookupString(17944), (string)LookupString(17922))
																		                                                        .Replace((string)LookupString(17960), (string)LookupString(17922))
																		                                                        .Replace((string)LookupString(17976), (string)LookupString(17992))
																		                                                        .Replace((string)LookupString(17998), (string)LookupString(18014))
																		                                                        .Replace((string)LookupString(18020), (string)LookupString(18014))
																		                                                        .Replace((string)LookupString(18036), (string)LookupString(18014))
																		                                                        .Replace((string)LookupString(18052), (string)LookupString(18014))
																		                                                        .Replace((string)LookupString(18068), (string)LookupString(18084))
																		                                                        .Replace((string)LookupString(18090), (string)LookupString(18106))
																		                                                        .Replace((string)LookupString(18112), (string)LookupString(18130))
																		                                                        .Replace((string)LookupString(18136), (string)LookupString(436))
																		                                                        .Replace((string)LookupString(18160), (string)LookupString(15070))
																		                                                        .Replace((string)LookupString(18184), (string)LookupString(18014))
																		                                                        .Replace((string)LookupString(18200), (string)LookupString(18106))
																		                                                        .Replace((string)LookupString(21656), (string)LookupString(17852))
																		                                                        .Replace((string)LookupString(21676), (string)LookupString(17760))
																		                                                        .Replace((string)LookupString(21694), (string)LookupString(17852))
																		                                                        .Replace((string)LookupString(21712), (string)LookupString(17852))
																		                                                        .Replace((string)LookupString(21732), (string)LookupString(17852))
																		                                                        .Replace((string)LookupString(21748), (string)LookupString(17922))
																		                                                        .Replace((string)LookupString(21764), (string)LookupString(18014))
																		                                                        .Replace((string)LookupString(21782), (string)LookupString(18106))
																		                                                        .Replace((string)LookupString(21800), (string)LookupString(18106))
																		                                                        .Replace((string)LookupString(21820), (string)LookupString(21840));
				string h3Flags														= string.Empty;
				bool boolEmail														= false;
				bool boolTel														= false;
				// Group 1 of the first match of the heading pattern. It is empty when nothing
				// matches, which fails the length test below.
				string h3s															= Regex.Match(page, (string)LookupString(21846)).Groups[1].Value;
				// Only heading text longer than 10 characters is checked. Each loop stops at its
				// first substring hit, so one hit in allowList sets boolEmail and one in blockList
				// sets boolTel.
				if (h3s.Length > 10) {
					foreach (string emailTag in allowList) {
						if (h3s.Contains(emailTag)) {
							boolEmail										= true;
							break;
						}
					}
					foreach (string telTag in blockList) {
						if (h3s.Contains(telTag)) {
							boolTel											= true;
							break;
						}
					}
				}
				// The flag string starts from a table prefix and appends "sEmail" and/or "sTel".
				// With both flags set, prefix P gives "PsEmailsTel".
				h3Flags													= (string)LookupString(21892);
				if (boolEmail) {
					h3Flags												= string.Concat(h3Flags, "sEmail");
				}
				if (boolTel) {
					h3Flags												= string.Concat(h3Flags, "sTel");
				}
				// Same test as for h3s, with its own pattern and prefix; h4Email and h4Tel are
				// also used by the strict filter further down.
				string h4s															= Regex.Match(page, (string)LookupString(21910)).Groups[1].Value;
				string h4Flags																	= string.Empty;
				bool h4Email																= false;
				bool h4Tel																= false;
				if (h4s.Length > 10) {
					foreach (string emailTag in allowList) {
						if (h4s.Contains(emailTag)) {
							h4Email																= true;
							break;
						}
					}
					foreach (string telTag in blockList) {
						if (h4s.Contains(telTag)) {
							h4Tel																= true;
							break;
						}
					}
				}
				h4Flags																= (string)LookupString(21960);
				if (h4Email) {
					h4Flags															= string.Concat(h4Flags, "sEmail");
				}
				if (h4Tel) {
					h4Flags															= string.Concat(h4Flags, "sTel");
				}
				int linkCount = 0;
				// Here allowList entries are used as regular expressions rather than plain
				// substrings. linkCount is the total number of matches across all of them; for
				// example, 2 and 3 matches give 5.
				foreach (string linkPattern in allowList) {
					matches												= Regex.Matches(page, linkPattern);
					linkCount											+= matches.Count;
				}
				// The page is processed further when any of four things holds: there is a pattern
				// hit, a SelectedItem is set, it is the first run, or the WordFilter Mode is 0.
				// Otherwise the slot flag is simply cleared.
				if (linkCount > 0 || AppResources.LauncherHost.SelectedItem != null || AppResources.LauncherHost.IsFirstRun || ((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).Mode == 0) {
					// Pages containing this query prefix are handed to a scanner. All other pages
					// go down the host-enqueue path.
					if (page.Contains(@"http://www.bing.com/search?q=")) {
						searchUrl									    = string.Concat(h4Flags
																    , "||"
																    , keyword
																    , "||"
																    , siteUrl
																    , "||"
																    , h3Flags
																    , "||"
																    , linkCount
																    , "||"
																    , searchUrl);
						// Chooses the scanner by slotIndex and passes slotIndex on. These branches
						// return without clearing statusFlags here; with slotIndex 9 the page goes
						// to ScanDomains.
						switch (slotIndex) {
						case 1:
							ScanDomains(page, searchUrl, engineLabel, slotIndex);
							return;
						case 2:
							ScanDomainsAlternate(page, searchUrl, engineLabel, slotIndex);
							return;
						case 3:
							ScanDomains(page, searchUrl, engineLabel, slotIndex);
							return;
						case 4:
							ScanDomains(page, searchUrl, engineLabel, slotIndex);
							return;
						case 5:
							ScanDomains(page, searchUrl, engineLabel, slotIndex);
							return;
						case 6:
							ScanDomains(page, searchUrl, engineLabel, slotIndex);
							return;
						case 7:
							ScanDomainsInline(page, searchUrl, engineLabel, slotIndex);
							return;
						case 8:
							ScanDomainsDeferred(page, searchUrl, engineLabel, slotIndex);
							return;
						case 9:
							ScanDomains(page, searchUrl, engineLabel, slotIndex);
							return;
						case 10:
							ScanDomains(page, searchUrl, engineLabel, slotIndex);
							return;
						}
					} else {
						string host                           	= string.Empty;
                    	try {
							host                                  = new Uri(searchUrl).DnsSafeHost;
							host                                  = host.Replace("www.", string.Empty);
						} catch {
							host                                  = string.Empty;
						}
						// Because && binds tighter than ||, this reads as (host set and more than
						// 3 hits) or (host set and first run) or Mode 0. The Mode 0 case passes
						// even with an empty host.
						if (host != string.Empty && linkCount > 3 || host != string.Empty && AppResources.LauncherHost.IsFirstRun || ((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).Mode == 0) {
							if (((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).IsStrict) {
								// & binds tighter than &&, so both heading flags must be set and
								// siteUrl must contain "wikipedia", unless it is the first run.
								if (AppResources.LauncherHost.IsFirstRun || (h4Email & h4Tel && siteUrl.Contains("wikipedia"))) {
									int hitCount = 0;
									// Counting stops once 2 blockList matches are found, since 2
									// is all the test below needs.
									foreach (string blockPattern in blockList) {
										hitCount					    += Regex.Matches(page, blockPattern).Count;
										if (hitCount >= 2) {
											break;
										}
									}
									if (hitCount >= 2 || AppResources.LauncherHost.IsFirstRun) {
										EnqueueUrl(host);
									}
								}
							} else {
								// In non-strict mode the host is queued only for ".fr/" site URLs
								// or on the first run.
								if (siteUrl.Contains(".fr/") || AppResources.LauncherHost.IsFirstRun) {
									EnqueueUrl(host);
								}
							}
						}
					}
				}
				// Clears the slot after a normal finish, including when no branch acted on the
				// page.
				statusFlags[slotIndex]								= 0;
			} catch (System.Exception ex) {
				// Logs the slot, the URL and the exception message to the console. It then clears
				// the slot before the fallback below.
				Console.WriteLine(string.Concat(new string[] {@"download_async() method", 
               					              slotIndex.ToString(), 
                        				      @"' : URL: ", searchUrl, 
                        				      @"' : ", ex.Message, 
                        				      @"."}));
				statusFlags[slotIndex]			= 0;
				// With && binding tighter than ||, this reads as (not strict and siteUrl contains
				// the table string) or (strict and siteUrl contains both "wikipedia" and that
				// string).
				if (!((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).IsStrict && siteUrl.Contains((string)LookupString(18980)) || ((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).IsStrict && siteUrl.Contains("wikipedia") && siteUrl.Contains((string)LookupString(18980))) {
					try {
						// Queues the host of searchUrl even though processing failed. When
						// searchUrl is empty or invalid, the Uri constructor throws and the inner
						// catch only logs.
						string host								= new Uri(searchUrl).DnsSafeHost;
						host									= host.Replace("www.", string.Empty);
						EnqueueUrl(host);
					} catch {
						Console.WriteLine(string.Concat(new string[] {@"' :  URL: ", searchUrl, 
                        				      @"' : ", ex.Message, 
                        				      @"."}));
					}
				}
			}
		}
	}
}
