/*
 * Three starter methods each take the head entry of a pipe-separated queue, build a search URL
 * from its second and third fields, and download it asynchronously with a new WebClient. A starter
 * runs only while its own enable flag is set, its queue holds an entry, its URL list is empty and
 * the shared isStopped gate is clear, so each call issues at most one request. When the form is
 * loaded, the starter removes the matching list-box row and turns the engine panel red, and the
 * completion handler turns it green again. Each handler mines a successful page and resets its
 * failure counter, while a failure increments it. Reaching a fixed count clears the engine's
 * enable flag and leaves its panel red.
 */
using System;
using System.Net;

namespace ContactExtraction
{
    internal partial class AnalysisRequest
    {
        /// <summary>
        /// Consumes bingQueries while bingEnabled holds. OnBingPageDownloaded clears bingEnabled
        /// after ten consecutive failures, and every later call then returns at once until the
        /// flag is set again.
        /// </summary>
        private void ProcessBingSearch(object sender, EventArgs e)
        {
            string query = default(string), location = default(string);
            try
            {
                if (bingEnabled)
                {
                    if (GetCount(bingQueries) <= 0)
                    {
                        return;
                    }

                    // A new query waits until bingUrls is empty.
                    if (GetCount(bingUrls) != 0)
                    {
                        return;
                    }

                    if (isStopped)
                    {
                        return;
                    }

                    // Field 0 is not used here, so for "a|plumber|Lyon" the query is "plumber" and
                    // the location is "Lyon". An entry with fewer than three fields throws before
                    // the queue is changed, and the catch below logs it.
                    query = (string)((object[])SplitString(GetStringAt(bingQueries, 0), new char[] { '|' }))[1];
                    location = (string)((object[])SplitString(GetStringAt(bingQueries, 0), new char[] { '|' }))[2];

                    // The entry is dropped before the download starts, so a failed download does
                    // not requeue it; only the failure counter records that failure.
                    RemoveStringAt(bingQueries, 0);

                    if (AppResources.LauncherHost.IsConfigLoaded)
                    {
                        // Keeps the visible list in step with the queue by removing its first row;
                        // if the form is not loaded, only the queue changes.
                        RemoveItemAt(GetItems(((ContactExpress.FormMain)AppResources.LauncherHost.MainForm).listBox_Bing__Requette_Moteur), 0);
                    }

                    WebClient client = new WebClient();

                    AddDownloadCompleted(client, new DownloadStringCompletedEventHandler(OnBingPageDownloaded));

                    if (AppResources.LauncherHost.IsConfigLoaded)
                    {
                        // Red marks a request in flight, and OnBingPageDownloaded sets green on
                        // completion whether or not the download failed.
                        SetBackColor(((ContactExpress.FormMain)AppResources.LauncherHost.MainForm).panelBing, GetRedColor());
                    }

                    // BuildSearchUrl gives the engine's results-page address for the query and
                    // location. A result that is not an absolute URI makes the Uri constructor
                    // throw, and the catch handles it.
                    Uri searchUri = new Uri(BuildSearchUrl((string)LookupString(16462), query, location));

                    DownloadStringAsync(client, searchUri);
                }
            } catch (Exception ex)
            {
                WriteLine(ConcatObjects(LookupString(16474), GetExceptionMessage(ex)));
            }
        }

        /// <summary>
        /// Follows the same flow as ProcessBingSearch, but is gated by yahooEnabled and reads
        /// yahooQueries and yahooUrls.
        /// </summary>
        private void ProcessYahooSearch(object sender, EventArgs e)
        {
            string query = default(string), location = default(string), address = default(string);
            try
            {
                if (yahooEnabled)
                {
                    if (GetCount(yahooQueries) <= 0)
                    {
                        return;
                    }

                    if (GetCount(yahooUrls) != 0)
                    {
                        return;
                    }

                    if (isStopped)
                    {
                        return;
                    }

                    // Two replacements, each a LookupString pair, are applied in order to field 1,
                    // while the location is used unchanged.
                    query = (string)ReplaceText(ReplaceText(((object[])SplitString(GetStringAt(yahooQueries, 0), new char[] { '|' }))[1], LookupString(15644), LookupString(16540)), LookupString(14566), LookupString(16550));
                    location = (string)((object[])SplitString(GetStringAt(yahooQueries, 0), new char[] { '|' }))[2];

                    RemoveStringAt(yahooQueries, 0);

                    if (AppResources.LauncherHost.IsConfigLoaded)
                    {
                        RemoveItemAt(GetItems(((ContactExpress.FormMain)AppResources.LauncherHost.MainForm).listBox_Yahoo__Requette_Moteur), 0);
                    }

                    address = BuildSearchUrl((string)LookupString(16560), query, location);

                    WebClient client = new WebClient();

                    AddDownloadCompleted(client, new DownloadStringCompletedEventHandler(OnYahooPageDownloaded));

                    if (AppResources.LauncherHost.IsConfigLoaded)
                    {
                        SetBackColor(((ContactExpress.FormMain)AppResources.LauncherHost.MainForm).panelYahoo, GetRedColor());
                    }

                    Uri searchUri = new Uri(address);

                    DownloadStringAsync(client, searchUri);
                }
            } catch (Exception ex)
            {
                WriteLine(ConcatObjects(LookupString(16574), GetExceptionMessage(ex)));
            }
        }

