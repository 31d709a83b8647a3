/*
 * Talks to a Nexus server over HTTP: each command is wrapped in an mmRequest XML element, posted
 * to ConnectionString, and the reply text is returned. ConnectionString must be set before
 * ExecuteCommand is called, and LastRequest keeps the body of the latest request that was written
 * out. FindReplyXmlNode then picks the mmReply element from the reply text. MusicMasterException
 * carries a server-side error id next to its message.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using D23API.Fields;
using TORBEVIA.Core;
using TORBEVIA.Diagnostics;
using TORBEVIA.Integration.Base;
using TORBEVIA.Integration.Base.Adapter;
using TORBEVIA.ScheduleManager;
using TORBEVIA.Schedule.Types;
using TORBEVIA.Schedule.Types.Interfaces;

namespace IntegrationAdapter
{
    /// Represents MM error message
    public class MusicMasterException : Exception
    {
        /// Error ID
        public readonly string MMErrorId;

        public MusicMasterException(string common_error, string mm_error_id)
            : base(common_error)
        {
            // PostRequest passes the HTTP status code text as this id.
            MMErrorId = mm_error_id;
        }
    };

    /// Low-level Nexus server client
    public class NexusServerClient
    {
        private string _connectionString;
        private string _lastRequest;

        #region private methods

        /// <summary>
        /// sends request to the Nexus server and returns the answer
        /// </summary>
        private string PostRequest(string request_xml)
        {
            // The XML declaration is prefixed and the text encoded as UTF-8, so ContentLength
            // counts bytes, not characters.
            byte[] bytes = Encoding.UTF8.GetBytes("<?xml version='1.0' encoding='UTF-8'?>" + request_xml);

            var request = (System.Net.HttpWebRequest)System.Net.HttpWebRequest.Create(_connectionString);
            request.ContentType = "text/xml; charset=utf-8";
            request.ContentLength = bytes.Length;
            request.Method = "POST";

            using (var response_stream = request.GetRequestStream())
            {
                response_stream.Write(bytes, 0, bytes.Length);
                response_stream.Close();
            };

            // Recorded only after the body was written, so a failed write leaves the previous
            // request in LastRequest.
            _lastRequest = request_xml;

            using (var resp = (System.Net.HttpWebResponse)request.GetResponse())
            {
                // HttpWebRequest throws WebException for error statuses, so this check only sees
                // codes that pass GetResponse, such as 2xx codes other than 200.
                if (resp.StatusCode != System.Net.HttpStatusCode.OK)
                    throw new MusicMasterException(string.Format("Post request {0} status code return response with status code", request_xml), resp.StatusCode.ToString());

                var stream_resp = resp.GetResponseStream();

                if (stream_resp != null)
                {
                    using (StreamReader reader = new StreamReader(stream_resp))
                        return reader.ReadToEnd();
                }

                // A reply without a body stream throws rather than returning null.
                throw new ArgumentNullException("response.GetResponseStream()");
            }
        }

        #endregion
        #region Constructors & Fields
        /// <summary>
        /// Returns LastRequest contetnt
        /// </summary>
        public string LastRequest { get { return _lastRequest; } }

        public string ConnectionString
        {
            get { return _connectionString; }
            set { _connectionString = value; }
        }
        #endregion

        /// <summary>
        /// Build XML that agreed on communication on port, for example
        /// 
        ///   <mmRequest command="importSongs" version="1" client="ClientName" station="STATION FM">
        ///       <songs>
        ///             <song field1="value1" ... />
        ///       </songs>
        ///   </mmRequest>
        /// </summary>        
        private string BuidRequest(string command, string station_id = null, string contents = null)
        {
            StringBuilder request_string = new StringBuilder();

            // The command name goes in unescaped, which is only sound for the fixed names from
            // GetCommandNameByType.
            request_string.AppendFormat("<mmRequest command='{0}' version='1' client='Solrovan 3 Nexus client'", command);

            if (!String.IsNullOrEmpty(station_id))
            {
                // The station is escaped because it sits inside a single-quoted attribute.
                request_string.AppendFormat(" station='{0}'", SecurityElement.Escape(station_id));
            }

            request_string.Append(">");

            // Contents are appended as they are, so callers must pass well-formed XML; getStations
            // with no station gives "<mmRequest command='getStations' version='1'
            // client='...'></mmRequest>".
            if (!String.IsNullOrEmpty(contents))
            {
                request_string.Append(contents);
            }

            request_string.Append("</mmRequest>");

            return request_string.ToString();
        }
        public string ExecuteCommand(
                                      NexusServerCommands command,
                                      string station_id,
                                      object content = null)
        {
            // Content is sent as its ToString text.
            var request = BuidRequest(GetCommandNameByType(command), station_id, content != null ? content.ToString() : null);
            var res = PostRequest(request);
            // A doubled version attribute in the reply is collapsed to one, since XmlDocument
            // rejects a duplicate attribute.
            res = res.Replace("version=\"1\" version=\"1\"", "version=\"1\"");

            return res;
        }

        public XmlNode FindReplyXmlNode(string response)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, no external entities or DTDs are fetched while parsing.
            xmlDoc.XmlResolver = null;
            // Malformed reply text throws XmlException here.
            xmlDoc.LoadXml(response);
            var mmReply = xmlDoc.GetElementsByTagName("mmReply");
            // Null means the reply has no mmReply element; otherwise the first one is returned.
            if (mmReply.Count == 0)
                return null;
            return mmReply[0];
        }

        /// <summary>
        /// Returns the command part of the request
        /// </summary>
        private string GetCommandNameByType(NexusServerCommands command)
        {
            switch (command)
            {
                case NexusServerCommands.GetStations:
                    return "getStations";
                case NexusServerCommands.GetFieldList:
                    return "getFieldList";
                case NexusServerCommands.GetCategoryList:
                    return "getCategoryList";
                case NexusServerCommands.GetSongsByQuery:
                    return "getSongsByQuery";
                case NexusServerCommands.GetSongsInfo:
                    // The protocol name is singular here, unlike the enum member.
                    return "getSongInfo";
                case NexusServerCommands.GetSchedule:
                    return "getSchedule";
                case NexusServerCommands.ModifySchedule:
                    return "modifySchedule";
                case NexusServerCommands.ReconcileElements:
                    return "reconcileElements";
                case NexusServerCommands.ReconcileSchedule:
                    return "reconcileSchedule";
                case NexusServerCommands.ImportSongs:
                    return "importSongs";
                case NexusServerCommands.UpdateSongs:
                    return "updateSongs";
                case NexusServerCommands.DeleteSongs:
                    return "deleteSongs";
                case NexusServerCommands.GetReplacementSongs:
                    return "getReplacementSongs";
                default:
                    {
                        // Enum values with no protocol name throw here, before anything is sent.
                        throw new Exception(string.Format("NexusServerCommands {0} was not found", command));
                    }
            }
        }
    }
}
