/*
 * The search run's keyword loading, results-page address, results-page parsers, contact rating,
 * three timer handlers and text import.
 * The results pages are read in each engine's layout: Bing links its results directly, Yahoo
 * through redirect links carrying the target after RU=, Google through /url?q= links; each page
 * repeats the query in its search box. The engines' addresses live under LauncherHost.SearchHost.
 */
using System;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using AppResources;
using ComponentOwl.BetterListView;
using ContactExpress;

namespace ContactExtraction
{
    internal partial class AnalysisRequest
    {
        // Links set aside by ProcessBingUrl, ProcessYahooUrl and ProcessGoogleUrl (one collection
        // for all three).
        private StringCollection pendingUrls = new StringCollection();

        /// <summary>
        /// One query per keyword (and per geographic word in strict mode), "number|keyword|place",
        /// in each engine's queue and list box; the keywords also become the words the robots look
        /// for in pages (allowList), in addresses (addressKeywords, without spaces) and in domains
        /// (domainKeywords, spaces as hyphens).
        /// </summary>
        private void LoadSearchKeywords()
        {
            int number = 0;
            StringCollection places = new StringCollection { string.Empty };
            if (((Configuration.WordFilter)LauncherHost.PrimaryForm).IsStrict && blockList.Count > 0)
                places = blockList;
            foreach (string keyword in (StringCollection)inputKeys)
            {
                string word = keyword.Trim().ToLower();
                allowList.Add(word);
                AddString(addressKeywords, word.Replace(" ", string.Empty));
                AddString(domainKeywords, word.Replace(' ', '-'));
                foreach (string place in places)
                {
                    string entry = ++number + "|" + word + "|" + place;
                    AddString(bingQueries, entry);
                    AddString(yahooQueries, entry);
                    AddString(googleQueries, entry);
                    if (LauncherHost.IsConfigLoaded)
                    {
                        FormMain form = (FormMain)LauncherHost.MainForm;
                        AddItem(GetItems(form.listBox_Bing__Requette_Moteur), entry);
                        AddItem(GetItems(form.listBox_Yahoo__Requette_Moteur), entry);
                        AddItem(GetItems(form.listBox_Google__Requette_Moteur), entry);
                    }
                }
            }
            TotalSteps = number * 3;
        }

        /// <summary>
        /// The engine's results-page address on SearchHost for the query and place, asking for
        /// limit results.
        /// </summary>
        private string BuildSearchUrl(string engineKey, string query, string location)
        {
            string words = Uri.EscapeDataString((query + " " + location).Trim());
            if (StringEquals(engineKey, LookupString(16560)))
                return LauncherHost.SearchHost + "/yahoo/search?n=" + limit + "&p=" + words;
            if (StringEquals(engineKey, LookupString(16642)))
                return LauncherHost.SearchHost + "/google/search?num=" + limit + "&q=" + words;
            return LauncherHost.SearchHost + "/bing/search?count=" + limit + "&q=" + words;
        }

        private static string QueryOf(string page, string field)
        {
            return HttpUtility.HtmlDecode(Regex.Match(page, "name=\"" + field + "\" value=\"([^\"]*)\"").Groups[1].Value);
        }

        // Bing: the result titles link to the sites.
        private void ParseBingResults(string page)
        {
            foreach (Match link in Regex.Matches(page, "<h2><a href=\"(http[^\"]+)\""))
                ProcessBingUrl(HttpUtility.HtmlDecode(link.Groups[1].Value), QueryOf(page, "q"));
        }

        // Yahoo: the result links go through the engine, the site's address follows RU=.
        private void ParseYahooResults(string page)
        {
            foreach (Match link in Regex.Matches(page, "/RU=([^/\"]+)/RK="))
                ProcessYahooUrl((string)UrlDecodeText(link.Groups[1].Value), QueryOf(page, "p"));
        }

        // Google: the result links are /url?q= links carrying the site's address.
        private void ParseGoogleResults(string page)
        {
            foreach (Match link in Regex.Matches(page, "/url\\?q=([^&\"]+)"))
                ProcessGoogleUrl((string)UrlDecodeText(link.Groups[1].Value), QueryOf(page, "q"));
        }

        private void QueueYahooPageEmails(string page)
        {
            QueueResultsPageEmails(page, (string)LookupString(16116));
        }

        private void QueueGooglePageEmails(string page)
        {
            QueueResultsPageEmails(page, (string)LookupString(16130));
        }

