/*
 * Holds one editable text entry: a value identifier, a display name, a text format and the current
 * text. It converts the first three to and from a single semicolon-separated line. ToString writes
 * the form that Parse reads, so an item whose name has no quotes or semicolons survives the round
 * trip.
 */
using System;
using D3API.Generic;

namespace Solrovan.Plugins
{
    public class SettingItem : ISettingItem
    {
        public enum EValueTextFormat
        {
            plain = 0,
            flash = 1,
        }

        public string Name
        {
            get;
            set;
        }

        public string ValueName
        {
            get;
            set;
        }

        public EValueTextFormat Format
        {
            get;
            set;
        }

        private string _CurrentText;

        public string CurrentText
        {
            get
            {
                return getCurrentText();
            }
            set
            {
                setCurrentText(value);
            }
        }

        private void setCurrentText(string value)
        {
            this._CurrentText = value;
        }

        private string getCurrentText()
        {
            return this._CurrentText;
        }

        public bool FromVid
        {
            get;
            set;
        }

        public override string ToString()
        {
            return String.Format("{0};\"{1}\";{2}",
                this.ValueName,
                this.Name,
                (int)this.Format);
        }

        /// <summary>
        /// Parsing "v1;\"Title\";1" sets ValueName "v1", Name "Title" and Format flash. Input "v1"
        /// alone is padded to three fields, leaving Name null and Format plain. A null or empty
        /// input changes nothing.
        /// </summary>
        public void Parse(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return;
            }
            // Errors such as a non-numeric format are swallowed, and fields already assigned keep
            // their new values.
            try
            {
                string[] lexems = value.Split(new char[] { ';' });
                if (lexems.Length < 3)
                {
                    Array.Resize(ref lexems, 3);
                }
                this.ValueName = String.IsNullOrEmpty(lexems[0]) ? null : lexems[0];
                this.Name = String.IsNullOrEmpty(lexems[1]) ? null : lexems[1].Replace("\"", "");
                this.Format = (EValueTextFormat)(String.IsNullOrEmpty(lexems[2]) ? 0 : Int32.Parse(lexems[2]));

            }
            catch
            {
            }
        }

        /// <summary>
        /// Only ValueName, Name and Format are copied, so the clone starts with null CurrentText
        /// and FromVid false.
        /// </summary>
        public ISettingItem Clone()
        {
            return new SettingItem
            {
                ValueName = this.ValueName,
                Name = this.Name,
                Format = this.Format
            };
        }
    }
}
