using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using zentero.data;

namespace Gem2Go
{
    /// <summary>
    /// The request of a citizen card call: the card (citizenid) and, per call, the signed values
    /// of the tag (u, c, m), the door relay (relayid, com, duration, method) or the wish for
    /// details. Values not set are not sent.
    /// </summary>
    public class GemeindekarteJson
    {
        public string citizenid { get; set; }
        public string u { get; set; }
        public string c { get; set; }
        public string m { get; set; }
        public string overwrite { get; set; }
        public string relayid { get; set; }
        public string com { get; set; }
        public string duration { get; set; }
        public string method { get; set; }
        public string details { get; set; }
    }

    /// <summary>
    /// HTTP JSON client of the citizen card service (activate-citizen, trigger-vs-relay,
    /// get-citizen, get-permissions, get-full-history): each call posts its GemeindekarteJson and
    /// reads the reply as T. Its address is GEM2GO_SERVER + "gemeindekarte/" when that variable
    /// is set, else the service's own host.
    /// </summary>
    public class GemeindekarteAccessApi
    {
        private const string ServiceHost = "https://gemeindekarte.example/";

        private static readonly HttpClient httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        private readonly string baseUrl;

        public GemeindekarteAccessApi()
        {
            var server = Environment.GetEnvironmentVariable("GEM2GO_SERVER");
            baseUrl = string.IsNullOrWhiteSpace(server) ? ServiceHost : server.TrimEnd('/') + "/gemeindekarte/";
        }

        /// <summary>
        /// Posts data to the call and answers its reply, or default when the call fails; a failed
        /// call is tried again up to retries more times.
        /// </summary>
        public async Task<T> getJson<T>(string call, GemeindekarteJson data, int retries = 0)
        {
            var body = JsonConvert.SerializeObject(data, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    using (var content = new StringContent(body, Encoding.UTF8, "application/json"))
                    using (var response = await httpClient.PostAsync(baseUrl + call, content).ConfigureAwait(false))
                    {
                        var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                        if (response.IsSuccessStatusCode)
                        {
                            return JsonConvert.DeserializeObject<T>(json);
                        }
                        Logger.Log($"Gemeindekarte Api {call}: {(int)response.StatusCode} {response.ReasonPhrase}");
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log($"Gemeindekarte Api {call}: {ex.Message}");
                }

                if (attempt >= retries)
                {
                    return default;
                }
            }
        }
    }
}