        /// <summary>
        /// Gated by googleEnabled, which OnGooglePageDownloaded clears at shutdown. The isStopped
        /// field checked below is the stop flag that all three starters share.
        /// </summary>
        private void ProcessGoogleSearch(object sender, EventArgs e)
        {
            string query = default(string), location = default(string);
            Uri searchUri = default(Uri);
            try
            {
                if (googleEnabled)
                {
                    if (GetCount(googleQueries) <= 0)
                    {
                        return;
                    }

                    if (GetCount(googleUrls) != 0)
                    {
                        return;
                    }

                    if (isStopped)
                    {
                        return;
                    }

                    query = (string)ReplaceText(ReplaceText(((object[])SplitString(GetStringAt(googleQueries, 0), new char[] { '|' }))[1], LookupString(15644), LookupString(16540)), LookupString(14566), LookupString(16550));
                    location = (string)((object[])SplitString(GetStringAt(googleQueries, 0), new char[] { '|' }))[2];

                    RemoveStringAt(googleQueries, 0);

                    if (AppResources.LauncherHost.IsConfigLoaded)
                    {
                        RemoveItemAt(GetItems(((ContactExpress.FormMain)AppResources.LauncherHost.MainForm).listBox_Google__Requette_Moteur), 0);
                    }

                    searchUri = new Uri(BuildSearchUrl((string)LookupString(16642), query, location));

                    WebClient client = new WebClient();

                    AddDownloadCompleted(client, new DownloadStringCompletedEventHandler(OnGooglePageDownloaded));

                    // Unlike the other two starters, this one turns the panel red only after the
                    // download has been started.
                    DownloadStringAsync(client, searchUri);

                    if (AppResources.LauncherHost.IsConfigLoaded)
                    {
                        SetBackColor(((ContactExpress.FormMain)AppResources.LauncherHost.MainForm).panelGoogle, GetRedColor());
                    }
                }
            } catch (Exception ex)
            {
                WriteLine(ConcatObjects(LookupString(16658), GetExceptionMessage(ex)));
            }
        }