        /// <summary>
        /// The addresses in a results page's snippets, each not seen before, go to QueueContactEmail
        /// with the keyword (18234) and place (18240) marks of the text around it, in the field
        /// layout QueueContactEmail reads: marks, five empty fields, the engine, a count of 0.
        /// </summary>
        private void QueueResultsPageEmails(string page, string engine)
        {
            page = HttpUtility.HtmlDecode(page).ToLower();
            foreach (Match found in Regex.Matches(page, "[a-z0-9._%+-]+@[a-z0-9-]+(\\.[a-z0-9-]+)*\\.[a-z]{2,6}"))
            {
                string email = found.Value;
                if (ContainsString(seenEmails, email))
                    continue;
                int from = Math.Max(0, found.Index - 300);
                string context = page.Substring(from, Math.Min(page.Length, found.Index + email.Length + 300) - from);
                string marks = string.Empty;
                foreach (string word in allowList)
                    if (context.Contains(word))
                    {
                        marks += LookupString(18234);
                        break;
                    }
                foreach (string word in blockList)
                    if (context.Contains(word))
                    {
                        marks += LookupString(18240);
                        break;
                    }
                AddString(seenEmails, email);
                QueueContactEmail(email, marks + "||||||" + engine + "|0", engine);
            }
        }

        // Reached only when StopRequested is set, which nothing does.
        private void NormalizeAddress(string url)
        {
        }

        // A link whose keyword is in its path only: its site goes to the probable-address queue.
        private void EnqueueHost(string url)
        {
            EnqueueUrl(new Uri(url).DnsSafeHost);
        }

        /// <summary>
        /// Rates a contact from its marks: a keyword in the address or the site's host is good
        /// (22826), any other keyword mark is medium (18234), none leaves it unrated; in strict
        /// mode a contact with no place mark at all is refused. The detail is the number of marks.
        /// </summary>
        private string AnalyzeContact(string details, string email, string url, string allowCount, bool aGeo, bool ctxGeo, bool geoInAddress, bool geoInLink, bool geoInHost, bool f2Geo, bool bGeo, bool aKw, bool ctxKw, bool kwInAddress, bool kwInLink, bool kwInHost, bool f2Kw, bool bKw, string category, int geoCount)
        {
            int keywordMarks = 0, placeMarks = geoCount > 0 ? 1 : 0;
            foreach (bool mark in new[] { aKw, ctxKw, kwInAddress, kwInLink, kwInHost, f2Kw, bKw })
                keywordMarks += mark ? 1 : 0;
            foreach (bool mark in new[] { aGeo, ctxGeo, geoInAddress, geoInLink, geoInHost, f2Geo, bGeo })
                placeMarks += mark ? 1 : 0;
            string status = string.Empty;
            if (keywordMarks > 0)
                status = (string)LookupString(18234);
            if (kwInAddress || kwInHost)
                status = (string)LookupString(22826);
            if (((Configuration.WordFilter)LauncherHost.PrimaryForm).IsStrict && placeMarks == 0)
                status = "refused";
            return status + "|" + (keywordMarks + placeMarks);
        }

        /// <summary>
        /// Hands each free slot (statusFlags 0) a robot thread while result links wait, and shows
        /// the slots busy (red) or free (green).
        /// </summary>
        private void OnRobotTimerTick(object sender, EventArgs e)
        {
            ThreadStart[] robots = { ProcessSearchJob, CheckSearchEngines, RunSearchJob, ProcessQueue, ScanSearchResults, RunSearchScrape, InternetWebSearch, CheckRanking, CheckSearchRanking, ScanSearchEngines };
            FormMain form = (FormMain)LauncherHost.MainForm;
            for (int slot = 1; slot <= 10; slot++)
            {
                if (statusFlags[slot] == 0 && !isStopped && bingUrls.Count + yahooUrls.Count + googleUrls.Count > 0)
                {
                    statusFlags[slot] = 1;
                    Thread robot = new Thread(robots[slot - 1]);
                    robot.IsBackground = true;
                    SetThreadPriority(robot, ThreadPriority.BelowNormal);
                    StartThread(robot);
                }
                if (LauncherHost.IsConfigLoaded)
                    SetBackColor(new[] { null, form.panelRechercheEmail1, form.panelRechercheEmail2, form.panelRechercheEmail3, form.panelRechercheEmail4, form.panelRechercheEmail5, form.panelRechercheEmail6, form.panelRechercheEmail7, form.panelRechercheEmail8, form.panelRechercheEmail9, form.panelRechercheEmail10 }[slot], statusFlags[slot] == 0 ? GetGreenColor() : GetRedColor());
            }
        }

