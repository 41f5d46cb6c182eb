/*
 * Sets up one search run in its constructor. It creates the result, URL and filter collections and
 * the timers, then skips everything else for a read-only request. Otherwise it adjusts limits and
 * flags from the primary form's Mode, clears every ListBox on the main form's engine panel, and
 * applies manual-run overrides. It then wires seven Windows Forms timers to their tick handlers
 * and starts those that the settings allow. Later flags come from the host: a selected item, a
 * running service and the auto-start flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using System.Threading;
namespace ContactExtraction
{
	internal partial class AnalysisRequest
	{
		/// <summary>
		/// Starts at 10 and is then scaled by Mode, reset by a manual run, or cut to 3 when a stop
		/// is requested.
		/// </summary>
		private int limit;

		private int pollDelay;

		/// <summary>
		/// These interval fields are in milliseconds and are only read when the timers are set up.
		/// Mode changes never alter them; they alter only limit and pollDelay.
		/// </summary>
		private int fastInterval;

		private int mediumInterval;

		private int slowInterval;

		private int idleInterval;

		private int refreshInterval;

		private bool isStopped;

		private bool bingEnabled;

		private bool yahooEnabled;

		private bool googleEnabled;

		private bool forceSave;

		private bool isEnabled;

		private int bingFailures;

		private int yahooFailures;

		private int googleFailures;

		private int BingCount;

		private int YahooCount;

		private int GoogleCount;

		private object googleBaseState;

		private object defaultText;

		private object currentText;

		private bool isQueueingEmail;

		private bool initialized;

		private bool isDirty;

		private object bingQueries;

		private object yahooQueries;

		private object visibleKeys;

		private object googleQueries;

		private StringCollection bingUrls;

		private StringCollection yahooUrls;

		private StringCollection googleUrls;

		private object extraKeys;

		private object pinnedKeys;

		private object seenEmails;

		private object pendingEmails;

		private object inputKeys;

		private StringCollection allowList;

		private object addressKeywords;

		private object domainKeywords;

		private object addedKeys;

		private StringCollection blockList;

		private object exportKeys;

		private object importKeys;

		private object sortKeys;

		private object filterKeys;

		private bool IsPaused;

		public bool Completed;

		private int BusyEmailCount;

		private byte[] statusFlags;

		private object labelNames;

		private object enabledStates;

		private object bingTimer;

		private object yahooTimer;

		private object googleTimer;

		private object robotTimer;

		private object sendTimer;

		private object urlTimer;

		private object secondTimer;

		private object queryText;

		private object domainFilter;

		private bool isInitialized;

		private TimeSpan ElapsedSpan;

		private DateTime StartTime;

		public int EmailMinuteValue;

		public int SiteMinuteValue;

		public int BusyPercent;

		private bool isReadOnly;

		private int TotalSteps;

		private int CompletedSteps;

		private object seenLocalParts;

		private object repeatedLocalParts;

		private object lastKey;

		private object potentialUrls;

		private object visitedUrls;

		private bool StopRequested;

		private object historyList;

		private object messageKeys;

		private Random engineSelector;

		public bool RetryOnError;

		public int RetryCount;

		/// <summary>
		/// Every collection and timer is created before the read-only check, so a read-only
		/// instance still has non-null fields but no running timers and no applied settings.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AnalysisRequest(StringCollection keywords, string query, StringCollection blockedEntries, bool readOnly, bool manual)
		{
			// Runs before any field is assigned, so values set below overwrite whatever it leaves
			// in these fields.
			Initialize();
			limit = 10;
			pollDelay = 3;
			fastInterval = 200;
			mediumInterval = 500;
			slowInterval = 800;
			idleInterval = 3000;
			refreshInterval = 800;
			bingEnabled = true;
			yahooEnabled = true;
			googleEnabled = true;
			forceSave = true;
			isEnabled = true;
			googleBaseState = LookupString(15722);
			defaultText = LookupString(15762);
			currentText = string.Empty;
			bingQueries = new StringCollection();
			yahooQueries = new StringCollection();
			visibleKeys = new StringCollection();
			googleQueries = new StringCollection();
			bingUrls = new StringCollection();
			yahooUrls = new StringCollection();
			googleUrls = new StringCollection();
			extraKeys = new StringCollection();
			pinnedKeys = new StringCollection();
			seenEmails = new StringCollection();
			pendingEmails = new StringCollection();
			inputKeys = new StringCollection();
			allowList = new StringCollection();
			addressKeywords = new StringCollection();
			domainKeywords = new StringCollection();
			addedKeys = new StringCollection();
			blockList = new StringCollection();
			exportKeys = new StringCollection();
			importKeys = new StringCollection();
			sortKeys = new StringCollection();
			filterKeys = new StringCollection();
			statusFlags = new byte[11];
			labelNames = new string[11];
			enabledStates = new bool[11];
			bingTimer = new System.Windows.Forms.Timer();
			yahooTimer = new System.Windows.Forms.Timer();
			googleTimer = new System.Windows.Forms.Timer();
			robotTimer = new System.Windows.Forms.Timer();
			sendTimer = new System.Windows.Forms.Timer();
			urlTimer = new System.Windows.Forms.Timer();
			secondTimer = new System.Windows.Forms.Timer();
			queryText = string.Empty;
			domainFilter = LookupString(15804);
			seenLocalParts = new StringCollection();
			repeatedLocalParts = new StringCollection();
			lastKey = string.Empty;
			potentialUrls = new StringCollection();
			visitedUrls = new StringCollection();
			historyList = LookupString(15856);
			messageKeys = new StringCollection();
			// The seed is the millisecond part of the current time, so it is always between 0 and
			// 999.
			engineSelector = new Random(GetNow().Millisecond);
			// Registration happens before the read-only return, so read-only instances are
			// registered too.
			RegisterInstance(this);
			isReadOnly = readOnly;
			if (isReadOnly)
			{
				return;
			}
			// The checks run in sequence against a single Mode value, so at most one branch
			// matches. With Mode 0, limit becomes 20 and pollDelay 100. With Mode 1, limit becomes
			// 50 and pollDelay 150.
			if (((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).Mode == 0)
			{
				forceSave = true;
				limit += 10;
				pollDelay = limit * 5;
			}
			if (((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).Mode == 1)
			{
				forceSave = true;
				limit *= 5;
				pollDelay = limit * 3;
			}
			if (((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).Mode == 2)
			{
				forceSave = false;
			}
			if (((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).Mode == 3)
			{
				forceSave = false;
			}
			if (((Configuration.WordFilter)AppResources.LauncherHost.PrimaryForm).Mode == 4)
			{
				// Clearing isEnabled here means the ProcessNextUrl timer is never started for Mode
				// 4.
				isEnabled = false;
				forceSave = false;
			}
			if (AppResources.LauncherHost.IsDirty)
			{
				googleEnabled = false;
			}
			// When StopRequested is already true at this point, the limit drops to 3 and the
			// historyList file is deleted.
			if (StopRequested)
			{
				limit = 3;
				DeleteFile(historyList);
			}
			try
			{
				// The loop walks the panel's controls by hand, the same way foreach would. Any
				// exception while clearing the list boxes is caught and only logged, so
				// construction still continues.
				System.Collections.IEnumerator enumerator = (System.Collections.IEnumerator)GetLayoutEnumerator(GetControls(((ContactExpress.FormMain)AppResources.LauncherHost.MainForm).panelEngine));
				try
				{
					while (MoveNext(enumerator))
					{
						System.Windows.Forms.Control item = (System.Windows.Forms.Control)GetCurrent(enumerator);
						if (item is System.Windows.Forms.ListBox)
						{
							ClearItems(GetItems((System.Windows.Forms.ListBox)item));
						}
					}
				}
				finally
				{
					// Disposes the enumerator only when it implements IDisposable, which matches
					// what foreach does.
					IDisposable disposable = enumerator as IDisposable;
					if (disposable != null)
					{
						DisposeObject(disposable);
					}
				}
			}
			catch
			{
				WriteLine(LookupString(15894));
			}
			// This block comes after the Mode branches, so a manual run always ends with limit 15
			// and pollDelay 3. It also ends with isEnabled and forceSave false and progress reset
			// to zero.
			if (manual)
			{
				limit = 15;
				pollDelay = 3;
				RetryOnError = true;
				yahooEnabled = false;
				googleEnabled = false;
				AppResources.LauncherHost.Progress = 0.0;
				forceSave = false;
				isEnabled = false;
			}
			inputKeys = keywords;
			queryText = query;
			// domainFilter is built from its initial looked-up text, a separator text and the
			// query, in that order.
			domainFilter = ConcatThree(domainFilter, LookupString(15650), queryText);
			blockList = blockedEntries;
			currentText = googleBaseState;
			// Called only after inputKeys and blockList hold the caller's collections, so it works
			// on the caller's data and not on the empty placeholders.
			LoadSearchKeywords();
			// The Bing timer (500 ms) and the robot timer (200 ms) always start. The Yahoo
			// (800 ms) and Google (3000 ms) timers start only for non-manual runs.
			SetTimerInterval(bingTimer, mediumInterval);
			AddTimerTick(bingTimer, new EventHandler(ProcessBingSearch));
			StartTimer(bingTimer);
			SetTimerInterval(yahooTimer, slowInterval);
			AddTimerTick(yahooTimer, new EventHandler(ProcessYahooSearch));
			if (!manual)
			{
				StartTimer(yahooTimer);
			}
			SetTimerInterval(googleTimer, idleInterval);
			AddTimerTick(googleTimer, new EventHandler(ProcessGoogleSearch));
			if (!manual)
			{
				StartTimer(googleTimer);
			}
			SetTimerInterval(robotTimer, fastInterval);
			AddTimerTick(robotTimer, new EventHandler(OnRobotTimerTick));
			StartTimer(robotTimer);
			SetTimerInterval(urlTimer, refreshInterval);
			AddTimerTick(urlTimer, new EventHandler(ProcessNextUrl));
			// isEnabled is false after Mode 4 or a manual run, so the URL timer is wired but stays
			// stopped in those cases.
			if (isEnabled)
			{
				StartTimer(urlTimer);
			}
			// OnSecondTick fires once a second, and OnSendTimerTick fires every 400 ms, whatever
			// the mode.
			SetTimerInterval(secondTimer, 1000);
			AddTimerTick(secondTimer, new EventHandler(OnSecondTick));
			StartTimer(secondTimer);
			SetTimerInterval(sendTimer, 400);
			AddTimerTick(sendTimer, new EventHandler(OnSendTimerTick));
			StartTimer(sendTimer);
			// Set after the timers start. Windows Forms timers tick through the message loop, so
			// if this runs on the UI thread no tick is handled before StartTime is set.
			StartTime = GetNow();
			// A selected item on the host overrides the busy and syncing flags set earlier,
			// including those set by Mode or a manual run.
			if (AppResources.LauncherHost.SelectedItem != null)
			{
				googleEnabled = false;
				bingEnabled = true;
				yahooEnabled = false;
			}
			// When the host service is already running, the constructor returns without setting
			// the auto-start flag.
			if (AppResources.LauncherHost.IsServiceRunning)
			{
				return;
			}
			if (!manual)
			{
				AppResources.LauncherHost.IsAutoStart = true;
			}
		}
	}
}
