using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;
using RemoteIssueCreator.ObjectModel;

namespace RemoteIssueCreator.IssueManager
{
    public interface IIssueManager
    {
        /// <summary>False when the service cannot be reached; result tells whether it took the login.</summary>
        bool TryCheckAuthentication(Authentication authentication, out bool result);
    }

    public interface IRemoteIssueManager : IIssueManager
    {
        void Initialize(string service_uri);
        bool Logged { get; }
        List<IssueInfo> GetActiveIssues();
        bool TryWriteNewIssue(IssueMessage issue);
    }

    /// <summary>
    /// The client of the ticket service (a Redmine REST API): the user signs in with basic
    /// authentication, reads the open issues that he wrote, uploads the attachments and writes a new
    /// issue or a comment (notes) on one.
    /// </summary>
    public class RemoteIssueManager : IRemoteIssueManager
    {
        Uri _service;
        Authentication _authentication;

        public void Initialize(string service_uri)
        {
            _service = new Uri(service_uri.EndsWith("/") ? service_uri : service_uri + "/");
            _authentication = null;
        }

        public bool Logged { get { return _authentication != null; } }

        public bool TryCheckAuthentication(Authentication authentication, out bool result)
        {
            result = false;
            try
            {
                Request("GET", "users/current.json", authentication, null);
                result = true;
                _authentication = authentication;
                return true;
            }
            catch (WebException ex) when ((ex.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.Unauthorized)
            {
                return true;
            }
            catch (Exception ex)
            {
                AppModel.DebugLog?.Error(@"TryCheckAuthentication fault", ex.ToString());
                return false;
            }
        }

        public List<IssueInfo> GetActiveIssues()
        {
            JObject answer = Request("GET", "issues.json?author_id=me&status_id=open", _authentication, null);
            return answer["issues"].Select(i => new IssueInfo
            {
                Id = (int)i["id"],
                Title = (string)i["subject"],
                Status = (string)i["status"]?["name"],
                Updated = (string)i["updated_on"],
            }).ToList();
        }

        public bool TryWriteNewIssue(IssueMessage issue)
        {
            try
            {
                var uploads = new JArray();
                foreach (AttachmentInfo file in issue.AttachedFiles.Where(f => f.FilePath != null))
                {
                    JObject upload = Request("POST", "uploads.json?filename=" + Uri.EscapeDataString(file.FileName), _authentication, File.ReadAllBytes(file.FilePath), "application/octet-stream");
                    uploads.Add(new JObject { ["token"] = upload["upload"]["token"], ["filename"] = file.FileName });
                }
                var body = new JObject { ["uploads"] = uploads };
                if (issue.Id == null)
                {
                    body["subject"] = issue.Title;
                    body["description"] = issue.Body;
                    Request("POST", "issues.json", _authentication, Encoding.UTF8.GetBytes(new JObject { ["issue"] = body }.ToString()));
                }
                else
                {
                    body["notes"] = issue.Body;
                    Request("PUT", "issues/" + issue.Id + ".json", _authentication, Encoding.UTF8.GetBytes(new JObject { ["issue"] = body }.ToString()));
                }
                return true;
            }
            catch (Exception ex)
            {
                AppModel.DebugLog?.Error(@"TryWriteNewIssue fault", ex.ToString());
                return false;
            }
        }

        JObject Request(string method, string path, Authentication authentication, byte[] body, string content_type = "application/json")
        {
            var request = (HttpWebRequest)WebRequest.Create(new Uri(_service, path));
            request.Method = method;
            if (authentication != null)
                request.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(authentication.Login + ":" + authentication.Password));
            if (body != null)
            {
                request.ContentType = content_type;
                using (Stream stream = request.GetRequestStream())
                    stream.Write(body, 0, body.Length);
            }
            using (var response = (HttpWebResponse)request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                string text = reader.ReadToEnd();
                return text.Length == 0 ? new JObject() : JObject.Parse(text);
            }
        }
    }
}
