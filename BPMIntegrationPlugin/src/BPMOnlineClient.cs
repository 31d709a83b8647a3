/*
 * Wraps an HTTP connection to a BPM web service, and Init must be awaited first. Auth creates the
 * shared HttpClient, logs in with the configured user and password, and stores the BPMCSRF cookie
 * value as a default header for all later calls. The public methods then post media plans, files
 * and users as JSON, or fetch covenantee records, through PostObjectAsync and GetAsync. Both
 * helpers throw with the response body when the status is not a success.
 */
using BPMIntegrationPlugin.Models;
using Solrovan.Sys;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace BPMIntegrationPlugin
{
    class BPMOnlineClient
    {
        private readonly D2LogStream _logStream;
        private readonly IntegrationSettings _integrationSettings;

        /// <summary>
        /// Null until Auth runs, and every request helper dereferences it, so calling a public
        /// method before Init throws.
        /// </summary>
        private HttpClient _client;

        public BPMOnlineClient(D2LogStream log_stream, IntegrationSettings integration_settings)
        {
            this._logStream = log_stream;
            this._integrationSettings = integration_settings;
        }

        /// <summary>
        /// Returns this so that construction and login can be chained in one awaited expression.
        /// </summary>
        public async Task<BPMOnlineClient> Init()
        {
            await Auth();

            return this;
        }

        private async Task Auth()
        {
            _logStream.Info("Sync", "Try auth");

            // Relative request urls are resolved against ConnectionString as the base address.
            _client = new HttpClient()
            {
                BaseAddress = new Uri(_integrationSettings.ConnectionString)
            };

            var authResult = await PostObjectAsync("ServiceModel/AuthService.svc/Login", new
            {
                UserName = _integrationSettings.User,
                UserPassword = _integrationSettings.Password,
            });

            // Takes the first Set-Cookie value containing "BPMCSRF=". For example "BPMCSRF=abc;
            // path=/" splits on '=' into "BPMCSRF", "abc; path" and "/", so element 1 is "abc;
            // path". If no such header or cookie arrives, this chain throws instead of continuing.
            var cookieString = authResult.Headers.FirstOrDefault(x => x.Key.Equals("Set-Cookie"))
                .Value
                .FirstOrDefault(x => x.Contains("BPMCSRF=")).Split('=')[1];

            // Splitting "abc; path" on ';' keeps "abc".
            var cookie = cookieString.Split(';')[0];

            // As a default header, the token goes out with every later request on this client.
            _client.DefaultRequestHeaders.Add("BPMCSRF", cookie);

            _logStream.Info("Sync", "Success auth");
        }

        public async Task ActualizeMediaplans(List<ExportMediaPlan> mediaplans)
        {
            // The elapsed time covers serialization and the full server round trip.
            var sw = Stopwatch.StartNew();

            await PostObjectAsync("0/rest/TractMPService/DeleteMediaPlans", new
            {
                MediaPlans = mediaplans,
            });

            _logStream.Log("Sync mediaplans", "Mediaplans sended for delete. On bpm side time {0}", sw.Elapsed.ToString());
        }

        public async Task SendMediaplans(List<ExportMediaPlan> mediaplans)
        {
            var sw = Stopwatch.StartNew();

            await PostObjectAsync("0/rest/TractMPService/SendMediaPlans", new
            {
                MediaPlans = mediaplans,
            });

            _logStream.Log("Sync mediaplans", "Mediaplans sended. On bpm side time {0}", sw.Elapsed.ToString());
        }

        /// <summary>
        /// Matches the JSON wrapper object whose GetCovenantiesResult property holds the list.
        /// </summary>
        class GetCovenanteeResponse
        {
            public List<ImportCovenantee> GetCovenantiesResult { get; set; }
        }

        public async Task<List<ImportCovenantee>> GetCovenanties()
        {
            var covenantee_response = await GetAsync<GetCovenanteeResponse>("0/rest/TractMPCovenanteeService/GetCovenanties");

            // If the reply lacks that property, the list is null and Count throws.
            _logStream.Log("Sync covenanties", "Imported {0} covenanties", covenantee_response.GetCovenantiesResult.Count);

            return covenantee_response.GetCovenantiesResult;
        }

        public async Task SendMediaplanFile(ExportMediaplanFileData mediaplan_file_data)
        {
            // Anonymous property names become JSON keys exactly as written, so this key is
            // lower-case while MediaPlans above is capitalized.
            await PostObjectAsync("0/rest/TractMPService/SendFiles", new
            {
                file_data = mediaplan_file_data,
            });
        }

        public async Task SendUsers(List<ExportUser> users)
        {
            await PostObjectAsync("0/rest/TractMPUserService/SendUsers", new
            {
                users = users,
            });
        }

        /// <summary>
        /// The response is returned so that Auth can read its Set-Cookie headers.
        /// </summary>
        private async Task<HttpResponseMessage> PostObjectAsync(string url, object obj)
        {
            var postContent = new StringContent(JsonConvert.SerializeObject(obj), Encoding.UTF8,
                "application/json");


            var response = await _client.PostAsync(url, postContent, CancellationToken.None);

            if (!response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();

                throw new Exception(content);
            }

            return response;
        }

        private async Task<T> GetAsync<T>(string url)
        {
            var response = await _client.GetAsync(url, CancellationToken.None);

            // The body is read before the status check, so the same text serves as either the
            // exception message or the deserialization input.
            var json_result = await response.Content.ReadAsStringAsync();

            if (!response.IsSuccessStatusCode)
            {
                throw new Exception(json_result);
            }

            return JsonConvert.DeserializeObject<T>(json_result);
        }
    }
}
