/*
 * Members of the search run that no file holds: the keyword loading, the results-page address,
 * the results-page parsers, the contact rating, the three timer handlers and the text import.
 * PLACEHOLDERS: each body below only lets the class compile and run without effect; the web
 * search run job (and, for ExtractEmails with a list, the address-list import job) writes them.
 */
using System;
using System.Collections.Specialized;
using ComponentOwl.BetterListView;

namespace ContactExtraction
{
    internal partial class AnalysisRequest
    {
        // Links set aside by ProcessBingUrl/ProcessYahooUrl/ProcessUrls (same collection in all three).
        private StringCollection pendingUrls = new StringCollection();

        // PLACEHOLDER (web search run): fills the query queues, allowList, UrlLines and domainList.
        private void LoadSearchKeywords()
        {
        }

        // PLACEHOLDER (web search run): the results-page address for engine, query and location.
        private string BuildMessage(string engineKey, string query, string location)
        {
            return string.Empty;
        }

        // PLACEHOLDER (web search run): Bing results-page links -> ProcessBingUrl.
        private void ImportEntries(string page)
        {
        }

        // PLACEHOLDER (web search run): Yahoo results-page links -> ProcessYahooUrl.
        private void ImportEntriesFromText(string page)
        {
        }

        // PLACEHOLDER (web search run): Google results-page links -> ProcessUrls.
        private void ExtractEmails(string page)
        {
        }

        // PLACEHOLDER (web search run): e-mails in Yahoo results-page snippets.
        private void CleanDomainName(string page)
        {
        }

        // PLACEHOLDER (web search run): e-mails in Google results-page snippets.
        private void ParseDomainName(string page)
        {
        }

        // PLACEHOLDER (web search run): runs only when StopRequested is set.
        private void NormalizeAddress(string url)
        {
        }

        // PLACEHOLDER (web search run): a link whose keyword hit is in the address only.
        private void AnalyzeUrl(string url)
        {
        }

        // PLACEHOLDER (web search run): rates a contact, returns "status|detail".
        private string AnalyzeContact(string details, string email, string url, string allowCount, bool aGeo, bool ctxGeo, bool geoInAddress, bool tag19004, bool tag18996, bool f2Geo, bool bGeo, bool aKw, bool ctxKw, bool kwInAddress, bool tag18988, bool tag18980, bool f2Kw, bool bKw, string category, int geoCount)
        {
            return "|";
        }

        // PLACEHOLDER (web search run): IntervalValue tick, 200 ms: starts the robots on free slots.
        private void OnActivated(object sender, EventArgs e)
        {
        }

        // PLACEHOLDER (web search run): clearButton tick, 1 s: statistics, gauges, end of run.
        private void OnSecondTick(object sender, EventArgs e)
        {
        }

        // PLACEHOLDER (web search run): gotoButton tick, 400 ms: re-feeds PendingBingResult.
        private void OnSendTimerTick(object sender, EventArgs e)
        {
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