        /// <summary>
        /// bingFailures counts consecutive failures, because any success sets it back to zero.
        /// </summary>
        private void OnBingPageDownloaded(object sender, DownloadStringCompletedEventArgs e)
        {
            string page = default(string);

            // A cancelled download counts as a failure, just like one that ended with an error.
            if (IsCancelled(e) || GetAsyncError(e) != null)
            {
                WriteLine(ConcatObjects(LookupString(16728), GetAsyncError(e)));

                bingFailures++;
            }
            else
            {
                page = GetDownloadResult(e).ToString();

                // The second pass runs only when IsStrict is false and either IsFirstRun is set or
                // Mode is at most 2. With Mode 3 on a later run, only ParseBingResults runs.
                if (!((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).IsStrict)
                {
                    if (AppResources.LauncherHost.IsFirstRun || ((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).Mode <= 2)
                    {
                        QueueBingPageEmails(page);
                    }
                }

                ParseBingResults(page);

                bingFailures = 0;
            }

            // Green is set on every completion, so the threshold check below must come after it to
            // leave a disabled engine red.
            if (AppResources.LauncherHost.IsConfigLoaded)
            {
                SetBackColor(((ContactExpress.FormMain)AppResources.LauncherHost.MainForm).panelBing, GetGreenColor());
            }

            // The equality needs exactly ten failures in a row with no success between them. Only
            // bingEnabled is cleared here, so bingQueries keeps its entries and no timer stops.
            if (bingFailures == 10)
            {
                WriteLine(LookupString(16762));

                bingEnabled = false;

                if (AppResources.LauncherHost.IsConfigLoaded)
                {
                    SetBackColor(((ContactExpress.FormMain)AppResources.LauncherHost.MainForm).panelBing, GetRedColor());
                }
            }
        }

        /// <summary>
        /// Mirrors OnBingPageDownloaded, with yahooFailures as the consecutive-failure count and
        /// ParseYahooResults running before the optional second pass.
        /// </summary>
        private void OnYahooPageDownloaded(object sender, DownloadStringCompletedEventArgs e)
        {
            string page = default(string);

            if (IsCancelled(e) || GetAsyncError(e) != null)
            {
                WriteLine(ConcatObjects(LookupString(16808), GetAsyncError(e)));

                yahooFailures++;
            }
            else
            {
                page = GetDownloadResult(e).ToString();

                ParseYahooResults(page);

                if (!((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).IsStrict)
                {
                    if (AppResources.LauncherHost.IsFirstRun || ((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).Mode <= 2)
                    {
                        QueueYahooPageEmails(page);
                    }
                }

                yahooFailures = 0;
            }

            if (AppResources.LauncherHost.IsConfigLoaded)
            {
                SetBackColor(((ContactExpress.FormMain)AppResources.LauncherHost.MainForm).panelYahoo, GetGreenColor());
            }

            // At ten failures this path shuts down more fully than Bing does: yahooEnabled is
            // cleared, yahooTimer is stopped and every queued yahooQueries entry is discarded.
            if (yahooFailures == 10)
            {
                WriteLine(LookupString(16844));

                yahooEnabled = false;

                StopTimer(yahooTimer);

                ClearStrings(yahooQueries);

                if (AppResources.LauncherHost.IsConfigLoaded)
                {
                    // The list box is emptied to match the cleared yahooQueries queue.
                    ClearItems(GetItems(((ContactExpress.FormMain)AppResources.LauncherHost.MainForm).listBox_Yahoo__Requette_Moteur));

                    SetBackColor(((ContactExpress.FormMain)AppResources.LauncherHost.MainForm).panelYahoo, GetRedColor());
                }
            }
        }

        /// <summary>
        /// Failures are counted in googleFailures without a log line and are checked against two
        /// thresholds below.
        /// </summary>
        private void OnGooglePageDownloaded(object sender, DownloadStringCompletedEventArgs e)
        {
            string page = default(string);

            if (IsCancelled(e) || GetAsyncError(e) != null)
            {
                googleFailures++;
            }
            else
            {
                page = GetDownloadResult(e).ToString();

                ParseGoogleResults(page);

                if (!((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).IsStrict)
                {
                    if (AppResources.LauncherHost.IsFirstRun || ((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).Mode <= 2)
                    {
                        QueueGooglePageEmails(page);
                    }
                }

                googleFailures = 0;
            }

            if (AppResources.LauncherHost.IsConfigLoaded)
            {
                SetBackColor(((ContactExpress.FormMain)AppResources.LauncherHost.MainForm).panelGoogle, GetGreenColor());
            }

            // After three consecutive failures while currentText equals googleBaseState,
            // currentText switches to defaultText and the count resets, so six more failures are
            // needed to reach the shutdown below.
            if (googleFailures == 3 && StringEquals(currentText, googleBaseState))
            {
                WriteLine(LookupString(16892));

                currentText = defaultText;

                googleFailures = 0;
            }

            // Six failures in a row while currentText equals defaultText stop the engine. For
            // example, three failures under googleBaseState switch the text, and six more stop it,
            // nine in all; if currentText starts as defaultText, six are enough.
            if (googleFailures == 6 && StringEquals(currentText, defaultText))
            {
                WriteLine(LookupString(16962));

                googleEnabled = false;

                StopTimer(googleTimer);

                ClearStrings(googleQueries);

                if (AppResources.LauncherHost.IsConfigLoaded)
                {
                    // The list box is emptied to match the cleared googleQueries queue before the
                    // panel turns red.
                    ClearItems(GetItems(((ContactExpress.FormMain)AppResources.LauncherHost.MainForm).listBox_Google__Requette_Moteur));

                    SetBackColor(((ContactExpress.FormMain)AppResources.LauncherHost.MainForm).panelGoogle, GetRedColor());
                }

                // IsDirty is set only on this shutdown path, not by the Bing or Yahoo shutdowns.
                AppResources.LauncherHost.IsDirty = true;
            }
        }
    }
}
