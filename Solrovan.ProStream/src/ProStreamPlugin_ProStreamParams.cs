/*
 * Holds the plugin settings and fills them from configuration lines, each passed with the key in
 * element 0 and the value in element 1. Keys are matched case-insensitively. Unknown keys, and
 * unknown values for type or metadata_elems, are ignored. Numeric fields that fail to parse are
 * logged and left unchanged.
 */
using System;
using System.Collections.Generic;

namespace Solrovan
{
    public enum ProStreamDeviceType
    {
        Omnia,
        Sound4
    }

    public class ProStreamParams
    {
        public string IpAddress;
        public int Port;
        public string PlayerId;
        public bool EnableCmd;
        public string MainCmdSourceId;
        public string ReserveCmdSourceId;
        public string CmdDestinationId;
        public ProStreamDeviceType StreamDeviceType { get; set; }
        /// <summary>
        /// True only for Omnia, the device type that Activate serves with a TCP client.
        /// </summary>
        public bool IsClient
        {
            get { return StreamDeviceType == ProStreamDeviceType.Omnia ?  true: false; }
        }

        /// <summary>
        /// Grows with every metadata_elems line, so repeated lines append to the list and may add
        /// the same type twice.
        /// </summary>
        public List<MediaType> MediaTypes = new List<MediaType>();

        /// <summary>
        /// Omnia is the default when no type line appears.
        /// </summary>
        public ProStreamParams()
        {
            StreamDeviceType = ProStreamDeviceType.Omnia;
        }

        public void LoadParams(string[] strings)
        {
            // strings[1] is read only for the known keys, so a line with an unknown key needs just
            // one element.
            switch (strings[0].ToLower())
            {
                case "ip":
                    IpAddress = strings[1];
                    break;
                case "port":
                    try
                    {
                        // A non-numeric or out-of-range port is logged, and Port keeps its
                        // previous value, which is 0 if it was never set.
                        Port = Convert.ToInt32(strings[1]);
                    }
                    catch (Exception e)
                    {
                        Sys.DebugLog.DoDbgLog("ProStreamPlugin", "ProcessConfig", e.Message, Sys.EVT_LOG_TYPE.DL_ERROR);
                    }
                    break;
                case "player":
                    PlayerId = strings[1];
                    break;
                case "enablecmd":
                    try
                    {
                        // The value is parsed as an integer first: 0 gives false, and any other
                        // integer such as 1 or 2 gives true. Text such as true throws and is
                        // logged.
                        EnableCmd = Convert.ToBoolean(Convert.ToInt32(strings[1]));
                    }
                    catch (Exception e)
                    {
                        Sys.DebugLog.DoDbgLog("ProStreamPlugin", "ProcessConfig", e.Message, Sys.EVT_LOG_TYPE.DL_ERROR);
                    }
                    break;
                case "maincmdsource":
                    MainCmdSourceId = strings[1];
                    break;
                case "reservecmdsource":
                    ReserveCmdSourceId = strings[1];
                    break;
                case "cmddestination":
                    CmdDestinationId = strings[1];
                    break;
                case "metadata_elems":
                    {
                        // Empty entries are dropped, so music,,news yields MT_MUSIC then MT_NEWS,
                        // and PROGRAM maps to MT_RECORDED_MATERIAL.
                        string[] mediaTypes = strings[1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var str in mediaTypes)
                        {
                            switch (str.ToUpper())
                            {
                                case "UNDEFINED": MediaTypes.Add(MediaType.MT_UNDEFINED); break;
                                case "COMMERCIALS": MediaTypes.Add(MediaType.MT_COMMERCIALS); break;
                                case "JINGLES": MediaTypes.Add(MediaType.MT_JINGLES); break;
                                case "MUSIC": MediaTypes.Add(MediaType.MT_MUSIC); break;
                                case "PROGRAM": MediaTypes.Add(MediaType.MT_RECORDED_MATERIAL); break;
                                case "NEWS": MediaTypes.Add(MediaType.MT_NEWS); break;
                            }
                        }
                    }
                    break;
                case "type":
                    switch (strings[1].ToLower())
                    {
                        case "omnia":
                            StreamDeviceType = ProStreamDeviceType.Omnia;
                            break;
                        case "sound4":
                            StreamDeviceType = ProStreamDeviceType.Sound4;
                            break;
                    }
                    break;
            }
        }
    }
}
