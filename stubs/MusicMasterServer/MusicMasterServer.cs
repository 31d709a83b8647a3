// Stand-in for the MusicMaster Nexus server, which is not here: the XML commands over HTTP POST that 032's MusicMaster
// adapter sends for a schedule (mmRequest with a command and a station, answered by an mmReply with status "ok" or
// "error"): getStations, getSchedule (the scheduled elements of a station between startTime and endTime, by hour, with
// the songs' fields that the request names) and reconcileElements (an element reported as played). The schedules are in
// memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;

namespace MusicMasterServer
{
    public class ScheduledElement
    {
        public string HistoryId;
        public string SongId;
        public string Title;
        public DateTime AirTime;
        public TimeSpan RunTime;
        public DateTime? PlayedAt;
        /// <summary>The song's fields by field id, as getSchedule gives them when its request names them.</summary>
        public Dictionary<string, string> SongFields = new Dictionary<string, string>();
    }

    public class MusicMasterServer : IDisposable
    {
        private const string TIME_FORMAT = "yyyy-MM-ddTHH:mm:ss";
        private readonly HttpListener _listener = new HttpListener();
        public readonly Dictionary<string, List<ScheduledElement>> Schedules;

        public MusicMasterServer(string address, Dictionary<string, List<ScheduledElement>> schedules)
        {
            Schedules = schedules;
            _listener.Prefixes.Add(address);
            _listener.Start();
            _listener.BeginGetContext(OnRequest, null);
        }

        private void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.EndGetContext(result);
                _listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return;
            }
            string reply;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                var request = new XmlDocument { XmlResolver = null };
                request.LoadXml(reader.ReadToEnd());
                lock (Schedules)
                {
                    reply = Answer((XmlElement)request.SelectSingleNode("mmRequest"));
                }
            }
            var bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private string Answer(XmlElement request)
        {
            var command = request.GetAttribute("command");
            if (command == "getStations")
            {
                return Ok(command, "<stations>" + string.Concat(Schedules.Keys.Select(s => "<station><id>" + SecurityElement.Escape(s) + "</id></station>")) + "</stations>");
            }

            List<ScheduledElement> schedule;
            if (!Schedules.TryGetValue(request.GetAttribute("station"), out schedule))
            {
                return Error(command, "2", "Unknown station");
            }
            switch (command)
            {
                case "getSchedule":
                    var from = ParseTime(request.SelectSingleNode("contents/startTime").InnerText);
                    var to = ParseTime(request.SelectSingleNode("contents/endTime").InnerText);
                    var elements = schedule.Where(e => e.AirTime >= from && e.AirTime < to).OrderBy(e => e.AirTime).ToList();
                    var text = new StringBuilder("<schedule>");
                    foreach (var hour in elements.GroupBy(e => e.AirTime.Date.AddHours(e.AirTime.Hour)))
                    {
                        text.AppendFormat("<hour airTime='{0}'>", hour.Key.ToString(TIME_FORMAT, CultureInfo.InvariantCulture));
                        foreach (var element in hour)
                        {
                            text.AppendFormat("<element historyId='{0}' songId='{1}' title='{2}' runTime='{3:mm\\:ss}' airTime='{4}'/>",
                                element.HistoryId, element.SongId, SecurityElement.Escape(element.Title), element.RunTime,
                                element.AirTime.ToString(TIME_FORMAT, CultureInfo.InvariantCulture));
                        }
                        text.Append("</hour>");
                    }
                    var field_ids = request.SelectNodes("contents/fields/field").Cast<XmlElement>().Select(f => f.GetAttribute("id")).ToList();
                    if (field_ids.Count > 0)
                    {
                        text.Append("<songList>");
                        foreach (var song in elements.GroupBy(e => e.SongId).Select(g => g.First()))
                        {
                            text.AppendFormat("<song songId='{0}'>", song.SongId);
                            foreach (var id in field_ids.Where(song.SongFields.ContainsKey))
                            {
                                text.AppendFormat("<field id='{0}'>{1}</field>", id, SecurityElement.Escape(song.SongFields[id]));
                            }
                            text.Append("</song>");
                        }
                        text.Append("</songList>");
                    }
                    return Ok(command, text.Append("</schedule>").ToString());
                case "reconcileElements":
                    foreach (XmlElement played in request.SelectNodes("contents/elements/element"))
                    {
                        var element = schedule.FirstOrDefault(e => e.HistoryId == played.GetAttribute("historyId"));
                        if (element == null)
                        {
                            return Error(command, "3", "Unknown element " + played.GetAttribute("historyId"));
                        }
                        element.PlayedAt = ParseTime(played.GetAttribute("airTime"));
                    }
                    return Ok(command, "");
                default:
                    return Error(command, "1", "Unknown command");
            }
        }

        private static DateTime ParseTime(string text)
        {
            return DateTime.ParseExact(text, TIME_FORMAT, CultureInfo.InvariantCulture);
        }

        private static string Ok(string command, string contents)
        {
            return string.Format("<?xml version='1.0' encoding='UTF-8'?><mmReply command='{0}' version='1' status='ok'><contents>{1}</contents></mmReply>", command, contents);
        }

        private static string Error(string command, string message_id, string text)
        {
            return string.Format("<?xml version='1.0' encoding='UTF-8'?><mmReply command='{0}' version='1' status='error' messageId='{1}'><contents><message>{2}</message></contents></mmReply>",
                command, message_id, SecurityElement.Escape(text));
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
