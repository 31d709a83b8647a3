/*
 * Locates every start index of a pattern in a text, optionally keeping only whole-word hits, and
 * extracts the distinct words from a string. Matching is ordinal, so case and culture are never
 * folded.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace RichTextModules.Helpers
{

    /// <summary>
    /// Helper class for search algorithms
    /// </summary>
    public static class SearchAlgorhytmHelper
    {
        /// <summary>
        /// Returns [0] when the text equals the pattern. Otherwise each found index is kept, and
        /// with strongTextSearch only those that HasBounds accepts. Example: "cat" in "cat concat"
        /// is found at 0 and 7, and strong search keeps only 0 because 'n' comes before 7.
        /// </summary>
        public static List<int> AllInputsIndexOf(char[] Pattern, char[] Text, bool strongTextSearch)
        {
            List<int> matchedIndices = new List<int>();
            var txt = new string(Text);
            var ptrn = new string(Pattern);

            if (txt.Length == ptrn.Length && txt == ptrn)
            {
                matchedIndices.Add(0); return matchedIndices;
            }

            var index = txt.IndexOf(ptrn, System.StringComparison.Ordinal);
            while (index != -1 && index <= txt.Length - 1)
            {
                if (strongTextSearch)
                {
                    if (HasBounds(index, ptrn.Length, txt))
                    {
                        matchedIndices.Add(index);
                    }
                }
                else
                {
                    matchedIndices.Add(index);
                }

                // The next search starts one character past the last hit, so overlapping matches
                // count: "aa" in "aaa" gives 0 and 1.
                index = txt.IndexOf(ptrn, index + 1, txt.Length - index - 1, System.StringComparison.Ordinal);
            }

            return matchedIndices;
        }

        /// <summary>
        /// Accepts a match only when the characters on both sides are text edges or are neither
        /// letters nor digits.
        /// </summary>
        private static bool HasBounds(int index, int lengh, string text)
        {
            bool result1 = false, result2 = false;
            if (index + lengh <= text.Length)
            {
                result1 = index + lengh == text.Length || !char.IsLetterOrDigit(text[index + lengh]);
            }

            if (index - 1 >= -1)
            {
                result2 = index - 1 == -1 || !char.IsLetterOrDigit(text[index - 1]);
            }

            return result2 && result1;
        }

        /// <summary>
        /// Each match is a word character followed by one or more word characters, so one-letter
        /// words are skipped; the hash set removes duplicates.
        /// </summary>
        public static HashSet<string> ParseWords(this string str)
        {
            // Defined a hash set    
            HashSet<string> hashSet = new HashSet<string>();
            // Defining a regular expression    
            var regex = new Regex(@"[^ \W]\w+");
            // Gets the collection of the matching words.    
            var members = regex.Matches(str);

            foreach (Match word in members)
            {
                hashSet.Add(word.Value);
            }

            return hashSet;
        }
    }
}
