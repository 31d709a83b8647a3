/*
 * Loads a typed INI-like file into a tree of value containers. ReadIni replaces the named child of
 * the root with a fresh container and walks the file line by line, keeping the current dotted
 * section path. It hands each key line to AddToValueContainer, which creates the nested containers
 * for that path and stores the value that SectionPair.ConvertValue converts according to its type
 * tag. Section lines are braced: a name opens a nested section, and a name starting with '!'
 * closes the innermost one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
namespace TORBEVIA.Core.Helpers
{
    public class IniParser
    {
        /// <summary>
        /// One parsed key line: the dotted section path it belongs to, the key name, and the type
        /// tag written before the comma.
        /// </summary>
        private struct SectionPair
        {
            public string Section;
            public string Key;
            public string FieldType;

            /// <summary>
            /// Section "A.B" yields the containers "A" then "B"; a null or empty section yields
            /// none, which puts the value straight into the top container.
            /// </summary>
            public IEnumerable<string> Containers
            {
                get
                {
                    if (string.IsNullOrEmpty(Section)) return new string[0];
                    return Section.Split(new[] { '.' });
                }
            }

            /// <summary>
            /// Maps the type tag to a value. "%I" becomes a long, with 0 when parsing fails; "%D"
            /// becomes a double. "%S", "%B" and "%U" keep the raw text. "%X" reads hexadecimal into
            /// a long, so "1F" gives 31, and it throws on text that is not hex. Any other tag gives
            /// null.
            /// </summary>
            public object ConvertValue(string value)
            {
                object val = null;
                long valInt;
                double valDouble;
                switch (FieldType)
                {
                    case "%I":

                        long.TryParse(value, out valInt);
                        val = valInt;
                        break;
                    case "%D":

                        // A failed parse stores 0.0; parsing uses the invariant culture's decimal
                        // separator.
                        double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out valDouble);
                        val = valDouble;
                        break;
                    case "%S":

                        val = value;
                        break;
                    case "%B":

                        val = value;
                        break;
                    case "%U":

                        val = value;
                        break;
                    case "%X":

                        val = Convert.ToInt64(value, 16);
                        break;
                }

                return val;
            }

            public override string ToString()
            {
                return string.Format("{0}.{1}", Section, Key);
            }
        }

        /// <summary>
        /// The previous container under root_container_name is detached and emptied before the file
        /// is checked. A missing file, or one that fails to parse, therefore leaves the root with
        /// no container of that name.
        /// </summary>
        public static void ReadIni(string ini_path, IValueContainer root_container, string root_container_name)
        {
            IValueContainer valCont;
            if ((valCont = root_container.GetContainer(root_container_name)) != null)
            {
                root_container.DeleteContainer(root_container_name);
                valCont.DeleteAllContainers();
                valCont.DeleteAllValues();
            }
            valCont = root_container.CreateContainer(root_container_name);

            IniReader reader = null;

            string currentRoot = null;

            if (File.Exists(ini_path))
            {
                try
                {
                    reader = new IniReader(ini_path);

                    string text_line = reader.ReadLine();

                    while (text_line != null)
                    {
                        text_line = text_line.Trim();
                        if (text_line != String.Empty)
                        {
                            // Section example: "{A}" opens A, then "{B}" gives "A.B", and "{!B}"
                            // goes back to "A"; the name after '!' is not compared. A further
                            // "{!}" closes A and leaves no section. While no section is open, any
                            // braced text becomes the root, even text starting with '!'.
                            if ((text_line.StartsWith("{")) && (text_line.EndsWith("}")))
                            {
                                string tmpStr = text_line.Substring(1, text_line.Length - 2);
                                if (currentRoot == null)
                                    currentRoot = tmpStr;
                                else if (tmpStr.StartsWith("!"))
                                {
                                    int idx = currentRoot.LastIndexOf('.');
                                    currentRoot = idx == -1 ? null : currentRoot.Remove(idx);
                                }
                                else
                                    currentRoot = currentRoot + "." + tmpStr;
                            }
                            else
                            {
                                // The split keeps at most two parts, so a value may itself contain
                                // '='. A line without '=' stores the conversion of a null value,
                                // such as 0 for "%I" or null for "%S".
                                string[] keySplit = text_line.Split(new[] { '=' }, 2);
                                SectionPair sectionPair;

                                string value = null;
                                // A key line before any section goes under "ROOT". ROOT then stays
                                // open, so later braced names nest under it.
                                if (currentRoot == null) currentRoot = "ROOT";
                                sectionPair.Section = currentRoot;
                                string fullKey = keySplit[0];
                                // Every key line must have the form "type,key"; without a comma
                                // IndexOf returns -1, Substring throws, and the read fails
                                // with it.
                                int i = fullKey.IndexOf(',');
                                sectionPair.FieldType = fullKey.Substring(0, i);
                                sectionPair.Key = fullKey.Substring(i + 1);

                                if (keySplit.Length > 1)
                                {
                                    value = keySplit[1];
                                }
                                AddToValueContainer(sectionPair, value, valCont);
                            }

                        }

                        text_line = reader.ReadLine();
                    }

                    // The new container is attached only after the whole file parses; an
                    // exception is printed and passed on to the caller.
                    root_container.AddContainer(valCont);

                }
                catch (Exception alalal)
                {
                    Console.WriteLine(alalal.Message);
                    throw;
                }
            }
            else
                throw new FileNotFoundException("Unable to locate " + ini_path);
        }

        private static void AddToValueContainer(SectionPair pair_key, string value, IValueContainer root_container)
        {
            // An empty or blank key gets a new GUID as its name, so each such line is stored under
            // its own name.
            string name = pair_key.Key;
            if (string.IsNullOrEmpty(name) || string.IsNullOrWhiteSpace(name))
            {
                name = Guid.NewGuid().ToString();
            }
            IValueContainer valueContainer = root_container;
            foreach (string container_key in pair_key.Containers)
            {
                IValueContainer childValueContainer = valueContainer.GetContainer(container_key);
                if (childValueContainer == null)
                {
                    childValueContainer = valueContainer.CreateContainer(container_key);
                    valueContainer.AddContainer(childValueContainer);
                }
                valueContainer = childValueContainer;
            }
            valueContainer.AddValue(name, pair_key.ConvertValue(value));
        }
    }
}