        /// <summary>
        /// Once a second: elapsed time, addresses and sites per minute on the gauges, robots busy,
        /// the engines' counters, progress of the queries; the run ends after pollDelay seconds
        /// with no query, link, robot or queued address left.
        /// </summary>
        private void OnSecondTick(object sender, EventArgs e)
        {
            FormMain form = (FormMain)LauncherHost.MainForm;
            ElapsedSpan = SubtractDates(GetNow(), StartTime);
            int queries = (bingEnabled ? GetCount(bingQueries) : 0) + (yahooEnabled ? GetCount(yahooQueries) : 0) + (googleEnabled ? GetCount(googleQueries) : 0);
            int links = bingUrls.Count + yahooUrls.Count + googleUrls.Count;
            int busy = 0;
            for (int slot = 1; slot <= 10; slot++)
                busy += statusFlags[slot] == 0 ? 0 : 1;
            int emails = GetElementCount(GetListViewItems(form.listViewEmail));
            int sites = BingCount + YahooCount + GoogleCount - links;
            double minutes = Math.Max(ElapsedSpan.TotalMinutes, 1.0 / 60);
            EmailMinuteValue = ToInt16FromDouble(emails / minutes);
            SiteMinuteValue = ToInt16FromDouble(sites / minutes);
            BusyPercent = busy * 10;
            CompletedSteps = TotalSteps - GetCount(bingQueries) - GetCount(yahooQueries) - GetCount(googleQueries);
            LauncherHost.Progress = TotalSteps == 0 ? 100.0 : CompletedSteps * 100.0 / TotalSteps;
            SetGaugeValue(form.aGaugeEmailMinute, EmailMinuteValue);
            SetGaugeValue(form.aGaugeSiteMinute, SiteMinuteValue);
            UpdateEmailCounter(form, IntToText(emails));
            SetText(form.labelBingNbr, IntToText(BingCount));
            SetText(form.labelYahooNbr, IntToText(YahooCount));
            SetText(form.labelGoogleNbr, IntToText(GoogleCount));
            SetText(form.labelMotCleCompteurBing, IntToText(GetCount(bingQueries)));
            SetText(form.labelMotCleCompteurYahoo, IntToText(GetCount(yahooQueries)));
            SetText(form.labelMotCleCompteurGoogle, IntToText(GetCount(googleQueries)));
            SetText(form.label_Infos_Email_Site, form.Performance_Email + EmailMinuteValue);
            SetText(form.label_Infos_Url, form.Performance_Site + SiteMinuteValue);
            SetText(form.labelSearchProgress, form.SearchProgress + " " + (int)LauncherHost.Progress + " %");
            SetText(form.labelEmailBusy, IntToText(BusyEmailCount));
            SetText(form.labelTimerIntervalEmail, ElapsedSpan.ToString("hh\\:mm\\:ss"));
            SetText(form.labelUrlNbrAnalyseCompteur, IntToText(sites));
            RetryCount = queries + links + busy + GetCount(pendingEmails) == 0 ? RetryCount + 1 : 0;
            if (RetryCount >= pollDelay && !Completed)
                StopRun(false);
        }

        /// <summary>
        /// Hands QueueContactEmail, one at a time while it is free, the addresses it queued while
        /// busy (address, details and page joined by string 22748).
        /// </summary>
        private void OnSendTimerTick(object sender, EventArgs e)
        {
            BusyEmailCount = GetCount(pendingEmails);
            if (BusyEmailCount == 0 || isQueueingEmail)
                return;
            string[] parts = (string[])SplitText(GetStringAt(pendingEmails, 0), new string[] { (string)LookupString(22748) }, StringSplitOptions.None);
            RemoveStringAt(pendingEmails, 0);
            if (LauncherHost.IsConfigLoaded)
                RemoveItemAt(GetItems(((FormMain)LauncherHost.MainForm).listBoxEmailAttente), 0);
            QueueContactEmail(parts[0], parts[1], parts[2]);
        }

        // Adds a row for each address found in text that the list does not hold yet: the address
        // as text and name, the source as first sub-item, and the three note and status cells
        // that the list filter reads, empty.
        public void ExtractEmails(string text, ref BetterListView list, string source)
        {
            System.Text.RegularExpressions.Regex pattern = new System.Text.RegularExpressions.Regex(@"[A-Z0-9._%+-]+@[A-Z0-9-]+(\.[A-Z0-9-]+)*\.[A-Z]{2,}", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            foreach (System.Text.RegularExpressions.Match match in pattern.Matches(text))
            {
                string email = match.Value.ToLower();
                if (ContainsItemKey(GetListViewItems(list), email))
                    continue;
                BetterListViewItem item = new BetterListViewItem();
                SetItemText(item, email);
                SetElementName(item, email);
                AddSubItem(GetSubItems(item), source);
                AddSubItem(GetSubItems(item), string.Empty);
                AddSubItem(GetSubItems(item), string.Empty);
                AddSubItem(GetSubItems(item), string.Empty);
                list.Items.Add(item);
            }
        }
    }
}
