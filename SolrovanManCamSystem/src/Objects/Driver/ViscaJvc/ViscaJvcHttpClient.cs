/*
 * Sends JSON commands over HTTP with Digest authentication to a device's CGI endpoint and turns
 * the replies into ViscaJvcCommandResponse objects. PostSyncRequest wraps PostSyncRequestUnsafe so
 * that any exception becomes a logged failure response. Before each command, a session ID is taken
 * from the cached field or fetched from a Set-Cookie header by GetSessionIdAsync. A "SessionError"
 * result clears the cache so that the next call fetches a new session. All network calls block on
 * the async HttpClient methods.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using D3API.Common.Helpers;
using Solrovan.Sys;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Solrovan.ManCamSystem.Objects.Driver.ViscaJvc
{
	public class ViscaJvcHttpClient
	{
		private readonly HttpClient _client;
		/// <summary>
		/// Shared across calls and volatile, so a reset made by one thread is seen by others; null
		/// means a session must be fetched.
		/// </summary>
		private volatile string _sessionId;

		public ViscaJvcHttpClient(string address, string port, string user_name, string password)
		{
			// This is a static setting, so it turns off the Expect: 100-continue handshake for the
			// whole process, not just this client.
			ServicePointManager.Expect100Continue = false;

			var baseUrl = $"http://{address}:{port}";
			var url = new Uri(baseUrl);

			var credentialsCache = new CredentialCache();
			// These credentials answer only Digest challenges for this base URI; the third
			// argument is the credential's domain.
			credentialsCache.Add(url, "Digest", new NetworkCredential(user_name, password, "KY-PZ100"));
		   
			var httpClientHandler = new HttpClientHandler
			{
				Credentials = credentialsCache
			};

			// The five-second timeout bounds each request; a timeout surfaces as an exception,
			// which PostSyncRequest turns into a failure response.
			_client = new HttpClient(httpClientHandler)
			{
				BaseAddress = url,
				Timeout = TimeSpan.FromSeconds(5)
			};
		}

		public ViscaJvcCommandResponse PostSyncRequest(ViscaJvcCommandRequest request)
		{
			try
			{
				return PostSyncRequestUnsafe(request);
			}
			catch (Exception e)
			{
				var error = $"Failed to POST command '{request.Command}' to '{_client.BaseAddress}' - Exception details: {e.GetExpandedException()}";
				DebugLog.DoDbgLog("ViscaJvcHttpClient", "ViscaJvcHttpClient", error, EVT_LOG_TYPE.DL_ERROR);
				return new ViscaJvcCommandResponse { IsSuccess = false };
			}
		}

		private ViscaJvcCommandResponse PostSyncRequestUnsafe(ViscaJvcCommandRequest request)
		{
			var response = new ViscaJvcCommandResponse();

			var sessionId = _sessionId ?? GetSessionIdAsync().Result;
			if (String.IsNullOrEmpty(sessionId))
			{
				response.IsSuccess = false;
				response.Error = "Failed to get SessionId";
				return response;
			}

			JObject jsonReq = new JObject();
			jsonReq.Add("Command", request.Command);
			jsonReq.Add("SessionID", _sessionId);
			if (request.Params != null)
			{
				jsonReq.Add("Params", request.Params);
			}

			// The resulting body looks like
			// {"Request":{"Command":"X","SessionID":"abc","Params":{...}}}.
			JObject wrapper = new JObject();
			wrapper.Add("Request", jsonReq);

			var reqString = wrapper.ToString(Formatting.None);

			var content = new StringContent(reqString);
			var result = _client.PostAsync("/cgi-bin/api.cgi", content).Result;
			var rawResponse = result.Content.ReadAsStringAsync().Result;

			JObject jsonRes;
			try
			{
				switch (request.Command)
				{
					// The device returns malformed JSON for GetCamStatusMinimum
					case "GetCamStatusMinimum":
						// For example, a reply ending {"a":1,"b":2, becomes {"a":1,"b":2}. If the
						// reply has no comma, the index is -1 and the assignment throws, which
						// reaches PostSyncRequest.
						var buggedDeviceGetCamStatusMinimum = new StringBuilder(rawResponse);
						// change the last ',' to a '}'
						buggedDeviceGetCamStatusMinimum[rawResponse.LastIndexOf(',')] = '}';
						var repairedResponse = buggedDeviceGetCamStatusMinimum.ToString();
						jsonRes = JObject.Parse(repairedResponse);
						break;
					default:
						jsonRes = JObject.Parse(rawResponse);
						break;
				}
			}
			catch (JsonReaderException)
			{
				// If the repaired text fails to parse, the raw text is tried as is, in case the
				// device sent valid JSON; other commands rethrow to PostSyncRequest.
				switch (request.Command)
				{
					case "GetCamStatusMinimum":
						jsonRes = JObject.Parse(rawResponse);
						break;
					default:
						throw;
				}
			}

			// If the reply has no "Response" object, this indexing throws and PostSyncRequest
			// reports failure.
			response.Result = (string)jsonRes["Response"]["Result"];
			response.Requested = (string)jsonRes["Response"]["Requested"];
			response.Data = jsonRes["Response"]["Data"] as JObject;

			response.IsSuccess = response.Result == "Success";
			if (!response.IsSuccess)
			{
				var error = $"Failed to POST command '{request.Command}' to '{_client.BaseAddress}' - returned result '{response.Result}'";
				DebugLog.DoDbgLog("ViscaJvcHttpClient", "ViscaJvcHttpClient", error, EVT_LOG_TYPE.DL_ERROR);
			}

			if (response.Result == "SessionError")
			{
				_sessionId = null;
			}

			return response;
		}

		private async Task<string> GetSessionIdAsync()
		{
			if (!String.IsNullOrEmpty(_sessionId))
			{
				return _sessionId;
			}
			var result = await _client.GetAsync("/api.php");
			// The header name is matched case-insensitively, and only the first Set-Cookie entry
			// is searched.
			var header = result.Headers.ToList().FirstOrDefault(x => x.Key.ToUpper() == "SET-COOKIE");
			if (header.Value == null)
			{
				return null;
			}

			var sessionIdCookie = header.Value.FirstOrDefault(x => x.ToUpper().StartsWith("SESSIONID="));
			if (sessionIdCookie == null)
			{
				return null;
			}

			// For example, "SESSIONID=abc; path=/" becomes "SESSIONID=abc", then
			// ["SESSIONID","abc"], so "abc" is cached. A value containing '=' yields more than two
			// tokens and returns null.
			var tokens = sessionIdCookie.Split(';')[0].Split('=');
			if (tokens.Length != 2 || String.IsNullOrEmpty(tokens[1]))
			{
				return null;
			}

			_sessionId = tokens[1];
			return _sessionId;
		}

		public void Dispose()
		{
			_client?.Dispose();
		}
	}
}
