/*
 * Expands %code% and %code:option% placeholders by calling getter(code, option) and appending its
 * result. Text between placeholders is copied unchanged, and %% produces one percent sign.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace D3API.Helpers
{
    public static class StringHelper
    {
        public static string Replace(string source, Func<string, string, string> getter)
        {
            // The pattern is non-greedy and cannot span another percent sign. Matches are taken
            // left to right without overlap, so in "%a%b%c%" the placeholders are %a% and %c%, and
            // b stays literal.
            Regex regex = new Regex(@"%[^%]*?%");

            StringBuilder res = new StringBuilder();

            int pos = 0;

            MatchCollection groups = regex.Matches(source, 0);

            foreach (Match match in groups)
            {
                res.Append(source.Substring(pos, match.Index - pos));

                int fact_length = match.Length - 2;

                if (fact_length == 0)
                {
                    res.Append("%");
                }
                else
                {
                    // The colon's index is found inside match.Value, so it counts the leading
                    // percent sign. Only the first colon splits code from option; any later colons
                    // stay in the option.
                    int idx = match.Value.IndexOf(':');

                    string code;

                    if (idx == -1)
                    {
                        code = source.Substring(match.Index + 1, match.Length - 2);
                        // Without a colon the whole text between the percent signs is the code,
                        // and the option passed to getter is empty.
                        res.Append(getter(code, ""));
                    }
                    else
                    {
                        // Trace for "%date:dd%": idx is 5, so the code is the 4 characters "date".
                        // The option starts at idx + 1 and is 9 - 5 - 2 = 2 characters long,
                        // giving "dd".
                        code = source.Substring(match.Index + 1, idx - 1);
                        string option = match.Value.Substring(idx + 1, match.Length - idx - 2);
                        res.Append(getter(code, option));
                    }
                }

                pos = match.Index + match.Length;
            }

            // Appends the text after the last placeholder, or the whole string if there were no
            // placeholders.
            res.Append(source.Substring(pos, source.Length - pos));

            return res.ToString();
        }
    }
}
