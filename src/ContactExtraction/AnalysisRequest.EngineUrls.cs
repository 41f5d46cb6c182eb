/*
 * Sorts one search-result link from either search engine into a queue of links for contact
 * extraction. Each method lowercases the link, takes its host, and scans addressKeywords
 * and, under strict filtering, blockList, noting whether a word hit the host or only the wider
 * link. The hits become tags. A link whose keyword hit is only outside the host is passed to
 * pendingUrls and EnqueueHost and is not queued. Every other link gets a prefix built from the
 * query and tags and goes to the engine's list box and its URL collection, with tagged links
 * placed first.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
namespace ContactExtraction
{
    partial class AnalysisRequest
    {
        /// <summary>
        /// Tags and queues one Bing result, or sets it aside when its keyword hit is only outside
        /// the host; ProcessYahooUrl follows the same steps for Yahoo.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessBingUrl(string url, string query)
        {
            string lowerUrl = default(string);

            string host = default(string);

            bool urlMatched = default(bool);

            bool hostMatched = default(bool);

            bool blockUrlMatched = default(bool);

            bool blockHostMatched = default(bool);

            string tags = default(string);

            StringEnumerator enumerator = default(StringEnumerator);

            // When the launcher has a selected item, its text replaces the given url and the query
            // becomes a looked-up string, so both inputs are ignored.
            if (global::AppResources.LauncherHost.SelectedItem != null)
            {
                url = (string)global::AppResources.LauncherHost.SelectedItem;
                query = (string)LookupString(18960);
            }

            if (StopRequested)
            {
                NormalizeAddress(url);
            }

            // Keyword matching runs against this lowercased copy, while the url itself keeps its
            // case for the final entry.
            lowerUrl = (string)ToLowerText(url);
            host = string.Empty;
            // A link that Uri cannot parse leaves host empty, and an empty host keeps the link out
            // of the set-aside branch below.
            try
            {
                host = (string)ReplaceText(GetDnsSafeHost(new Uri(url)), LookupString(18968), string.Empty);
            }
            catch
            {
            }

            urlMatched = false;
            hostMatched = false;
            // A host hit ends the scan, since it is the strongest result; a hit only on the wider
            // link keeps the scan going in case a later word hits the host.
            enumerator = (StringEnumerator)GetStringEnumerator(addressKeywords);
            try
            {
                while (MoveNextString(enumerator))
                {
                    string line = (string)GetStringCurrent(enumerator);
                    if (ContainsText(lowerUrl, line))
                    {
                        urlMatched = true;
                    }

                    if (ContainsText(host, line))
                    {
                        hostMatched = true;
                        break;
                    }
                }
            }
            finally
            {
                // The cast tests whether the enumerator implements IDisposable and disposes it
                // only if it does, even when the loop throws.
                IDisposable disposable = (object)enumerator as IDisposable;
                if (disposable != null)
                {
                    DisposeObject(disposable);
                }
            }

            blockUrlMatched = false;
            blockHostMatched = false;
            // Block words are checked only under strict filtering; otherwise both block flags stay
            // false.
            if (((global::Configuration.WordFilter)global::AppResources.LauncherHost.PrimaryForm).IsStrict)
            {
                enumerator = (StringEnumerator)GetStringEnumerator(blockList);
                try
                {
                    while (MoveNextString(enumerator))
                    {
                        string blocked = (string)GetStringCurrent(enumerator);
                        if (ContainsText(lowerUrl, blocked))
                        {
                            blockUrlMatched = true;
                        }

                        if (ContainsText(host, blocked))
                        {
                            blockHostMatched = true;
                            break;
                        }
                    }
                }
                finally
                {
                    IDisposable disposable = (object)enumerator as IDisposable;
                    if (disposable != null)
                    {
                        DisposeObject(disposable);
                    }
                }
            }

            // A host hit and a link-only hit are mutually exclusive tags, with the host tag
            // winning; a block tag may then be added after it.
            tags = string.Empty;
            if (hostMatched)
            {
                tags = (string)ConcatObjects(tags, LookupString(18980));
            }
            else if (urlMatched)
            {
                tags = (string)ConcatObjects(tags, LookupString(18988));
            }

            if (((global::Configuration.WordFilter)global::AppResources.LauncherHost.PrimaryForm).IsStrict)
            {
                if (blockHostMatched)
                {
                    tags = (string)ConcatObjects(tags, LookupString(18996));
                }
                else if (blockUrlMatched)
                {
                    tags = (string)ConcatObjects(tags, LookupString(19004));
                }
            }

            // Worked case: if a keyword appears in the link's path but not in its host, urlMatched
            // is true and hostMatched false. Such a link is set aside and not counted, unless this
            // is the first run and Mode is 0. A link that cannot be parsed or has an empty host
            // always goes on to be queued.
            if ((!global::AppResources.LauncherHost.IsFirstRun || ((global::Configuration.WordFilter)global::AppResources.LauncherHost.PrimaryForm).Mode != 0) && urlMatched && !hostMatched && StringNotEquals(host, string.Empty))
            {
                AddString(pendingUrls, url);
                EnqueueHost(url);
                return;
            }

            // Only links that reach the queue are counted here.
            BingCount++;
            // The stored entry has the form prefix, query, separator, tags, separator, original
            // url, so later steps can read the query and tags back from it.
            url = (string)ConcatStrings(new string[] {(string)LookupString(19012), query, (string)LookupString(19036), tags, (string)LookupString(15704), url});
            GetLength(query);
            // Tagged links go to index 0 so they come before untagged ones. Untagged links are
            // appended in arrival order.
            if (StringNotEquals(tags, string.Empty))
            {
                // The list box is updated only once the configuration is loaded, but bingUrls
                // always receives the entry, so the two can differ.
                if (global::AppResources.LauncherHost.IsConfigLoaded)
                {
                    InsertItem(GetItems(((global::ContactExpress.FormMain)global::AppResources.LauncherHost.MainForm).listBoxUrlRechercheBing), 0, url);
                }

                InsertString(bingUrls, 0, url);
            }
            else
            {
                if (global::AppResources.LauncherHost.IsConfigLoaded)
                {
                    AddItem(GetItems(((global::ContactExpress.FormMain)global::AppResources.LauncherHost.MainForm).listBoxUrlRechercheBing), url);
                }

                AddString(bingUrls, url);
            }
        }

        /// <summary>
        /// Sorts one Yahoo result the same way ProcessBingUrl does, with the same keyword and block
        /// checks and the same set-aside rule. It does not take the launcher's selected item, and
        /// it queues into yahooUrls and listBoxUrlRechercheYahoo.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessYahooUrl(string url, string query)
        {
            string lowerUrl = default(string);

            string host = default(string);

            bool urlMatched = default(bool);

            bool hostMatched = default(bool);

            bool blockUrlMatched = default(bool);

            bool blockHostMatched = default(bool);

            string tags = default(string);

            StringEnumerator enumerator = default(StringEnumerator);

            if (StopRequested)
            {
                NormalizeAddress(url);
            }

            lowerUrl = (string)ToLowerText(url);
            host = string.Empty;
            try
            {
                // An unparseable link leaves host empty, so it can never meet the set-aside
                // condition below.
                host = (string)ReplaceText(GetDnsSafeHost(new Uri(url)), LookupString(18968), string.Empty);
            }
            catch
            {
            }

            urlMatched = false;
            hostMatched = false;
            // The keyword scan stops at the first host hit; a hit only on the wider link lets it
            // continue.
            enumerator = (StringEnumerator)GetStringEnumerator(addressKeywords);
            try
            {
                while (MoveNextString(enumerator))
                {
                    string line = (string)GetStringCurrent(enumerator);
                    if (ContainsText(lowerUrl, line))
                    {
                        urlMatched = true;
                    }

                    if (ContainsText(host, line))
                    {
                        hostMatched = true;
                        break;
                    }
                }
            }
            finally
            {
                IDisposable disposable = (object)enumerator as IDisposable;
                if (disposable != null)
                {
                    DisposeObject(disposable);
                }
            }

            blockUrlMatched = false;
            blockHostMatched = false;
            // The block scan runs only under strict filtering, with the same early stop on a host
            // hit.
            if (((global::Configuration.WordFilter)global::AppResources.LauncherHost.PrimaryForm).IsStrict)
            {
                enumerator = (StringEnumerator)GetStringEnumerator(blockList);
                try
                {
                    while (MoveNextString(enumerator))
                    {
                        string blocked = (string)GetStringCurrent(enumerator);
                        if (ContainsText(lowerUrl, blocked))
                        {
                            blockUrlMatched = true;
                        }

                        if (ContainsText(host, blocked))
                        {
                            blockHostMatched = true;
                            break;
                        }
                    }
                }
                finally
                {
                    IDisposable disposable = (object)enumerator as IDisposable;
                    if (disposable != null)
                    {
                        DisposeObject(disposable);
                    }
                }
            }

            // The host tag takes precedence over the link-only tag; a block tag is added only
            // under strict filtering.
            tags = string.Empty;
            if (hostMatched)
            {
                tags = (string)ConcatObjects(tags, LookupString(18980));
            }
            else if (urlMatched)
            {
                tags = (string)ConcatObjects(tags, LookupString(18988));
            }

            if (((global::Configuration.WordFilter)global::AppResources.LauncherHost.PrimaryForm).IsStrict)
            {
                if (blockHostMatched)
                {
                    tags = (string)ConcatObjects(tags, LookupString(18996));
                }
                else if (blockUrlMatched)
                {
                    tags = (string)ConcatObjects(tags, LookupString(19004));
                }
            }

            // A link with a keyword only in its path, a non-empty host, and no host hit is handed
            // off and not queued, except on a first run with Mode 0.
            if ((!global::AppResources.LauncherHost.IsFirstRun || ((global::Configuration.WordFilter)global::AppResources.LauncherHost.PrimaryForm).Mode != 0) && urlMatched && !hostMatched && StringNotEquals(host, string.Empty))
            {
                AddString(pendingUrls, url);
                EnqueueHost(url);
                return;
            }

            // This counter rises only for Yahoo links that reach the queue.
            YahooCount++;
            // The entry is built with the same prefix, query, tags and url layout as for Bing, so
            // both lists can be read the same way.
            url = (string)ConcatStrings(new string[] {(string)LookupString(19012), query, (string)LookupString(19036), tags, (string)LookupString(15704), url});
            // Tagged entries go to the front of both the list box and yahooUrls; untagged ones are
            // appended. The list box changes only when the configuration is loaded.
            if (StringNotEquals(tags, string.Empty))
            {
                if (global::AppResources.LauncherHost.IsConfigLoaded)
                {
                    InsertItem(GetItems(((global::ContactExpress.FormMain)global::AppResources.LauncherHost.MainForm).listBoxUrlRechercheYahoo), 0, url);
                }

                InsertString(yahooUrls, 0, url);
            }
            else
            {
                if (global::AppResources.LauncherHost.IsConfigLoaded)
                {
                    AddItem(GetItems(((global::ContactExpress.FormMain)global::AppResources.LauncherHost.MainForm).listBoxUrlRechercheYahoo), url);
                }

                AddString(yahooUrls, url);
            }
        }
    }
}
