/*
 * Shows a splash screen over the hidden main form, closes it from a one-second timer and may then
 * show a demo notice, and fills every caption from stored text. StartupSequence arms the timer and
 * then opens the splash modally. OnTimerTick closes the splash on the tick where splashTicks
 * reaches splashSeconds. ApplyLocalizedText reads each caption either from a pair keyed by the form's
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
            SetControlTop(this, savedTop);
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
            // splashSeconds of N closes the splash about N seconds after start. The check is for
            // equality, so only the tick whose count equals splashSeconds goes on.
            splashTicks++;
            if (splashTicks != splashSeconds) {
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
            SetToolStripItemText(menuEdit, ReadIniValue(GetControlName(this), LookupByIndex(9138)));
            SetToolStripItemText(menuWindow, ReadIniValue(GetControlName(this), LookupByIndex(9146)));
            SetToolStripItemText(openMenuItem, ReadIniValue(GetControlName(this), LookupByIndex(9170)));
            SetToolStripItemText(menuTheme, ReadIniValue(GetControlName(this), LookupByIndex(9178)));
            SetToolStripItemText(menuUpdates, ReadIniValue(GetControlName(this), LookupByIndex(9186)));
            SetToolStripItemText(languageMenuItem, ReadIniValue(GetControlName(this), LookupByIndex(354)));
            SetToolStripItemText(fileMenuItem, ReadIniValue(GetControlName(this), LookupByIndex(9128)));
            SetToolStripItemText(menuSettings, ReadIniValue(GetControlName(this), LookupByIndex(40790)));
            SetToolStripItemText(clearMenuItem, ReadIniValue(GetControlName(this), LookupByIndex(14572)));
            SetToolStripItemText(helpMenuItem, ReadIniValue(GetControlName(this), LookupByIndex(15028)));
            SetToolStripItemText(importMenuItem, ReadIniValue(GetControlName(this), LookupByIndex(14582)));
            SetToolStripItemText(exitMenuItem, ReadIniValue(GetControlName(this), LookupByIndex(14738)));
            // This item shows the application title as it is, not a stored translation.
            SetToolStripItemText(editMenuItem, AppResources.LauncherHost.AppTitle);
            SetToolStripItemText(debugMenuItem, ReadIniValue(GetControlName(this), LookupByIndex(40800)));
            SetControlText(buttonPause, ReadIniValue(GetControlName(this), LookupByIndex(40810)));
            SetControlText(buttonOptions, ReadIniValue(GetControlName(this), LookupByIndex(40820)));
            SetControlText(buttonBrowse, ReadIniValue(GetControlName(this), LookupByIndex(40830)));
            SetToolStripItemText(menuDocuments, ReadIniValue(GetControlName(this), LookupByIndex(35424)));
            SetToolStripItemText(EditMenuItem, ReadIniValue(GetControlName(this), LookupByIndex(40840)));
            SetToolStripItemText(menuView, ReadIniValue(GetControlName(this), LookupByIndex(40850)));
            SetToolStripItemText(aboutMenuItem, ReadIniValue(GetControlName(this), LookupByIndex(40860)));
            SetToolStripItemText(menuTools, ReadIniValue(GetControlName(this), LookupByIndex(40870)));
            SetToolStripItemText(SecondMenuItem, ReadIniValue(GetControlName(this), LookupByIndex(40880)));
            SetToolStripItemText(FirstMenuItem, ReadIniValue(GetControlName(this), LookupByIndex(40890)));
            SetToolStripItemText(filterMenuItem, ReadIniEntry(LookupByIndex(40900)));
            SetControlText(labelHint, ReadIniEntry(LookupByIndex(40912)));
            SetControlText(keywordCountLabel, ReadIniEntry(LookupByIndex(24688)));
            SetControlText(engineLabel, ReadIniEntry(LookupByIndex(40922)));
            SetControlText(labelSiteTitle, ReadIniEntry(LookupByIndex(40932)));
            SetControlText(labelPerformanceTitle, ReadIniEntry(LookupByIndex(40942)));
            SetControlText(label_Infos_Performance_Haute, ReadIniEntry(LookupByIndex(40952)));
            SetControlText(label_Infos_Performance_Moyenne, ReadIniEntry(LookupByIndex(40962)));
            SetControlText(labelPerformance, ReadIniEntry(LookupByIndex(40972)));
            SetControlText(label_Infos_Url, ReadIniEntry(LookupByIndex(40982)));
            SetControlText(label_Infos_Email_Site, ReadIniEntry(LookupByIndex(40992)));
            SetControlText(buttonStop, ReadIniEntry(LookupByIndex(41002)));
            SetControlText(labelFooter, ReadIniEntry(LookupByIndex(41012)));
            SetControlText(labelTotal, ReadIniEntry(LookupByIndex(41022)));
            SetControlText(labelDuration, ReadIniEntry(LookupByIndex(41032)));
            SetControlText(labelEmailTitle, ReadIniEntry(LookupByIndex(41042)));
            // These strings are kept in fields rather than put on a control. The cast throws if
            // the stored value is a non-null object of another type.
            Pertinence_Haute = (string)ReadIniEntry(LookupByIndex(41052));
            Pertinence_Moyenne = (string)ReadIniEntry(LookupByIndex(41062));
            Email_Probable = (string)ReadIniEntry(LookupByIndex(41072));
            Performance_Site = (string)ReadIniEntry(LookupByIndex(41082));
            Performance_Email = (string)ReadIniEntry(LookupByIndex(41092));
            SetControlText(checkBoxBoldMatches, ReadIniEntry(LookupByIndex(41102)));
            SetControlText(blackListCheckBox, ReadIniEntry(LookupByIndex(41112)));
            SetControlText(checkBoxCheckedCount, ReadIniEntry(LookupByIndex(41122)));
            SetControlText(checkBoxFilterDomain, ReadIniEntry(LookupByIndex(41132)));
            SetControlText(checkBoxAutoScroll, ReadIniEntry(LookupByIndex(41142)));
            SetControlText(autoStartCheckBox, ReadIniEntry(LookupByIndex(41152)));
            SetControlText(checkBoxSearchSender, ReadIniEntry(LookupByIndex(41162)));
            SetControlText(checkBoxSearchSubject, ReadIniEntry(LookupByIndex(41172)));
            SetControlText(emailLabel, ReadIniEntry(LookupByIndex(41182)));
            SetControlText(searchTextBox, ReadIniEntry(LookupByIndex(41192)));
            SetColumnHeaderText(columnHeaderSite, ReadIniEntry(LookupByIndex(41202)));
            SetColumnHeaderText(columnHeaderEmail, ReadIniEntry(LookupByIndex(41212)));
            // This item takes its pair from two looked-up keys instead of the form's control name.
            SetToolStripItemText(menuLog, ReadIniValue(LookupByIndex(41222), LookupByIndex(41242)));
            SetToolStripItemText(exportAllMenuItem, ReadIniEntry(LookupByIndex(41252)));
            // Keys 40820 and 40810 are reused here, so these two menu items always show the same
            // text as buttonOptions and buttonPause.
            SetToolStripItemText(importMenuItem2, ReadIniValue(GetControlName(this), LookupByIndex(40820)));
            SetToolStripItemText(exportMenuItem, ReadIniValue(GetControlName(this), LookupByIndex(40810)));
            SetToolStripItemText(ThirdMenuItem, ReadIniEntry(LookupByIndex(41264)));
            SetToolStripItemText(arrangeMenuItem, ReadIniEntry(LookupByIndex(41276)));
            // The progress text is stored in a field and also shown at once on its label.
            SearchProgress = (string)ReadIniEntry(LookupByIndex(41288));
            SetControlText(labelSearchProgress, SearchProgress);
        }
    }
}
