/*
 * Integration tests run whole web searches against a local Python server. StandIn picks a free
 * port and starts server.py. It records each request line the server writes to stderr, waits until
 * the port accepts connections, and points LauncherHost.SearchHost at it. Each test builds
 * FormMain and starts a run, either through the demo set-up or by constructing an AnalysisRequest.
 * It then pumps the message loop and checks engine queues, counters, panel colours and per-engine
 * request counts. Dispose kills the server and resets SearchHost and IsConfigLoaded, so later
 * tests start without them.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using AppResources;
using Configuration;
using ContactExtraction;
using Xunit;

namespace ContactExpress.Tests
{
    // Web search runs against the stand-in engines and sites (stubs/SearchEngines/server.py),
    // started here on a free port; SearchHost points the run at it.
    public class SearchRunTests
    {
        sealed class StandIn : IDisposable
        {
            readonly Process server;
            /// <summary>
            /// The process's stderr reader thread appends to this list, so the writer and Count
            /// both lock on it.
            /// </summary>
            public readonly List<string> Requests = new List<string>();

            /// <summary>
            /// path is appended to SearchHost, so with "/gone" every address the run builds starts
            /// under that prefix.
            /// </summary>
            public StandIn(string path = "")
            {
                // Binding port 0 lets the OS choose a free port; the probe is stopped at once so
                // the server can bind that port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                // Walks up from the test binaries' folder until the stub script is found; if no
                // ancestor has it, GetDirectoryName returns null and Path.Combine throws.
                while (!File.Exists(Path.Combine(dir, "stubs/SearchEngines/server.py")))
                    dir = Path.GetDirectoryName(dir);
                // python3 must be on the PATH; UseShellExecute must be false for stderr to be
                // redirected.
                server = Process.Start(new ProcessStartInfo("python3", $"\"{dir}/stubs/SearchEngines/server.py\" {port}") { UseShellExecute = false, RedirectStandardError = true });
                // A null Data marks the end of the stream and is skipped.
                server.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (Requests) Requests.Add(Uri.UnescapeDataString(e.Data)); };
                server.BeginErrorReadLine();
                // Tries a connection every 10 ms for up to 10 seconds; a SocketException means the
                // server is not listening yet.
                Assert.True(Pump(() => { try { new TcpClient("127.0.0.1", port).Close(); return true; } catch (SocketException) { return false; } }, 10000));
                LauncherHost.SearchHost = "http://127.0.0.1:" + port + path;
            }

            public int Count(string part)
            {
                // Matches substrings, so "/bing/search" counts every Bing request whatever its
                // query.
                lock (Requests) return Requests.Count(r => r.Contains(part));
            }

            public void Dispose()
            {
                // Kills the server and waits for its exit before the shared statics are cleared.
                server.Kill();
                server.WaitForExit();
                LauncherHost.SearchHost = string.Empty;
                LauncherHost.IsConfigLoaded = false;
            }
        }

        // Runs the message loop until done or the time is up; tells whether done.
        static bool Pump(Func<bool> done, int milliseconds)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                // The 10 ms sleep keeps the loop from spinning; unlike the window tests' Pump, a
                // timeout returns false, so callers decide whether to assert or only wait.
                Thread.Sleep(10);
            }
            return done();
        }

        /// <summary>
        /// Each entry is cast to string; a non-string entry throws InvalidCastException.
        /// </summary>
        static string[] Items(ListBox list) => list.Items.Cast<string>().ToArray();

        [Fact]
        public void DemoStartQueriesEachEngineForEachKeywordAndListsTheAddressesItsResultsShow()
        {
            LauncherHost.PrimaryForm = new WordFilter();
            LauncherHost.IsConnected = true;
            using (var engines = new StandIn())
            {
                // Set after StandIn is created; StandIn's Dispose turns it back off.
                LauncherHost.IsConfigLoaded = true;
                var form = new FormMain();
                LauncherHost.MainForm = form;
                // The demo opens the search set-up when the window shows: two keywords, Save.
                var setUp = new System.Windows.Forms.Timer { Interval = 200 };
                // Polls until the set-up window is visible, then stops first, so the keywords are
                // entered only once.
                setUp.Tick += delegate
                {
                    FormConfiguration setup = Application.OpenForms.OfType<FormConfiguration>().FirstOrDefault();
                    if (setup == null || !setup.Visible)
                        return;
                    setUp.Stop();
                    foreach (string word in new[] { "5461", "1456" })
                    {
                        setup.Controls["55128"].Focus();
                        setup.Controls["55128"].Text = word;
                        ((Button)setup.Controls["55440"]).PerformClick();
                    }
                    ((Button)setup.Controls["38028"]).PerformClick();
                };
                setUp.Start();
                string[] queued = null;
                // Snapshots the Yahoo queue at the moment Shown fires, before the run drains it.
                form.Shown += (s, e) => queued = Items(form.listBox_Yahoo__Requette_Moteur);
                Control start = form.Controls.Find("startButton", true).Single();
                try
                {
                    form.Show();
                    Assert.True(Pump(() => queued != null, 20000));
                    // Entries read number|keyword|place; the place is empty here and numbering
                    // starts at 1.
                    Assert.Equal(new[] { "1|5461|", "2|1456|" }, queued);
                    Assert.False(start.Enabled);

                    // The run ends by itself once its queries and links are done: Start comes back.
                    Assert.True(Pump(() => start.Enabled, 40000));
                    // Three engines times two keywords gives six query paths, each expected
                    // exactly once; the trailing space follows the keyword in the logged request.
                    foreach (string engine in new[] { "/bing/search?count=10&q=", "/yahoo/search?n=10&p=", "/google/search?num=10&q=" })
                        foreach (string keyword in new[] { "5461 ", "1456 " })
                            Assert.Equal(1, engines.Count(engine + keyword));
                    // Each engine listed 5 result links, and the robots took them all.
                    Assert.Equal(new[] { "5", "5", "5" }, new[] { form.labelBingNbr.Text, form.labelYahooNbr.Text, form.labelGoogleNbr.Text });
                    // All three result-link lists must be empty once the run ends.
                    Assert.Empty(form.listBoxUrlRechercheBing.Items.Cast<object>().Concat(form.listBoxUrlRechercheYahoo.Items.Cast<object>()).Concat(form.listBoxUrlRechercheGoogle.Items.Cast<object>()));
                    // The addresses shown in the snippets, next to a keyword: rated medium (string 18234).
                    var rows = form.listViewEmail.Items.Cast<ComponentOwl.BetterListView.BetterListViewItem>().ToArray();
                    // Sorted so the order in which addresses were found does not matter.
                    Assert.Equal(new[] { "bookings@northernpipes.net", "info@smithandsons-leeds.com", "quotes@cityroofrepairs.com" }, rows.Select(r => r.Text).OrderBy(t => t));
                    Assert.All(rows, r => Assert.Equal("18234", r.SubItems[4].Text));
                    Assert.Equal("3", form.labelListViewEmail.Text);
                }
                finally
                {
                    setUp.Stop();
                    // Stop is clicked even after the run ended by itself, and the form is disposed
                    // after it.
                    form.buttonStop_Click(form, EventArgs.Empty);
                    form.Dispose();
                }
            }
        }

        [Fact]
        public void EnginesThatFailTenTimesAreSwitchedOffAndStopEndsTheRun()
        {
            var filter = new WordFilter { IsStrict = true };
            LauncherHost.PrimaryForm = filter;
            // Every results page is missing there: each query fails.
            using (var engines = new StandIn("/gone"))
            {
                LauncherHost.IsConfigLoaded = true;
                var form = new FormMain();
                LauncherHost.MainForm = form;
                var places = new StringCollection();
                // Six places times two keywords make 12 queries per engine, numbered keyword by
                // keyword: 1456 takes 7 to 12, so ely, the fifth place, is 11 and ripon is 12.
                places.AddRange(new[] { "leeds", "york", "hull", "bath", "ely", "ripon" });
                AnalysisRequest run = null;
                try
                {
                    // No start call follows: constructing the request is enough here for engine
                    // requests to reach the server.
                    run = new AnalysisRequest(new StringCollection { "5461", "1456" }, string.Empty, places, false, false);
                    // Waits for Yahoo's tenth request, then for its panel to turn red and its
                    // keyword counter to read 0.
                    Assert.True(Pump(() => engines.Count("/yahoo/search") == 10, 20000));
                    Assert.True(Pump(() => form.panelYahoo.BackColor == Color.Red && form.labelMotCleCompteurYahoo.Text == "0", 3000));

                    // Bing and Yahoo sent 10 of their 12 queries and stay off; Bing keeps the rest
                    // listed, Yahoo drops them; Google goes on.
                    Assert.Equal(10, engines.Count("/bing/search"));
                    Assert.Equal(Color.Red, form.panelBing.BackColor);
                    Assert.Equal(new[] { "11|1456|ely", "12|1456|ripon" }, Items(form.listBox_Bing__Requette_Moteur));
                    Assert.True(engines.Count("/google/search") > 0);

                    // Stop: no engine sends anything more.
                    run.StopRun(true);
                    // Snapshot of Google's count; the 3.5-second wait below never finishes early,
                    // and the count must not grow.
                    int google = engines.Count("/google/search");
                    Pump(() => false, 3500);
                    Assert.Equal(google, engines.Count("/google/search"));
                    Assert.Equal(10, engines.Count("/bing/search"));
                }
                finally
                {
                    // run stays null if the constructor threw, hence the null-conditional call.
                    run?.StopRun(true);
                    form.Dispose();
                }
            }
        }
    }
}
