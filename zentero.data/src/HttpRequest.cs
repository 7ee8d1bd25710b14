/*
 * Sends HTTP requests built from a base address, a script name and query pairs, and turns JSON
 * responses into objects with Newtonsoft.Json. Two shared HttpClient instances with different
 * timeouts carry most requests. The static EnableCaching and EnableOfflineMode flags and the
 * per-instance ForceCaching decide how the GET helpers use files. They may read a fresh cached
 * file before going to the network, write each response body to a file, and fall back to a stored
 * file when a request fails or no network is reported. getJson returns lists, getRouteJson returns
 * a single object from an absolute URL, and getStream returns raw bytes. Each derives a file name
 * from its request and passes it to a reader that checks the file's last write time against a
 * maximum age in minutes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Net.Http;
using System.Text.RegularExpressions;
using zentero.data.json;
using Newtonsoft.Json;
using System.IO;
using Xamarin.Essentials;

namespace zentero.data
{
    /// <summary>
    /// Subclasses call the protected helpers. BaseUrl, ForceCaching and the kiosk cache time are
    /// set per instance, while the two flags, the handler and both clients are static and shared by
    /// every instance.
    /// </summary>
    public abstract class HttpRequest
    {
        /// <summary>
        /// One handler, created on first use, backs both shared clients.
        /// </summary>
        private static HttpClientHandler _httpClientHandler;
        static HttpClientHandler ClientHandler()
        {
            if (_httpClientHandler == null)
            {
                _httpClientHandler = new HttpClientHandler();
            }
            return _httpClientHandler;
        }

        /// <summary>
        /// General client with a 15-second timeout. It carries every POST unless postData is given
        /// another client, and every getJson and getRouteJson GET except generateAccess.axd.
        /// </summary>
        private static HttpClient _httpClient;
        protected static HttpClient httpClient
        {
            get
            {
                if (_httpClient == null)
                {
                    _httpClient = new HttpClient(ClientHandler());
                    _httpClient.Timeout = new TimeSpan(0, 0, 15);
                }
                return _httpClient;
            }
        }


        /// <summary>
        /// Client with a 5-second timeout, used only for generateAccess.axd requests in getJson.
        /// </summary>
        private static HttpClient _httpClientAccess;
        protected static HttpClient httpClientAccess
        {
            get
            {
                if (_httpClientAccess == null)
                {
                    _httpClientAccess = new HttpClient(ClientHandler());
                    _httpClientAccess.Timeout = new TimeSpan(0, 0, 5);
                }
                return _httpClientAccess;
            }
        }

        public HttpRequest()
        {
        }

        /// <summary>
        /// When set, the GET helpers build cache file names, read fresh files before the network
        /// and write responses to files. They also treat a reported loss of network as offline, and
        /// postData then returns null without sending.
        /// </summary>
        public static bool EnableCaching;
        /// <summary>
        /// When set, the GET helpers never use the network and return only stored files of any age,
        /// and postData returns null.
        /// </summary>
        public static bool EnableOfflineMode;
        /// <summary>
        /// Turns on cache naming and fresh-file reads like EnableCaching, but the default freshness
        /// window becomes 10 minutes instead of 5. On its own it neither treats a lost network as
        /// offline nor falls back to files after an exception.
        /// </summary>
        public bool ForceCaching;


        /// <summary>
        /// Joined directly in front of the script name in buildUri. No slash is inserted between
        /// them.
        /// </summary>
        public string BaseUrl;

        /// <summary>
        /// Appends each pair as &amp;key=value, then drops the leading &amp; and prepends ?. Keys
        /// and values are inserted as given, without escaping. For example, the pairs (a,1),(b,2)
        /// give BaseUrl + scriptName + "?a=1&amp;b=2". A null or empty list produces no question
        /// mark at all.
        /// </summary>
        private Uri buildUri(string scriptName, List<KeyValuePair<string, string>> queryParams)
        {
            if(queryParams == null)
            {
                queryParams = new List<KeyValuePair<string, string>>();
            }

            StringBuilder qs = null;
            if (queryParams != null && queryParams.Count > 0)
            {
                qs = new StringBuilder();
                foreach (var q in queryParams)
                {
                    qs.AppendFormat("&{0}={1}", q.Key, q.Value);
                }
            }

            return new Uri(this.BaseUrl + scriptName + (qs != null ? "?" + qs.ToString().Substring(1, qs.Length - 1) : ""));
        }

        /// <summary>
        /// When positive, this many minutes replaces the 5 or 10-minute freshness default for cache
        /// reads. The default int.MinValue leaves it unused, and getJson also ignores it for
        /// requests with a value containing kioskplaylist.
        /// </summary>
        public int ExtendedKioskCacheTimeMinutes = int.MinValue;

        /// <summary>
        /// POSTs dataToPost to the built URI and parses the body as a list of status responses. A
        /// caller-supplied client replaces the shared 15-second one. Returns null without sending
        /// in offline mode, or when caching is on and no network is reported.
        /// </summary>
        protected async Task<List<zentero.data.json.jsonStatusResponse>> postData(string scriptName, List<KeyValuePair<string, string>> queryParams, HttpContent dataToPost = null, HttpClient client = null)
        {
            try
            {
                if (EnableOfflineMode || (EnableCaching && Connectivity.NetworkAccess == NetworkAccess.None))
                {
                    return null;
                }

                var u = this.buildUri(scriptName, queryParams);
                HttpResponseMessage response = null;

                using (var hrm = new HttpRequestMessage(HttpMethod.Post, u))
                {
                    // IfCode is sent as the X-API-KEY header only when it is set.
                    if(Gem2GoHttpConnection.IfCode != null)
                    {
                        hrm.Headers.Add("X-API-KEY", Gem2GoHttpConnection.IfCode);
                    }
                    hrm.Content = dataToPost;
                    if(client != null)
                    {
                        response = await client.SendAsync(hrm);
                    }
                    else
                    {
                        response = await httpClient.SendAsync(hrm);
                    }
                }
                // A declared length of 0 to 2 bytes covers an empty body or an empty array such as
                // [], and yields a single entry with status -1. A null ContentLength compares as
                // false, so such a response goes on to parsing.
                if (response == null || !response.IsSuccessStatusCode || response.Content.Headers.ContentLength <= 2)
                {
                    return new List<zentero.data.json.jsonStatusResponse>() { new json.jsonStatusResponse() { status = -1, success = false } };
                }

                using (Stream s = await response.Content.ReadAsStreamAsync())
                {
                    // The whole body is buffered in memory and rewound before the JSON reader
                    // consumes it.
                    MemoryStream ms = new MemoryStream();
                    await s.CopyToAsync(ms);
                    ms.Seek(0, SeekOrigin.Begin);

                    using (var sr = new StreamReader(ms))
                    {
                        using (var reader = new JsonTextReader(sr))
                        {
                            var jr = new JsonSerializer();
                            return jr.Deserialize<List<zentero.data.json.jsonStatusResponse>>(reader);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a timeout, reaches the caller.
                throw ex;
            }
        }

        /// <summary>
        /// Sends the same POST as postData but never parses the body: the result is inferred from
        /// the status code and declared length alone. It always uses the shared client and ignores
        /// the offline and caching flags. It turns any exception into a failure entry instead of
        /// throwing.
        /// </summary>
        protected async Task<List<zentero.data.json.jsonStatusResponse>> postSimpleData(string scriptName, List<KeyValuePair<string, string>> queryParams, HttpContent dataToPost = null)
        {
            try
            {
                var u = this.buildUri(scriptName, queryParams);
                HttpResponseMessage response = null;
                using (var hrm = new HttpRequestMessage(HttpMethod.Post, u))
                {
                    if (Gem2GoHttpConnection.IfCode != null)
                    {
                        hrm.Headers.Add("X-API-KEY", Gem2GoHttpConnection.IfCode);
                    }
                    hrm.Content = dataToPost;
                    response = await httpClient.SendAsync(hrm);
                }
                if (response == null || !response.IsSuccessStatusCode || response.Content.Headers.ContentLength <= 2)
                {
                    return new List<zentero.data.json.jsonStatusResponse>() { new json.jsonStatusResponse() { status = -1, success = false } };
                }
                // Synthetic success entry with status 0, returned whatever the body contains.
                return new List<zentero.data.json.jsonStatusResponse>() { new json.jsonStatusResponse() { status = 0, success = true } };
            }
            catch (Exception ex)
            {
                return new List<zentero.data.json.jsonStatusResponse>() { new json.jsonStatusResponse() { status = -1, success = false } };
            }
        }
        /// <summary>
        /// Written by the GET helpers on failure. An HTTP error with no stored fallback gives
        /// nonSuccess|status code, and an exception gives ex|message just before it is rethrown.
        /// Nothing here clears it, so it may describe an earlier call.
        /// </summary>
        public string LastError { get; set; }
        /// <summary>
        /// GETs scriptName with the query pairs and returns the JSON array as List&lt;T&gt;. A
        /// fresh cache file is returned first when there is one. Otherwise the network result is
        /// written to the file and parsed. An HTTP error, offline mode, lost network or an
        /// exception falls back to the stored file. Timeouts are retried up to three times, half a
        /// second apart.
        /// </summary>
        protected async Task<List<T>> getJson<T>(string scriptName, List<KeyValuePair<string, string>> queryParams, bool instantUseCache = false, int errors = 0) where T : IJsonDataBase
        {
            MemoryStream ms = null;
            Uri u = null;

            StringBuilder fileName = null;
            if (EnableOfflineMode || ForceCaching || EnableCaching)
            {
                // Only getData.axd requests get a cache file name; any other script leaves
                // fileName null and bypasses the cache.
                if (scriptName == "getData.axd")
                {
                    // A request carrying any of these values, or a lastmodified key, keeps
                    // fileName null, so it is neither read from nor written to a file.
                    if (
                        !queryParams.Any(a => a.Value == "userinteressen") &&
                        !queryParams.Any(a => a.Value == "authentification") &&
                        !queryParams.Any(a => a.Value == "newpushes") &&
                        !queryParams.Any(a => a.Value == "newpushesinfo") &&
                        !queryParams.Any(a => a.Value == "nachrichtenzentrale") &&
                        !queryParams.Any(a => a.Value == "nachrichtenzentrale_info") &&
                        !queryParams.Any(a => a.Key == "lastmodified") &&
                        !queryParams.Any(a => a.Value == "pcard") &&
                        !queryParams.Any(a => a.Value == "televoting") &&
                        !queryParams.Any(a => a.Value == "bonusweltuserpunkte") &&
                        !queryParams.Any(a => a.Value == "bonusweltcoupon") &&
                        !queryParams.Any(a => a.Value == "bonusweltstempelpass") &&
                        !queryParams.Any(a => a.Value == "bonusweltStempelpassDetail") &&
                        !queryParams.Any(a => a.Value == "bonusweltgewinnspiel") &&
                        !queryParams.Any(a => a.Value == "BonusGewinnspielDetail") &&
                        !queryParams.Any(a => a.Value == "bonusweltguthaben") &&
                        !queryParams.Any(a => a.Value == "bonusweltGuthabenView") &&
                        !queryParams.Any(a => a.Value == "getbenutzer") &&
                        !queryParams.Any(a => a.Value == "veranstaltunganmeldung"))
                    {
                        foreach (var qp in queryParams)
                        {
                            // These keys do not go into the name, so requests that differ only in
                            // them share one cache file.
                            if (qp.Key != "tsh" && qp.Key != "ts" && qp.Key != "code" && qp.Key != "hubid" && qp.Key != "deviceRegId" && qp.Key != "pgid" && qp.Key != "platformid" && qp.Key != "appName")
                            {
                                if (fileName == null)
                                {
                                    fileName = new StringBuilder();
                                }

                                // For a photo URL the name uses its host plus its numeric fileid
                                // parameter instead of the full escaped value. For example, host h
                                // with ?fileid=42 contributes &fotourl=h42. Without a numeric
                                // fileid, the raw value is used.
                                if (qp.Key == "fotourl")
                                {
                                    int fotoId = 0;
                                    // This runs before the try block, so a fotourl that is not an
                                    // absolute URI throws straight to the caller without retry or
                                    // cache fallback.
                                    var fotoUri = new Uri(System.Uri.UnescapeDataString(qp.Value));
                                    if (int.TryParse(System.Web.HttpUtility.ParseQueryString(fotoUri.Query).Get("fileid"), out fotoId))
                                    {
                                        fileName.AppendFormat("&{0}={1}", qp.Key, fotoUri.Host + fotoId.ToString());
                                    }
                                    else
                                    {
                                        fileName.AppendFormat("&{0}={1}", qp.Key, qp.Value);
                                    }
                                }
                                else
                                {
                                    fileName.AppendFormat("&{0}={1}", qp.Key, qp.Value);
                                }
                                // A name longer than 200 characters disables caching for this
                                // request. The loop stops because the name can only grow.
                                if (fileName.Length > 200)
                                {
                                    fileName = null;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            try
            {
                bool bFixJsonArray = false;

                u = buildUri(scriptName, queryParams);
                // Offline mode skips the network block and reads the stored file, of any age, at
                // the end.
                if (!EnableOfflineMode)
                {
                    // With caching on and no network reported, the stored file is read regardless
                    // of age.
                    if (!EnableCaching || Connectivity.NetworkAccess != NetworkAccess.None)
                    {

                        // The age limit is chosen in this order. instantUseCache accepts any age.
                        // Next, a positive ExtendedKioskCacheTimeMinutes applies unless a value
                        // contains kioskplaylist. Otherwise the limit is 5 minutes, or 10 with
                        // ForceCaching. For example, ForceCaching with the extended time unset
                        // gives 10.
                        var cacheResults = (EnableCaching || ForceCaching) ? await GetCachedFile<T>(fileName, instantUseCache ? int.MinValue : ExtendedKioskCacheTimeMinutes > 0 && !queryParams.Any(a => a.Value.Contains("kioskplaylist")) ? ExtendedKioskCacheTimeMinutes : !ForceCaching ? 5 : 10) : null;

                        // An empty cached list counts as a miss here and the network is tried.
                        if (cacheResults != null && cacheResults.Any())
                        {
                            return cacheResults;
                        }

                        HttpResponseMessage response;

                        // generateAccess.axd uses the 5-second client and carries neither no-cache
                        // nor X-API-KEY.
                        if (scriptName.Contains("generateAccess.axd"))
                        {
                            using (var hrm = new HttpRequestMessage(HttpMethod.Get, u))
                            {
                                response = await httpClientAccess.SendAsync(hrm);
                            }
                        }
                        else
                        {
                            using (var hrm = new HttpRequestMessage(HttpMethod.Get, u))
                            {
                                // no-cache is requested when caching is off or the request has a
                                // sessionid key.
                                if (!EnableCaching || queryParams.Any(a => a.Key == "sessionid"))
                                {
                                    hrm.Headers.Add("Cache-Control", "no-cache");
                                }
                                if (Gem2GoHttpConnection.IfCode != null)
                                {
                                    hrm.Headers.Add("X-API-KEY", Gem2GoHttpConnection.IfCode);
                                }
                                response = await httpClient.SendAsync(hrm);
                            }
                        }



                        if (response.IsSuccessStatusCode)
                        {
                            using (Stream s = await response.Content.ReadAsStreamAsync())
                            {
                                // The body goes to the cache file first. The same stream is then
                                // rewound with Seek, whether or not a file was written, and copied
                                // again for parsing.
                                if (fileName != null)
                                {
                                    using (Stream fs = FileInfo.NativeFile(FileInfo.StreamMode.Write, fileName.ToString()).FileStream)
                                    {
                                        await s.CopyToAsync(fs);
                                    }
                                }
                                s.Seek(0, SeekOrigin.Begin);

                                if (bFixJsonArray)
                                {
                                    s.ReadByte();
                                }
                                ms = new MemoryStream();
                                await s.CopyToAsync(ms);

                                if (bFixJsonArray)
                                {
                                    ms.SetLength(ms.Position - 1);
                                }

                                ms.Seek(0, SeekOrigin.Begin);
                                using (var sr = new StreamReader(ms))
                                {
                                    using (var reader = new JsonTextReader(sr))
                                    {
                                        var jr = new JsonSerializer();
                                        return jr.Deserialize<List<T>>(reader);
                                    }
                                }
                            }
                        }
                        else if (!scriptName.Contains("generateAccess.axd"))
                        {
                            var cacheResults2 = await GetCachedFile<T>(fileName, int.MinValue);
                            if (cacheResults2 != null)
                            {
                                return cacheResults2;
                            }
                            LastError = "nonSuccess|" + response.StatusCode.ToString();
                        }
                        return null;
                    }
                }

                // Reached in offline mode, or when caching is on and no network is reported.
                return await GetCachedFile<T>(fileName, int.MinValue);
            }
            catch (Exception exxx)
            {
                // Timeouts surface as TaskCanceledException. Calls are made with errors 1, 2 and
                // 3, so at most three retries run before the fallback below.
                if (exxx is TaskCanceledException)
                {
                    var cancellationToken = ((TaskCanceledException)exxx).CancellationToken;
                    if (errors < 3)
                    {
                        await Task.Delay(500);
                        return await getJson<T>(scriptName, queryParams, instantUseCache, ++errors);
                    }
                }
                // Other failures, and a timeout after the third retry, return a stored file of any
                // age when caching or offline mode is on. Otherwise the message is recorded and
                // the exception rethrown.
                if (EnableCaching || EnableOfflineMode)
                {
                    var cache = await GetCachedFile<T>(fileName);
                    if (cache != null)
                    {
                        return cache;
                    }
                }
                LastError = "ex|" + exxx.Message;
                throw exxx;
            }
        }

        /// <summary>
        /// Like getJson, but it takes an absolute URL and returns one deserialized object. Every
        /// URL is eligible for caching. The cache name is the path and query with /, ., &amp;, ?
        /// and = replaced by underscores, so /a/b.json?x=1 becomes _a_b_json_x_1. No extra headers
        /// are sent, and there is no instantUseCache or kioskplaylist rule.
        /// </summary>
        protected async Task<T> getRouteJson<T>(string url, int errors = 0) where T : IJsonDataBase
        {
            MemoryStream ms = null;
            StringBuilder fileName = null;
            Uri u = null;

            try
            {
                bool bFixJsonArray = false;
                // Parsing the URL inside the try means a malformed URL goes through the catch path
                // with fileName still null.
                u = new Uri(url);

                if (EnableOfflineMode || ForceCaching || EnableCaching)
                {
                    if (fileName == null)
                    {
                        fileName = new StringBuilder();
                    }
                    fileName.Append(u.PathAndQuery.Replace("/", "_").Replace(".", "_").Replace("&", "_").Replace("?", "_").Replace("=", "_"));
                    // As in getJson, a name over 200 characters disables caching for this call.
                    if(fileName.Length > 200)
                    {
                        fileName = null;
                    }

                }
                if (!EnableOfflineMode)
                {
                    if (!EnableCaching || Connectivity.NetworkAccess != NetworkAccess.None)
                    {
                        // A positive ExtendedKioskCacheTimeMinutes applies to every URL here;
                        // otherwise the window is 5 minutes, or 10 with ForceCaching.
                        T cacheResults = (EnableCaching || ForceCaching) ? await GetCachedFileSimple<T>(fileName, ExtendedKioskCacheTimeMinutes > 0 ? ExtendedKioskCacheTimeMinutes : !ForceCaching ? 5 : 10) : default(T);

                        if (cacheResults != null)
                        {
                            return cacheResults;
                        }

                        HttpResponseMessage response;
                        using (var hrm = new HttpRequestMessage(HttpMethod.Get, u))
                        {
                            response = await httpClient.SendAsync(hrm);
                        }

                        if (response.IsSuccessStatusCode)
                        {
                            using (Stream s = await response.Content.ReadAsStreamAsync())
                            {
                                if (fileName != null)
                                {
                                    using (Stream fs = FileInfo.NativeFile(FileInfo.StreamMode.Write, fileName.ToString()).FileStream)
                                    {
                                        await s.CopyToAsync(fs);
                                    }
                                }
                                s.Seek(0, SeekOrigin.Begin);

                                if (bFixJsonArray)
                                {
                                    s.ReadByte();
                                }
                                ms = new MemoryStream();
                                await s.CopyToAsync(ms);

                                if (bFixJsonArray)
                                {
                                    ms.SetLength(ms.Position - 1);
                                }

                                ms.Seek(0, SeekOrigin.Begin);
                                using (var sr = new StreamReader(ms))
                                {
                                    using (var reader = new JsonTextReader(sr))
                                    {
                                        var jr = new JsonSerializer();
                                        return jr.Deserialize<T>(reader);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // On an HTTP error, a stored copy of any age is preferred over
                            // returning default(T).
                            cacheResults = await GetCachedFileSimple<T>(fileName, int.MinValue);
                            if (cacheResults != null)
                            {
                                return cacheResults;
                            }
                            LastError = "nonSuccess|" + response.StatusCode.ToString();
                            return default(T);
                        }
                    }
                }
                // Offline mode, or caching with no network, returns a stored copy of any age, or
                // default(T) if there is none.
                var cache = await GetCachedFileSimple<T>(fileName, int.MinValue);
                if (cache != null)
                {
                    return cache;
                }

                return default(T);
            }
            catch (Exception exxx)
            {
                // The same retry rule as getJson: up to three retries on timeout, half a second
                // apart.
                if (exxx is TaskCanceledException)
                {
                    var cancellationToken = ((TaskCanceledException)exxx).CancellationToken;
                    if (errors < 3)
                    {
                        await Task.Delay(500);
                        return await getRouteJson<T>(url, ++errors);
                    }
                }
                if (EnableCaching || EnableOfflineMode)
                {
                    var cache = await GetCachedFileSimple<T>(fileName);
                    if (cache != null)
                    {
                        return cache;
                    }
                }
                LastError = "ex|" + exxx.Message;
                throw exxx;
            }
        }

        /// <summary>
        /// Downloads the URL's bytes into a MemoryStream positioned at 0 and uses the same
        /// cache-first, file-fallback flow. It has no timeout retry. Each call creates and disposes
        /// its own handler and a client with a 45-second timeout. The returned stream is not
        /// disposed here.
        /// </summary>
        protected async Task<Stream> getStream(string url, bool instantUseCache = false)
        {
            MemoryStream ms = null;
            Uri u = null;
            string fileName = null;
            if (EnableOfflineMode || ForceCaching || EnableCaching)
            {
                fileName = Regex.Replace(url, @"[^\w]", "_");
            }


            try
            {
                u = new Uri(url);
                if (!EnableOfflineMode)
                {
                    if (!EnableCaching || Connectivity.NetworkAccess != NetworkAccess.None)
                    {
                        // instantUseCache accepts a stored copy of any age. Otherwise a positive
                        // extended time applies, or else the default of 5 minutes, or 10 with
                        // ForceCaching.
                        var cacheResults = (EnableCaching || ForceCaching) ? await GetStreamFile(fileName, instantUseCache ? int.MinValue : ExtendedKioskCacheTimeMinutes > 0 ? ExtendedKioskCacheTimeMinutes : !ForceCaching ? 5 : 10) : null;
                        if (cacheResults != null)
                        {
                            return cacheResults;
                        }

                        using (HttpClientHandler httpClientHandler = new HttpClientHandler())
                        {
                            using (HttpClient client = new HttpClient(httpClientHandler))
                            {
                                client.Timeout = new TimeSpan(0, 0, 45);
                                // Both headers are set on this per-call client's defaults, so they
                                // apply only to this request.
                                if (!EnableCaching)
                                {
                                    client.DefaultRequestHeaders.Add("Cache-Control", "no-cache");
                                }
                                if (Gem2GoHttpConnection.IfCode != null)
                                {
                                    // Here the key is URL-escaped before it is sent.
                                    client.DefaultRequestHeaders.Add("X-API-KEY", Uri.EscapeDataString(Gem2GoHttpConnection.IfCode));
                                }

                                HttpResponseMessage response = await client.GetAsync(u);
                                if (response.IsSuccessStatusCode)
                                {
                                    using (Stream s = await response.Content.ReadAsStreamAsync())
                                    {
                                        if (fileName != null)
                                        {
                                            using (Stream fs = FileInfo.NativeFile(FileInfo.StreamMode.Write, fileName).FileStream)
                                            {
                                                await s.CopyToAsync(fs);
                                            }
                                        }
                                        // The response stream is rewound after the file copy so
                                        // the bytes can be read again into memory.
                                        s.Seek(0, SeekOrigin.Begin);

                                        ms = new MemoryStream();
                                        await s.CopyToAsync(ms);
                                        ms.Seek(0, SeekOrigin.Begin);
                                        return ms;
                                    }
                                }
                                else
                                {
                                    // On an HTTP error, a stored copy of any age is returned
                                    // before null.
                                    cacheResults = await GetStreamFile(fileName);
                                    if (cacheResults != null)
                                    {
                                        return cacheResults;
                                    }
                                    LastError = "nonSuccess|" + response.StatusCode.ToString();
                                    return null;
                                }
                            }
                        }
                    }
                }

                return await GetStreamFile(fileName);
            }
            catch (Exception exxx)
            {
                // Any exception returns a stored copy of any age when caching or offline mode is
                // on; otherwise it is recorded and rethrown.
                if (EnableCaching || EnableOfflineMode)
                {
                    var cache = await GetStreamFile(fileName);
                    if (cache != null)
                    {
                        return cache;
                    }
                }
                LastError = "ex|" + exxx.Message;
                throw exxx;
            }
        }

        /// <summary>
        /// Reads a cached list when the named file exists and was last written within
        /// maxAgeInMinutes of now. The default int.MinValue accepts any age. For example, a limit
        /// of 5 and a file written 6 minutes ago gives null. A null name, a missing or stale file,
        /// or a read or parse error also gives null.
        /// </summary>
        private static async Task<List<T>> GetCachedFile<T>(StringBuilder fileName, int maxAgeInMinutes = int.MinValue) where T : IJsonDataBase
        {
            if (fileName != null)
            {
                var nfo = FileInfo.NativeFile(FileInfo.StreamMode.WriteTime, fileName.ToString());
                if (nfo.FileExists)
                {
                    // int.MinValue is the any-age marker and is tested before the age comparison
                    // is evaluated.
                    if (maxAgeInMinutes == int.MinValue || nfo.LastWriteTime >= DateTime.Now.AddMinutes(-maxAgeInMinutes))
                    {
                        try
                        {

                            // The file is copied fully into memory and closed before parsing
                            // begins.
                            MemoryStream msCached = new MemoryStream();
                            using (Stream fs = FileInfo.NativeFile(FileInfo.StreamMode.Read, fileName.ToString()).FileStream)
                            {
                                await fs.CopyToAsync(msCached);
                            }
                            msCached.Seek(0, SeekOrigin.Begin);
                            using (var sr = new StreamReader(msCached))
                            {
                                using (var reader = new JsonTextReader(sr))
                                {
                                    var jr = new JsonSerializer();
                                    return jr.Deserialize<List<T>>(reader);
                                }
                            }
                        }
                        catch (Exception ex3)
                        {
                            return null;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The single-object counterpart of GetCachedFile. It follows the same existence and age
        /// rules, but returns default(T) instead of null for a missing, stale or unreadable file.
        /// </summary>
        private static async Task<T> GetCachedFileSimple<T>(StringBuilder fileName, int maxAgeInMinutes = int.MinValue) where T : IJsonDataBase
        {
            if (fileName != null)
            {
                var nfo = FileInfo.NativeFile(FileInfo.StreamMode.WriteTime, fileName.ToString());
                if (nfo.FileExists)
                {
                    if (maxAgeInMinutes == int.MinValue || nfo.LastWriteTime >= DateTime.Now.AddMinutes(-maxAgeInMinutes))
                    {
                        try
                        {
                            MemoryStream msCached = new MemoryStream();
                            using (Stream fs = FileInfo.NativeFile(FileInfo.StreamMode.Read, fileName.ToString()).FileStream)
                            {
                                await fs.CopyToAsync(msCached);
                            }
                            T value = default(T);
                            msCached.Seek(0, SeekOrigin.Begin);
                            using (var sr = new StreamReader(msCached))
                            {
                                using (var reader = new JsonTextReader(sr))
                                {
                                    var jr = new JsonSerializer();
                                    value = jr.Deserialize<T>(reader);
                                }
                            }
                            return value;
                        }
                        catch (Exception ex3)
                        {
                            return default(T);
                        }
                    }
                }
            }
            return default(T);
        }

        /// <summary>
        /// Returns the file's bytes as a MemoryStream rewound to 0, under the same age rule. The
        /// file stream is closed before returning, so the caller owns only the in-memory copy. It
        /// returns null on a null name, a missing or stale file, or a read error.
        /// </summary>
        private async Task<MemoryStream> GetStreamFile(string fileName, int maxAgeInMinutes = int.MinValue)
        {
            if (fileName != null)
            {
                var nfo = FileInfo.NativeFile(FileInfo.StreamMode.WriteTime, fileName.ToString());
                if (nfo.FileExists)
                {
                    if (maxAgeInMinutes == int.MinValue || nfo.LastWriteTime >= DateTime.Now.AddMinutes(-maxAgeInMinutes))
                    {
                        try
                        {

                            MemoryStream msCached = new MemoryStream();
                            using (Stream fs = FileInfo.NativeFile(FileInfo.StreamMode.Read, fileName.ToString()).FileStream)
                            {
                                await fs.CopyToAsync(msCached);
                            }
                            msCached.Seek(0, SeekOrigin.Begin);
                            return msCached;
                        }
                        catch (Exception ex3)
                        {
                            return null;
                        }
                    }
                }
            }
            return null;
        }
    }
}
