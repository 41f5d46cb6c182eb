/*
 * The program's host: Main restores the language chosen before (or asks for one), creates the
 * shared search state and runs the first window. The static members hold the state that the forms
 * share: the language file, the licence state (demo unless licensed), the automation settings and
 * the shared forms.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Configuration;
using ContactExpress;
using Org.Mentalis.Files;

namespace AppResources
{
    internal static class LauncherHost
    {
        /// <summary>Section of the language file that holds the phrases ReadIniEntry translates.</summary>
        private const string EntrySection = "Entries";

        public static string AppTitle => Application.ProductName;
        public static object Mode => AppTitle;
        public static string CurrentPage { get; set; } = string.Empty;
        public static IniReader SettingsReader { get; set; }
        public static System.Drawing.Image LanguageFlag { get; set; }
        public static object Footer { get; set; }
        public static object PrimaryForm { get; set; }
        public static object MainForm { get; set; }
        public static object AutomationForm { get; set; }
        public static string UserName { get; set; } = Environment.UserName;

        // Licence state: the program runs as a demo unless an activation succeeded.
        public static bool IsServiceRunning { get; internal set; }
        public static bool IsDownloadComplete { get; internal set; }
        public static bool IsSilent { get; set; }
        public static bool BkA4tqungD { get; }
        public static bool IsConnected { get; set; }
        public static bool IsOffline { get; set; }
        public static string ServerUrl { get; set; } = string.Empty;
        public static object LastMessage { get; set; } = string.Empty;
        public static object ErrorMessage { get; set; } = string.Empty;
        public static object HelpUrl { get; set; } = string.Empty;

        // Search run state.
        public static bool IsConfigLoaded { get; set; }
        /// <summary>Where the search engines answer (options.ini [SearchEngines] Host, e.g. http://127.0.0.1:8765).</summary>
        public static string SearchHost { get; set; } = string.Empty;
        public static bool IsFirstRun { get; set; }
        public static object SelectedItem { get; set; }
        public static bool IsDirty { get; set; }
        public static double Progress { get; set; }
        public static bool IsAutoStart { get; set; }
        public static bool UseProxy { get; set; }
        public static bool IsEnabled { get; set; }

        // Automated (navigation) mode: the search set-up is filled from these.
        public static bool IsNavigating { get; set; }
        public static bool ShowGeoFilter { get; set; }
        public static string ErrorPrefix { get; set; } = string.Empty;
        public static string LabelText { get; set; } = string.Empty;
        public static string StatusText { get; set; } = string.Empty;
        public static int RetryCount { get; set; } = 2;
        public static int DelayMs { get; set; }
        public static int BufferSize { get; set; }
        public static int SessionMinutes { get; set; }
        public static int TimeoutSeconds { get; set; }
        public static int ExpiryDays { get; set; }

        [STAThread]
        public static void Main(string[] args)
        {
            Startup.StartupHelper.Initialize();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Directory.CreateDirectory(Path.Combine(Application.StartupPath, "Portable_Data"));
            ChooseLanguage();
            IniReader options = new IniReader(Application.StartupPath + @"\Portable_Data\options.ini");
            SearchHost = options.ReadString("SearchEngines", "Host", string.Empty);
            IsConfigLoaded = options.ReadString("SearchEngines", "ShowPanel", string.Empty) == "Yes";
            if (!IsServiceRunning && !ShowDemoWelcome())
                return;
            PrimaryForm = new WordFilter();
            AutomationForm = new MouseAutomation.MouseAutomationForm();
            IsConnected = true;
            FormMain main = new FormMain();
            MainForm = main;
            Application.Run(main);
        }

        /// <summary>
        /// Restores the language stored in options.ini when "do not ask" was ticked, else asks
        /// for one with FormLanguage, which stores the choice.
        /// </summary>
        internal static void ChooseLanguage()
        {
            IniReader options = new IniReader(Application.StartupPath + @"\Portable_Data\options.ini");
            options.Section = "Languages";
            CurrentPage = options.ReadString("Selected");
            bool doNotAsk = options.ReadString("DoNotAskLanguage") == "Yes";
            using (FormLanguage form = new FormLanguage(doNotAsk))
            {
                if (doNotAsk && CurrentPage != string.Empty)
                {
                    form.SelectionLanguage();
                    return;
                }
                CurrentPage = string.Empty;
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Demo mode's welcome screen: its continue button sets IsSilent and the program goes on
        /// in demo; an activation that makes the program licensed goes on too; exit ends the
        /// program, and closing the window leads nowhere else, so the program ends.
        /// </summary>
        internal static bool ShowDemoWelcome()
        {
            using (FormDemoAccueil welcome = new FormDemoAccueil())
                welcome.ShowDialog();
            return IsSilent || IsServiceRunning;
        }

        public static object ReadIniValue(object section, object key)
        {
            string text = SettingsReader == null ? string.Empty : SettingsReader.ReadString((string)section, (string)key, string.Empty);
            return text.Length == 0 ? key : text;
        }

        public static object ReadIniEntry(object key)
        {
            string text = SettingsReader == null ? string.Empty : SettingsReader.ReadString(EntrySection, (string)key, string.Empty);
            return text.Length == 0 ? key : text;
        }

        public static object GetStatusText()
        {
            return AppTitle + " " + Application.ProductVersion;
        }

        public static object ReadPrimaryKey()
        {
            return UserName;
        }

        public static void ShowAboutBox()
        {
            using (FormAbout about = new FormAbout())
                about.ShowDialog();
        }

        public static void OpenHelp()
        {
            try
            {
                Process.Start((string)LastMessage);
            }
            catch (Exception)
            {
            }
        }

        public static void OpenLaunchTarget()
        {
            Environment.Exit(0);
        }
    }
}
