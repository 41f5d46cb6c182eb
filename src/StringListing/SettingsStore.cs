/*
 * Holds a list of '|'-separated text entries, filled in the constructor, and answers two queries
 * over it. GetSecondColumns returns the second part of every entry in list order, and
 * FindKeyContaining returns the first part of the first entry that contains a given text. The
 * constructor calls RefreshState, sets every field, hands the instance to LoadSettings, and then
 * adds one of two entry sets depending on whether LauncherHost.ServerUrl differs from a looked-up
 * string. All entry text comes through LookupString, so the contents are decided outside this
 * class.
 */
namespace StringListing
{
    using ContactExpress;
    using AppResources;
    using ContactExtraction;
    using System.Web;
    using ComponentOwl.BetterListView;
    using System.Windows.Forms;
    using ScreenScraper;
    using System.Collections.Specialized;
    using Lookup;
    using Startup;
    using System.Security.Cryptography;
    using System.Linq;

    internal partial class SettingsStore
    {
        /// <summary>
        /// A StringCollection of '|'-separated entries that both query methods read. It keeps
        /// insertion order and allows duplicates.
        /// </summary>
        private object entries;
        private object detailText;
        /// <summary>
        /// Starts as an empty string so that readers never see null.
        /// </summary>
        public object ResultText;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SettingsStore()
        {
            RefreshState();
            entries = new System.Collections.Specialized.StringCollection();
            detailText = string.Empty;
            ResultText = string.Empty;
            // LoadSettings receives the instance only after every field holds a value, so it sees
            // an empty list and empty strings rather than nulls.
            Startup.StartupHelper.PrepareForm(this);
            // The string inequality operator compares ordinally by value and accepts null, so a
            // null ServerUrl counts as different and takes the first branch.
            if (IsDifferent(AppResources.LauncherHost.ServerUrl, LookupString(23342)))
            {
                // This branch adds 22 entries. The id 23528 is added five times, and because
                // duplicates are kept, its text appears at each of those positions in
                // GetSecondColumns.
                AddEntry(entries, LookupString(23352));
                AddEntry(entries, LookupString(23374));
                AddEntry(entries, LookupString(23400));
                AddEntry(entries, LookupString(23422));
                AddEntry(entries, LookupString(23444));
                AddEntry(entries, LookupString(23482));
                AddEntry(entries, LookupString(23504));
                AddEntry(entries, LookupString(23528));
                AddEntry(entries, LookupString(23582));
                AddEntry(entries, LookupString(23606));
                AddEntry(entries, LookupString(23626));
                AddEntry(entries, LookupString(23528));
                AddEntry(entries, LookupString(23650));
                AddEntry(entries, LookupString(23686));
                AddEntry(entries, LookupString(23708));
                AddEntry(entries, LookupString(23736));
                AddEntry(entries, LookupString(23528));
                AddEntry(entries, LookupString(23758));
                AddEntry(entries, LookupString(23528));
                AddEntry(entries, LookupString(23786));
                AddEntry(entries, LookupString(23528));
                AddEntry(entries, LookupString(23808));
            }
            else
            {
                // Three entries, whose ids are also used in the other branch.
                AddEntry(entries, LookupString(23444));
                AddEntry(entries, LookupString(23650));
                AddEntry(entries, LookupString(23686));
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string[] GetSecondColumns()
        {
            // The array is sized once from the current count, so an empty list yields an empty
            // array.
            string[] columns = new string[GetEntryCount(entries)];
            for (int index = 0; index < GetEntryCount(entries); index++)
            {
                // The part after the '|' of a "key|Name" entry; an entry with no '|' (as the string
                // table's stand-in gives) is its own name.
                columns[index] = ((string[])SplitByChars(GetEntryAt(entries, index), new char[] { '|' })).Last();
            }
            return columns;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string FindKeyContaining(string text)
        {
            System.Collections.Specialized.StringEnumerator enumerator = (System.Collections.Specialized.StringEnumerator)GetEntryEnumerator(entries);
            try
            {
                while (MoveNextEntry(enumerator))
                {
                    string entry = (string)GetCurrentEntry(enumerator);
                    // Contains is ordinal and case-sensitive and searches the whole entry, key
                    // part included. An empty text matches the first entry, if any, and a null
                    // text throws ArgumentNullException.
                    if (ContainsText(entry, text))
                    {
                        // Returns the text before the first '|', or the whole entry when it has no
                        // '|'.
                        return ((string[])SplitByChars(entry, new char[] { '|' }))[0];
                    }
                }
            }
            finally
            {
                System.IDisposable disposable = (object)enumerator as System.IDisposable;

                if (disposable != null)
                {
                    DisposeEnumerator(disposable);
                }
            }
            // An empty string, not null, signals that no entry matched.
            return string.Empty;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RefreshState()
        {
            Startup.StartupHelper.Initialize();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object LookupString(int id)
        {
            return Lookup.StringResources.GetString(id);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsDifferent(object first, object second)
        {
            return (string)first != (string)second;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int AddEntry(object collection, object value)
        {
            return ((System.Collections.Specialized.StringCollection)collection).Add((string)value);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetEntryCount(object collection)
        {
            return ((System.Collections.Specialized.StringCollection)collection).Count;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetEntryAt(object collection, int index)
        {
            return ((System.Collections.Specialized.StringCollection)collection)[index];
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SplitByChars(object text, object separators)
        {
            // Splitting on a char array keeps empty parts, so "|v" gives "" and "v".
            return ((string)text).Split((char[])separators);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetEntryEnumerator(object collection)
        {
            return ((System.Collections.Specialized.StringCollection)collection).GetEnumerator();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrentEntry(object enumerator)
        {
            return ((System.Collections.Specialized.StringEnumerator)enumerator).Current;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ContainsText(object text, object value)
        {
            return ((string)text).Contains((string)value);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool MoveNextEntry(object enumerator)
        {
            return ((System.Collections.Specialized.StringEnumerator)enumerator).MoveNext();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DisposeEnumerator(object disposable)
        {
            ((System.IDisposable)disposable).Dispose();
        }
    }
}
