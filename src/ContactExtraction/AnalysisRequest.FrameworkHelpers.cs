/*
 * Wraps single framework and form calls in static helpers that cast their object arguments to one
 * concrete type each, so the rest of AnalysisRequest can reach regular expressions, text splitting
 * and decoding, web downloads, threads, timers, list views and file appends through plain object
 * values. The helpers keep no state and do not call one another. Callers chain them, for example
 * MatchRegex followed by IsGroupSuccess and GetNextMatch in a loop, or IsCancelled and
 * GetAsyncError before GetDownloadResult. Every cast is unchecked, so passing the wrong runtime
 * type raises InvalidCastException at the call.
 */
using System;
namespace ContactExtraction
{
    using ContactExpress;
    using AppResources;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.IO;
    using System.Web;
    using System.Net;
    using ComponentOwl.BetterListView;
    using System.Drawing;
    using System.Windows.Forms;
    using ScreenScraper;
    using System.Text;
    using System.Collections.Specialized;
    using Lookup;
    using Startup;
    using System.Security.Cryptography;
    using System.Linq;

    internal partial class AnalysisRequest
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetExceptionMessage(object exception)
        {
            // Accepts any Exception subtype because the cast targets the base class, and pairs
            // with GetAsyncError to turn a failed operation into text.
            return ((System.Exception)exception).Message;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsCancelled(object args)
        {
            // Check this before GetDownloadResult, because reading Result after a cancelled
            // operation throws instead of returning text.
            return ((System.ComponentModel.AsyncCompletedEventArgs)args).Cancelled;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAsyncError(object args)
        {
            // Null on success; otherwise it holds the exception that ended the operation.
            return ((System.ComponentModel.AsyncCompletedEventArgs)args).Error;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDownloadResult(object args)
        {
            // Reading Result rethrows when Cancelled is true or Error is set, wrapped in
            // TargetInvocationException, so IsCancelled and GetAsyncError should be checked first.
            return ((System.Net.DownloadStringCompletedEventArgs)args).Result;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatObjects(object first, object second)
        {
            // string.Concat(object, object) treats null arguments as empty strings, so
            // ConcatObjects(null, "x") gives "x" rather than throwing.
            return string.Concat(first, second);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Drawing.Color GetGreenColor()
        {
            return System.Drawing.Color.Green;
        }
        /// <summary>
        /// Stopping a Windows Forms timer has the same effect as SetTimerEnabled with false: no
        /// further Tick events occur until it is enabled again.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void StopTimer(object timer)
        {
            ((System.Windows.Forms.Timer)timer).Stop();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object MatchRegex(object regex, object input)
        {
            // Always returns a Match object, even when nothing matched, so test it with
            // IsGroupSuccess (Match derives from Group) and advance with GetNextMatch until
            // Success is false.
            return ((System.Text.RegularExpressions.Regex)regex).Match((string)input);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetNextMatch(object match)
        {
            // Resumes where the previous match ended, and after an empty match it moves on one
            // character, so a loop over this call still ends.
            return ((System.Text.RegularExpressions.Match)match).NextMatch();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsGroupSuccess(object group)
        {
            // Works on both Match and Group objects, and a failed one has an empty Value.
            return ((System.Text.RegularExpressions.Group)group).Success;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int IndexOfText(object text, object value)
        {
            // Uses culture-sensitive comparison and returns -1 when absent. An empty value gives
            // 0, and a null value throws ArgumentNullException.
            return ((string)text).IndexOf((string)value);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SplitText(object text, object separators, System.StringSplitOptions options)
        {
            // With RemoveEmptyEntries, splitting "a;;b" on ";" gives "a" and "b"; with None it
            // gives "a", "" and "b".
            return ((string)text).Split((string[])separators, options);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReplaceRegex(object input, object pattern, object replacement)
        {
            // Replaces every match, and the replacement may refer to groups such as $1; for
            // example, input "a1b2" with pattern "\d" and an empty replacement gives "ab".
            return System.Text.RegularExpressions.Regex.Replace((string)input, (string)pattern, (string)replacement);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object UrlDecodeText(object text)
        {
            // Turns '+' into a space and decodes %XX escapes as UTF-8, so "a%40b+c" becomes "a@b
            // c"; null input returns null.
            return System.Web.HttpUtility.UrlDecode((string)text);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDnsSafeHost(object uri)
        {
            // Gives the host without its port, unescaped, and for IPv6 without square brackets, so
            // it can go straight to a DNS lookup; a relative Uri throws InvalidOperationException.
            return ((System.Uri)uri).DnsSafeHost;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int LastIndexOfChar(object text, char value)
        {
            // Returns -1 when the character is absent; for "a.b.c" and '.' the result is 3.
            return ((string)text).LastIndexOf(value);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static short ToInt16FromText(object text)
        {
            // Returns 0 for null and throws FormatException for non-numeric text and
            // OverflowException outside -32768 to 32767, so "40000" fails.
            return System.Convert.ToInt16((string)text);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object IntToText(int value)
        {
            // Formats with the current culture, which for an int only affects the negative sign.
            return System.Convert.ToString(value);
        }
        /// <summary>
        /// Priority may be set before Start, but setting it throws ThreadStateException once the
        /// thread has ended.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetThreadPriority(object thread, System.Threading.ThreadPriority priority)
        {
            ((System.Threading.Thread)thread).Priority = priority;
        }
        /// <summary>
        /// Throws ThreadStateException if the thread was already started, so each Thread object can
        /// run only once.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void StartThread(object thread)
        {
            ((System.Threading.Thread)thread).Start();
        }
        /// <summary>
        /// Removes only the first entry equal to the value, compared ordinally, and does nothing
        /// when the value is absent.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RemoveFromStringCollection(object collection, object value)
        {
            ((System.Collections.Specialized.StringCollection)collection).Remove((string)value);
        }
        /// <summary>
        /// Removes the first item equal to the given object and leaves the list unchanged when none
        /// is found.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RemoveListBoxItem(object items, object item)
        {
            ((System.Windows.Forms.ListBox.ObjectCollection)items).Remove(item);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetWebHeaders(object client)
        {
            // WebClient creates an empty header collection on first read, so the result is not
            // null, and entries added to it are sent with that client's requests.
            return ((System.Net.WebClient)client).Headers;
        }
        /// <summary>
        /// Add appends rather than replaces, so adding the same name twice leaves one comma-joined
        /// value under that name.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddNameValue(object collection, object name, object value)
        {
            ((System.Collections.Specialized.NameValueCollection)collection).Add((string)name, (string)value);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDownloadTimeout(object download, int value)
        {
            ((ContactExpress.WebDownload)download).Timeout = value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object OpenReadUrl(object client, object address)
        {
            // Downloads synchronously and returns a Stream that the caller must close; network and
            // HTTP failures surface as WebException.
            return ((System.Net.WebClient)client).OpenRead((string)address);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetUtf8Encoding()
        {
            // Returns a shared instance whose preamble is the byte order mark; when decoding,
            // invalid bytes become U+FFFD instead of throwing.
            return System.Text.Encoding.UTF8;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadAllText(object reader)
        {
            // Reads from the reader's current position to the end and returns an empty string when
            // nothing remains.
            return ((System.IO.TextReader)reader).ReadToEnd();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static char[] ToCharArray(object text)
        {
            // Returns a new array, so changing its elements leaves the string untouched.
            return ((string)text).ToCharArray();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object AppendChar(object builder, char value)
        {
            // Returns the same builder it was given, so calls can be chained.
            return ((System.Text.StringBuilder)builder).Append(value);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object MatchText(object input, object pattern)
        {
            // Static Regex.Match keeps parsed patterns in the library's cache, so repeating the
            // same pattern string avoids parsing it again.
            return System.Text.RegularExpressions.Regex.Match((string)input, (string)pattern);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetGroups(object match)
        {
            return ((System.Text.RegularExpressions.Match)match).Groups;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetGroupAt(object groups, int index)
        {
            // Index 0 is the whole match and numbered groups follow; an index with no group
            // returns an unsuccessful group with an empty Value instead of throwing.
            return ((System.Text.RegularExpressions.GroupCollection)groups)[index];
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCaptureValue(object capture)
        {
            // For a failed group this is an empty string, never null.
            return ((System.Text.RegularExpressions.Capture)capture).Value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object MatchesRegex(object input, object pattern)
        {
            // The returned collection fills lazily as it is read, and GetMatchCount forces the
            // whole input to be scanned.
            return System.Text.RegularExpressions.Regex.Matches((string)input, (string)pattern);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetMatchCount(object matches)
        {
            // Counting runs the pattern to the end of the input; "\d" on "a1b22" gives 3.
            return ((System.Text.RegularExpressions.MatchCollection)matches).Count;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetListViewItems(object listView)
        {
            return ((ComponentOwl.BetterListView.BetterListView)listView).Items;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ContainsItemKey(object items, object key)
        {
            return ((ComponentOwl.BetterListView.BetterListViewElementCollection<ComponentOwl.BetterListView.BetterListViewItem>)items).ContainsKey((string)key);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetElementName(object element, object name)
        {
            ((ComponentOwl.BetterListView.BetterListViewElementBase)element).Name = (string)name;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetItemText(object item, object text)
        {
            ((ComponentOwl.BetterListView.BetterListViewItem)item).Text = (string)text;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSubItems(object item)
        {
            return ((ComponentOwl.BetterListView.BetterListViewItem)item).SubItems;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object AddSubItem(object subItems, object text)
        {
            return ((ComponentOwl.BetterListView.BetterListViewSubItemCollection)subItems).Add((string)text);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetItemChecked(object item, bool value)
        {
            ((ComponentOwl.BetterListView.BetterListViewItem)item).Checked = value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Drawing.Color GetWhiteColor()
        {
            return System.Drawing.Color.White;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetItemBackColor(object item, System.Drawing.Color color)
        {
            ((ComponentOwl.BetterListView.BetterListViewItem)item).BackColor = color;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetElementCount(object items)
        {
            return ((ComponentOwl.BetterListView.BetterListViewElementCollection<ComponentOwl.BetterListView.BetterListViewItem>)items).Count;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void UpdateEmailCounter(object form, object text)
        {
            ((ContactExpress.FormMain)form).Affiche_Compteur_Email((string)text);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTextResource(object key)
        {
            // Passes the key straight to LauncherHost.ReadIniEntry and returns its result without
            // a cast.
            return AppResources.LauncherHost.ReadIniEntry(key);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTimerEnabled(object timer, bool value)
        {
            ((System.Windows.Forms.Timer)timer).Enabled = value;
        }
        /// <summary>
        /// Calls the form's buttonStop_Click handler directly, as if the button had been pressed; a
        /// null args value passes the cast as null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InvokeStopButtonClick(object form, object sender, object args)
        {
            ((ContactExpress.FormMain)form).buttonStop_Click(sender, (System.EventArgs)args);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.TimeSpan SubtractDates(System.DateTime later, System.DateTime earlier)
        {
            // The result is negative when later precedes earlier; 10:00:05 minus 10:00:00 gives
            // five seconds.
            return later - earlier;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static short ToInt16FromDouble(double value)
        {
            // Rounds to the nearest integer with ties to even, so 2.5 gives 2 and 3.5 gives 4;
            // values beyond the Int16 range throw OverflowException.
            return System.Convert.ToInt16(value);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetGaugeValue(object gauge, float value)
        {
            ((System.Windows.Forms.AGauge)gauge).Value = value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetTimerInterval(object timer)
        {
            // The interval is in milliseconds, so 1000 means one Tick per second.
            return ((System.Windows.Forms.Timer)timer).Interval;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Drawing.Color GetLightGreenColor()
        {
            return System.Drawing.Color.LightGreen;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Drawing.Color GetBlackColor()
        {
            return System.Drawing.Color.Black;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetElementForeColor(object element, System.Drawing.Color color)
        {
            ((ComponentOwl.BetterListView.BetterListViewElementBase)element).ForeColor = color;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddListItem(object form, object item, bool Analyse)
        {
            ((ContactExpress.FormMain)form).AjoutItem((ComponentOwl.BetterListView.BetterListViewItem)item, Analyse);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Drawing.Color GetKhakiColor()
        {
            return System.Drawing.Color.Khaki;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int LastIndexOfText(object text, object value)
        {
            // Returns the start of the last occurrence using culture-sensitive comparison; for
            // "a--b--c" and "--" the result is 4.
            return ((string)text).LastIndexOf((string)value);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AppendAllTextToFile(object path, object contents)
        {
            // Creates the file when it is missing and writes UTF-8 without a byte order mark; a
            // missing folder raises DirectoryNotFoundException.
            System.IO.File.AppendAllText((string)path, (string)contents);
        }
    }
}
