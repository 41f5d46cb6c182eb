/*
 * Thin static helpers that each cast their object arguments to one concrete type and make a single
 * library call on it. The calls cover reading an INI value, comparing two strings, loading a rich
 * text box, editing string collections and combo box items, downloading a string from an address,
 * trimming, reading text box lines and the caret, setting the clipboard and drawing a random
 * number. Each helper is marked NoInlining, so it stays a real call wherever it is used. A wrong
 * argument type throws InvalidCastException, and nothing is caught here, so every library
 * exception reaches the caller.
 */
using System;
using System.Windows.Forms;
using System.Net;
using Microsoft.Win32;
using mshtml;
using System.Data.OleDb;
using System.Collections.Specialized;
using Org.Mentalis.Files;

using AxSHDocVw;
namespace htmlmail.csharp
{
	public partial class FormSendMail : System.Windows.Forms.Form
	{
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadIniString(object reader, object section, object key, object defaultValue)
        {
            // The value comes back typed as object, so callers must cast it back to string.
            return ((Org.Mentalis.Files.IniReader)reader).ReadString((string)section, (string)key, (string)defaultValue);
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AreDifferent(object first, object second)
        {
            // Both operands are cast to string first, so this compares text by value and not by
            // reference: two separately built "ab" strings give false, and two nulls count as
            // equal.
            return (string)first != (string)second;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void LoadRichText(object box, object path, System.Windows.Forms.RichTextBoxStreamType fileType)
        {
            ((System.Windows.Forms.RichTextBox)box).LoadFile((string)path, fileType);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearStrings(object collection)
        {
            ((System.Collections.Specialized.StringCollection)collection).Clear();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object DownloadText(object client, object address)
        {
            // Blocks the calling thread until the whole response body has been read; a
            // WebException from a failed request propagates unchanged.
            return ((System.Net.WebClient)client).DownloadString((string)address);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLines(object box)
        {
            // Lines builds a new array split at line breaks on every read, so a caller should keep
            // the result instead of reading it once per line.
            return ((System.Windows.Forms.TextBoxBase)box).Lines;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int AddString(object collection, object value)
        {
            // Returns the index of the new entry, which is the old Count; duplicates and null are
            // accepted.
            return ((System.Collections.Specialized.StringCollection)collection).Add((string)value);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetStatusText()
        {
            return AppResources.LauncherHost.GetStatusText();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearItems(object items)
        {
            ((System.Windows.Forms.ComboBox.ObjectCollection)items).Clear();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetItemCount(object items)
        {
            // Together with GetItemAt, this bounds valid indexes to 0 through Count-1.
            return ((System.Windows.Forms.ComboBox.ObjectCollection)items).Count;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object TrimChars(object text, object trimChars)
        {
            // Only the ends are trimmed, and any of the given characters is removed: "--a-b--"
            // trimmed with '-' gives "a-b". A null or empty array trims white space instead.
            return ((string)text).Trim((char[])trimChars);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetSelectionStart(object box)
        {
            // Zero-based caret position; when text is selected it is the start of the selection.
            return ((System.Windows.Forms.TextBoxBase)box).SelectionStart;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetClipboardText(object text, System.Windows.Forms.TextDataFormat format)
        {
            // Clipboard.SetText throws on null or empty text and needs the calling thread to be
            // STA.
            System.Windows.Forms.Clipboard.SetText((string)text, format);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetItemAt(object items, int index)
        {
            // An index outside 0 through Count-1 throws ArgumentOutOfRangeException.
            return ((System.Windows.Forms.ComboBox.ObjectCollection)items)[index];
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int NextRandom(object random, int minValue, int maxValue)
        {
            // minValue is inclusive and maxValue exclusive: Next(1, 4) yields 1, 2 or 3. Equal
            // bounds return minValue, and maxValue below minValue throws.
            return ((System.Random)random).Next(minValue, maxValue);
        }

	}
}
