/*
 * Builds Piwik tracking requests as query strings and sends them as HTTP GETs through one
 * HttpClient, with one random VisitorId per instance. setupTracker must run first: it stores the
 * site ids, resolution, user agent and campaign, and builds a prefix for action names from login
 * settings, the kiosk player number, the shell name and the world name. Until then both site ids
 * are zero and trackAction sends nothing. trackAction sends the same event to the instance site
 * and to the global site, then clears the campaign and the new-visit flag. trackExtraAction sends
 * to a site the caller picks and keeps its own new-visit flag.
 */
using System;
using System.Net.Http;
using System.Text;
using zentero.data.sql;
using static zentero.data.sql.userSetting;
using System.Linq;
using System.Collections.Generic;

namespace zentero.data
{
	public class PiwikTracking
	{
		/// <summary>
		/// Sent as uid on every request, so all requests from one tracker instance count as one
		/// user.
		/// </summary>
		public Guid VisitorId { get; private set; }

		/// <summary>
		/// Stays true until the first trackAction call ends, and setupTracker sets it again when a
		/// campaign is given.
		/// </summary>
		public bool IsNewVisit { get; private set; }

		/// <summary>
		/// Used only by trackExtraAction, so extra sites see their own first visit whatever
		/// trackAction has sent.
		/// </summary>
		public bool IsNewVisitExtra { get; private set; }

		/// <summary>
		/// Sets a 30-second timeout on the shared client and a fresh visitor id, and both new-visit
		/// flags start out true.
		/// </summary>
		public PiwikTracking(bool hasLogin = false, int gnr = 0)
		{
			httpClient = new HttpClient();
			httpClient.Timeout = new TimeSpan(0, 0, 30);
			this.VisitorId = Guid.NewGuid();
			this.IsNewVisit = true;
			this.IsNewVisitExtra = true;
		}

		/// <summary>
		/// This URL is relative, so the track methods put the root domain and the tracking path in
		/// front of it.
		/// </summary>
		public const string UrlHome = "v1?view=home";
		public const string ActionHome = "Startseite";
		public const string ActionMenu = "Menu";

		string _instanceName;
		int _piwikId;
		int _globalPiwikId;
		string _rootDomain;
		string _resolution;
		string _userAgent;
		string _campaignName;
		/// <summary>
		/// Either null or text ending in " / ", put before action names sent to the instance site.
		/// </summary>
		string _preActionName;
		int _playerOnr = 0;

		HttpClient httpClient;

		public void setupTracker(string name, int piwikId, string rootDomain, int resolutionX, int resolutionY, string userAgent, int globalPiwikId, string campaign = null, bool hasLogin = false, string shellName = null, string worldName = null, int gnr = 0)
		{
			this._instanceName = name;
			this._piwikId = piwikId;
			this._rootDomain = rootDomain;
			// For example, 1920 and 1080 give "1920x1080", which is sent as res.
			this._resolution = resolutionX.ToString() + "x" + resolutionY.ToString();
			this._userAgent = userAgent;
			this._globalPiwikId = globalPiwikId;
			this._campaignName = campaign;

			// The default of int.MinValue fails the check below, so a missing setting adds no
			// kiosk prefix.
			_playerOnr = SqlDatabase.getSetting<int>(0, SettingType.KioskPlayerOnr, int.MinValue);

			// A campaign marks the next request as a new visit, so the campaign values are sent
			// with a fresh visit.
			if (!String.IsNullOrEmpty(_campaignName))
			{
				IsNewVisit = true;
			}

			// Cleared so that calling setup again does not keep the previous prefix.
			_preActionName = null;

			if (hasLogin)
			{
				// Each setting is split on ';' and only its second field is used. The prefix is
				// set only if all three settings have two or more fields. For example, user
				// "x;Anna" and age "x;30" give "Anna / 30 / ", and gender is added only for one
				// gnr value.
				string[] pAlter = SqlDatabase.getSetting<string>(gnr, SettingType.AuthentificationAlter, "").Split(';');
				string[] pUser = SqlDatabase.getSetting<string>(gnr, SettingType.AuthentificationUser, "").Split(';');
				string[] pGeschlecht = SqlDatabase.getSetting<string>(gnr, SettingType.AuthentificationGeschlecht, "").Split(';');
				if (pAlter.Length > 1 && pUser.Length > 1 && pGeschlecht.Length > 1)
					_preActionName = pUser[1] + " / " + pAlter[1] + " / " + (gnr == 3091 ? pGeschlecht[1] + " / " : "");
			}
			// Each later block puts its text in front, so the final order is world, shell, kiosk,
			// then login data. For example, kiosk 7, shell "S" and world "W" with no login give "W
			// / S / Kioskplayer 7 / ".
			if (_playerOnr > 0)
			{
				if (String.IsNullOrEmpty(_preActionName))
				{
					_preActionName = "Kioskplayer " + _playerOnr.ToString() + " / ";
				}
				else
				{
					_preActionName = "Kioskplayer " + _playerOnr.ToString() + " / " + _preActionName;
				}
			}
			if (!String.IsNullOrEmpty(shellName))
			{
				if (String.IsNullOrEmpty(_preActionName))
				{
					_preActionName = shellName + " / ";
				}
				else
				{
					_preActionName = shellName + " / " + _preActionName;
				}
			}
			if (!String.IsNullOrEmpty(worldName))
			{
				if (String.IsNullOrEmpty(_preActionName))
				{
					_preActionName = worldName + " / ";
				}
				else
				{
					_preActionName = worldName + " / " + _preActionName;
				}
			}
		}

