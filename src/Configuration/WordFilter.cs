/*
 * Cleans search text in stages: NormalizeText trims, lowercases, runs a fixed list of fragment
 * replacements, strips combining accent marks through Unicode decomposition and blanks results of
 * two characters or fewer. NormalizeKey applies only the trim, lowercase and one replacement.
 * FoldToAscii maps a fixed set of lowercase accented letters one to one. All string work goes
 * through small static helpers that cast their object arguments, so a wrong type throws
 * InvalidCastException and null input throws NullReferenceException.
 */
using System.Collections.Specialized;
using System.Globalization;
using System.Text;

namespace Configuration
{
    internal partial class WordFilter
    {
        /// <summary>
        /// Keys are applied in array order, so an earlier replacement can create or remove a match
        /// for a later one.
        /// </summary>
        private static readonly int[] RemovedTextKeys =
        {
            8496, 15602, 15608, 15614, 15620, 15626, 15632, 8786, 15638, 15644,
            8780, 15650, 8496, 15656, 442, 13886, 14880, 13868, 15662, 14566,
            15668, 9122, 15674, 15680, 15686, 15692, 15698, 15704, 15710, 15716
        };

        public StringCollection Keywords;

        public string Result;

        public StringCollection Places;

        public bool IsInitialized;

        public string Source;

        public bool IsStrict;

        public int Mode;

        /// <summary>
        /// Resources are loaded before any field is set, and the collections and Mode are assigned
        /// before InitializeInstance receives the instance.
        /// </summary>
        public WordFilter()
        {
            LoadResources();
            Keywords = new StringCollection();
            Places = new StringCollection();
            Mode = 2;
            Startup.StartupHelper.PrepareForm(this);
        }

        public string NormalizeText(string text)
        {
            text = (string)TrimText(text);
            text = (string)ToLowerText(text);
            foreach (int key in RemovedTextKeys)
            {
                // Every fragment is replaced with the same looked-up string for key 8502.
                text = (string)ReplaceText(text, LookupString(key), LookupString(8502));
            }

            // FormD splits a letter such as "é" into "e" plus a combining mark of category
            // NonSpacingMark, which the loop below drops.
            string decomposed = (string)NormalizeForm(text, NormalizationForm.FormD);
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < GetLength(decomposed); i++)
            {
                char c = CharAt(decomposed, i);
                if (GetCharCategory(c) != UnicodeCategory.NonSpacingMark)
                {
                    AppendChar(builder, c);
                }
            }

            // FormC recombines whatever remains, so characters that were not stripped return to
            // their composed form.
            text = (string)NormalizeForm(builder.ToString(), NormalizationForm.FormC);
            // The length counts UTF-16 chars after stripping, for example "  Café " becomes "cafe"
            // (4, kept) but "Ré" becomes "re" (2, returns empty).
            if (GetLength(text) <= 2)
            {
                return string.Empty;
            }

            return text;
        }

        public string FoldToAscii(string text)
        {
            StringBuilder builder = new StringBuilder();
            // Characters are mapped one for one, so the output is always the same length as the
            // input.
            char[] chars = (char[])ToCharArrayValue(text);
            for (int i = 0; i < chars.Length; i++)
            {
                char c = chars[i];
                switch (c)
                {
                    // Only lowercase accented letters are listed, so "Crème" becomes "Creme" and
                    // uppercase accented letters pass through unchanged.
                    case '\u00E4':
                    case '\u00E1':
                    case '\u00E0':
                    case '\u00E2':
                    case '\u00E3':
                    case '\u00E5':
                        AppendChar(builder, 'a');
                        break;
                    case '\u00E9':
                    case '\u00E8':
                    case '\u00EA':
                    case '\u00EB':
                        AppendChar(builder, 'e');
                        break;
                    case '\u00EC':
                    case '\u00ED':
                    case '\u00EF':
                    case '\u00EE':
                        AppendChar(builder, 'i');
                        break;
                    case '\u00F2':
                    case '\u00F3':
                    case '\u00F4':
                    case '\u00F6':
                        AppendChar(builder, 'o');
                        break;
                    case '\u00F9':
                    case '\u00FA':
                    case '\u00FC':
                    case '\u00FB':
                        AppendChar(builder, 'u');
                        break;
                    case '\u00FF':
                    case '\u00FD':
                        AppendChar(builder, 'y');
                        break;
                    case '\u00E7':
                        AppendChar(builder, 'c');
                        break;
                    case '\u00F1':
                        AppendChar(builder, 'n');
                        break;
                    // Any character not listed, such as "ß" or "æ", is copied as it is.
                    default:
                        AppendChar(builder, c);
                        break;
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Unlike NormalizeText, this keeps accents and has no minimum length, so short keys
        /// survive.
        /// </summary>
        public string NormalizeKey(string text)
        {
            text = (string)TrimText(text);
            text = (string)ToLowerText(text);
            text = (string)ReplaceText(text, LookupString(15442), LookupString(8502));
            return text;
        }

        internal static void LoadResources()
        {
            Startup.StartupHelper.Initialize();
        }

        internal static object TrimText(object P_0)
        {
            return ((string)P_0).Trim();
        }

        internal static object ToLowerText(object P_0)
        {
            // ToLower without arguments uses the current culture, so results can differ between
            // machines with different culture settings.
            return ((string)P_0).ToLower();
        }

        internal static object LookupString(int P_0)
        {
            return Lookup.StringResources.GetString(P_0);
        }

        internal static object ReplaceText(object P_0, object P_1, object P_2)
        {
            return ((string)P_0).Replace((string)P_1, (string)P_2);
        }

        internal static object NormalizeForm(object P_0, NormalizationForm P_1)
        {
            return ((string)P_0).Normalize(P_1);
        }

        internal static char CharAt(object P_0, int P_1)
        {
            return ((string)P_0)[P_1];
        }

        internal static UnicodeCategory GetCharCategory(char P_0)
        {
            return CharUnicodeInfo.GetUnicodeCategory(P_0);
        }

        internal static object AppendChar(object P_0, char P_1)
        {
            return ((StringBuilder)P_0).Append(P_1);
        }

        internal static int GetLength(object P_0)
        {
            return ((string)P_0).Length;
        }

        internal static object ToCharArrayValue(object P_0)
        {
            return ((string)P_0).ToCharArray();
        }
    }
}
