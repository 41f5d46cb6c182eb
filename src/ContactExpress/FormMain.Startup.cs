/*
 * Shows a splash screen over the hidden main form, closes it from a one-second timer and may then
 * show a demo notice, and fills every caption from stored text. StartupSequence arms the timer and
 * then opens the splash modally. OnTimerTick closes the splash on the tick where clickCount
 * reaches initialState. ApplyLocalizedText reads each caption either from a pair keyed by the form's
 * control name plus a lookup key, or from a single stored value. Some strings are kept in fields
 * instead of being put on a control.
 */
namespace ContactExpress
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public partial class FormMain : Form
    {
        /// <summary>
        /// Runs the startup steps in an order that matters: the timer gets its interval and tick
        /// handler before the modal splash call. If that call blocks, only OnTimerTick can close
        /// the splash screen and let startup continue.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartupSequence()
        {
            SetTimerEnabled(mainTimer, true);
            SetTimerInterval(mainTimer, 1000);
            AddTimerTickHandler(mainTimer, new EventHandler(OnTimerTick));
            // The main form is hidden first so that only the splash screen is visible while it is
            // up.
            HideControl(this);
            SetControlTop(this, emailCount);
            // The splash instance is kept in a field because OnTimerTick needs it later to stop
            // its timerExit and close it.
            splashScreen = new FormSplashScreen();
            RunModalDialog(splashScreen);
        }

        /// <summary>
        /// Counts timer ticks and ends the splash phase on one exact tick. It then decides whether
        /// to show the demo notice.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTimerTick(object sender, EventArgs e)
        {
            // Every tick before the matching one returns here. With a 1000 ms interval, an
            // initialState of N closes the splash about N seconds after start. The check is for
            // equality, so only the tick whose count equals initialState goes on.
            clickCount++;
            if (clickCount != initialState) {
                return;
            }

            // Both timers are disabled before the splash closes. This keeps later ticks from this
            // handler or from the splash's own timerExit from acting on a closed form.
            SetTimerEnabled(mainTimer, false);
            SetTimerEnabled(splashScreen.timerExit, false);
            CloseFormInstance(splashScreen);

            // When the launcher service reports it is running, the demo notice is never shown.
            if (AppResources.LauncherHost.IsServiceRunning) {
                return;
            }

            // The title is upper-cased before each search, so its casing does not change the
            // result. The notice shows if the title contains the first looked-up text. It also
            // shows if the title contains the second text and the current page differs from the
            // third. For example, a title with only the second text while on the third page shows
            // nothing.
            if (StringContains(ToUpperText(AppResources.LauncherHost.AppTitle), LookupByIndex(15100))
                || (StringContains(ToUpperText(AppResources.LauncherHost.AppTitle), LookupByIndex(14136))
                    && AreStringsDifferent(AppResources.LauncherHost.CurrentPage, LookupByIndex(13932)))) {
                RunModalDialog(new FormDemoInfo());
            }
        }

        /// <summary>
        /// Sets every caption in one pass, so calling it again after a language change replaces all
        /// texts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyLocalizedText()
        {
            SetToolStripItemText(menuEdit, ResolveStoredPair(GetControlName(this), LookupByIndex(9138)));
            SetToolStripItemText(menuWindow, ResolveStoredPair(GetControlName(this), LookupByIndex(9146)));
            SetToolStripItemText(openMenuItem, ResolveStoredPair(GetControlName(this), LookupByIndex(9170)));
            SetToolStripItemText(menuTheme, ResolveStoredPair(GetControlName(this), LookupByIndex(9178)));
            SetToolStripItemText(menuUpdates, ResolveStoredPair(GetControlName(this), LookupByIndex(9186)));
            SetToolStripItemText(languageMenuItem, ResolveStoredPair(GetControlName(this), LookupByIndex(354)));
            SetToolStripItemText(fileMenuItem, ResolveStoredPair(GetControlName(this), LookupByIndex(9128)));
            SetToolStripItemText(menuSettings, ResolveStoredPair(GetControlName(this), LookupByIndex(40790)));
            SetToolStripItemText(clearMenuItem, ResolveStoredPair(GetControlName(this), LookupByIndex(14572)));
            SetToolStripItemText(helpMenuItem, ResolveStoredPair(GetControlName(this), LookupByIndex(15028)));
            SetToolStripItemText(importMenuItem, ResolveStoredPair(GetControlName(this), LookupByIndex(14582)));
            SetToolStripItemText(exitMenuItem, ResolveStoredPair(GetControlName(this), LookupByIndex(14738)));
            // This item shows the application title as it is, not a stored translation.
            SetToolStripItemText(editMenuItem, AppResources.LauncherHost.AppTitle);
            SetToolStripItemText(debugMenuItem, ResolveStoredPair(GetControlName(this), LookupByIndex(40800)));
            SetControlText(buttonPause, ResolveStoredPair(GetControlName(this), LookupByIndex(40810)));
            SetControlText(buttonOptions, ResolveStoredPair(GetControlName(this), LookupByIndex(40820)));
            SetControlText(buttonBrowse, ResolveStoredPair(GetControlName(this), LookupByIndex(40830)));
            SetToolStripItemText(menuDocuments, ResolveStoredPair(GetControlName(this), LookupByIndex(35424)));
            SetToolStripItemText(EditMenuItem, ResolveStoredPair(GetControlName(this), LookupByIndex(40840)));
            SetToolStripItemText(menuView, ResolveStoredPair(GetControlName(this), LookupByIndex(40850)));
            SetToolStripItemText(aboutMenuItem, ResolveStoredPair(GetControlName(this), LookupByIndex(40860)));
            SetToolStripItemText(menuTools, ResolveStoredPair(GetControlName(this), LookupByIndex(40870)));
            SetToolStripItemText(SecondMenuItem, ResolveStoredPair(GetControlName(this), LookupByIndex(40880)));
            SetToolStripItemText(FirstMenuItem, ResolveStoredPair(GetControlName(this), LookupByIndex(40890)));
            SetToolStripItemText(filterMenuItem, ReadStoredValue(LookupByIndex(40900)));
            SetControlText(labelHint, ReadStoredValue(LookupByIndex(40912)));
            SetControlText(keywordCountLabel, ReadStoredValue(LookupByIndex(24688)));
            SetControlText(engineLabel, ReadStoredValue(LookupByIndex(40922)));
            SetControlText(labelSiteTitle, ReadStoredValue(LookupByIndex(40932)));
            SetControlText(labelPerformanceTitle, ReadStoredValue(LookupByIndex(40942)));
            SetControlText(label_Infos_Performance_Haute, ReadStoredValue(LookupByIndex(40952)));
            SetControlText(label_Infos_Performance_Moyenne, ReadStoredValue(LookupByIndex(40962)));
            SetControlText(labelPerformance, ReadStoredValue(LookupByIndex(40972)));
            SetControlText(label_Infos_Url, ReadStoredValue(LookupByIndex(40982)));
            SetControlText(label_Infos_Email_Site, ReadStoredValue(LookupByIndex(40992)));
            SetControlText(buttonStop, ReadStoredValue(LookupByIndex(41002)));
            SetControlText(labelFooter, ReadStoredValue(LookupByIndex(41012)));
            SetControlText(labelTotal, ReadStoredValue(LookupByIndex(41022)));
            SetControlText(labelDuration, ReadStoredValue(LookupByIndex(41032)));
            SetControlText(labelEmailTitle, ReadStoredValue(LookupByIndex(41042)));
            // These strings are kept in fields rather than put on a control. The cast throws if
            // the stored value is a non-null object of another type.
            Pertinence_Haute = (string)ReadStoredValue(LookupByIndex(41052));
            Pertinence_Moyenne = (string)ReadStoredValue(LookupByIndex(41062));
            Email_Probable = (string)ReadStoredValue(LookupByIndex(41072));
            Performance_Site = (string)ReadStoredValue(LookupByIndex(41082));
            Performance_Email = (string)ReadStoredValue(LookupByIndex(41092));
            SetControlText(checkBoxBoldMatches, ReadStoredValue(LookupByIndex(41102)));
            SetControlText(blackListCheckBox, ReadStoredValue(LookupByIndex(41112)));
            SetControlText(checkBoxCheckedCount, ReadStoredValue(LookupByIndex(41122)));
            SetControlText(checkBoxFilterDomain, ReadStoredValue(LookupByIndex(41132)));
            SetControlText(checkBoxAutoScroll, ReadStoredValue(LookupByIndex(41142)));
            SetControlText(autoStartCheckBox, ReadStoredValue(LookupByIndex(41152)));
            SetControlText(checkBoxSearchSender, ReadStoredValue(LookupByIndex(41162)));
            SetControlText(checkBoxSearchSubject, ReadStoredValue(LookupByIndex(41172)));
            SetControlText(emailLabel, ReadStoredValue(LookupByIndex(41182)));
            SetControlText(searchTextBox, ReadStoredValue(LookupByIndex(41192)));
            SetColumnHeaderText(columnHeaderSite, ReadStoredValue(LookupByIndex(41202)));
            SetColumnHeaderText(columnHeaderEmail, ReadStoredValue(LookupByIndex(41212)));
            // This item takes its pair from two looked-up keys instead of the form's control name.
            SetToolStripItemText(menuLog, ResolveStoredPair(LookupByIndex(41222), LookupByIndex(41242)));
            SetToolStripItemText(exportAllMenuItem, ReadStoredValue(LookupByIndex(41252)));
            // Keys 40820 and 40810 are reused here, so these two menu items always show the same
            // text as buttonOptions and buttonPause.
            SetToolStripItemText(importMenuItem2, ResolveStoredPair(GetControlName(this), LookupByIndex(40820)));
            SetToolStripItemText(exportMenuItem, ResolveStoredPair(GetControlName(this), LookupByIndex(40810)));
            SetToolStripItemText(ThirdMenuItem, ReadStoredValue(LookupByIndex(41264)));
            SetToolStripItemText(arrangeMenuItem, ReadStoredValue(LookupByIndex(41276)));
            // The progress text is stored in a field and also shown at once on its label.
            SearchProgress = (string)ReadStoredValue(LookupByIndex(41288));
            SetControlText(labelSearchProgress, SearchProgress);
        }
    }
}