		public async void trackAction(string url = null, string actionName = null, string downloadUrl = null)
		{
			if (_piwikId > 0)
			{
				// Set Tracking URL
				StringBuilder sb = new StringBuilder(Gem2GoServer.Rebase("https://statistics.tracking.example/piwik.php"));

				// Add General Tracking Parameters
				sb.AppendFormat("?idsite={0}", this._piwikId);
				sb.AppendFormat("&rec=1");

				// Add Specific Parameter
				if (url != null)
				{
					// Absolute URLs are sent as given. Relative ones get the root domain, or the
					// fixed fallback, plus the tracking path.
					if (url.Contains("://"))
					{
						sb.AppendFormat("&url={0}", Uri.EscapeDataString(url));
					}
					else
					{
						sb.AppendFormat("&url={0}", Uri.EscapeDataString((this._rootDomain ?? "http://www.portal.example/") + "zentero-tracking/" + url));
					}
				}
				if (downloadUrl != null)
				{
					sb.AppendFormat("&download={0}", Uri.EscapeDataString(downloadUrl));
				}
				if (!String.IsNullOrEmpty(actionName))
				{
					// Sends the prefix plus the action name, or the prefix alone. If both are
					// empty, no action_name is sent.
					sb.AppendFormat("&action_name={0}", Uri.EscapeDataString((String.IsNullOrEmpty(this._preActionName) ? "" : this._preActionName) + actionName));
				}
				else if (!String.IsNullOrEmpty(this._preActionName))
				{
					sb.AppendFormat("&action_name={0}", Uri.EscapeDataString(this._preActionName));
				}
				sb.AppendFormat("&uid={0}", Uri.EscapeDataString(this.VisitorId.ToString()));
				sb.AppendFormat("&new_visit={0}", (this.IsNewVisit ? 1 : 0));
				sb.AppendFormat("&res={0}", this._resolution);
				if (!String.IsNullOrEmpty(this._userAgent))
				{
					sb.AppendFormat("&ua={0}", Uri.EscapeDataString(this._userAgent));
				}
				else if (!String.IsNullOrEmpty(Gem2GoHttpConnection.UserAgent))
				{
					sb.AppendFormat("&ua={0}", Uri.EscapeDataString(Gem2GoHttpConnection.UserAgent));
				}
				// The current ticks make each request URL unique, so no cache can answer it.
				sb.AppendFormat("&rand={0}", DateTime.Now.Ticks);

				if (!String.IsNullOrEmpty(this._campaignName))
				{
					// The campaign name goes as _rcn and the action name as its keyword _rck.
					sb.AppendFormat("&_rcn={0}", Uri.EscapeDataString(this._campaignName));
					if (!String.IsNullOrEmpty(actionName))
					{
						sb.AppendFormat("&_rck={0}", Uri.EscapeDataString(actionName));
					}
				}

				try
				{
					// A failed request is caught and dropped here, so it does not stop the global
					// request below.
					await httpClient.GetAsync(sb.ToString());
				}
				catch (Exception)
				{ }
			}

			if (_globalPiwikId > 0)
			{
				// Set Tracking URL
				StringBuilder sb = new StringBuilder();
				// PiwikID 5 is sent to the extra tracking endpoint
				if (_globalPiwikId == 5)
					sb.Append(Gem2GoServer.Rebase("https://statistics.tracking.example/extra/piwik.php"));
				else
					sb.Append(Gem2GoServer.Rebase("https://statistics.tracking.example/piwik.php"));

				// Add General Tracking Parameters
				sb.AppendFormat("?idsite={0}", this._globalPiwikId);
				sb.AppendFormat("&rec=1");

				// Add Specific Parameter
				if (url != null)
				{
					if (url.Contains("://"))
					{
						sb.AppendFormat("&url={0}", Uri.EscapeDataString(url));
					}
					else
					{
						sb.AppendFormat("&url={0}", Uri.EscapeDataString((this._rootDomain ?? "http://www.portal.example/") + "zentero-tracking/" + url));
					}
				}
				if (downloadUrl != null)
				{
					sb.AppendFormat("&download={0}", Uri.EscapeDataString(downloadUrl));
				}
				// The prefix is not used here. The title is the instance name, or "ID:" plus the
				// site id, then "/" and the action. For example, name "A" with no action gives
				// "A/-unknown-".
				sb.AppendFormat("&action_name={0}", Uri.EscapeDataString((String.IsNullOrEmpty(this._instanceName) ? "ID:" + this._piwikId.ToString() : this._instanceName) + "/" + (!String.IsNullOrEmpty(actionName) ? actionName : "-unknown-")));
				sb.AppendFormat("&uid={0}", Uri.EscapeDataString(this.VisitorId.ToString()));
				sb.AppendFormat("&new_visit={0}", (this.IsNewVisit ? 1 : 0));
				sb.AppendFormat("&res={0}", this._resolution);
				if (!String.IsNullOrEmpty(this._userAgent))
				{
					sb.AppendFormat("&ua={0}", Uri.EscapeDataString(this._userAgent));
				}
				else if (!String.IsNullOrEmpty(Gem2GoHttpConnection.UserAgent))
				{
					sb.AppendFormat("&ua={0}", Uri.EscapeDataString(Gem2GoHttpConnection.UserAgent));
				}
				sb.AppendFormat("&rand={0}", DateTime.Now.Ticks);

				if (!String.IsNullOrEmpty(this._campaignName))
				{
					sb.AppendFormat("&_rcn={0}", Uri.EscapeDataString(this._campaignName));
					if (!String.IsNullOrEmpty(actionName))
					{
						sb.AppendFormat("&_rck={0}", Uri.EscapeDataString(actionName));
					}
				}

				try
				{
					await httpClient.GetAsync(sb.ToString());
				}
				catch (Exception)
				{ }
			}

			// Runs even when neither site id is positive, so the campaign is sent with one
			// trackAction at most after each setup.
			this._campaignName = null;
			this.IsNewVisit = false;
		}

