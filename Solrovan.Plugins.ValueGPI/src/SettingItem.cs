using System;
using System.Linq;
using System.Globalization;
using D3API.Generic;

namespace Solrovan.Plugins
{
    /// <summary>
    /// One mapping from a GPI bit or an indicator on a source host to a named value. A non-empty
    /// DuGPI_COMName marks the GPI kind.
    /// </summary>
    public class SettingItem : ISettingItem
    {
        private String _ValueServerAddress = "";
        private string _SourceHost = "";

        public string GetValueServerEventAddress()
        {
            // An empty address falls back to the default "ValueServer" endpoint.
            if (String.IsNullOrEmpty(_ValueServerAddress))
            {
                return "ValueServer";
            }
            return _ValueServerAddress;
        }
        // properties
        /// <summary>
        /// FQDN
        /// Value name for recive change event from GPI
        /// Example: "GPICR.TestVal"
        /// </summary>
        public string ValueName { get; set; }

        /// <summary>
        /// FQDN
        /// Value Server address offer this value for other clients
        /// Example: "VS" or "VS.GPI"
        /// </summary>
        public string ValueServerAddress
        {
            get { return _ValueServerAddress; }
            set
            {
                if (_ValueServerAddress == value)
                    return;

                _ValueServerAddress = value;
            }
        }
        /// <summary>
        /// FQDN
        /// Value Server host and aplication witch contain mont value
        /// example "CR219" or "CR219.VS"
        /// </summary>
        public string SourceHost
        {
            get { return _SourceHost; }
            set { _SourceHost = value; }
        }

        /// <summary>
        /// Description this setting item
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Indicator id from DM
        /// </summary>
        public string IndID { get; set; }

        /// <summary>
        /// GPI device id from DM
        /// </summary>
        public string DuGPI_COMName { get; set; }

        /// <summary>
        /// GPI bit number 1..32
        /// </summary>
        public int DuGPIBitNum { get; set; }

        /// <summary>
        /// Bit value for activate this setting item
        /// true | false
        /// </summary>
        public bool DuGPIBitVal { get; set; }
        

        /// <summary>
        /// Actual value
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Copied by the edit form, but not stored by ToString or Parse, and not copied by Clone.
        /// </summary>
        public bool FromVid { get; set; }

        /// <summary>
        /// Eight fields separated by ';'. A ';' inside any field shifts the fields that follow when
        /// the line is parsed back.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0};{1};\"{2}\";{3};{4};{5};{6};{7}", ValueName, ValueServerAddress, Description, SourceHost,
                DuGPI_COMName, DuGPIBitNum, DuGPIBitVal, IndID);
        }

        /// <summary>
        /// Inverse of ToString. Fields set before a parse error keep their new values, and the rest
        /// keep their old ones.
        /// </summary>
        public void Parse(string value)
        {
            if (string.IsNullOrEmpty(value)) return;
            try
            {
                string[] st = value.Split(';');
                if (st.Length < 8)
                {
                    // Fields missing from a short line become null and take the defaults below.
                    Array.Resize(ref st, 8);
                }

                ValueName = string.IsNullOrEmpty(st[0]) ? null : st[0];
                ValueServerAddress = string.IsNullOrEmpty(st[1]) ? "" : st[1];
                // All quote characters are stripped, including any inside the description itself.
                Description = string.IsNullOrEmpty(st[2]) ? null : st[2].Replace("\"", "");
                SourceHost = string.IsNullOrEmpty(st[3]) ? "" : st[3];

                DuGPI_COMName = string.IsNullOrEmpty(st[4]) ? null : st[4];
                DuGPIBitNum = string.IsNullOrEmpty(st[5]) ? 0 : int.Parse(st[5], CultureInfo.InvariantCulture);
                // bool.Parse accepts only "True" or "False", ignoring case. Anything else throws
                // and ends parsing here.
                DuGPIBitVal = !string.IsNullOrEmpty(st[6]) && bool.Parse(st[6]);


                IndID = string.IsNullOrEmpty(st[7]) ? null : st[7];
            }
            catch { }
        }
        /// <summary>
        /// Copies configuration only. IsActive and FromVid start false in the copy.
        /// </summary>
        public ISettingItem Clone()
        {
            return new SettingItem
            {
                ValueName = this.ValueName,

                ValueServerAddress = this.ValueServerAddress,
                Description = this.Description,
                SourceHost = this.SourceHost,

                DuGPI_COMName = this.DuGPI_COMName,
                DuGPIBitNum = this.DuGPIBitNum,
                DuGPIBitVal = this.DuGPIBitVal,
                
                IndID = this.IndID
            };
        }
    }
}
