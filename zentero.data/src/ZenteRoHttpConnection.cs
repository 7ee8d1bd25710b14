/*
 * Wraps the app's HTTP traffic with its municipal backend in one connection class built on
 * HttpRequest: reads go to getData.axd, writes to setdata.axd and push registration to
 * setpush.axd. The constructor picks the base URL, loads the saved session, kiosk player, push id
 * and cache flags from SqlDatabase, and prepares an RSA public-key cipher. Most calls first run
 * VerifyAccessToken, which fetches a server query, encrypts it with that key and keeps the result
 * for ten minutes in the static IfCode and TokenValidUntil, shared by all instances. Each request
 * then starts from getCommonParameter, adds a cmd and its own values, and sends them alone, with a
 * JSON body of JsonKeyValuePair items, or with a form body. Replies come back as lists whose first
 * item carries the status, response text or data, and device and push identifiers are read from
 * static fields by the push calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;
using zentero.data.json;
using zentero.data.sql;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;

namespace zentero.data
{
    /// <summary>
    /// Takes its transport from HttpRequest (BaseUrl, getJson, postData, the cache flags) and adds
    /// the endpoint choice, the access token and the parameter sets the server expects.
    /// </summary>
    public class Gem2GoHttpConnection : HttpRequest
    {
        /// <summary>
        /// Sent as the device parameter with every token request and every common parameter set;
        /// VerifyAccessToken throws when it is null, so it must stay set before any verified call.
        /// </summary>
        public static string IfDevice = "default";
        /// <summary>
        /// Sent as appName in most of the JSON bodies built below, so every one of those requests
        /// carries the same package name.
        /// </summary>
        public static string PkgAppName = "zentero";
        /// <summary>
        /// Preferred device identifier: JSON bodies use it and fall back to AppDeviceId only when
        /// it is null, not when it is empty, while the push calls add it as deviceId only when it
        /// is non-empty.
        /// </summary>
        public static string AppUniqueDeviceId = null;
        /// <summary>
        /// Sent escaped as deviceRegId by the push calls; Uri.EscapeDataString throws on null, so
        /// setPush, setFavoritenAnzahl and unsubscribeWarningNotification need it set, while
        /// testPush checks for it first and returns null without it.
        /// </summary>
        public static string AppDeviceId = null;
        /// <summary>
        /// Sent as its integer value in the hubid parameter of every common parameter set; the
        /// default ZenteRo gives hubid 1.
        /// </summary>
        public static PushHub AppPushHubId = PushHub.ZenteRo; 
        /// <summary>
        /// Sent as platformid by the push and favourite calls through an int cast; the default WNS
        /// gives 3.
        /// </summary>
        public static PushPlatform AppPushPlatform = PushPlatform.WNS;
        /// <summary>
        /// Sent as the text True or False in isplayserviceavailable by the push and favourite
        /// calls.
        /// </summary>
        public static bool isPlayServiceAvailable = true;
        public static bool IsHuaweiMobileServicesAvailable = false;
        /// <summary>
        /// Sent escaped by the push and favourite calls, so it must stay non-null; the empty-string
        /// default keeps Uri.EscapeDataString from throwing until something assigns null.
        /// </summary>
        public static string manufactor = "";
        public static int AndroidApi = int.MinValue;
        /// <summary>
        /// Server-assigned push id shared by all instances: loaded from settings in the
        /// constructor, replaced whenever setPush or testPush receive a non-empty Guid, and sent as
        /// pgid only while it is not null.
        /// </summary>
        public static string PushGid = null;

        /// <summary>
        /// Interface version sent as version with every token request and every common parameter
        /// set; kept as text because it goes straight into the parameters.
        /// </summary>
        public static string  IfVersion
        {
            get
            {
                return "460";
            }
        }
        /// <summary>
        /// Numeric form of IfVersion: the text "460" parses to 460, and any text that is not a
        /// whole number would give 0.
        /// </summary>
        public static int IfVersionId
        {
            get
            {
                int iRet = 0;
                if (int.TryParse(IfVersion, out iRet))
                {
                    return iRet;
                }
                return 0;
            }
        }

        /// <summary>
        /// Static, so one expiry time covers every instance; DateTime.MinValue forces the next
        /// VerifyAccessToken call to fetch a new token, which is how both the constructor and a
        /// failed refresh trigger one.
        /// </summary>
        public static DateTime TokenValidUntil { get; private set; }
        /// <summary>
        /// Base64 text of the RSA-encrypted server query, shared by all instances; null while no
        /// token is held, and getDataList passes that null state to getJson on every read.
        /// </summary>
        public static string IfCode { get; private set; }
        /// <summary>
        /// Unique Id of gemeinde, set to 0 for zentero app (mobapp)
        /// </summary>
        public int Gnr { get; set; }
        /// <summary>
        /// sprachId, is set on class initialization
        /// </summary>
        public int SprachId { get; private set; }
        /// <summary>
        /// web session id, should be available after login
        /// </summary>
        public string SessionId { get; set; }
        /// <summary>
        /// online user id, is set on login
        /// </summary>
        public int UserOnr { get; set; }
        /// <summary>
        /// is frontend user
        /// </summary>
        public bool HasRole { get; set; }
        /// <summary>
        /// Kiosk player number read from settings in the constructor; when above 0 it is sent as
        /// playeronr with every common parameter set and raises the extended kiosk cache time.
        /// </summary>
        public int PlayerOnr { get; private set; }
       
        /// <summary>
        /// Unique Id of gemeinde, which differs from Gnr after OrtsplanKarte was called (ortsplankarte is predefined with gnr=0)
        /// </summary>
        public int OnrGnr { get; set; }
        public static string UserAgent = null;
        /// <summary>
        /// Bonus status type id restored from the saved login in the constructor;
        /// BonusweltUserStatus reduces it to one of three states.
        /// </summary>
        public int BonusStatusTypId { get; set; }
        public bool IsValidToEditBonussystem { get; set; }
        /// <summary>
        /// Maps BonusStatusTypId to a coarse state: 3900 and 3902 both give VALID, 3903 gives
        /// BLOCKED, and every other id, including the 0 of a fresh instance without saved login,
        /// gives INVALID.
        /// </summary>
        public eBonusweltUserStatus BonusweltUserStatus
        {
            get
            {
                switch (BonusStatusTypId)
                {
                    case 3900:
                    case 3902:
                        return eBonusweltUserStatus.VALID;
                    case 3903:
                        return eBonusweltUserStatus.BLOCKED;
                    default:
                        return eBonusweltUserStatus.INVALID;
                }
            }
        }
        /// <summary>
        /// Base64 big-endian bytes of the RSA public exponent; the constructor turns it into a
        /// BigInteger without any prefix.
        /// </summary>
        private static string IfPK_e
        {
            get
            {
                return "AQAB";
            }
        }

        /// <summary>
        /// Base64 big-endian bytes of the RSA modulus; the constructor prefixes one zero byte
        /// before turning it into a BigInteger so the number cannot come out negative.
        /// </summary>
        private static string IfPK_m
        {
            get
            {
                return "tvfXdKDr0DKE5/GY+JssV8Jg2Bg1SE1UENjo7x/FwvJJv2U0/orZ95vhPI9K2YPibdXVUPZ3uDeEGQk8e06IZd+aclLUuscJ8I+xNmyIsqWTFcKyOephH/CnKx9s++xmr5V+NWb3nQf90UTjUFVsvJzmBgMaWEHc1yDrAxvHtUk=";
            }
        }

        /// <summary>
        /// rsa cipher initialized with the public key
        /// </summary>
        IAsymmetricBlockCipher rsaEngine;

        /// <summary>
        /// Always sets Gnr and BaseUrl; with initOnlyClass true it stops there, so no settings are
        /// loaded, SprachId stays 0, the static instance is not replaced and no cipher is built.
        /// Otherwise the new object becomes the static instance, restores saved state and prepares
        /// the RSA cipher that VerifyAccessToken relies on.
        /// </summary>
        public Gem2GoHttpConnection(int gnr, int sprachId, string domain, bool initOnlyClass = false)
        { 
            // Default endpoint, kept whenever domain is blank or does not start with https; every
            // base URL chosen here passes through Gem2GoServer.Rebase.
            BaseUrl = Gem2GoServer.Rebase("https://io-secure.service.example/mobileapp/");
            // Set before the initOnlyClass check, so even class-only instances send their Gnr in
            // getCommonParameter.
            this.Gnr = gnr;
            // domain is joined to the fixed suffix by plain concatenation, so it has to bring its
            // own trailing slash for the path to come out right.
            if (!string.IsNullOrWhiteSpace(domain) && domain.StartsWith("https"))
            {
                BaseUrl = Gem2GoServer.Rebase(domain + "system/mobileapp/");
            }
            if (!initOnlyClass)
            {
                // Each full instance replaces the static instance, so whichever connection was
                // built last is the one other code reaches through it.
                instance = this;
                // SprachId has a private setter and is set only here, so class-only instances send
                // sprachid 0.
                this.SprachId = sprachId;

                // Only when no token is held is the expiry reset; a token fetched by an earlier
                // instance stays valid for this one, since IfCode and TokenValidUntil are static.
                if (string.IsNullOrEmpty(IfCode))
                {
                    TokenValidUntil = DateTime.MinValue;
                }

                // All settings reads share this one try, and the catch swallows every exception,
                // so one failing read skips the rest: a failure loading the saved login, for
                // example, leaves SessionId empty and the offline and caching flags at their
                // previous values.
                try
                {
                    //load saved push session id                   
                    PushGid = SqlDatabase.getSetting<string>(0, userSetting.SettingType.PushGid);
                    //load saved playeronr
                    PlayerOnr = SqlDatabase.getSetting<int>(0, userSetting.SettingType.KioskPlayerOnr);
                    // A configured kiosk player gets a 90-minute extended cache time on the base
                    // class; without a player number the base class value is left as it was.
                    if (PlayerOnr > 0)
                    {
                        ExtendedKioskCacheTimeMinutes = 90;
                    }

                    // The test-server setting applies only when a domain was passed, so the
                    // two-argument constructor, which passes null, always keeps the default
                    // endpoint.
                    if (!string.IsNullOrWhiteSpace(domain) && SqlDatabase.getSetting<bool>(0, userSetting.SettingType.UseTestserverUrl))
                    {
                        domain = "https://test.service.example/";
                        // The test server replaces the caller's domain, overriding the base URL
                        // chosen above for the rest of this instance's life.
                        BaseUrl = Gem2GoServer.Rebase(domain + "system/mobileapp/");
                    }
                    
                    //load saved user informations
                    userLoging user = SqlDatabase.userLoginGet(gnr);
                    // A saved login without a session id is ignored entirely, so the instance
                    // starts logged out and none of the user fields below are copied.
                    if (user != null && !string.IsNullOrEmpty(user.SessionId))
                    {
                        // Session, user number and both bonus fields are restored together from
                        // the same saved record; HasRole is not restored here.
                        this.SessionId = user.SessionId;
                        this.UserOnr = user.BenutzerOnr;
                        this.BonusStatusTypId = user.BonusStatusTypId;
                        this.IsValidToEditBonussystem = user.IsValidToEditBonussystem;
                    }

                    // Both flags are static on HttpRequest and read with defaults of offline off
                    // and caching on; the empty-reply retry in getDataList consults both on every
                    // call.
                    HttpRequest.EnableOfflineMode = SqlDatabase.getSetting<bool>(0, userSetting.SettingType.EnableOfflineMode, false);
                    
                    HttpRequest.EnableCaching = SqlDatabase.getSetting<bool>(0, userSetting.SettingType.EnableCaching, true);                
                }
                catch (Exception)
                {
                                
                }

                // Builds the RSA public key from the two base64 constants; BigInteger(byte[])
                // reads its bytes as a big-endian two's complement number.
                byte[] bE = Convert.FromBase64String(IfPK_e);
                byte[] pM = Convert.FromBase64String(IfPK_m);
                // The extra leading zero byte keeps the modulus positive even when its first byte
                // has the top bit set, which a two's complement reading would otherwise treat as a
                // sign.
                byte[] pMTmp = new byte[pM.Length + 1];
                pMTmp[0] = 0;
                Array.Copy(pM, 0, pMTmp, 1, pM.Length);

                BigInteger bi = new BigInteger(bE);
                BigInteger bim = new BigInteger(pMTmp);

                // PKCS#1 v1.5 padding wraps raw RSA, so each encrypted block holds at most the key
                // length in bytes minus 11 bytes of input.
                rsaEngine = new Pkcs1Encoding(new RsaEngine());
                // false marks the parameters as a public key; the modulus comes first, then the
                // exponent.
                RsaKeyParameters parms = new RsaKeyParameters(false, bim, bi);

                // Init(true, ...) selects encryption; this one engine is then reused by every
                // VerifyAccessToken call of this instance.
                rsaEngine.Init(true, parms);             
            }
        }

        /// <summary>
        /// true while the device has network access
        /// </summary>
        public static Task<bool> CheckInteretConnection()
        {
            // Any reported state other than None counts, so Local, ConstrainedInternet and Unknown
            // also give true; no request is made and the Task is already complete.
            return Task.FromResult(Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.None);
        }

        /// <summary>
        /// check if token is expired and renew it
        /// </summary>
        async Task VerifyAccessToken()
        {
            // Checked on every call, even while the token is still valid, so a null IfDevice stops
            // all verified requests.
            if (IfDevice == null)
            {
                // This exception reaches the caller, unlike failures of the token request below,
                // which are caught and only clear the token.
                throw new Exception("-- device not set!");
            }
            // Renews only after expiry and only when the platform reports network access; offline,
            // an expired IfCode is left exactly as it was and the request goes ahead with it.
            if (DateTime.Now >= TokenValidUntil && Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.None)
            {
                List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
                // Token request parameters; ts is the local time in the sortable "s" pattern,
                // year-month-day, a T, then hours, minutes and seconds, with no time zone.
                param.Add(new KeyValuePair<string, string>("version", IfVersion));
                param.Add(new KeyValuePair<string, string>("device", IfDevice));
                param.Add(new KeyValuePair<string, string>("ts", DateTime.Now.ToString("s")));

                try
                {
                    // Passes false and 0 as getJson's last two arguments, unlike getDataList,
                    // which passes whether IfCode is null.
                    var result = await getJson<json.jsonGenerateAccess>("generateAccess.axd", param, false, 0);
                    // Exactly one item is required; zero or several items count as failure and are
                    // turned into an exception handled by the catch below.
                    if (result == null || result.Count != 1)
                    {
                        throw new Exception("-- no token received");
                    }
                    
                    // The query's text is encoded as UTF-8 and must fit in one RSA block after
                    // padding; longer text makes ProcessBlock throw, and the catch then clears the
                    // token.
                    byte[] bin = Encoding.UTF8.GetBytes(result[0].query.ToString());
                    // PKCS#1 v1.5 encryption padding contains random bytes, so the same query
                    // gives a different IfCode each time it is encrypted.
                    IfCode = Convert.ToBase64String(rsaEngine.ProcessBlock(bin, 0, bin.Length));
                    // Ten minutes counted from the local clock after the reply arrived: a token
                    // fetched at 9:00 is renewed on the first call at or after 9:10.
                    TokenValidUntil = DateTime.Now.AddMinutes(10);
                }
                catch(Exception)
                {
                    // Any failure, network error included, leaves no token and an expiry of
                    // MinValue, so the next verified call tries again and getDataList treats empty
                    // replies as token problems.
                    IfCode = null;
                    TokenValidUntil = DateTime.MinValue;
                }
            }
        }

        /// <summary>
        /// Lists municipalities without refreshing the token; blnr 0 means no blnr filter is sent.
        /// An instance whose Gnr is above 0 asks for gemeindelistforshell, otherwise gemeindelist.
        /// </summary>
        public async Task<List<json.jsonGemeindeListItem>> getGemeindeList(int blnr = 0)
        {
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            if (blnr != 0)
            {
                param.Add(new KeyValuePair<string, string>("blnr", blnr.ToString()));
            }
            return await getDataList<jsonGemeindeListItem>(false, Gnr > 0 ? "gemeindelistforshell" : "gemeindelist", param.ToArray());
        }

        /// <summary>
        /// Sends lastmodified and the optional blnr, and returns true when the first reply item has
        /// status 0; no reply gives false. The command is chosen by Gnr as in getGemeindeList, and
        /// again the token is not refreshed.
        /// </summary>
        public async Task<bool> isGemeindeListModified(long lastmodified, int blnr = 0)
        {
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            param.Add(new KeyValuePair<string, string>("lastmodified", lastmodified.ToString()));
            if (blnr != 0)
            {
                param.Add(new KeyValuePair<string, string>("blnr", blnr.ToString()));
            }

            var result = await getDataList<jsonStatusResponse>(false, Gnr > 0 ? "gemeindelistforshellstatus" : "gemeindeliststatus", param.ToArray());
            return isSetDataSuccess(result);
        }

        /// <summary>
        /// Builds the base parameters for session-aware requests as a fresh list on each call, so
        /// callers can append freely. gnr is OnrGnr when that is above 0 unless instanceGnr is
        /// true: with Gnr 5 and OnrGnr 12 it sends 12, while the push calls, which pass true, send
        /// 5.
        /// </summary>
        List<KeyValuePair<string, string>> getCommonParameter(bool instanceGnr = false)
        {
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            // version and device come from statics, so every instance sends the same values.
            param.Add(new KeyValuePair<string, string>("version", IfVersion));
            param.Add(new KeyValuePair<string, string>("device", IfDevice));
            param.Add(new KeyValuePair<string, string>("sprachid", this.SprachId.ToString()));
            // sessionid is left out entirely, not sent empty, when there is no session.
            if (!string.IsNullOrEmpty(this.SessionId))
            {
                param.Add(new KeyValuePair<string, string>("sessionid", this.SessionId));
            }
            param.Add(new KeyValuePair<string, string>("gnr", !instanceGnr && OnrGnr > 0 ? OnrGnr.ToString() : Gnr.ToString()));
            // hubid is the numeric PushHub value, for example 1 for the default hub.
            param.Add(new KeyValuePair<string, string>("hubid", ((int)AppPushHubId).ToString()));
            if (PlayerOnr > 0)
            {
                param.Add(new KeyValuePair<string, string>("playeronr", PlayerOnr.ToString()));
            }
            return param;
        }

        /// <summary>
        /// A setdata reply counts as success only when it has a first item whose status is 0; a
        /// null or empty list gives false.
        /// </summary>
        bool isSetDataSuccess(List<jsonStatusResponse> res)
        {
            if(res == null || res.Count == 0)
            {
                return false;
            }
            return res[0].status == 0;
        }

        #region get data

        /// <summary>
        /// http request for getData.axd
        /// </summary>
        /// <typeparam name="T">target objekt type</typeparam>
        /// <param name="cmd">zentero javascript function</param>
        /// <param name="parms">add post-parameter</param>
        /// <returns>list of T</returns>
        public async Task<List<T>> getDataList<T>(string cmd, params KeyValuePair<string, string>[] parms) where T : jsonDataItem
        {
            // Refreshes the token first; a failed refresh leaves IfCode null, and that state is
            // handed to getJson below.
            await VerifyAccessToken();
            List<KeyValuePair<string, string>> param = getCommonParameter();
            // cmd follows the common parameters and precedes the caller's pairs; a null params
            // array adds nothing.
            param.Add(new KeyValuePair<string, string>("cmd", cmd));
            if (parms != null)
            {
                param.AddRange(parms);
            }
            var list = await getJson<T>("getData.axd", param, IfCode == null, 0);
            // Retries are considered only while offline mode is off and either caching is off or
            // the network is up; with caching on and no network the result is returned as it came
            // back.
            if (!HttpRequest.EnableOfflineMode && (!HttpRequest.EnableCaching || Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.None))
            {
                // An empty or null reply is treated as a token problem only when the token has
                // expired and the network is up; after a failed refresh TokenValidUntil is
                // MinValue, so the check holds. An empty reply with a fresh token is returned
                // unchanged.
                if ((list == null || !list.Any()) && DateTime.Now >= TokenValidUntil && Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.None)
                {
                    //token was not valid
                    return await getDataListWithErrors<T>(cmd, 1, parms);
                }
            }
            return list;
        }

        /// <summary>
        /// http request for getData.axd
        /// </summary>
        /// <typeparam name="T">target objekt type</typeparam>
        /// <param name="cmd">zentero javascript function</param>
        /// <param name="parms">add post-parameter</param>
        /// <returns>list of T</returns>
        private async Task<List<T>> getDataListWithErrors<T>(string cmd, int errors = 1, params KeyValuePair<string, string>[] parms) where T : jsonDataItem
        {
            // Waits half a second before refreshing the token again and repeating the request.
            await Task.Delay(500);
            await VerifyAccessToken();
            // Parameters are rebuilt on every attempt, so a session or OnrGnr change between
            // attempts is picked up along with the new token state.
            List<KeyValuePair<string, string>> param = getCommonParameter();
            param.Add(new KeyValuePair<string, string>("cmd", cmd));
            if (parms != null)
            {
                param.AddRange(parms);
            }
            // IfCode == null is evaluated again after this attempt's refresh, so a token obtained
            // on retry is reflected here.
            var list = await getJson<T>("getData.axd", param, IfCode == null, 0);

            // errors counts retries: getDataList passes 1, and each empty attempt with errors
            // below 3 recurses with one more, so attempts run with 1, 2 and 3. With the first try
            // that makes at most four requests and 1.5 s of delay before the last empty list is
            // returned.
            if (errors < 3 && !HttpRequest.EnableOfflineMode && (!HttpRequest.EnableCaching || Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.None))
            {
                // Same empty-reply, expired-token and network test as in getDataList.
                if ((list == null || !list.Any()) && DateTime.Now >= TokenValidUntil && Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.None)
                {
                    //token was not valid
                    return await getDataListWithErrors<T>(cmd, ++errors, parms);
                }
            }
            return list;
        }

        /// <summary>
        /// Route data through the base class's getRouteJson for a full URL, with no token refresh
        /// and no common parameters.
        /// </summary>
        public async Task<T> getRouteList<T>(string url) where T : jsonDataItem
        {
            return await getRouteJson<T>(url, 0);
        }

        /// <summary>
        /// Hands the full URL to the base class's getStream with false as its second argument; no
        /// token refresh or parameters are added.
        /// </summary>
        public async Task<Stream> getStreamFromUrl(string url)
        {
            return await getStream(url, false);
        }

        /// <summary>
        /// http request for getData.axd
        /// </summary>
        /// <typeparam name="T">target objekt type</typeparam>
        /// <param name="cmd">zentero javascript function</param>
        /// <param name="parms">add post-parameter</param>
        /// <returns>list of T</returns>
        public async Task<List<T>> getDataList<T>(bool verifyAccessToken, string cmd, params KeyValuePair<string, string>[] parms) where T : jsonDataItem
        {
            // The caller decides whether to refresh the token; getGemeindeList and
            // isGemeindeListModified pass false.
            if (verifyAccessToken)
            {
                await VerifyAccessToken();
            }
            List<KeyValuePair<string, string>> param = getCommonParameter();
            param.Add(new KeyValuePair<string, string>("cmd", cmd));
            if (parms != null)
            {
                param.AddRange(parms);
            }
            // Always passes false where getDataList(cmd) passes IfCode == null, and never retries
            // on an empty reply.
            return await getJson<T>("getData.axd", param, false, 0);
        }

        /// <summary>
        /// http request for getData.axd where kachel group item is provided
        /// </summary>
        /// <typeparam name="T">target objekt type</typeparam>
        /// <param name="ki">kachel group item</param>
        /// <returns>list of T</returns>
        public async Task<List<T>> getDataList<T>(jsonGmdKonfig.KachelGruppeItem ki) where T : jsonDataItem
        {
            //verify AccessToken
            await VerifyAccessToken();

            // Tile parameters only; getDataList(cmd) adds the common parameters and cmd, refreshes
            // the token again (which does nothing while it is fresh) and applies the empty-reply
            // retries.
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            param.Add(new KeyValuePair<string, string>("position", ki.position.ToString()));
            param.Add(new KeyValuePair<string, string>("kachelgid", ki.kachelgid));
            // typ is sent only for a positive gelbeseite_typid.
            if (ki.gelbeseite_typid > 0)
            {
                param.Add(new KeyValuePair<string, string>("typ", ki.gelbeseite_typid.ToString()));
            }

            // The text form of ki.getFunktion becomes the cmd sent to the server.
            return await getDataList<T>(ki.getFunktion.ToString(), param.ToArray());
        }

        /// <summary>
        /// get element of specific onr and onr_gnr
        /// </summary>
        public async Task<T> getData<T>(int onr, Gem2GoFunktion function, params KeyValuePair<string, string>[] parms) where T : jsonDataItem
        {
            //verify AccessToken
            await VerifyAccessToken();

            //prepare params
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();            
            // detailonr goes first, then the caller's extra pairs; getDataList puts the common
            // parameters and cmd ahead of both.
            param.Add(new KeyValuePair<string, string>("detailonr", onr.ToString()));
            if (parms != null)
            {
                param.AddRange(parms);
            }

            // The enum member's name becomes cmd through ToString; for the alias members at the
            // end of Gem2GoFunktion the name sent is whichever one ToString picks for the shared
            // number.
            List<T> list = await getDataList<T>(function.ToString(), param.ToArray());
            // Only the first item is used; a null or empty reply gives null.
            if (list == null || list.Count == 0)
            {
                return null;
            }
            else
            {
                return list[0];
            }
        }

        #endregion

        #region user handling

        /// <summary>
        /// Registers a user by posting a JSON body of key/value pairs to setdata.axd under
        /// registeruser-json; agbid joins the parameters only when above 0, and tel and fax are
        /// always sent empty. Returns the server's list, or null when it is missing or empty.
        /// </summary>
        public async Task<List<jsonStatusResponse>> registerUser(String userName, String password, String email, int anrede, string vtitel, string vname, string nname, string htitel, string plz, string ort, string strasse, string hnr, string mobil, string web, int agbId, string userAgent)
        {
            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter();
            if (agbId > 0)
            {
                param.Add(new KeyValuePair<string, string>("agbid", agbId.ToString()));
            }
            param.Add(new KeyValuePair<string, string>("cmd", "registeruser-json"));

            var itemValues = new List<JsonKeyValuePair>();            
            // ?? falls back only on null, so an empty AppUniqueDeviceId is sent as an empty
            // deviceId rather than replaced by AppDeviceId.
            itemValues.Add(new JsonKeyValuePair("deviceId", AppUniqueDeviceId ?? AppDeviceId));
            itemValues.Add(new JsonKeyValuePair("username", userName));
            itemValues.Add(new JsonKeyValuePair("password", password));
            itemValues.Add(new JsonKeyValuePair("email", email));
            itemValues.Add(new JsonKeyValuePair("anrede", anrede.ToString()));
            itemValues.Add(new JsonKeyValuePair("vtitel", vtitel));
            itemValues.Add(new JsonKeyValuePair("vname", vname));
            itemValues.Add(new JsonKeyValuePair("nname", nname));
            itemValues.Add(new JsonKeyValuePair("htitel", htitel));
            itemValues.Add(new JsonKeyValuePair("plz", plz));
            itemValues.Add(new JsonKeyValuePair("ort", ort));
            itemValues.Add(new JsonKeyValuePair("strasse", strasse));
            itemValues.Add(new JsonKeyValuePair("hnr", hnr));
            itemValues.Add(new JsonKeyValuePair("tel", ""));
            itemValues.Add(new JsonKeyValuePair("mobil", mobil));
            itemValues.Add(new JsonKeyValuePair("fax", ""));
            itemValues.Add(new JsonKeyValuePair("web", web));
            itemValues.Add(new JsonKeyValuePair("appName", PkgAppName));
            // The user agent comes from the argument, not from the static UserAgent field.
            itemValues.Add(new JsonKeyValuePair("useragent", userAgent));

            // DataContractJsonSerializer turns the list into a JSON array of
            // {"Key":...,"Value":...} objects in list order; a null argument becomes a null Value.
            var serializer = new DataContractJsonSerializer(itemValues.GetType());

            // The memory stream stays open until postData has finished, because the using block
            // ends only after the awaited call returns.
            using (var ms = new MemoryStream())
            {
                serializer.WriteObject(ms, itemValues);
                // WriteObject leaves the position at the end of the data; without rewinding,
                // StreamContent would read from there and send an empty body.
                ms.Seek(0, SeekOrigin.Begin);
                StreamContent sc = new StreamContent(ms);

                var list = await postData("setdata.axd", param, sc);
                // An empty reply becomes null, so callers get either null or a list with at least
                // one item.
                if (list == null || list.Count == 0)
                {
                    return null;
                }

                return list;
            }
        }

        /// <summary>
        /// Sends profile fields under updateuser-json with the same JSON scheme as registerUser,
        /// minus user name, password, email and user agent; tel and fax again go out empty. Returns
        /// null when the reply is missing or empty.
        /// </summary>
        public async Task<List<jsonStatusResponse>> updateUser(int anrede, string vtitel, string vname, string nname, string htitel, string plz, string ort, string strasse, string hnr, string mobil, string web)
        {
            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter();
            param.Add(new KeyValuePair<string, string>("cmd", "updateuser-json"));

            var itemValues = new List<JsonKeyValuePair>();
            itemValues.Add(new JsonKeyValuePair("deviceId", AppUniqueDeviceId ?? AppDeviceId));
            itemValues.Add(new JsonKeyValuePair("anrede", anrede.ToString()));
            itemValues.Add(new JsonKeyValuePair("vtitel", vtitel));
            itemValues.Add(new JsonKeyValuePair("vname", vname));
            itemValues.Add(new JsonKeyValuePair("nname", nname));
            itemValues.Add(new JsonKeyValuePair("htitel", htitel));
            itemValues.Add(new JsonKeyValuePair("plz", plz));
            itemValues.Add(new JsonKeyValuePair("ort", ort));
            itemValues.Add(new JsonKeyValuePair("strasse", strasse));
            itemValues.Add(new JsonKeyValuePair("hnr", hnr));
            itemValues.Add(new JsonKeyValuePair("tel", ""));
            itemValues.Add(new JsonKeyValuePair("mobil", mobil));
            itemValues.Add(new JsonKeyValuePair("fax", ""));
            itemValues.Add(new JsonKeyValuePair("web", web));
            itemValues.Add(new JsonKeyValuePair("appName", PkgAppName));

            var serializer = new DataContractJsonSerializer(itemValues.GetType());

            using (var ms = new MemoryStream())
            {
                serializer.WriteObject(ms, itemValues);
                ms.Seek(0, SeekOrigin.Begin);
                StreamContent sc = new StreamContent(ms);

                var list = await postData("setdata.axd", param, sc);
                if (list == null || list.Count == 0)
                {
                    return null;
                }
                return list;
            }
        }

        /// <summary>
        /// Sends user name and password under updateuserpwd-json; changelogin carries changeLogin
        /// as the text True or False that bool.ToString produces. Returns null on an empty reply.
        /// </summary>
        public async Task<List<jsonStatusResponse>> updateUserPwd(string userName, string password, bool changeLogin)
        {
            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter();
            param.Add(new KeyValuePair<string, string>("cmd", "updateuserpwd-json"));

            var itemValues = new List<JsonKeyValuePair>();
            itemValues.Add(new JsonKeyValuePair("deviceId", AppUniqueDeviceId ?? AppDeviceId));
            itemValues.Add(new JsonKeyValuePair("username", userName));
            itemValues.Add(new JsonKeyValuePair("password", password));
            itemValues.Add(new JsonKeyValuePair("changelogin", changeLogin.ToString()));
            itemValues.Add(new JsonKeyValuePair("appName", PkgAppName));

            var serializer = new DataContractJsonSerializer(itemValues.GetType());

            using (var ms = new MemoryStream())
            {
                serializer.WriteObject(ms, itemValues);
                ms.Seek(0, SeekOrigin.Begin);
                StreamContent sc = new StreamContent(ms);

                var list = await postData("setdata.axd", param, sc);
                if (list == null || list.Count == 0)
                {
                    return null;
                }
                return list;
            }
        }

        /// <summary>
        /// Posts registerhpc-json with the given details; unlike the other user calls it sends no
        /// deviceId and no appName, and geburtsdatum is passed through unchanged as text under
        /// gebdatum.
        /// </summary>
        public async Task<List<jsonStatusResponse>> registerHPC(string email, string vname, string nname, string plz, string ort, string strasse, string hnr, string tel, string kundennummer, string geburtsdatum)
        {
            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter();
            param.Add(new KeyValuePair<string, string>("cmd", "registerhpc-json"));

            var itemValues = new List<JsonKeyValuePair>();
            itemValues.Add(new JsonKeyValuePair("email", email));
            itemValues.Add(new JsonKeyValuePair("vname", vname));
            itemValues.Add(new JsonKeyValuePair("nname", nname));
            itemValues.Add(new JsonKeyValuePair("plz", plz));
            itemValues.Add(new JsonKeyValuePair("ort", ort));
            itemValues.Add(new JsonKeyValuePair("strasse", strasse));
            itemValues.Add(new JsonKeyValuePair("hnr", hnr));
            itemValues.Add(new JsonKeyValuePair("tel", tel));
            itemValues.Add(new JsonKeyValuePair("kundennummer", kundennummer));
            itemValues.Add(new JsonKeyValuePair("gebdatum", geburtsdatum));

            var serializer = new DataContractJsonSerializer(itemValues.GetType());

            using (var ms = new MemoryStream())
            {
                serializer.WriteObject(ms, itemValues);
                ms.Seek(0, SeekOrigin.Begin);
                StreamContent sc = new StreamContent(ms);

                var list = await postData("setdata.axd", param, sc);
                if (list == null || list.Count == 0)
                {
                    return null;
                }
                return list;
            }
        }

        /// <summary>
        /// Posts userpwdforgotten-json with only the device id and user name in the body; null on
        /// an empty reply.
        /// </summary>
        public async Task<List<jsonStatusResponse>> userForgotPwd(string userName)
        {
            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter();
            param.Add(new KeyValuePair<string, string>("cmd", "userpwdforgotten-json"));

            var itemValues = new List<JsonKeyValuePair>();
            itemValues.Add(new JsonKeyValuePair("deviceId", AppUniqueDeviceId ?? AppDeviceId));
            itemValues.Add(new JsonKeyValuePair("username", userName));

            var serializer = new DataContractJsonSerializer(itemValues.GetType());

            using (var ms = new MemoryStream())
            {
                serializer.WriteObject(ms, itemValues);
                ms.Seek(0, SeekOrigin.Begin);
                StreamContent sc = new StreamContent(ms);

                var list = await postData("setdata.axd", param, sc);
                if (list == null || list.Count == 0)
                {
                    return null;
                }
                return list;
            }
        }

        #endregion

        #region set data

        /// <summary>
        /// set anfrage
        /// </summary>
        /// <param name="dateien">lenth must be identical with dateiNamen</param>
        /// <param name="dateiNamen">length must be identical with dateien</param>
        public async Task<int> setAnfrage(string absenderName, string absenderEmail, string absenderTel, string absenderAdresse, string textBetreff, string textAnfrage, double latitude = Double.NaN, double longitude = Double.NaN, Stream[] dateien = null, string[] dateiNamen = null, int anfrageOnr = 0, int antwortOnr = 0, int anfrageTypoOnr = 0)
        {
            await VerifyAccessToken();

            // Sends anfrage-json with contact text, optional location and optional attachments,
            // returning the first reply item's status, or -1 when the reply is missing or empty.
            List<KeyValuePair<string, string>> param = getCommonParameter();  
            param.Add(new KeyValuePair<string, string>("cmd", "anfrage-json"));

            var itemValues = new List<JsonKeyValuePair>();
            itemValues.Add(new JsonKeyValuePair("deviceId", AppUniqueDeviceId ?? AppDeviceId));
            itemValues.Add(new JsonKeyValuePair("absender", absenderName));
            itemValues.Add(new JsonKeyValuePair("email", absenderEmail));
            itemValues.Add(new JsonKeyValuePair("tel", absenderTel));
            itemValues.Add(new JsonKeyValuePair("adresse", absenderAdresse));
            itemValues.Add(new JsonKeyValuePair("anfrage", textAnfrage));
            itemValues.Add(new JsonKeyValuePair("betreff", textBetreff));
            // Coordinates use the invariant culture so the decimal point is always a dot; the NaN
            // defaults go out as the text NaN.
            itemValues.Add(new JsonKeyValuePair("lat", latitude.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            itemValues.Add(new JsonKeyValuePair("lng", longitude.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            itemValues.Add(new JsonKeyValuePair("appName", PkgAppName));
            // The three optional numbers are added only when above 0, so their 0 defaults leave
            // the keys out.
            if (anfrageOnr > 0)
            {
                itemValues.Add(new JsonKeyValuePair("anfrageOnr", anfrageOnr.ToString()));
            }
            if (antwortOnr > 0)
            {
                itemValues.Add(new JsonKeyValuePair("antwortOnr", antwortOnr.ToString()));
            }
            if (anfrageTypoOnr > 0)
            {
                itemValues.Add(new JsonKeyValuePair("typoonr", anfrageTypoOnr.ToString()));
            }
            // Attachments are added only when both arrays exist, are non-empty and have the same
            // length; otherwise the enquiry goes out without files and no error is raised.
            if (dateien != null && dateiNamen != null && dateiNamen.Length != 0 && dateiNamen.Length == dateien.Length)
            {
                // For two files the body gets files=2 and then filename0, fotoalt0, foto0,
                // filename1, fotoalt1, foto1; both name keys carry the file name and each foto key
                // holds the base64 content.
                itemValues.Add(new JsonKeyValuePair("files", dateien.Length.ToString()));
                for (int i = 0; i < dateien.Length; i++)
                {
                    // The buffer is sized from Length and the stream rewound, so every stream must
                    // support Length and Seek, and it is read from the start whatever its position
                    // was.
                    byte[] b = new byte[dateien[i].Length];
                    dateien[i].Seek(0, SeekOrigin.Begin);
                    int read = 0, n;
                    // ReadAsync may return fewer bytes than requested; the loop keeps reading
                    // until the buffer is full or the stream reports its end with 0.
                    while (read < b.Length && (n = await dateien[i].ReadAsync(b, read, b.Length - read)) > 0)
                    {
                        read += n;
                    }
                    // A stream that ends before Length bytes is trimmed to the bytes actually
                    // read, so no trailing zeros are encoded.
                    if (read < b.Length)
                    {
                        Array.Resize(ref b, read);
                    }
                    itemValues.Add(new JsonKeyValuePair("filename" + i.ToString() , dateiNamen[i]));
                    itemValues.Add(new JsonKeyValuePair("fotoalt" + i.ToString(), dateiNamen[i]));
                    // Base64 turns every 3 bytes into 4 characters, so a 3 MB photo adds about 4
                    // MB of text to the body.
                    itemValues.Add(new JsonKeyValuePair("foto" + i.ToString(), Convert.ToBase64String(b)));
                }                
            }

            var serializer = new DataContractJsonSerializer(itemValues.GetType());
                        
            using (var ms = new MemoryStream())
            {
                // Serialization runs after all files are read, so the complete body with every
                // encoded photo is held in memory at once.
                serializer.WriteObject(ms, itemValues);
                ms.Seek(0, SeekOrigin.Begin);
                StreamContent sc = new StreamContent(ms);                

                List<jsonStatusResponse> list = null;

                // A dedicated HttpClient with its own handler lets only this request use the
                // longer timeout; both are disposed once the post has returned.
                using (var handler = new HttpClientHandler())
                {
                    using (HttpClient client = new HttpClient(handler))
                    {

                        //increase timeout because mail-send and image resize can consume more time than expected
                        client.Timeout = new TimeSpan(0, 0, 120);
                        // This postData overload takes the client and sends through it.
                        list = await postData("setdata.axd", param, sc, client);
                    }
                }

                if (list == null || list.Count == 0)
                {
                    return -1;
                }
                return list[0].status;
            }
        }

        /// <summary>
        /// sendRechnung
        /// </summary>
        public async Task<jsonStatusResponse> setSendRechnung(string signature, string userAgent, bool isEfsta)
        {
            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter();
            param.Add(new KeyValuePair<string, string>("cmd", "sendrechnung-json"));
            // isEfsta is sent under the key isefstat as True or False; signature and user agent
            // travel in the JSON body. Returns the first reply item, or null when there is none.
            param.Add(new KeyValuePair<string, string>("isefstat", isEfsta.ToString()));

            var itemValues = new List<JsonKeyValuePair>();
            itemValues.Add(new JsonKeyValuePair("signature", signature));
            itemValues.Add(new JsonKeyValuePair("useragent", userAgent));

            var serializer = new DataContractJsonSerializer(itemValues.GetType());
            using (var ms = new MemoryStream())
            {
                serializer.WriteObject(ms, itemValues);
                ms.Seek(0, SeekOrigin.Begin);
                StreamContent sc = new StreamContent(ms);

                var list = await postData("setdata.axd", param, sc);
                if (list == null || list.Count == 0)
                {
                    return null;
                }
                // The whole first item is returned rather than its status alone, so callers can
                // read its response text as well.
                return list[0];
            }
        }

        /// <summary>
        /// set a stemepelpasscollect
        /// </summary>
        public async Task<jsonStatusResponse> setCollectStempelpass(int qrcodeOnr, int qrcodeGnr, string userAgent)
        {
            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter();
            param.Add(new KeyValuePair<string, string>("cmd", "sendcollectstempelpass-json"));
            // qrcodeOnr and qrcodeGnr go in the parameters as detailonr and onrgnr; only the user
            // agent is in the body. Returns the first reply item or null.
            param.Add(new KeyValuePair<string, string>("detailonr", qrcodeOnr.ToString()));
            param.Add(new KeyValuePair<string, string>("onrgnr", qrcodeGnr.ToString()));

            var itemValues = new List<JsonKeyValuePair>();
            itemValues.Add(new JsonKeyValuePair("useragent", userAgent));

            var serializer = new DataContractJsonSerializer(itemValues.GetType());
            using (var ms = new MemoryStream())
            {
                serializer.WriteObject(ms, itemValues);
                ms.Seek(0, SeekOrigin.Begin);
                StreamContent sc = new StreamContent(ms);

                var list = await postData("setdata.axd", param, sc);
                if (list == null || list.Count == 0)
                {
                    return null;
                }
                return list[0];
            }
        }

        /// <summary>
        /// Same shape as setCollectStempelpass with sendcashstempelpass-json: numbers as detailonr
        /// and onrgnr, user agent in the body, first reply item or null.
        /// </summary>
        public async Task<jsonStatusResponse> setCashStempelpass(int stempelpassOnr, int stempelpassGnr, string userAgent)
        {
            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter();
            param.Add(new KeyValuePair<string, string>("cmd", "sendcashstempelpass-json"));
            param.Add(new KeyValuePair<string, string>("detailonr", stempelpassOnr.ToString()));
            param.Add(new KeyValuePair<string, string>("onrgnr", stempelpassGnr.ToString()));

            var itemValues = new List<JsonKeyValuePair>();
            itemValues.Add(new JsonKeyValuePair("useragent", userAgent));

            var serializer = new DataContractJsonSerializer(itemValues.GetType());
            using (var ms = new MemoryStream())
            {
                serializer.WriteObject(ms, itemValues);
                ms.Seek(0, SeekOrigin.Begin);
                StreamContent sc = new StreamContent(ms);

                var list = await postData("setdata.axd", param, sc);
                if (list == null || list.Count == 0)
                {
                    return null;
                }
                return list[0];
            }
        }

        /// <summary>
        /// Same shape again with sendcoupon-json for couponOnr and couponGnr; first reply item or
        /// null.
        /// </summary>
        public async Task<jsonStatusResponse> setCashCoupon(int couponOnr, int couponGnr, string userAgent)
        {
            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter();
            param.Add(new KeyValuePair<string, string>("cmd", "sendcoupon-json"));
            param.Add(new KeyValuePair<string, string>("detailonr", couponOnr.ToString()));
            param.Add(new KeyValuePair<string, string>("onrgnr", couponGnr.ToString()));

            var itemValues = new List<JsonKeyValuePair>();
            itemValues.Add(new JsonKeyValuePair("useragent", userAgent));

            var serializer = new DataContractJsonSerializer(itemValues.GetType());
            using (var ms = new MemoryStream())
            {
                serializer.WriteObject(ms, itemValues);
                ms.Seek(0, SeekOrigin.Begin);
                StreamContent sc = new StreamContent(ms);

                var list = await postData("setdata.axd", param, sc);
                if (list == null || list.Count == 0)
                {
                    return null;
                }
                return list[0];
            }
        }

        /// <summary>
        /// Sends setbonusfavorit with detailonr, onrgnr and geloescht as True or False; first reply
        /// item or null.
        /// </summary>
        public async Task<jsonStatusResponse> setBonusFavorit(int objektOnr, int objektGnr, bool geloescht)
        {
            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter();
            param.Add(new KeyValuePair<string, string>("cmd", "setbonusfavorit"));
            param.Add(new KeyValuePair<string, string>("detailonr", objektOnr.ToString()));
            param.Add(new KeyValuePair<string, string>("onrgnr", objektGnr.ToString()));
            param.Add(new KeyValuePair<string, string>("geloescht", geloescht.ToString()));

            // null content: the command and its values travel in the parameters alone.
            var list = await postData("setdata.axd", param, null);
            if (list == null || list.Count == 0)
            {
                return null;
            }
            return list[0];
        }

        /// <summary>
        /// Same parameter and body shape as the stamp-pass calls with setbonusgewinnspielanmeldung;
        /// abmelden travels as True or False.
        /// </summary>
        public async Task<jsonStatusResponse> setGewinnspiel(int gewinnspielOnr, int gewinnspielGnr, string userAgent, bool abmelden)
        {
            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter();
            param.Add(new KeyValuePair<string, string>("cmd", "setbonusgewinnspielanmeldung"));
            param.Add(new KeyValuePair<string, string>("detailonr", gewinnspielOnr.ToString()));
            param.Add(new KeyValuePair<string, string>("onrgnr", gewinnspielGnr.ToString()));
            param.Add(new KeyValuePair<string, string>("abmelden", abmelden.ToString()));

            var itemValues = new List<JsonKeyValuePair>();
            itemValues.Add(new JsonKeyValuePair("useragent", userAgent));

            var serializer = new DataContractJsonSerializer(itemValues.GetType());
            using (var ms = new MemoryStream())
            {
                serializer.WriteObject(ms, itemValues);
                ms.Seek(0, SeekOrigin.Begin);
                StreamContent sc = new StreamContent(ms);

                var list = await postData("setdata.axd", param, sc);
                if (list == null || list.Count == 0)
                {
                    return null;
                }
                return list[0];
            }
        }


        /// <summary>
        /// Sends sendlink-json with link, email and appName in the body; returns the first status
        /// or -1.
        /// </summary>
        public async Task<int> setSendLink(string Link, string Email)
        {
            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter();  
            param.Add(new KeyValuePair<string, string>("cmd", "sendlink-json"));

            var itemValues = new List<JsonKeyValuePair>();
            itemValues.Add(new JsonKeyValuePair("link", Link));
            itemValues.Add(new JsonKeyValuePair("email", Email));
            itemValues.Add(new JsonKeyValuePair("appName", PkgAppName));

            var serializer = new DataContractJsonSerializer(itemValues.GetType());
            
            using (var ms = new MemoryStream())
            {
                serializer.WriteObject(ms, itemValues);
                ms.Seek(0, SeekOrigin.Begin);
                StreamContent sc = new StreamContent(ms);

                var list = await postData("setdata.axd", param, sc);
                if (list == null || list.Count == 0)
                {
                    return -1;
                }
                return list[0].status;
            }
        }

        /// <summary>
        /// Sends login with user name, password and push tags in a JSON body. When the first reply
        /// item has a non-empty response, the credentials are kept in Username and Password;
        /// SessionId is not changed by this method.
        /// </summary>
        public async Task<List<jsonStatusResponse>> setLogin(String userName, string pwd, List<pushTags> activeTags)
        {
            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter();
            param.Add(new KeyValuePair<string, string>("cmd", "login"));

            var itemValues = new List<JsonKeyValuePair>();
            itemValues.Add(new JsonKeyValuePair("deviceId", AppUniqueDeviceId ?? AppDeviceId));
            itemValues.Add(new JsonKeyValuePair("username", userName));
            itemValues.Add(new JsonKeyValuePair("pwd", pwd));
            itemValues.Add(new JsonKeyValuePair("appName", PkgAppName));
            // tags is a JSON array written by hand: tags A and B give ", "A", "B"", the first two
            // characters are cut to leave ""A", "B"", and the brackets make ["A", "B"]. A null or
            // empty list gives [].
            StringBuilder sbPushTags = new StringBuilder();
            if (activeTags != null)
            {
                foreach (pushTags tag in activeTags)
                {
                    sbPushTags.AppendFormat(", \"{0}\"", tag.getPushTag());
                }
            }
            if (sbPushTags.Length > 0)
            {
                sbPushTags.Remove(0, 2);
            }
            sbPushTags.Insert(0, "[");
            sbPushTags.Append("]");
            // The array text is a single string Value, so inside the JSON body it arrives quoted
            // and escaped as a string, not as a nested array.
            itemValues.Add(new JsonKeyValuePair("tags", sbPushTags.ToString()));                       

            var serializer = new DataContractJsonSerializer(itemValues.GetType());

            using (var ms = new MemoryStream())
            {
                serializer.WriteObject(ms, itemValues);
                ms.Seek(0, SeekOrigin.Begin);
                StreamContent sc = new StreamContent(ms);

                var list = await postData("setdata.axd", param, sc);
                if (list == null || list.Count == 0)
                {
                    return null;
                }
                // Only a non-empty response counts as a successful login for storing the
                // credentials; the list is returned either way.
                if (!string.IsNullOrEmpty(list[0].response))
                {
                    // These stay on this instance only; a new connection starts without them.
                    Username = userName;
                    Password = pwd;
                }
                return list;
            }
        }

        /// <summary>
        /// Sends logout with ispcard as True or False and no body; returns the first status or -1.
        /// </summary>
        public async Task<int> setLogout(bool isPCard = false)
        {
            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter();
            param.Add(new KeyValuePair<string, string>("cmd", "logout"));
            param.Add(new KeyValuePair<string, string>("ispcard", isPCard.ToString()));
            
            // This postData overload sends the parameters without any content.
            var list = await postData("setdata.axd", param);
            if(list == null || list.Count == 0)
            {
                return -1;
            }

            return list[0].status;
        }

        /// <summary>
        /// Sends joinbonusprogram with agbid always present, even when 0, and abmelden as True or
        /// False; the user agent goes in the body. Returns the first status or -1.
        /// </summary>
        public async Task<int> setJoinBonusProgram(int agbid, string userAgent, bool abmelden = false)
        {
            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter();  
            param.Add(new KeyValuePair<string, string>("cmd", "joinbonusprogram"));
            param.Add(new KeyValuePair<string, string>("agbid", agbid.ToString()));          
            param.Add(new KeyValuePair<string, string>("abmelden", abmelden.ToString()));

            var itemValues = new List<JsonKeyValuePair>();
            itemValues.Add(new JsonKeyValuePair("useragent", userAgent));


            var serializer = new DataContractJsonSerializer(itemValues.GetType());
            using (var ms = new MemoryStream())
            {
                serializer.WriteObject(ms, itemValues);
                ms.Seek(0, SeekOrigin.Begin);
                StreamContent sc = new StreamContent(ms);

                var list = await postData("setdata.axd", param, sc);
                if (list == null || list.Count == 0)
                {
                    return -1;
                }

                return list[0].status;
            }
        }

        /// <summary>
        /// Sends setbonuspromotion with promotionId and user agent in the JSON body; first reply
        /// item or null.
        /// </summary>
        public async Task<jsonStatusResponse> setBonusPromotion(string promotionId, string userAgent)
        {
            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter();
            param.Add(new KeyValuePair<string, string>("cmd", "setbonuspromotion"));

            var itemValues = new List<JsonKeyValuePair>();
            itemValues.Add(new JsonKeyValuePair("promotionId", promotionId));
            itemValues.Add(new JsonKeyValuePair("useragent", userAgent));

            var serializer = new DataContractJsonSerializer(itemValues.GetType());
            using (var ms = new MemoryStream())
            {
                serializer.WriteObject(ms, itemValues);
                ms.Seek(0, SeekOrigin.Begin);
                StreamContent sc = new StreamContent(ms);

                var list = await postData("setdata.axd", param, sc);
                if (list == null || list.Count == 0)
                {
                    return null;
                }
                return list[0];
            }
        }

        /// <summary>
        /// Like setBonusPromotion, but the body carries the QR code number under qrcodeonr with
        /// setbonusqr.
        /// </summary>
        public async Task<jsonStatusResponse> setBonusQrPromotion(int qrCodeOnr, string userAgent)
        {
            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter();
            param.Add(new KeyValuePair<string, string>("cmd", "setbonusqr"));

            var itemValues = new List<JsonKeyValuePair>();
            itemValues.Add(new JsonKeyValuePair("qrcodeonr", qrCodeOnr.ToString()));
            itemValues.Add(new JsonKeyValuePair("useragent", userAgent));

            var serializer = new DataContractJsonSerializer(itemValues.GetType());
            using (var ms = new MemoryStream())
            {
                serializer.WriteObject(ms, itemValues);
                ms.Seek(0, SeekOrigin.Begin);
                StreamContent sc = new StreamContent(ms);

                var list = await postData("setdata.axd", param, sc);
                if (list == null || list.Count == 0)
                {
                    return null;
                }
                return list[0];
            }
        }

        /// <summary>
        /// interesseOnr is already a string, so its ToString returns it unchanged and it must not
        /// be null; enabled travels as True or False. Returns the first status or -1.
        /// </summary>
        public async Task<int> setInteresse(string interesseOnr, bool enabled)
        {
            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter();
            param.Add(new KeyValuePair<string, string>("cmd", "setinteresse"));
            param.Add(new KeyValuePair<string, string>("detailonr", interesseOnr.ToString()));
            param.Add(new KeyValuePair<string, string>("enabled", enabled.ToString()));

            var list = await postData("setdata.axd", param);
            if (list == null || list.Count == 0)
            {
                return -1;
            }
            return list[0].status;
        }

        /// <summary>
        /// Sends setstarttransaktion with the three numbers in the body and returns the first reply
        /// item's response text. betrag uses float.ToString without a culture, so its decimal
        /// separator follows the device's current culture, unlike the coordinates in setAnfrage.
        /// </summary>
        public async Task<string> setStartTransaktion(int fahrgastOnr, int praemieOnr, float betrag)
        {
            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter();
            param.Add(new KeyValuePair<string, string>("cmd", "setstarttransaktion"));

            var itemValues = new List<JsonKeyValuePair>();
            itemValues.Add(new JsonKeyValuePair("fahrgastonr", fahrgastOnr.ToString()));
            itemValues.Add(new JsonKeyValuePair("pramieonr", praemieOnr.ToString()));
            itemValues.Add(new JsonKeyValuePair("betrag", betrag.ToString()));                      

            var serializer = new DataContractJsonSerializer(itemValues.GetType());
            using (var ms = new MemoryStream())
            {
                serializer.WriteObject(ms, itemValues);
                ms.Seek(0, SeekOrigin.Begin);
                StreamContent sc = new StreamContent(ms);

                var list = await postData("setdata.axd", param, sc);
                if (list == null || list.Count == 0)
                {
                    return null;
                }
                // The response text, not the status, is the result, so callers get null both when
                // there is no reply and when the reply has no response text.
                return list[0].response;
            }
        }

        /// <summary>
        /// Sends setstoptransaktion with the transaction number and stopped as True or False;
        /// returns the first status or -1.
        /// </summary>
        public async Task<int> setStopTransaktion(string transactionsnummer, bool isCanceled = false)
        {
            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter();
            param.Add(new KeyValuePair<string, string>("cmd", "setstoptransaktion"));

            var itemValues = new List<JsonKeyValuePair>();
            itemValues.Add(new JsonKeyValuePair("transaktionsnummer", transactionsnummer));            
            itemValues.Add(new JsonKeyValuePair("stopped", isCanceled.ToString()));

            var serializer = new DataContractJsonSerializer(itemValues.GetType());
            using (var ms = new MemoryStream())
            {
                serializer.WriteObject(ms, itemValues);
                ms.Seek(0, SeekOrigin.Begin);
                StreamContent sc = new StreamContent(ms);

                var list = await postData("setdata.axd", param, sc);
                if (list == null || list.Count == 0)
                {
                    return -1;
                }
                return list[0].status;
            }
        }

        /// <summary>
        /// The caller supplies cmd, so one method serves several rating commands; onrgnr goes in
        /// the parameters and everything else in the JSON body. Returns the first status or -1.
        /// </summary>
        public async Task<int> setRating(int onrGnr, int rating, String ratingText, string userInfo, int id, int objOnr, bool del, string cmd)
        {
            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter();
            param.Add(new KeyValuePair<string, string>("cmd", cmd));

            var itemValues = new List<JsonKeyValuePair>();
            param.Add(new KeyValuePair<string, string>("onrgnr", onrGnr.ToString()));
            // deviceId here is AppUniqueDeviceId alone, without the AppDeviceId fallback the other
            // bodies use.
            itemValues.Add(new JsonKeyValuePair("deviceId", AppUniqueDeviceId));
            itemValues.Add(new JsonKeyValuePair("rating", rating.ToString()));
            itemValues.Add(new JsonKeyValuePair("ratingText", ratingText));
            itemValues.Add(new JsonKeyValuePair("userInfo", userInfo));
            itemValues.Add(new JsonKeyValuePair("id", id.ToString()));
            itemValues.Add(new JsonKeyValuePair("objOnr", objOnr.ToString()));
            itemValues.Add(new JsonKeyValuePair("del", del.ToString()));
            itemValues.Add(new JsonKeyValuePair("appName", PkgAppName));

            var serializer = new DataContractJsonSerializer(itemValues.GetType());
            using (var ms = new MemoryStream())
            {
                serializer.WriteObject(ms, itemValues);
                ms.Seek(0, SeekOrigin.Begin);
                StreamContent sc = new StreamContent(ms);

                var list = await postData("setdata.axd", param, sc);
                if (list == null || list.Count == 0)
                {
                    return -1;
                }
                return list[0].status;
            }
        }


        /// <summary>
        /// vaanmeldungonr is sent as detailonr and the rest in the body; anmerkung must be non-null
        /// because ToString is called on it. First reply item or null.
        /// </summary>
        public async Task<jsonStatusResponse> setVaAnmeldungVerein(int vaonr, int statustypid, string anmerkung, int vaanmeldungonr, string datum)
        {
            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter();            
            param.Add(new KeyValuePair<string, string>("cmd", "setvaanmeldungverein"));
            param.Add(new KeyValuePair<string, string>("detailonr", vaanmeldungonr.ToString()));

            var itemValues = new List<JsonKeyValuePair>();
            itemValues.Add(new JsonKeyValuePair("vaonr", vaonr.ToString()));
            itemValues.Add(new JsonKeyValuePair("statustypid", statustypid.ToString()));
            itemValues.Add(new JsonKeyValuePair("anmerkung", anmerkung.ToString()));
            itemValues.Add(new JsonKeyValuePair("datum", datum));
           
            var serializer = new DataContractJsonSerializer(itemValues.GetType());
            using (var ms = new MemoryStream())
            {
                serializer.WriteObject(ms, itemValues);
                ms.Seek(0, SeekOrigin.Begin);
                StreamContent sc = new StreamContent(ms);

                var list = await postData("setdata.axd", param, sc);
                if (list == null || list.Count == 0)
                {
                    return null;
                }
                return list[0];
            }
        }

        /// <summary>
        /// Sends setkioskplayer with player id and description in the body without refreshing the
        /// token first.
        /// </summary>
        public async Task<List<jsonStatusResponse>> setKioskPlayer(string playerId, string playerBez)
        {
            List<KeyValuePair<string, string>> param = getCommonParameter();
            param.Add(new KeyValuePair<string, string>("cmd", "setkioskplayer"));

            var itemValues = new List<JsonKeyValuePair>();
            itemValues.Add(new JsonKeyValuePair("playerid", playerId));
            itemValues.Add(new JsonKeyValuePair("playerbez", playerBez));

            var serializer = new DataContractJsonSerializer(itemValues.GetType());
            using (var ms = new MemoryStream())
            {
                serializer.WriteObject(ms, itemValues);
                ms.Seek(0, SeekOrigin.Begin);
                StreamContent sc = new StreamContent(ms);

                // The raw postData result is returned, so there is no conversion of an empty reply
                // to null here.
                return await postData("setdata.axd", param, sc);
            }
        }

        /// <summary>
        /// Sends resetschnitzeljagd for detailonr with nickname, email and device id in the body;
        /// detailonr must be non-null because ToString is called on it. True when the first reply
        /// has status 0.
        /// </summary>
        public async Task<bool> resetSchnitzeJagd(string detailonr, string nickname, string email)
        {
            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter();
            param.Add(new KeyValuePair<string, string>("cmd", "resetschnitzeljagd"));
            param.Add(new KeyValuePair<string, string>("detailonr", detailonr.ToString()));         
            
            var itemValues = new List<JsonKeyValuePair>();
            itemValues.Add(new JsonKeyValuePair("email", email));
            itemValues.Add(new JsonKeyValuePair("nickname", nickname));
            itemValues.Add(new JsonKeyValuePair("deviceId", AppUniqueDeviceId ?? AppDeviceId));            

            var serializer = new DataContractJsonSerializer(itemValues.GetType());
            using (var ms = new MemoryStream())
            {
                serializer.WriteObject(ms, itemValues);
                ms.Seek(0, SeekOrigin.Begin);
                StreamContent sc = new StreamContent(ms);

                var list = await postData("setdata.axd", param, sc);
                return isSetDataSuccess(list);
            }
        }
      
        //register cmd
        public async Task<bool> setPush(List<pushTags> activeTags, bool initialRegister, bool reset)
        {
            // Builds the tags array as setLogin does, but activeTags has no null check here and
            // must be a list; an empty list gives [].
            StringBuilder sbPushTags = new StringBuilder();
            foreach (pushTags tag in activeTags)
            {
                sbPushTags.AppendFormat(", \"{0}\"",tag.getPushTag());
            }
            if (sbPushTags.Length > 0)
            {
                // Removes the leading ", " written before the first tag.
                sbPushTags.Remove(0, 2);
            }
            sbPushTags.Insert(0, "[");
            sbPushTags.Append("]");

            await VerifyAccessToken();

            // The stored RefreshToken flag is read before the request and sent as tokenchanged.
            bool tokenchanged = SqlDatabase.getSetting<bool>(0, userSetting.SettingType.RefreshToken);

            // true keeps gnr at Gnr even after OnrGnr was set, so registration always names this
            // instance's municipality.
            List<KeyValuePair<string, string>> param = getCommonParameter(true);            
            param.Add(new KeyValuePair<string, string>("cmd", "registertag"));

            //pushGid is only allowed to be null in first push register call
            if (PushGid != null) {
                param.Add(new KeyValuePair<string, string>("pgid", PushGid.ToString()));
            }
            param.Add(new KeyValuePair<string, string>("tokenchanged", tokenchanged.ToString()));
            // AppDeviceId must be set here: Uri.EscapeDataString throws on null.
            param.Add(new KeyValuePair<string, string>("deviceRegId", Uri.EscapeDataString(AppDeviceId)));
            if (!string.IsNullOrEmpty(AppUniqueDeviceId))
            {
                // deviceId is added only when non-empty, while deviceRegId is always sent.
                param.Add(new KeyValuePair<string, string>("deviceId", Uri.EscapeDataString(AppUniqueDeviceId)));
            }        
			param.Add(new KeyValuePair<string, string>("platformid", ((int)AppPushPlatform).ToString()));
            // register and new carry initialRegister and reset as True or False.
            param.Add(new KeyValuePair<string, string>("register", initialRegister.ToString()));
            param.Add(new KeyValuePair<string, string>("new", reset.ToString()));
            param.Add(new KeyValuePair<string, string>("isplayserviceavailable", isPlayServiceAvailable.ToString()));
            param.Add(new KeyValuePair<string, string>("manufactor", Uri.EscapeDataString(manufactor)));

            // The tags array goes in a form-encoded body under tags rather than in JSON.
            FormUrlEncodedContent frm = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>() { new KeyValuePair<string, string>("tags", sbPushTags.ToString()) });
            var list = await postData("setpush.axd", param, frm);
            if(list == null || list.Count == 0)
            {
                return false;
            }

            // Side effects happen only for a non-empty response; an empty one still returns the
            // success flag below but changes nothing.
            if (!string.IsNullOrEmpty(list[0].response))
            {
                if (tokenchanged)
                {
                    // Cleared only after a non-empty response, so a failed call sends tokenchanged
                    // True again on the next registration.
                    SqlDatabase.setSetting<bool>(0, userSetting.SettingType.RefreshToken, false);
                }
                Guid newPushGid = Guid.Empty;
                // A response that is not a Guid is set back to Guid.Empty, so the check below
                // skips it and PushGid stays as it was.
                if (!Guid.TryParse(list[0].response, out newPushGid))
                {
                    newPushGid = Guid.Empty;
                }
                if (newPushGid != Guid.Empty)
                {
                    PushGid = newPushGid.ToString();
                    // Stored under the global setting id 0, which is where the constructor loads
                    // it from.
                    SqlDatabase.setSetting<string>(0, userSetting.SettingType.PushGid, newPushGid.ToString());
                }
            }
            // Returns the reply's success flag rather than its status.
            return list[0].success;
        }


        /// <summary>
        /// Sends setfavoritencount to setpush.axd with the same device and push fields as setPush
        /// plus favoritenAnzahl; returns the raw reply, which may be null.
        /// </summary>
        public async Task<List<jsonStatusResponse>> setFavoritenAnzahl(int favoritenAnzahl)
        {
            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter(true);
            param.Add(new KeyValuePair<string, string>("cmd", "setfavoritencount"));

            //pushGid is only allowed to be null in first push register call
            if (PushGid != null)
            {
                param.Add(new KeyValuePair<string, string>("pgid", PushGid.ToString()));
            }
            param.Add(new KeyValuePair<string, string>("deviceRegId", Uri.EscapeDataString(AppDeviceId)));
            if (!string.IsNullOrEmpty(AppUniqueDeviceId))
            {
                param.Add(new KeyValuePair<string, string>("deviceId", Uri.EscapeDataString(AppUniqueDeviceId)));
            }

            param.Add(new KeyValuePair<string, string>("favoritenAnzahl", favoritenAnzahl.ToString()));   
            param.Add(new KeyValuePair<string, string>("platformid", ((int)AppPushPlatform).ToString()));
            param.Add(new KeyValuePair<string, string>("isplayserviceavailable", isPlayServiceAvailable.ToString()));
            param.Add(new KeyValuePair<string, string>("manufactor", Uri.EscapeDataString(manufactor)));
            return await postData("setpush.axd", param);
        }

        /// <summary>
        /// Runs only with a non-empty AppUniqueDeviceId and returns null without any request
        /// otherwise; there is no token refresh, and favGnr and removed go in the parameters.
        /// </summary>
        public async Task<List<jsonStatusResponse>> setFavorit(int favGnr, bool removed = false)
        {            
            if (!string.IsNullOrEmpty(AppUniqueDeviceId))
            {
                List<KeyValuePair<string, string>> param = getCommonParameter(true);
                param.Add(new KeyValuePair<string, string>("cmd", "setfavorit"));

                param.Add(new KeyValuePair<string, string>("deviceId", Uri.EscapeDataString(AppUniqueDeviceId)));

                param.Add(new KeyValuePair<string, string>("favgnr", favGnr.ToString()));
                param.Add(new KeyValuePair<string, string>("removed", removed.ToString()));                
                param.Add(new KeyValuePair<string, string>("platformid", ((int)AppPushPlatform).ToString()));
                param.Add(new KeyValuePair<string, string>("isplayserviceavailable", isPlayServiceAvailable.ToString()));
                param.Add(new KeyValuePair<string, string>("manufactor", Uri.EscapeDataString(manufactor)));
                return await postData("setdata.axd", param);  
            }

            return null;
        }

        /// <summary>
        /// No token refresh; rfId and kundennummer are added to the form body only when non-empty,
        /// so with neither the body is an empty form. True when the first reply has status 0.
        /// </summary>
        public async Task<bool> setUserLoggedInForTalberex(string rfId = null, string kundennummer = null, bool abmelden = false)
        {
            List<KeyValuePair<string, string>> param = getCommonParameter(true);
            param.Add(new KeyValuePair<string, string>("cmd", "setuserloggedinfortalberex"));
            param.Add(new KeyValuePair<string, string>("talberexlogout", abmelden.ToString()));

            List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
            if (!string.IsNullOrEmpty(rfId))
            {
                values.Add(new KeyValuePair<string, string>("rfId", rfId.ToString()));
            }
            if (!string.IsNullOrEmpty(kundennummer))
            {
                values.Add(new KeyValuePair<string, string>("kundennummer", kundennummer.ToString()));
            }

            FormUrlEncodedContent frm = new FormUrlEncodedContent(values);

            var list = await postData("setdata.axd", param, frm);
            return isSetDataSuccess(list);
        }


        /// <summary>
        /// Same pattern as setUserLoggedInForTalberex with a single optional citizenId;
        /// gemeindekartelogout carries abmelden as True or False.
        /// </summary>
        public async Task<bool> setUserLoggedInForGemeindekarte(string citizenId = null, bool abmelden = false)
        {
            List<KeyValuePair<string, string>> param = getCommonParameter(true);
            param.Add(new KeyValuePair<string, string>("cmd", "setuserloggedinforgemeindekarte"));           
            param.Add(new KeyValuePair<string, string>("gemeindekartelogout", abmelden.ToString()));

            List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
            if (!string.IsNullOrEmpty(citizenId))
            {
                values.Add(new KeyValuePair<string, string>("citizenId", citizenId.ToString()));
            }
            
            FormUrlEncodedContent frm = new FormUrlEncodedContent(values);

            var list = await postData("setdata.axd", param, frm);
            return isSetDataSuccess(list);
        }

        /// <summary>
        /// Sends testpush with the push and device fields; returns null without any request when
        /// AppDeviceId is empty, and otherwise the raw reply.
        /// </summary>
        public async Task<List<jsonStatusResponse>> testPush()
        {
            if (string.IsNullOrEmpty(AppDeviceId))
            {
                return null;
            }

            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter(true);
            param.Add(new KeyValuePair<string, string>("cmd", "testpush"));                        

            //pushGid is only allowed to be null in first push register call
            if (PushGid != null)
            {
                param.Add(new KeyValuePair<string, string>("pgid", PushGid.ToString()));
            }
            param.Add(new KeyValuePair<string, string>("deviceRegId", Uri.EscapeDataString(AppDeviceId)));
            if (!string.IsNullOrEmpty(AppUniqueDeviceId))
            {
                param.Add(new KeyValuePair<string, string>("deviceId", Uri.EscapeDataString(AppUniqueDeviceId)));
            }
			param.Add(new KeyValuePair<string, string>("platformid", ((int)AppPushPlatform).ToString()));
            param.Add(new KeyValuePair<string, string>("isplayserviceavailable", isPlayServiceAvailable.ToString()));
            param.Add(new KeyValuePair<string, string>("manufactor", Uri.EscapeDataString(manufactor)));

            var list = await postData("setpush.axd", param);
            // As in setPush, a non-empty Guid in the response becomes the new PushGid in memory
            // and settings; tokenchanged is neither sent nor cleared here.
            if (list != null && list.Count > 0 && !string.IsNullOrEmpty(list[0].response))
            {
                Guid newPushGid = Guid.Empty;
                if (!Guid.TryParse(list[0].response, out newPushGid))
                {
                    newPushGid = Guid.Empty;
                }
                if (newPushGid != Guid.Empty)
                {
                    PushGid = newPushGid.ToString();
                    SqlDatabase.setSetting<string>(0, userSetting.SettingType.PushGid, newPushGid.ToString());
                }
            }
            // The reply is returned even when null or empty.
            return list;
        }

        /// <summary>
        /// werte become a comma list: [3, 5] gives ",3,5", and removing the first character leaves
        /// "3,5"; null or empty gives an empty string.
        /// </summary>
        public async Task<bool> setTelevoting(int televotingOnr, List<int> werte)
        {
            StringBuilder sbWerte = new StringBuilder();
            if (werte != null)
            {
                foreach (int wert in werte)
                {
                    sbWerte.AppendFormat(",{0}", wert);
                }
            }
            if (sbWerte.Length > 0)
            {
                sbWerte.Remove(0, 1);
            }

            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter();
            param.Add(new KeyValuePair<string, string>("cmd", "settelevoting"));
            // deviceId is a parameter here, escaped, with the null-only fallback to AppDeviceId;
            // if both are null the escape throws.
            param.Add(new KeyValuePair<string, string>("deviceId", Uri.EscapeDataString(AppUniqueDeviceId ?? AppDeviceId)));
            param.Add(new KeyValuePair<string, string>("detailonr", televotingOnr.ToString()));

            // The comma list travels in a form body under values; the result is true when the
            // first reply has status 0.
            FormUrlEncodedContent frm = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>() { new KeyValuePair<string, string>("values", sbWerte.ToString()) });

            var list = await postData("setdata.axd", param, frm);
            return isSetDataSuccess(list);
        }

        /// <summary>
        /// Builds the same comma list as setTelevoting, but values, device id and voter details go
        /// in a JSON body under settelevoting-json; null on an empty reply.
        /// </summary>
        public async Task<List<jsonStatusResponse>> setTelevotingJson(int televotingOnr, List<int> werte, 
            string vorname, string nachname, string plz, string ort, string strasse, string hnr, string geburtsdatum, string sicherheitscode)
        {
            StringBuilder sbWerte = new StringBuilder();
            if (werte != null)
            {
                foreach (int wert in werte)
                {
                    sbWerte.AppendFormat(",{0}", wert);
                }
            }
            if (sbWerte.Length > 0)
            {
                sbWerte.Remove(0, 1);
            }

            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter();
            param.Add(new KeyValuePair<string, string>("cmd", "settelevoting-json"));            
            param.Add(new KeyValuePair<string, string>("detailonr", televotingOnr.ToString()));

            var itemValues = new List<JsonKeyValuePair>();
            itemValues.Add(new JsonKeyValuePair("values", sbWerte.ToString()));
            itemValues.Add(new JsonKeyValuePair("deviceId", AppUniqueDeviceId ?? AppDeviceId));
            itemValues.Add(new JsonKeyValuePair("vorname", vorname));
            itemValues.Add(new JsonKeyValuePair("nachname", nachname));
            itemValues.Add(new JsonKeyValuePair("plz", plz));
            itemValues.Add(new JsonKeyValuePair("ort", ort));
            itemValues.Add(new JsonKeyValuePair("strasse", strasse));
            itemValues.Add(new JsonKeyValuePair("hnr", hnr));
            itemValues.Add(new JsonKeyValuePair("gebdatum", geburtsdatum));
            itemValues.Add(new JsonKeyValuePair("sicherheitscode", sicherheitscode));


            var serializer = new DataContractJsonSerializer(itemValues.GetType());
            using (var ms = new MemoryStream())
            {
                serializer.WriteObject(ms, itemValues);
                ms.Seek(0, SeekOrigin.Begin);
                StreamContent sc = new StreamContent(ms);

                var list = await postData("setdata.axd", param, sc);
                if (list == null || list.Count == 0)
                {
                    return null;
                }
                return list;
            }
        }

        /// <summary>
        /// Sends settelevotingaccess-json with device id and voter details but no values; null on
        /// an empty reply.
        /// </summary>
        public async Task<List<jsonStatusResponse>> setTelevotingAccessJson(int televotingOnr,
            string vorname, string nachname, string plz, string ort, string strasse, string hnr, string geburtsdatum, string sicherheitscode)
        {
            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter();
            param.Add(new KeyValuePair<string, string>("cmd", "settelevotingaccess-json"));            
            param.Add(new KeyValuePair<string, string>("detailonr", televotingOnr.ToString()));

            var itemValues = new List<JsonKeyValuePair>();            
            itemValues.Add(new JsonKeyValuePair("deviceId", AppUniqueDeviceId ?? AppDeviceId));
            itemValues.Add(new JsonKeyValuePair("vorname", vorname));
            itemValues.Add(new JsonKeyValuePair("nachname", nachname));
            itemValues.Add(new JsonKeyValuePair("plz", plz));
            itemValues.Add(new JsonKeyValuePair("ort", ort));
            itemValues.Add(new JsonKeyValuePair("strasse", strasse));
            itemValues.Add(new JsonKeyValuePair("hnr", hnr));
            itemValues.Add(new JsonKeyValuePair("gebdatum", geburtsdatum));
            itemValues.Add(new JsonKeyValuePair("sicherheitscode", sicherheitscode));

            var serializer = new DataContractJsonSerializer(itemValues.GetType());
            using (var ms = new MemoryStream())
            {
                serializer.WriteObject(ms, itemValues);
                ms.Seek(0, SeekOrigin.Begin);
                StreamContent sc = new StreamContent(ms);

                var list = await postData("setdata.axd", param, sc);
                if (list == null || list.Count == 0)
                {
                    return null;
                }
                return list;
            }
        }

        /// <summary>
        /// Uses IsNullOrEmpty rather than ??, so an empty AppUniqueDeviceId falls back to
        /// AppDeviceId, and with neither set no deviceId is sent at all.
        /// </summary>
        public async Task<bool> setNotavailable()
        {
            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter();
            param.Add(new KeyValuePair<string, string>("cmd", "notavailable"));
            if (!string.IsNullOrEmpty(AppUniqueDeviceId))
            {
                param.Add(new KeyValuePair<string, string>("deviceId", Uri.EscapeDataString(AppUniqueDeviceId)));
            }
            else if (!string.IsNullOrEmpty(AppDeviceId))
            {
                param.Add(new KeyValuePair<string, string>("deviceId", Uri.EscapeDataString(AppDeviceId)));
            }

            var list = await postData("setdata.axd", param);
            return isSetDataSuccess(list);
        }

        /// <summary>
        /// Ends this device's warning notifications of the municipality (Gnr) on the push server.
        /// </summary>
        public async Task<bool> unsubscribeWarningNotification()
        {
            await VerifyAccessToken();

            // true keeps gnr at Gnr, as in the other push calls; AppDeviceId must be non-null for
            // the escape below.
            List<KeyValuePair<string, string>> param = getCommonParameter(true);
            param.Add(new KeyValuePair<string, string>("cmd", "unsubscribewarningnotification"));
            if (PushGid != null)
            {
                param.Add(new KeyValuePair<string, string>("pgid", PushGid.ToString()));
            }
            param.Add(new KeyValuePair<string, string>("deviceRegId", Uri.EscapeDataString(AppDeviceId)));
            if (!string.IsNullOrEmpty(AppUniqueDeviceId))
            {
                param.Add(new KeyValuePair<string, string>("deviceId", Uri.EscapeDataString(AppUniqueDeviceId)));
            }

            var list = await postData("setpush.axd", param);
            return isSetDataSuccess(list);
        }

        /// <summary>
        /// deviceId is chosen as in setNotavailable; Voltage, sent as batterylevel, is formatted
        /// with the current culture, instanceId is lower-cased and escaped only when non-empty, and
        /// gesehen travels as True or False.
        /// </summary>
        public async Task<bool> setBeaconDiscovered(string instanceId, float Voltage, bool gesehen)
        {
            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter();
            param.Add(new KeyValuePair<string, string>("cmd", "setbeacondiscovered"));
            if (!string.IsNullOrEmpty(AppUniqueDeviceId))
            {
                param.Add(new KeyValuePair<string, string>("deviceId", Uri.EscapeDataString(AppUniqueDeviceId)));
            }
            else if (!string.IsNullOrEmpty(AppDeviceId))
            {
                param.Add(new KeyValuePair<string, string>("deviceId", Uri.EscapeDataString(AppDeviceId)));
            }

            param.Add(new KeyValuePair<string, string>("batterylevel", Voltage.ToString()));
            if (!string.IsNullOrEmpty(instanceId))
            {
                param.Add(new KeyValuePair<string, string>("instanceid", Uri.EscapeDataString(instanceId.ToLower())));
            }

            param.Add(new KeyValuePair<string, string>("gesehen", gesehen.ToString()));

            var list = await postData("setdata.axd", param);
            return isSetDataSuccess(list);
        }

        /// <summary>
        /// Sends only gnr, cmd and msgId plus optional ids, with no common parameters and no token
        /// refresh, through postSimpleData; pushId is sent only when above 0, so the int.MinValue
        /// default leaves it out.
        /// </summary>
        public async Task<bool> setPushEmpfangsDatum(Guid msgId, int pushId = int.MinValue, string pgid = null)
        {           
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            // gnr is always this instance's Gnr, never OnrGnr.
            param.Add(new KeyValuePair<string, string>("gnr", Gnr.ToString()));
            param.Add(new KeyValuePair<string, string>("cmd", "setpushempfangsdatum"));
            param.Add(new KeyValuePair<string, string>("msgId", msgId.ToString()));
            if (pushId > 0)
            {
                param.Add(new KeyValuePair<string, string>("pushtrackingid", pushId.ToString()));
            }

            if (!string.IsNullOrEmpty(pgid))
            {
                param.Add(new KeyValuePair<string, string>("pgid", pgid.ToString()));
            }

            var list = await postSimpleData("setdata.axd", param);
            return isSetDataSuccess(list);
        }

        /// <summary>
        /// setPushGelesen
        /// </summary>
        public async Task<bool> setPushGelesen(Guid msgId, int detailOnr, int infoserviceOnr = int.MinValue, int pushId = int.MinValue, string pgid = null)
        {
            // The read mark is stored locally before the request, so it stays even when the post
            // fails; Onr is infoserviceOnr when above 0, else detailOnr.
            SqlDatabase.pushMsgReadAdd(new pushMsgRead() { Gnr = Gnr, MsgId = msgId, Onr = infoserviceOnr > 0 ? infoserviceOnr : detailOnr, PushId = pushId, ReadDate = DateTime.UtcNow });

            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            param.Add(new KeyValuePair<string, string>("gnr", Gnr.ToString()));
            param.Add(new KeyValuePair<string, string>("cmd", "setpushgelesen"));
            param.Add(new KeyValuePair<string, string>("msgId", msgId.ToString()));
            if (pushId > 0)
            {
                param.Add(new KeyValuePair<string, string>("pushtrackingid", pushId.ToString()));
            }

            // An explicit pgid wins; otherwise the static PushGid is used when set, and with
            // neither no pgid is sent.
            if (!string.IsNullOrEmpty(pgid))
            {
                param.Add(new KeyValuePair<string, string>("pgid", pgid.ToString()));
            }
            else if (!string.IsNullOrEmpty(PushGid))
            {
                param.Add(new KeyValuePair<string, string>("pgid", PushGid.ToString()));
            }

            // int.MinValue means no detailonr; any other value, 0 and negatives included, is sent.
            if (detailOnr != int.MinValue)
            {
                param.Add(new KeyValuePair<string, string>("detailonr", detailOnr.ToString()));
            }

            // Unlike setPushEmpfangsDatum this goes through postData, still without common
            // parameters or a token refresh.
            var list = await postData("setdata.axd", param);
            return isSetDataSuccess(list);
        }

        /// <summary>
        /// setPushGeloescht
        /// </summary>
        public async Task<bool> setPushGeloescht(Guid msgId, int DetailOnr = int.MinValue)
        {
            // Sends gnr, cmd, msgId and the optional detailonr only, with no token refresh;
            // int.MinValue again means no detailonr.
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            param.Add(new KeyValuePair<string, string>("gnr", Gnr.ToString()));
            param.Add(new KeyValuePair<string, string>("cmd", "setpushgeloescht"));
            param.Add(new KeyValuePair<string, string>("msgId", msgId.ToString()));
            
            if (DetailOnr != int.MinValue)
            {
                param.Add(new KeyValuePair<string, string>("detailonr", DetailOnr.ToString()));
            }

            var list = await postData("setdata.axd", param);
            return isSetDataSuccess(list);
        }

        /// <summary>
        /// nickname, email and the chosen device id are escaped before going into the parameters,
        /// so none of them may be null.
        /// </summary>
        public async Task<bool> setSchnitzelJagdGeraetePoi(int poiOnr, string nickname, string email)
        {
            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter();
            param.Add(new KeyValuePair<string, string>("cmd", "schnitzeljagdgeraete"));
            param.Add(new KeyValuePair<string, string>("nickname", Uri.EscapeDataString(nickname)));
            param.Add(new KeyValuePair<string, string>("email", Uri.EscapeDataString(email)));
            param.Add(new KeyValuePair<string, string>("deviceId", Uri.EscapeDataString(AppUniqueDeviceId ?? AppDeviceId)));
            
            param.Add(new KeyValuePair<string, string>("detailonr", poiOnr.ToString()));
            var list = await postData("setdata.axd", param);
            return isSetDataSuccess(list);
        }

        /// <summary>
        /// Sends the kiosk's own kioskGnr as gnr instead of this instance's, with playeronr only
        /// when above 0; no token refresh and no common parameters.
        /// </summary>
        public async Task<bool> setKioskLastSeen(int kioskPlayerOnr, int kioskGnr)
        {
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            param.Add(new KeyValuePair<string, string>("gnr", kioskGnr.ToString()));
            if (kioskPlayerOnr > 0)
            {
                param.Add(new KeyValuePair<string, string>("playeronr", kioskPlayerOnr.ToString()));
            }
            param.Add(new KeyValuePair<string, string>("cmd", "setkiosklastseen"));

            var list = await postData("setdata.axd", param);
            return isSetDataSuccess(list);
        }

        #endregion        

        #region members the app's screens call

        /// <summary>
        /// Passes a null domain, so the default endpoint is used and the test-server setting is
        /// never consulted.
        /// </summary>
        public Gem2GoHttpConnection(int gnr, int sprachId) : this(gnr, sprachId, null)
        {
        }

        /// <summary>
        /// the connection opened last (not a class-only one)
        /// </summary>
        public static Gem2GoHttpConnection instance { get; private set; }

        /// <summary>
        /// user name and password of the last successful login over this connection
        /// </summary>
        public string Username { get; private set; }
        /// <summary>
        /// Held in memory as plain text next to Username once setLogin succeeds.
        /// </summary>
        public string Password { get; private set; }

        /// <summary>
        /// a session id is set after login
        /// </summary>
        public bool loggedIn
        {
            // Only the presence of a session id counts; nothing is checked against the server.
            get { return !string.IsNullOrEmpty(SessionId); }
        }

        /// <summary>
        /// http request for getData.axd with the given parameters; first element of the reply
        /// </summary>
        public async Task<T> getData<T>(string cmd, params KeyValuePair<string, string>[] parms) where T : jsonDataItem
        {
            // Goes through getDataList(cmd), so it gets the token refresh, common parameters and
            // empty-reply retries before taking the first item.
            List<T> list = await getDataList<T>(cmd, parms);
            if (list == null || list.Count == 0)
            {
                return null;
            }
            return list[0];
        }

        /// <summary>
        /// whether onr is one of the first five top entries of the municipality's start page
        /// </summary>
        public Task<bool> isTop5(int onr)
        {
            // Reads the local database only, taking the first five entries in the order
            // gemeindeTopNewsGet returns them; with fewer than five it checks all of them.
            return Task.FromResult(SqlDatabase.gemeindeTopNewsGet(Gnr).Take(5).Any(x => x.Onr == onr));
        }

        /// <summary>
        /// tells the server about a change (cmd, e.g. setfav) with the given values; returns the reply's status under "status"
        /// </summary>
        public async Task<Dictionary<string, int>> getNotification(string cmd, int detailOnr, Dictionary<string, int> values)
        {
            await VerifyAccessToken();

            List<KeyValuePair<string, string>> param = getCommonParameter();
            param.Add(new KeyValuePair<string, string>("cmd", cmd));
            // detailonr only when above 0; each value key is escaped and each int value written as
            // text.
            if (detailOnr > 0)
            {
                param.Add(new KeyValuePair<string, string>("detailonr", detailOnr.ToString()));
            }
            if (values != null)
            {
                foreach (var v in values)
                {
                    param.Add(new KeyValuePair<string, string>(Uri.EscapeDataString(v.Key), v.Value.ToString()));
                }
            }

            var list = await postData("setdata.axd", param);
            // Always returns a new dictionary with one entry: the first reply item's status, or -1
            // when there is no reply, for example status 0 on success.
            return new Dictionary<string, int>() { { "status", list == null || list.Count == 0 ? -1 : list[0].status } };
        }

        /// <summary>
        /// referral programme of the logged-in user; a non-empty referralCode asks to change the user's code to it
        /// </summary>
        public async Task<jsonReferral> GetReferralData(string referralCode)
        {
            // referralcode is escaped and sent only when non-empty, so an empty or null code gives
            // a request without it.
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            if (!string.IsNullOrEmpty(referralCode))
            {
                param.Add(new KeyValuePair<string, string>("referralcode", Uri.EscapeDataString(referralCode)));
            }
            // getData returns the first reply item or null.
            return await getData<jsonReferral>("bonusweltreferral", param.ToArray());
        }

        /// <summary>
        /// saves the contact data of the logged-in user (updateUser); returns the saved data, or null when the server refused
        /// </summary>
        public async Task<jsonKontaktdaten> saveKontaktAsync(string anrede, string email, string vtitel, string vname, string ntitel, string name, string str, string hnr, string plz, string ort, string telefon, string www, string user, string pwd)
        {
            // An anrede that does not parse as a whole number becomes 0.
            int.TryParse(anrede, out int anredeId);
            // Arguments are mapped to updateUser's order: name to nname, ntitel to htitel, telefon
            // to mobil and www to web; email, user and pwd are not sent.
            var list = await updateUser(anredeId, vtitel, vname, name, ntitel, plz, ort, str, hnr, telefon, www);
            if (!isSetDataSuccess(list))
            {
                return null;
            }
            // The returned object is built from the inputs, not from the server's reply, so it
            // includes email even though that was not sent.
            return new jsonKontaktdaten() { anrede = anrede, email = email, vtitel = vtitel, vname = vname, ntitel = ntitel, name = name, str = str, hnr = hnr, plz = plz, ort = ort, telefon = telefon, www = www };
        }

        /// <summary>
        /// logs the user out of the Gemeindekarte on the server
        /// </summary>
        public async Task<bool> gemeindekarteLogout()
        {
            // A null citizenId and abmelden true send only the logout flag with an empty form.
            return await setUserLoggedInForGemeindekarte(null, true);
        }

        /// <summary>
        /// deletes the Gemeindekarte history of the stored citizen on the server
        /// </summary>
        public async Task<bool> gemeindekarteDeleteHistory()
        {
            // No token refresh; the true argument keeps gnr at Gnr.
            List<KeyValuePair<string, string>> param = getCommonParameter(true);
            param.Add(new KeyValuePair<string, string>("cmd", "gemeindekartedeletehistory"));

            List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
            // The citizen id comes from the setting stored under this instance's Gnr, not the
            // global id 0 the constructor reads; without one the form body is empty.
            string citizenId = SqlDatabase.getSetting<string>(Gnr, userSetting.SettingType.GemeindeKarteCitizenId);
            if (!string.IsNullOrEmpty(citizenId))
            {
                values.Add(new KeyValuePair<string, string>("citizenId", citizenId));
            }

            var list = await postData("setdata.axd", param, new FormUrlEncodedContent(values));
            return isSetDataSuccess(list);
        }

        #endregion

        #region intern helper
        /// <summary>
        /// check if tye has entrys fro roles and frontendusers.
        /// they are not restricted, bat are available to everyone!
        /// </summary>
        /// <param name="jsonType">type to check</param>
        /// <returns>true if objekt will automaticly be hidden</returns>
        bool CheckRoles(Type jsonType)
        {
            // Returns false for the six listed types and true for any other, matching by exact
            // type: the first check compares against jsonGemeindePushListItem itself, the other
            // five against List types, so a List<jsonGemeindePushListItem> or a single
            // jsonFaqListItem gives true.
            if (jsonType == typeof(jsonGemeindePushListItem))
            {
                return false;
            }
            if (jsonType == typeof(List<jsonNotificationListItem>))
            {
                return false;
            }
            if (jsonType == typeof(List<jsonNotAvailable>))
            {
                return false;
            }
            if (jsonType == typeof(List<jsonFaqListItem>))
            {
                return false;
            }
            if (jsonType == typeof(List<jsonGemeindeFotos>))
            {
                return false;
            }
            if (jsonType == typeof(List<jsonGemeindeInfo>))
            {
                return false;
            }

            //all other entrys are not visible if the have roles and user is not logged in
            return true;
        }
        #endregion

        #region enums
        /// <summary>
        /// getData and getDataList(ki) can turn members into cmd text with ToString, so renaming a
        /// member changes what the server receives. Members without explicit values are numbered
        /// from 0 in declaration order, so inserting one shifts the numbers of every member after
        /// it.
        /// </summary>
        public enum Gem2GoFunktion
        {
            undefined,
            textSearch,
            kalenderTermine,
            externallink,
            gsbranchenlist,
            gemeindelist,
            getText,
            gmdconfig,
            zeitunglist,
            zeitung,
            gemeindeinfo,
            veranstaltunglist,
            veranstaltunglistfromkat,
            veranstaltung,
            newslist,
            news,
            newslistfromkat,
            rss,
            gslist,
            branchenlist,
            gelbeseite,
            gelbeseitelist,
            gsbycustombranche,
            zusatzseitelist,
            zusatzseite,
            zusatzseitelistfromkat,
            fotogalerielist,
            fotogalerie,
            fuehrungspersonlist,
            personlist,
            person,
            notdienstlist,
            notdienst,
            gemeindebetrieblist,
            gemeindebetrieblistfromkat,
            gemeindebetrieb,
            zustaendigkeit,
            zustaendigkeitlist,
            abteilung,
            abteilunglist,
            personlistabteilung,
            amtlichertermin,
            amtlicherterminlist,
            gremium,
            gremiumlist,
            gebuehrlist,
            gebuehr,
            personlistgremium,
            foerderunglist,
            foerderung,
            notruflist,
            notruf,
            anfragelist,
            anfrage,
            presseinfolist,
            presseinfo,
            dateilist,
            dateilistfromkat,
            datei,
            sitzungsprotokolllist,
            sitzungsprotokoll,
            sprechzeiten,
            kalendertyplist,
            kalenderlist,
            kalenderlistgelbeseite,
            kalender,
            amtstafellist,
            amtstafel,
            sehenswuerdigkeitlist,
            sehenswuerdigkeit,
            televotinglist,
            televoting,
            routeskat,
            routeslist,
            routes,
            poikat,
            poilist,
            poi,
            joblist,
            job,
            immobilienlist,
            immobilie,
            lebenslagelist,
            lebenslage,
            lebenslagepage,
            push,
            notificationlist,
            notification,
            faqlist,
            faq,
            notavailable,
            muellkalenderstrassenlist,
            ortsplan,
            schnitzeljagdlist,
            schnitzeljagd,
            award,
            qrscan,
            schnitzljagdPlan,
            amtstafellistfromkat,
            veranstaltunglistgelbeseite,
            amtstafelsgvlist,
            amtstafelsgv,
            pdf,
            autopdf,
            gsbycustombranchen,
            gsbycustombranchenfilter,
            strassenlist,
            strasseSearch,
            strasseSearchIndependet,
            archivlist,
            archivlistfromkat,
            archiv,
            linklist,
            linklistfromkat,
            verordnunglist,
            verordnunglistfromkat,
            verordnung,
            vorroute,
            vorroutepreis,
            vorpreis,
            beschluessesgvlist,
            beschluessesgv,
            bildnachweislist,
            fundamtlist,
            fundamt,
            videolist,
            videolistfromkat,
            video,
            wahllist,
            wahl,
            sprengel,
            login,
            htmlView,
            appsettings,
            newpushes,
            newpushesinfo,
            pushstrasse,
            pushinterressen,
            pushbenachrichtigungen,
            pushtest,
            beaconlist,
            beacon,
            amtswegelist,
            amtswege,
            ausschreibunglist,
            ausschreibunglistfromkat,
            ausschreibung,
            datenschutzlist,
            datenschutz,
            authentification,
            themalist,
            themalistpoi,
            themalistroutes,
            themalistfromkat,
            routespoilist,
            poilistfromthema,
            routeslistfromthema,
            reviewObjekt,
            zeitunglistfromkat,
            typolist,
            anfragekategorien,
            kioskplaylist,
            quiz,
            snlogin,
            schnitzeljagdranking,
            schnitzeljagdreset,
            vorabfahrten,
            schnitzeljagdredirect,
            pcard,
            abbreviationslist,
            abbreviations,
            offlinemode,
            sprachenmode,
            inseratlist,
            inseratlistfromkat,
            inserat,
            wetter,
            verordnunglistabteilung,
            gebuehrlistabteilung,
            newslistgelbeseite,
            let_jobprofillist,
            let_jobprofil,
            anfragetext,
            laufschrift,
            hpcregister, 
            barrierefreiheit,
            kommunalvapushes,
            bonusweltunternehmenlist,
            bonusweltcouponlist,
            bonusweltcouponlistfav,
            bonusweltqrscan,
            bonusweltguthaben,
            bonusweltfaqlist,
            bonusweltcoupon,
            bonusweltunternehmen,
            couponlistgelbeseite,
            newslistgelbeseiteforbonusslider,
            bonuswelt,
            bonusweltqrkassascan,
            wasserstandinfo,
            talberexweltbuchungen,
            talberexweltprofil,
            talberexwelttarife,
            bonusweltaffiliate,
            bonusweltqraffiliate,
            formularlist,
            formular,
            gemeindekarteprofil,
            bonusweltlogin,
            bonusweltstempelpasslist,
            bonusweltstempelpass,
            bonusweltstempelpasscollect,
            stempelpasslistgelbeseite,
            highlightitem,
            talberexwelt,
            gemeindekarte,
            bonusweltgewinnspiellist,
            bonusweltgewinnspiel,
            bonusweltpraemienlist,
            zustaendigkeitlistabteilung,
            formularlistabteilung,
            gemeindekartestartscan,
            gemeindekarteopendoor,
            formularlistausschreibung,
            formularlistgemeindebetrieb,
            gemeindekartepermissions,
            gemeindekartehistory,
            gemcardlogout,
            gemcardtransactionen,
            gemcardshop,
            gemcardbetriebe,
            gemcardfaq,
            backToHome,
            gsbyproduktkategorien, 
            bonusweltnews, 
            bonusweltveranstaltung, 
            gemeindekartelogout,
            bonusweltnewslist,
            // names the app's screens and tiles use beside the ones above
            ABTEILUNGDETAIL,
            /// <summary>
            /// This second group is numbered on from the first in the same order, so its numbers
            /// also shift when anything is inserted earlier in the enum.
            /// </summary>
            ABTEILUNGFORMULAR,
            ABTEILUNGGEBUEHREN,
            ABTEILUNGPERSON,
            ABTEILUNGVERORDNUNG,
            ABTEILUNGZUSTAENDIGKEIT,
            A_BinaryLocalRead_SDCard,
            A_HTMLView,
            AbfallSammelpunkt,
            AboEdit,
            Alle_Nachrichten,
            AnfrageGet,
            AnfrageSetSb,
            AnfragetextGetSb,
            AnfragetypenGet,
            Apothekensuche,
            AppSettings_SNProfil,
            AppSettings_SNProfil_Beitreten,
            Arztsuche,
            BENUTZER_ANMELDEN,
            BILDNACHWEIS,
            BONUS_CAMERA_EINSCANNEN,
            BONUS_QRCODE_EINSCANNEN,
            BelririxBus,
            Bestenliste,
            Blog,
            BonusBelegDetail,
            BonusCouponDetail,
            BonusGewinnspielDetail,
            BonuswareScanCode,
            BonuswelPasstStempelEingeloest,
            BonusweltBonusCouponHilfe,
            BonusweltCouponHilfe,
            BonusweltGewinnspielHilfe,
            BonusweltQrScannerHilfe,
            BonusweltStempelpassDetailScanOrPush,
            BonusweltStempelpassHilfe,
            BonusweltUnternehmenHilfe,
            Calendar,
            CardCode,
            ContentPoi,
            ContentPoiSubList,
            ContentRoutes,
            ContentRoutesPoiSubList,
            ContentRoutesSubList,
            DOPushUserSettings,
            DatenschutzlistGetSb,
            DoShowGelbeseiteDetail,
            DoShowVeranstaltungsDetail,
            Document,
            EventsAktuell,
            EventsHeute,
            EventsMorgenWoche,
            ExternalUrl,
            Fnktn_get_strassen,
            Fnktn_save_strasse_muellkalender,
            Fnktn_search_strasse_erfassung,
            Fremdeinträge,
            FuehrungspersonDetail,
            Fundstuecke,
            GM2GO_ARCHIV_DETAIL,
            GM2GO_AUSSCHREIBUNG_DETAIL,
            GM2GO_AUSSCHREIBUNG_FORMULAR_LIST,
            GelbeSeiteEvents,
            GelbeSeiteKalender,
            GelbeSeiteNews,
            GemeindeScreensaver,
            Gemeinde_NeuesAktuelles,
            Gemeinde_VeranstaltungenKalender,
            GeneratedView,
            Geocache,
            GetAmtstafelInhalt,
            GetBeacon,
            GetFormView,
            GetFuehrungsPerson,
            GetGem2GoGlossarDetail,
            GetGemeindeList,
            GetGremiumDetail,
            GetImmobilieDetailList,
            GetLinkView,
            GetPerson3View,
            GetSportDetail,
            GetZusAngebView,
            GetZustl,
            GloableCachedIndexNewsDetail,
            GloableCachedIndexNewsRssDetail,
            HOT_Bonus,
            HOT_Branchen,
            HOT_GelbeSeite,
            HOT_GelbeSeiteKategorien,
            HOT_Gemeindebetriebe,
            HOT_Vereine,
            Inbox,
            KONTAKTABGLEICH_PRUEFEN,
            KachelFunktionShoppingCart,
            KachelFunktionSuche,
            Kfz,
            Kiosk1,
            KioskHintergrund,
            KioskSeite,
            Kiosk_Wetter,
            LV_FORMULAR_GROUP,
            LebenslagenDetailList,
            LebenslagenList,
            ListBadGast,
            ListThemenKat,
            ListThemenPoi,
            ListThemenPoiUndTouren,
            ListThemenTouren,
            LoadRoutenDetail,
            LoadRoutenKatList,
            LoadRoutenList,
            MessageCenter,
            Mitteilungen,
            Muelltermin,
            Muelltouren,
            NewsVeranstaltung,
            NotificationSettings,
            OepnvSpezial,
            OpenInteresse,
            OpenUrl,
            OrganisationDetail,
            POI_DETAILS,
            POI_KATEGORIE,
            POI_LIST,
            Page,
            Parkinformation,
            PingPongTisch,
            PromotionCardDetail,
            PromotionCards,
            QRCodeScan,
            RESULTITEMS,
            R_HTML_FOERDERUNGDETAIL,
            R_HTML_PERSON,
            RewarditAssets,
            SAVE_SETTINGS_MODE,
            SITZUNGSPROTOKOLL_DETAIL,
            SchnitzeljagdProfile,
            SchnitzeljagdToggle,
            SchnitzeljagdViewer,
            SchuelerTransport,
            ScrollTickerText,
            Services_Gemeinde,
            ShowPoiDetails,
            Start,
            Suche,
            TalberexProduct,
            TalberexProfile,
            TalberexTransactions,
            TerminkalenderList,
            Text,
            TorreviaDokSb,
            VANews,
            VERORDNUNGDETAIL,
            Veranstaltungen,
            VeranstaltungenRegion,
            Videoservice,
            Wahlen,
            WatchBeaconList,
            WebSite,
            Webservice,
            ZenbedorDetailerGutschein,
            ZenbedorScanReview,
            Zustaendigkeit_Detail,
            _121_show_beschluss,
            adreslist,
            adressemerkenlist,
            aktuelleZeitung,
            aktuelllist,
            amtDetail,
            amtDropdownList,
            amtList,
            amtlicherTerminDetail,
            amtsdetail_sprechzeitendetail,
            amtstafelDetail,
            amtstafelSolnorenDetail,
            amtstafelSolnorenList,
            amtstafelSolnorenListItem,
            amtstafelSubList,
            amtstafel_details,
            amtstafelkatlist,
            amtstafellistdetail,
            amtstafellistdetaildocument,
            amtswegeMain,
            amtswegeRssFeed,
            anfrageDetail,
            anfrageErweitertDetail,
            anfrageMain,
            anfrageNichtVerfuegbar,
            anfrageTemplates,
            anhang,
            anhang_barriere,
            appAbteilungDetail,
            appAmtlicherTerminDetail,
            archivDetail,
            archivMenu,
            ausschusslisteDetail,
            ausschusslisteList,
            awKalenderMonat,
            awKalenderTyp,
            awardDetail,
            barcodereader,
            baulist,
            bekanntmachungenContent,
            billboardDetail,
            billboardList,
            bindItemDetails,
            binfo_amtswege,
            bons,
            bonusCarousel,
            bonusCoupon,
            bonusCouponFavorites,
            bonusCouponList,
            bonusStempelKarteNr,
            bonusWelcomeH,
            bonus_auftragstatus,
            bonus_gutscheine,
            bonus_light,
            bonus_veranstaltungskalender_standort,
            bonusweltCouponDetail,
            bonusweltCouponView,
            bonusweltGewinnspielDetail,
            bonusweltGuthabenView,
            bonusweltHighlight,
            bonusweltInfoDetail,
            bonusweltKampagne,
            bonusweltPassList,
            bonusweltPassstempel,
            bonusweltPraemienDetail,
            bonusweltPraemienView,
            bonusweltReload,
            bonusweltStempelpassDetail,
            bonusweltStempelpassItem,
            bonusweltStempelpassPrintView,
            bonusweltStempelpassView,
            bonusweltUnternehmenDetail,
            bonusweltUnternehmenView,
            bonusweltUnternehmen_detail_data,
            bonusweltVA,
            bonusweltWasserstandInfo,
            bonusweltWelcome,
            bonusweltcoupons,
            bwInfo,
            bwUnternehmen,
            calendarlistdetail,
            calendarlistdetaildocument,
            calpendePushState,
            category,
            dateiDownload,
            dateiGratis,
            datenschutz_get,
            detailMitterminButton,
            detailOhneterminButton,
            directItemInt,
            directionPlanSearch,
            dms,
            dokumentelist,
            estateNewsGalerie,
            estateNewsKeller,
            faqDetail,
            faq_get,
            favoriten,
            fileview,
            firstlevel_zustaendigkeit,
            foerderdateienDetail,
            foerderdateienList,
            fotodienste,
            fotogalerieDetail,
            fotogalerie_links_detail_2019,
            frmSchnitzelJagdAwardItem,
            fuehrunglist,
            fundamtDetail,
            geb_detail,
            gebuehrenDetail,
            gebuehrenList,
            gelbeseiteBranchenList,
            gelbeseiteDetail,
            gelbeseiteListGastro,
            gelbeseiteListKundenkarte,
            gelbeseiteListView,
            gelbeseiteListView2,
            gelbeseiteListWirtschaft,
            gelbeseiteListWrtV,
            gelbeseite_detail_data,
            gelbeseite_news_detail_data,
            gelbeseite_news_list,
            gelbeseite_veranstaltung_list,
            gelbeseiteinfolist,
            gelbeseiten,
            gelbeseiten_firmen_liste,
            gelbeseitesuche,
            gemAbfallkalender,
            gemCardTransaktionList,
            gemHomeAsTxt,
            gemSnAsTxt,
            gemeindeAusschreibungDetail,
            gemeindeAusschreibungList,
            gemeindeAusschreibungMain,
            gemeindeberatung,
            gemeindeberatunglist,
            gemeindekarteBerechtigungList,
            gemeindekarteHistoryDelete,
            gemeindekarteInformationList,
            gemeindekarteLogin,
            gemeindekartenscan,
            gemeindekartentrigger,
            genehmigungsverfahrenDetail,
            genehmigungsverfahrenList,
            genericDisplaySETTINGS,
            generischView,
            geofence,
            gesetzlist,
            gesundheitsamt,
            gesundheitsamtNewsDetail,
            getFoundbyuserdetail,
            getGemeindeBlitzlichtGalerieData,
            getGemeindeBlitzlichtGaleries,
            getGemeindenSearch,
            getHighLightItem,
            getHighlightCouponList,
            getJobprofile,
            getJobs,
            getKommunalAgb,
            getLoginData,
            getNotification,
            getNotificationList,
            getPdfData,
            getPdfFileKioskModeData,
            getTalberexProduktsuche,
            getUserAuthenticationData,
            getzustaendigkeitDetails,
            glossarDetail,
            glossarMain,
            gmdbetriebDetail,
            gutscheinpin,
            highlight,
            home58_get,
            htmlLink,
            htmlLinkDetail,
            htmlLinkInternView,
            html_routing,
            immobilienDetail,
            info,
            inseratDetail,
            inseratSearch,
            interessenlistvereine,
            jobProfilDetail,
            jobProfilList,
            jobsDetail,
            jobslist,
            kalenderAdresse,
            kalenderAdresseGet,
            kalenderDetail,
            katgelbeseitelist,
            kiosk,
            kontaktDetail,
            kontaktList,
            launchSchnitzeljagdDetail,
            lebenslagePageDetail,
            lei_detail,
            linkPlusList,
            listmitglieder,
            loadVeranstaltung,
            loadVeranstaltungsListeFromGs,
            loginCredentials,
            loginCredentials2FA,
            loginCredentialsDirect,
            magazintermin0_liste,
            menuitemlist,
            moduleOfferNotifications,
            muell,
            muellitems,
            muellkalender_liste,
            muelllist,
            nachrichtencenterDetail,
            nachrichtenzentrale,
            nachrichtenzentrale_info,
            newsDetail,
            newsFromGs_News,
            newsOverview,
            newslistdetail,
            newslistdetaildocument,
            newspapelist,
            newspapelistdetail,
            newspapelistdetaildocument,
            newsview,
            notdienstDetail,
            notdienstTel,
            notificationDetail,
            notrufDetail,
            notrufnummernDetail,
            notrufnummernList,
            nulloffset,
            ortListe,
            pcardMain,
            pdfViewerDetailData,
            pdfViewerDetailUrl,
            per_detail,
            personDetail,
            personlistfromkat,
            piclist,
            plusme,
            poiAnzeigen,
            poiDetail,
            poiListAsTxt,
            poiinfo,
            poikatlist,
            ppBonusKachel,
            presseinfoDetail,
            presselistdetail,
            pushLebenslageList,
            pushPeopleList,
            push_Verwaltung,
            qrScanBonus,
            qrScannerframework,
            radiolist,
            readBeacon,
            regionenWebApp,
            registrationPromotor,
            reviewObjektDetailView,
            routeDetail,
            routekatlist,
            routelist,
            routesDetail,
            routesKatList,
            rssfeeds,
            schnitzelQuiz,
            schnitzeljagdBeendet,
            schnitzeljagdDetail,
            schnitzeljagdDetailWithNextButton,
            schnitzeljagdFinish,
            schnitzeljagdUserSettingsRead,
            schnitzeljagd_geo,
            schnitzeljagd_standpunkte_details,
            schnitzeljagdlogin,
            sehenswuerdigkeitDetail,
            serviceNewsScreensaver,
            shop_main,
            showPersonDetail,
            showwahl,
            sitzungsprotokollDetail,
            sjsStart,
            slidelist,
            snRankingList,
            spiele,
            sprachenVerwalten,
            startseite,
            statistik,
            strassenSearch,
            tagesNewsScreensaver,
            televotingDetail,
            terminvereinbarungList,
            textSuche,
            thematischeListeList,
            thematischelist,
            thematischelistKat,
            thematischelistPoi,
            thematischelistPoiKat,
            thematischelistPoiRoutes,
            thematischelistRoutes,
            thematischelistRoutesKat,
            thematischeliste,
            themenwelten1,
            themenwelten2,
            themenwelten3,
            themenwelten4,
            themenwelten5,
            themenwelten6,
            themenweltenHighscoreListView,
            typamtstafellist,
            typbaulist,
            typdokumentelist,
            typfuehrunglist,
            typgelbeseiteinfolist,
            typgelbeseitelist,
            typo,
            typroutelist,
            typvereinelist,
            typzeitunglist,
            unsubscribeWarningNotification,
            url,
            userAuthentification,
            user_pcard,
            userinteressen,
            veranstaltungDetail,
            veranstaltungDetailEvents,
            veranstaltungFromGs_VA,
            veranstaltungRssDetail,
            veranstaltungSearch,
            veranstaltungseinzeln,
            veranstaltungslist,
            vereinelist,
            vereinsVeranstaltung,
            verodrnungListDetail,
            verordlist,
            videoDetail,
            videoListDetail,
            videoSectionList,
            wahlDetail,
            wahlsprengelDetail,
            web,
            wetterWarnungDetail,
            yumeopiclist,
            zeitungDetailView,
            zeitungListView,
            zusatzseiteDetail,
            zusatzseiteWbDetail,
            zusatzseiteWbWebapp,
            zusatzseiteZones,
            // names the screens and settings use for a function listed above: the same number
            pushStrassenList = pushstrasse,
            /// <summary>
            /// Each alias in this group takes the number of the member it names, so ToString on
            /// that number returns one of the names without a guaranteed choice, and the cmd sent
            /// for it may be either spelling.
            /// </summary>
            Fnktn_save_strasse_push = pushstrasse,
            pushGemeindeList = pushbenachrichtigungen,
            push_Verwaltung_Gemeinde = pushbenachrichtigungen,
            pushStrassenFind = Fnktn_search_strasse_erfassung,
            faqStrassenFindSponsor = Fnktn_search_strasse_erfassung,
            PUSH_GERAET_DETAIL_EINSTELLUNGEN = push_Verwaltung,
            Providerfunktion_Reminder = push_Verwaltung,
            APP_EINSTELLUNGEN_BEARBEITEN = appsettings
        };

        /// <summary>
        /// Sent as hubid through an int cast; the numbers are fixed explicitly and 6 and 7 have no
        /// member.
        /// </summary>
        public enum PushHub
        {
            Default = 0,
            ZenteRo = 1,
            FennoTix = 2,
            Velsazo = 3,
            BelveNix = 4,
            ZenteRoSuedtirol = 5,
            Talrono = 8,
            Cylalia = 9,
            SelvoVex = 10,
            IxraLio = 11,
            Unterland = 12,
            TaldeZa = 13,
            Valvolio = 14,
            Kommunalmesse = 15
        }
        /// <summary>
        /// Sent as platformid through an int cast; the explicit numbers start at 1.
        /// </summary>
        public enum PushPlatform
        {
            Android = 1,
            IOS = 2,
            WNS = 3,
            HMS = 4
        }

        /// <summary>
        /// Values equal the bonus status type ids kept in BonusStatusTypId; the BonusweltUserStatus
        /// getter only ever returns VALID, BLOCKED or INVALID.
        /// </summary>
        public enum eBonusweltUserStatus
        {
            VALID = 3900,
            INVALID = 3901,
            SUSPICIOUS = 3902,
            BLOCKED = 3903,
            InvitationlistAccessDenied = 3904,
            AccountEdit = 3905,
            IsGuestsVisit = 3906,
            bonusWorldAccountCreateCompleted = 3907,
            // login screen names: a user who has not joined yet, and one taking part (may leave, may name a promoter)
            nochNichtTeilnehmend = INVALID,
            /// <summary>
            /// Both aliases share numbers with INVALID (3901) and VALID (3900), so values returned
            /// by the getter cannot be told apart from them, and ToString may print either name.
            /// </summary>
            Status3WochenNichtTeilnehmend = VALID
        }

        /// <summary>
        /// quiz question types the server sends as typ
        /// </summary>
        public enum Gem2GoEntityTypen
        {
            /// <summary>
            /// An int other than 1 or 2 still casts to this enum but has no named member.
            /// </summary>
            QUIZ_L_FRAGE_LUECKE = 1,
            QUIZ_L_FRAGE_RICHTIGFALSCH = 2
        }
        #endregion

        /// <summary>
        /// Used for every JSON body in this class; without Name settings on the members the JSON
        /// keys are the property names Key and Value.
        /// </summary>
        [System.Runtime.Serialization.DataContract(Namespace = "at.zentero")]
        public class JsonKeyValuePair
        {
            public JsonKeyValuePair(string key, string value)
            {
                this.Key = key;
                this.Value = value;
            }
            [System.Runtime.Serialization.DataMember]
            public string Key { get; set; }

            [System.Runtime.Serialization.DataMember]
            public string Value { get; set; }
        }
    }
}
