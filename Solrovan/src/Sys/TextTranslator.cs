/*
 * Picks one language from two-language text keys of the form "left-=-right". Controls whose Text
 * contains the marker are rewritten, recursively through child controls. Each key is split at the
 * marker and one side is chosen by the current culture.
 */
using System;
using System.Windows.Forms;

namespace Solrovan.Sys
{
    public static class TextTranslator
    {
        public static void TranslateGui(Control control)
        {
            foreach (Control c in control.Controls)
            {
                try
                {
                    var t = c.Text;
                    // Text that begins with the marker is left alone. An exception in one control
                    // is swallowed, and that control's children are then not visited.
                    if (t.IndexOf("-=-") > 0)
                    {
                        c.Text = TranslateKey(t);

                    }

                    TranslateGui(c);
                }
                catch (Exception)
                {

                }
            }
        }

        public static string TranslateKey(string key)
        {
            if (string.IsNullOrEmpty(key)) return key;
            var i = key.IndexOf("{{");
            var new_key = key;
            // Everything from "{{" on is dropped first. A "Z_" prefix then returns the rest
            // untranslated.
            if (i >= 0 ) new_key = key.Substring(0,i);

            if (new_key.StartsWith("Z_"))
                return new_key.Substring(2);

            i = new_key.IndexOf("-=-");
            if (i < 0)
                return new_key;
            // Culture 0x419 takes the left part and any other culture the right, e.g. "A-=-B"
            // gives "A" or "B". So RET(a, b) returns a under 0x419 and b otherwise, unless a
            // starts with Z_ or contains {{.
            return (Configuration.GetCurrentCulture() == 0x419) ? new_key.Substring(0, i) : new_key.Substring(i + 3);
        }

        public static string RET(string russian, string english)
        {
            return TranslateKey(russian + "-=-" + english);
        }
    }
}
