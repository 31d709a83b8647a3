/*
 * Wraps an HttpClient for a REST service's object API. Init must succeed, with a non-empty base
 * URI and auth token, before any request is made. Until then, the request methods return false or
 * null without sending anything. PostObjectDataAsync sends JSON stat data for an object, and
 * GetObjectIdAsync finds a named child under a parent or creates it. Errors are logged and turned
 * into false or null instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using D3API.Common.Helpers;
using Solrovan.Sys;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StateTree.SaymonSpace.BL {
  public class SaymonApiProxy : IDisposable {
    private string _uri;
    private string _authToken;
    private HttpClient _httpClient;

    public bool Inited { get; private set; }

    /// <summary>
    /// Empty arguments only clear Inited and keep any earlier client. Calling Init again disposes
    /// the previous client and builds a new one.
    /// </summary>
    public void Init(string uri, string auth_token) {
      if (string.IsNullOrEmpty(uri) || string.IsNullOrEmpty(auth_token)) {
        Inited = false;
        return;
      }

      _uri = uri;
      _authToken = auth_token;
      if (_httpClient != null)
        _httpClient.Dispose();

      _httpClient = new HttpClient {BaseAddress = new Uri(_uri)};
      Inited = true;
    }

    /// <summary>
    /// One token source is shared by all requests. Dispose cancels it, so in-flight requests end
    /// with an exception that the catch blocks turn into false or null.
    /// </summary>
    private CancellationTokenSource _cts = new CancellationTokenSource();

    public async Task<bool> PostObjectDataAsync(string object_id, string data) {
      if (!Inited)
        return false;

      try {
        // The auth token travels in the query string, so it is part of every request URL.
        var path = $"/node/api/objects/{object_id}/stat?auth-token={_authToken}";
        var content = new StringContent(data, Encoding.UTF8, "application/json");

        using (var resp = await _httpClient.PostAsync(path, content, _cts.Token)) {
          // Only status 200 counts as success, so another 2xx code such as 201 gives false.
          return resp.StatusCode == HttpStatusCode.OK;
        }
      } catch (Exception ex) {
        DebugLog.DoDbgLog("SaymonManager", nameof(PostObjectDataAsync), ExceptionToStringExpander.GetExpandedException(ex), EVT_LOG_TYPE.DL_ERROR);
        return false;
      }
    }

    /// <summary>
    /// Looks up the parent's children first and creates the object only when no child has exactly
    /// this name, so repeated calls reuse the same object.
    /// </summary>
    public async Task<string> GetObjectIdAsync(string parent_id, string object_name, string class_id) {
      if (!Inited)
        return null;

      try {
        var path = $"/node/api/objects/{parent_id}/children?auth-token={_authToken}";

        using (var resp = await _httpClient.GetAsync(path, _cts.Token)) {
          if (resp.StatusCode != HttpStatusCode.OK) {
            // The token is masked in the logged URL so it does not reach the log.
            DebugLog.DoDbgLog("SaymonManager", nameof(GetObjectIdAsync), $"Failed to get data. StatusCode: {resp.StatusCode}, url: {path.Replace(_authToken, "***")}", EVT_LOG_TYPE.DL_ERROR);
            return null;
          }

          var data = await resp.Content.ReadAsStringAsync();

          var objs = JsonConvert.DeserializeObject<List<SaymonObjectDecs>>(data);
          // The name comparison is exact and case-sensitive, and the first matching child is used.
          var exist = objs.FirstOrDefault(x => x.Name == object_name);
          if (exist != null)
            return exist.Id;
        }

        // This point is reached only when the child is missing. A new object is posted with its
        // name, parent id and class id.
        path = $"/node/api/objects?auth-token={_authToken}";

        var content = new StringContent(new JObject(new JProperty("name", object_name), new JProperty("parent_id", parent_id), new JProperty("class_id", class_id)).ToString(), Encoding.UTF8, "application/json");

        using (var resp = await _httpClient.PostAsync(path, content, _cts.Token)) {
          if (resp.StatusCode != HttpStatusCode.OK) {
            DebugLog.DoDbgLog("SaymonManager", nameof(GetObjectIdAsync), $"Failed to post data. StatusCode: {resp.StatusCode}, url: {path.Replace(_authToken, "***")}", EVT_LOG_TYPE.DL_ERROR);
            return null;
          }
            

          var data = await resp.Content.ReadAsStringAsync();
          var obj = JsonConvert.DeserializeObject<SaymonObjectDecs>(data);

          // The id is read from the created object returned in the response body. It is null when
          // the body deserializes to nothing.
          return obj?.Id;
        }
      } catch (Exception ex) {
        DebugLog.DoDbgLog("SaymonManager", nameof(GetObjectIdAsync), ExceptionToStringExpander.GetExpandedException(ex), EVT_LOG_TYPE.DL_ERROR);
        return null;
      }
    }

    /// <summary>
    /// Newtonsoft matches JSON property names case-insensitively by default, so fields such as "id"
    /// and "name" fill these, and other fields are ignored.
    /// </summary>
    private class SaymonObjectDecs {
      public string Id { get; set; }
      public string Name { get; set; }
    }

    /// <summary>
    /// Cancellation comes before disposing the client so that pending requests are aborted. Both
    /// fields are nulled, so a second Dispose does nothing.
    /// </summary>
    public void Dispose() {
      if (_cts != null) {
        _cts.Cancel();
        _cts.Dispose();
        _cts = null;
      }

      if (_httpClient != null) {
        _httpClient.Dispose();
        _httpClient = null;
      }
    }
  }
}
