/*
 * Wraps HTTP calls in several styles: blocking and awaitable GET and POST built on HttpWebRequest
 * that return the response body as a string, callback GET and POST that hand the body to a
 * delegate from a completion callback, and an HttpClient-based Req that supports GET, POST, PUT
 * and DELETE with Bearer auth and several body formats. Every HttpWebRequest here shares one cache
 * policy. The callback variants go through DoWithResponse, which delivers error-status responses
 * as well as successful ones. Failures surface differently per method: as thrown exceptions, as
 * the string "internal error", as the exception's message, or as the markers "BSN" (non-success
 * status) and "KMZ" (send failure or no response).
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Cache;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Heteroptera.Kernel.Assets
{

    public static class HttpHelper
    {
        /// <summary>
        /// Revalidate lets a cached copy be used only after the server confirms it is still
        /// current.
        /// </summary>
        private static readonly RequestCachePolicy POLICY = new(RequestCacheLevel.Revalidate);

        //讀取單個Url的內容 - GetResponse
        public static string Get (string endpoint)
        {
            // Any WebException from GetResponse, including the one raised for a 4xx or 5xx status,
            // propagates to the caller, unlike Post, which turns failures into a string.
            var httpWebRequest = WebRequest.CreateHttp (endpoint);
            httpWebRequest.CachePolicy = POLICY;
            var webResponse = httpWebRequest.GetResponse ();

            var i = "";
            var remoteStream = webResponse.GetResponseStream ();
            if (remoteStream == null)
                throw new InvalidOperationException ();
            using (var reader = new StreamReader (remoteStream!))
                i = reader.ReadToEnd ();

            webResponse.Dispose ();
            return i;
        }
        /// <summary>
        /// Awaits only the response headers; the body is still read synchronously with ReadToEnd on
        /// the continuation.
        /// </summary>
        public static async Task<string> GetAsync (string endpoint)
        {
            var httpWebRequest = WebRequest.CreateHttp (endpoint);
            httpWebRequest.CachePolicy = POLICY;
            var webResponse = await httpWebRequest.GetResponseAsync ();

            var i = "";
            var remoteStream = webResponse.GetResponseStream ();
            if (remoteStream == null)
                throw new InvalidOperationException ();
            using (var reader = new StreamReader (remoteStream!))
                i = reader.ReadToEnd ();

            webResponse.Dispose ();
            return i;
        }

        //Post方式請求Url - GetResponse
        public static string Post (string endpoint, Dictionary<string, string> data)
        {
            // Keys and values are URL-encoded, so a value containing '&' or '=' stays one field.
            // An empty dictionary sends an empty body.
            var data_string = string.Join ("&", data.Select (i => $"{WebUtility.UrlEncode (i.Key)}={WebUtility.UrlEncode (i.Value)}"));
            // Every exception in this block, including the WebException that GetResponse throws
            // for an error status, becomes the fixed string "internal error", so a caller cannot
            // tell a network failure from a rejected request.
            try
            {
                var bs = Encoding.UTF8.GetBytes (data_string);
                var httpWebRequest = WebRequest.CreateHttp (endpoint);
                httpWebRequest.CachePolicy = POLICY;
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                // Method and ContentType must be set before GetRequestStream opens the body, and
                // the body must be written and closed before GetResponse sends the request.
                using (var reqStream = httpWebRequest.GetRequestStream ())
                    reqStream.Write (bs, 0, bs.Length);
                var webResponse = (HttpWebResponse)httpWebRequest.GetResponse ();

                var i = "";
                var remoteStream = webResponse.GetResponseStream ();
                if (remoteStream == null)
                    throw new InvalidOperationException ();
                using (var reader = new StreamReader (remoteStream!))
                    i = reader.ReadToEnd ();

                webResponse.Dispose ();
                return i;
            }
            catch (Exception e)
            {
                return "internal error";

            }


        }

        /// <summary>
        /// Encoding and failure handling match Post, but GetRequestStream still blocks while the
        /// connection opens; only the wait for the response is awaited.
        /// </summary>
        public static async Task<string> PostAsync (string endpoint, Dictionary<string, string> data)
        {
            var data_string = string.Join ("&", data.Select (i => $"{WebUtility.UrlEncode (i.Key)}={WebUtility.UrlEncode (i.Value)}"));
            try
            {
                var bs = Encoding.UTF8.GetBytes (data_string);
                var httpWebRequest = WebRequest.CreateHttp (endpoint);
                httpWebRequest.CachePolicy = POLICY;
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                using (var reqStream = httpWebRequest.GetRequestStream ())
                    reqStream.Write (bs, 0, bs.Length);
                var webResponse = await httpWebRequest.GetResponseAsync ();

                var i = "";
                var remoteStream = webResponse.GetResponseStream ();
                if (remoteStream == null)
                    throw new InvalidOperationException ();
                using (var reader = new StreamReader (remoteStream!))
                    i = reader.ReadToEnd ();

                webResponse.Dispose ();
                return i;
            }
            catch (Exception e) { return "internal error"; }


        }

        /// <summary>
        /// Starts BeginGetResponse inside a thread-pool task and returns at once, so responseAction
        /// later runs on the completion callback thread rather than the caller's.
        /// </summary>
        static private void DoWithResponse (HttpWebRequest request, Action<HttpWebResponse> responseAction)
        {
            Action wrapperAction = () =>
            {
                request.BeginGetResponse (new AsyncCallback ((iar) =>
                {
                    HttpWebResponse response;
                    try
                    {
                        // The request travels as AsyncState so the callback ends the same
                        // operation it began.
                        response = (HttpWebResponse)((HttpWebRequest)iar.AsyncState).EndGetResponse (iar);
                    }
                    catch (WebException e)
                    {
                        // An error status still carries a response, so responseAction receives it
                        // and its body is read as if it had succeeded; when the failure had no
                        // response at all, response is null.
                        response = e.Response as HttpWebResponse;
                    }
                    responseAction (response);
                }), request);
            };
            Task.Run (wrapperAction);
        }


        public enum ContentType { Key_Value, JSON, X_WWW, XML, Plane_Text }
        public enum ReqType { GET, POST, PUT, DELETE }

        /// <summary>
        /// Returns as soon as Req starts, and callBack runs later from the continuation. An invalid
        /// endpoint URI also faults Req and is reported through callBack.
        /// </summary>
        public static void SyncReq (string endpoint, List<string> input, Action<string> callBack,
            string auth, ContentType ctype, ReqType rtype)
        {
            Req (endpoint, input, auth, ctype, rtype)
                .ContinueWith (t =>
                {
                    // If Req throws (a malformed Key_Value entry), callBack gets the error's text.
                    var r = t.IsFaulted ? t.Exception.InnerException.Message : t.Result;
                    // A null result is dropped rather than passed on.
                    if (r != null) callBack (r);
                });
        }

        /// <summary>
        /// Creates one HttpClient per call and disposes it in finally. Each character of delim is a
        /// separator between key and value. Returns the body on a 2xx status, "BSN" on any other
        /// status and "KMZ" when sending throws. Data-format errors propagate as exceptions.
        /// </summary>
        public static async Task<string> Req (string endpoint, List<string> input,
            string auth, ContentType ctype, ReqType rtype, string delim = ":")
        {
            //data input
            StringContent? data_str = null;

            HttpClient client = new ();
            try
            {
                //base URL
                client.BaseAddress = new Uri (endpoint);

                //auth設定
                if (auth != null)
                {
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue ("Bearer", auth);
                }

                //data input処理
                if (input != null && input.Count > 0)
                {

                    // The same media type is sent as Accept and as the body's Content-Type.
                    // Key_Value shares application/json because its non-GET body is serialized to
                    // JSON. With null or empty input, neither is set and no body is built.
                    var encoding = ctype switch
                    {
                        ContentType.JSON => "application/json",
                        ContentType.Key_Value => "application/json",
                        ContentType.X_WWW => "application/x-www-form-urlencoded",
                        ContentType.XML => "application/xml",
                        _ => "text/plain"
                    };
                    client.DefaultRequestHeaders.Accept.Add (
                        new MediaTypeWithQualityHeaderValue (encoding));

                    if (ctype == ContentType.Key_Value)
                    {
                        //keyそれぞれの値に分ける　天気系
                        try
                        {
                            // Each entry must be "key:value", with the given delimiter for ':'.
                            // Anything after a second delimiter is dropped. A missing delimiter or
                            // a repeated key throws, and that is rethrown as the format error below.
                            var data = input
                                .Select (i => i.Split (delim.ToCharArray ()))
                                .ToDictionary (i => i[0], i => i[1]);

                            //クエリ文字列を組み合わせ
                            if (rtype == ReqType.GET)
                            {
                                var q_contents = string.Join ("&", data.Select (i => $"{WebUtility.UrlEncode (i.Key)}={WebUtility.UrlEncode (i.Value)}"));
                                endpoint += "/?" + q_contents;
                            }

                            //Jsonにして送付する
                            else
                            {
                                // The dictionary becomes a flat JSON object, e.g.
                                // {"city":"Taipei"}. DELETE builds this body too but never sends
                                // it.
                                data_str = new StringContent (
                                    JsonConvert.SerializeObject (data), Encoding.UTF8, encoding);
                            }
                        }
                        catch (Exception)
                        {
                            // The original exception is replaced, so only this message reaches
                            // SyncReq's callBack.
                            throw new Exception ("Data-Format Error !!!");
                        }
                    }
                    else
                    {
                        // The entries are sent unchanged as lines joined by '\n'. The JSON and XML
                        // choices only change headers, so the caller supplies entries already in
                        // that format.
                        data_str = new StringContent (string.Join ("\n", input), Encoding.UTF8, encoding);
                    }

                }

                try
                {
                    // POST and PUT with null or empty input pass a null body. The default arm
                    // sends a GET for any ReqType value outside the four named ones.
                    var response = rtype switch
                    {
                        ReqType.GET => await client.GetAsync (endpoint),
                        ReqType.POST => await client.PostAsync (endpoint, data_str!),
                        ReqType.PUT => await client.PutAsync (endpoint, data_str!),
                        ReqType.DELETE => await client.DeleteAsync (endpoint),
                        _ => await client.GetAsync (endpoint)
                    };
                    // A non-success status discards the body. The catch below turns any send
                    // failure, such as an HttpClient timeout or a DNS error, into "KMZ".
                    return (response.IsSuccessStatusCode)
                    ? await response.Content.ReadAsStringAsync () : "BSN";
                }
                catch (Exception) { return "KMZ"; }
            }
            finally
            {
                client?.Dispose ();
            }
        }

        /// <summary>
        /// The body is written synchronously on the caller's thread, then DoWithResponse delivers
        /// the reply. A failure before that point, such as a bad URI or a refused connection,
        /// passes the exception's message to postdone instead.
        /// </summary>
        public static void Post (string endpoint, Dictionary<string, string> data, Action<string> postdone)
        {
            var data_string = string.Join ("&", data.Select (i => $"{WebUtility.UrlEncode (i.Key)}={WebUtility.UrlEncode (i.Value)}"));
            try
            {
                var postData = Encoding.UTF8.GetBytes (data_string);
                var httpWebRequest = WebRequest.CreateHttp (endpoint);
                httpWebRequest.CachePolicy = POLICY;
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                using (var reqStream = httpWebRequest.GetRequestStream ())
                    reqStream.Write (postData, 0, postData.Length);

                Action<HttpWebResponse> response_act = (r) =>
                {
                    // A request that failed with no response (no host, a timeout) gets "KMZ", as
                    // Req gives for a failed send.
                    var remoteStream = r?.GetResponseStream ();
                    if (remoteStream == null)
                    {
                        postdone ("KMZ");
                        return;
                    }

                    var i = "";
                    using (var reader = new StreamReader (remoteStream!))
                        i = reader.ReadToEnd ();

                    // Error-status responses arrive here too, so postdone receives their bodies
                    // just like successful ones.
                    r.Dispose ();
                    postdone (i);
                };

                DoWithResponse (httpWebRequest, response_act);
            }
            catch (Exception e) { postdone (e.Message); }


        }

        /// <summary>
        /// The only method here that sets a Timeout, two seconds; it otherwise follows the callback
        /// Post path without a request body.
        /// </summary>
        public static void Get (string endpoint, Action<string> postdone)
        {
            try
            {
                var httpWebRequest = WebRequest.CreateHttp (endpoint);
                httpWebRequest.Timeout = 2000;
                httpWebRequest.CachePolicy = POLICY;
                Action<HttpWebResponse> response_act = (r) =>
                {
                    var i = "";
                    var remoteStream = r?.GetResponseStream ();
                    if (remoteStream == null)
                    {
                        postdone ("KMZ");
                        return;
                    }
                    using (var reader = new StreamReader (remoteStream!))
                        i = reader.ReadToEnd ();

                    r.Dispose ();
                    postdone (i);
                };

                DoWithResponse (httpWebRequest, response_act);
            }
            catch (Exception e)
            {
                // Here postdone runs on the caller's thread, whereas a delivered response calls it
                // from the callback thread.
                postdone (e.Message);
            }
        }
    }

}
