/*
 * Runs a queue of candidate URLs that three methods share. EnqueueUrl adds a URL to potentialUrls
 * and shows it in the form's listBoxUrlPotentiel. ProcessNextUrl removes the head of both, builds
 * a target from lastKey and that URL, and queues a contact message. It skips the target if it
 * matches the domain of an address in seenEmails or is already in visitedUrls. StopRun(true) turns off
 * seven timers and sets isStopped, after which EnqueueUrl ignores new URLs. Both queue methods catch
 * every exception and write its message out.
 */
namespace ContactExtraction {
    internal partial class AnalysisRequest {

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void StopRun(bool stopping) {
            if (!stopping) {
                // When stopping is false, the call goes through the stop-button click handler and
                // returns at once, so none of the shutdown below runs on this path.
                InvokeStopButtonClick(AppResources.LauncherHost.MainForm, this, new System.EventArgs());
                return;
            }
            // The stop button's caption is only replaced when RetryOnError is false.
            if (!RetryOnError) {
                SetText(((ContactExpress.FormMain)(AppResources.LauncherHost.MainForm)).buttonStop, GetTextResource(LookupString(22314)));
            }
            SetTimerEnabled(robotTimer, false);
            SetTimerEnabled(urlTimer, false);
            SetTimerEnabled(sendTimer, false);
            SetTimerEnabled(bingTimer, false);
            SetTimerEnabled(googleTimer, false);
            SetTimerEnabled(yahooTimer, false);
            SetTimerEnabled(secondTimer, false);
            // isStopped set here is what makes EnqueueUrl return early from now on.
            this.Completed = true;
            this.isStopped = true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ProcessNextUrl(object sender, System.EventArgs args) {
            try {
                if ((GetCount(potentialUrls) != 0)) {
                    if (IsPaused) {
                        // With lastKey empty, the head item stays queued and is taken on a later
                        // call.
                        if (StringEquals(lastKey, string.Empty)) {
                            return;
                        }
                        string url = (string)GetStringAt(potentialUrls, 0);
                        // Removing index 0 from both potentialUrls and the list box keeps them in
                        // step, since EnqueueUrl appends to both together.
                        RemoveStringAt(potentialUrls, 0);
                        RemoveItemAt(GetItems(((ContactExpress.FormMain)(AppResources.LauncherHost.MainForm)).listBoxUrlPotentiel), 0);
                        string target = (string)ConcatThree(lastKey, LookupString(14566), url);
                        bool found = false;
                        int count = GetCount(seenEmails);
                        int index = 0;
                        while ((index != count)) {
                            string domain = (string)((object[])SplitString(GetStringAt(seenEmails, index), new char[] { '@' }))[1];
                            // This is a plain substring test, so any target containing that domain
                            // text counts as already covered.
                            if (ContainsText(target, domain)) {
                                found = true;
                                if (AppResources.LauncherHost.IsConfigLoaded) {
                                    WriteLine(ConcatObjects(LookupString(22324), target));
                                }
                                break;
                            }
                            index++;
                        }
                        if ((found == true)) {
                            return;
                        }
                        // visitedUrls stops the same target from being queued twice.
                        if (ContainsString(visitedUrls, target)) {
                            return;
                        }
                        AddString(visitedUrls, target);
                        QueueContactEmail(target, (string)ConcatThree(LookupString(22442), url, LookupString(22504)), string.Empty);
                    }
                }
            } catch(System.Exception ex) {
                WriteLine(ConcatObjects(LookupString(22512), GetExceptionMessage(ex)));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void EnqueueUrl(string url) {
            try {
                if (isStopped) {
                    return;
                }
                // The extension runs from the last '.' to the end, dot included. For example,
                // ".com" has length 4 and skips the filter, while ".de" has length 3 and must
                // appear in domainFilter.
                string extension = (string)SubstringFrom(url, LastIndexOfChar(url, '.'));
                if (GetLength(extension) <= 3) {
                    if (!ContainsText(domainFilter, extension)) {
                        return;
                    }
                }
                // Duplicates are dropped so each URL appears once in the queue and in the list
                // box.
                if (ContainsString(potentialUrls, url)) {
                    return;
                }
                AddString(potentialUrls, url);
                AddItem(GetItems(((ContactExpress.FormMain)(AppResources.LauncherHost.MainForm)).listBoxUrlPotentiel), url);
            }
            catch (System.Exception ex) {
                WriteLine(ConcatObjects(LookupString(22578), GetExceptionMessage(ex)));
            }
        }
    }
}