		public async void trackExtraAction(int _extraPiwikId, string url = null, List<string> customTitleParts = null, string downloadUrl = null)
		{
			if (_extraPiwikId > 0)
			{
				// Set Tracking URL
				StringBuilder sb = new StringBuilder(Gem2GoServer.Rebase("https://statistics.tracking.example/extra/piwik.php"));

				// Add General Tracking Parameters
				sb.AppendFormat("?idsite={0}", _extraPiwikId);
				sb.AppendFormat("&rec=1");

				// Add Specific Parameter
				if (url != null)
				{
					if (url.Contains("://"))
					{
						sb.AppendFormat("&url={0}", Uri.EscapeDataString(url));
					}
					else
					{
						sb.AppendFormat("&url={0}", Uri.EscapeDataString((this._rootDomain ?? "http://www.portal.example/") + "zentero-tracking/" + url));
					}
				}
				if (downloadUrl != null)
				{
					sb.AppendFormat("&download={0}", Uri.EscapeDataString(downloadUrl));
				}
				// Null parts become empty and '/' inside a part becomes '-', then parts are joined
				// with '/'. For example, ["a/b", null, "c"] gives "a-b//c". A null or empty list
				// sends an empty title.
				sb.AppendFormat("&action_name={0}", Uri.EscapeDataString(customTitleParts == null || customTitleParts.Count == 0 ? "" : string.Join("/", customTitleParts.Select((s) => { return (s ?? "").Replace("/", "-");})) ?? ""));
				sb.AppendFormat("&uid={0}", Uri.EscapeDataString(this.VisitorId.ToString()));
				sb.AppendFormat("&new_visit={0}", (this.IsNewVisitExtra ? 1 : 0));
				sb.AppendFormat("&res={0}", this._resolution);
				if (!String.IsNullOrEmpty(this._userAgent))
				{
					sb.AppendFormat("&ua={0}", Uri.EscapeDataString(this._userAgent));
				}
				else if (!String.IsNullOrEmpty(Gem2GoHttpConnection.UserAgent))
				{
					sb.AppendFormat("&ua={0}", Uri.EscapeDataString(Gem2GoHttpConnection.UserAgent));
				}
				sb.AppendFormat("&rand={0}", DateTime.Now.Ticks);

				try
				{
					await httpClient.GetAsync(sb.ToString());
				}
				catch (Exception)
				{ }

				// Cleared after the attempt whether or not the request worked.
				this.IsNewVisitExtra = false;
			}
		}
	}
} //EOF
