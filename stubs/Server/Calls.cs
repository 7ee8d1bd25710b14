// Stands in for the back end's cmds: getData.axd answers computed from the records, setdata.axd / setpush.axd changing them, and the access APIs' sign-in services.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Funktion = zentero.data.Gem2GoHttpConnection.Gem2GoFunktion;

namespace Gem2Go.Server
{
    public partial class Store
    {
        /// <summary>session id → user onr</summary>
        readonly Dictionary<string, int> sessions = new();
        /// <summary>Talberex access tokens → rfid card</summary>
        readonly Dictionary<string, string> tokens = new();
        /// <summary>
        /// The first record made here gets onr 900001 and the next 900002. Users, receipts,
        /// coupons, transactions, ratings, kiosk players, messages, requests and their files all
        /// draw from this one counter, so their onrs never repeat across these tables.
        /// </summary>
        int lastOnr = 900000;
        /// <summary>
        /// CountHit raises this count under gate; readers see the plain field.
        /// </summary>
        public int Hits;

        /// <summary>
        /// NextOnr takes no lock itself. Each caller in this file runs inside Change, which SetData
        /// calls while holding gate, so the increment never races.
        /// </summary>
        int NextOnr() => ++lastOnr;

        /// <summary>How many of the next token requests fail, as when the back end's token service is down.</summary>
        public int RefuseTokens;

        /// <summary>generateAccess.axd: a fresh token (any or no X-API-KEY is accepted).</summary>
        public JsonArray Token(Params p)
        {
            // The request is logged before the refusal check, so refused token requests show in
            // the log too.
            Log("token", p);
            lock (gate)
            {
                // The check and the decrement share the lock, so two requests cannot both use the
                // last refusal. With RefuseTokens = 2, the next two calls get an empty array and
                // the third gets a token.
                if (RefuseTokens > 0)
                {
                    RefuseTokens--;
                    return new JsonArray();
                }
            }
            // The token is a fresh Guid and is not stored anywhere; only the auth call of the
            // access API puts tokens into the tokens dictionary.
            return new JsonArray(new JsonObject { ["status"] = 0, ["query"] = Guid.NewGuid().ToString() });
        }

        public int SessionUser(Params p)
        {
            lock (gate)
            {
                // 0 stands for "no user": a missing sessionid and an unknown one both give it.
                // User and Interessen treat 0 as no signed-in user. Taking gate again from inside
                // Get or Change is fine because a C# lock can be re-entered by the thread that
                // holds it.
                return p["sessionid"] != null && sessions.TryGetValue(p["sessionid"], out int u) ? u : 0;
            }
        }

        JsonObject User(Params p)
        {
            int u = SessionUser(p);
            // The (int) cast expects every benutzer onr to be numeric. A session whose user has
            // gone yields null, the same as no session.
            return u == 0 ? null : Table("benutzer").OfType<JsonObject>().FirstOrDefault(b => (int)b["onr"] == u);
        }

        public void CountHit(Params p)
        {
            lock (gate)
            {
                // The counter is raised under the lock; the log line is written after the lock is
                // released.
                Hits++;
            }
            Log("piwik", p);
        }

        /// <summary>
        /// The value is in local time with no offset, to the second. Because the fields have fixed
        /// widths, comparing these strings as text orders them in time, which Ranking relies on
        /// when it takes Max of datum.
        /// </summary>
        static string Now() => DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");

        #region getData.axd

        public JsonArray GetData(Params p)
        {
            Log("get " + p["cmd"], p);
            // Every read runs under gate, so it never sees a set call halfway through.
            lock (gate)
            {
                return Get(p);
            }
        }

        JsonArray Get(Params p)
        {
            // A missing cmd becomes "". That matches no case and no rule, so it ends in "unknown
            // cmd" with an empty array.
            string cmd = p["cmd"] ?? "";
            // onrgnr wins over gnr whenever Set gives it as non-null. This is why InTown only
            // needs to rewrite onrgnr to ask another municipality.
            int gnr = Set(p["onrgnr"]) != null ? p.Int("onrgnr") : p.Int("gnr");
            // Only the cases below that return answer here. A "newslist" that is not a region's,
            // and any other cmd, goes on to the getCmds rule lookup after the switch.
            switch (cmd)
            {
                case "gemeindelist":
                case "gemeindelistforshell":
                    // Without a blnr every municipality is listed; with one, only those whose blnr
                    // prints the same. konfig is left out of each listed entry.
                    return new JsonArray(Table("gemeinden").OfType<JsonObject>()
                        .Where(g => Set(p["blnr"]) == null || (string)g["blnr"]?.ToString() == p["blnr"])
                        .Select(g => { var c = (JsonObject)Expand(g); c.Remove("konfig"); return (JsonNode)c; }).ToArray());
                case "gemeindeliststatus":
                case "gemeindelistforshellstatus":
                    {
                        // This is the newest lastModifyDate over all municipalities. LINQ's Max
                        // throws on an empty sequence, so the gemeinden table must hold at least
                        // one entry.
                        var last = Table("gemeinden").OfType<JsonObject>().Max(g => DateTime.Parse((string)Expand(g["lastModifyDate"]), CultureInfo.InvariantCulture));
                        long since = long.TryParse(p["lastmodified"], out long l) ? l : 0;
                        // The size of lastmodified picks its unit. Above 1e17 it is read as .NET
                        // ticks, above 1e11 as Unix milliseconds, and otherwise as Unix seconds.
                        // For example, 1700000000000 is over 1e11, so it is read as milliseconds.
                        // A missing or unparseable value gives 0, the Unix epoch.
                        var known = since > 100000000000000000 ? new DateTime(since) : since > 100000000000 ? DateTime.UnixEpoch.AddMilliseconds(since) : DateTime.UnixEpoch.AddSeconds(since);
                        // Status 0 (success) means some municipality changed after the client's
                        // time; 1 means nothing newer. With lastmodified 0, any record after the
                        // epoch gives 0.
                        return new JsonArray(Status(last > known ? 0 : 1));
                    }
                case "gmdconfig":
                case "getdomain":
                    {
                        // An unknown gnr, or one with no konfig, answers with an empty array.
                        var konfig = Gemeinde(gnr)?["konfig"];
                        if (konfig == null)
                        {
                            return new JsonArray();
                        }
                        var c = (JsonObject)Expand(konfig);
                        // onr and onrgnr are set to the asked gnr, written as text, in the
                        // answered konfig.
                        c["onr"] = gnr.ToString();
                        c["onrgnr"] = gnr.ToString();
                        return new JsonArray(c);
                    }
                case "suche":
                    return Search(p, gnr, false);
                case "suchekarte":
                    return Search(p, gnr, true);
                case "getbenutzer":
                    {
                        // Without a valid session the answer is an empty array, not an error
                        // status.
                        var u = User(p);
                        if (u == null)
                        {
                            return new JsonArray();
                        }
                        var c = (JsonObject)Expand(u);
                        // pwd is removed from the user record before it is answered.
                        c.Remove("pwd");
                        return new JsonArray(c);
                    }
                case "bonusweltuserpunkte":
                    {
                        var u = User(p);
                        // This always answers with one object. With no session, success is false
                        // and punkte and bonusStatusTypId are 0.
                        return new JsonArray(new JsonObject { ["success"] = u != null, ["punkte"] = u?["punkte"]?.DeepClone() ?? 0, ["bonusStatusTypId"] = u?["bonusStatusTypId"]?.DeepClone() ?? 0 });
                    }
                case "userinteressen":
                    {
                        // An explicit useronr comes first, then the session's user. With neither,
                        // Interessen(0) gives the device's interests. Matches come from both the
                        // interessen and vereinsinteressen tables.
                        var mine = Interessen(p.Int("useronr", SessionUser(p)));
                        return new JsonArray(Table("interessen").Concat(Table("vereinsinteressen")).OfType<JsonObject>().Where(i => mine.Contains((string)i["onr"])).Select(Expand).ToArray());
                    }
                case "interessenlistbenutzer":
                    {
                        // a club's interests, those the user has marked
                        var mine = Interessen(SessionUser(p));
                        // Each record is cloned before hasInteresse is added, and the flag is true
                        // when the record's onr is in the user's list.
                        return new JsonArray(Query(getCmds[cmd], p).OfType<JsonObject>().Select(r => { var c = (JsonObject)r.DeepClone(); c["hasInteresse"] = mine.Contains((string)c["onr"]); return (JsonNode)c; }).ToArray());
                    }
                case "fuehrungspersonlist":
                case "fuehrunglist":
                    // the municipality's officials; a committee's members (records of a member type) are asked for by the committee
                    return new JsonArray(Query(getCmds[cmd], p).OfType<JsonObject>().Where(r => Set(r["typ"]?.ToString()) == null).Select(r => r.DeepClone()).ToArray());
                case "bonusweltUnternehmenView":
                case "bonusweltunternehmenlist":
                    // the bonus world's businesses: those taking part in the bonus programme
                    return new JsonArray(Query(getCmds[cmd], p).Where(r => (bool?)r["isbonus"] == true).Select(r => r.DeepClone()).ToArray());
                // This case is taken only when the municipality's konfig has isShell true.
                // Otherwise "newslist" falls through to the plain rule below.
                case "newslist" when ((bool?)Gemeinde(gnr)?["konfig"]?["isShell"] == true):
                    // a region's news are those of its municipalities
                    return new JsonArray(((string)Gemeinde(gnr)["nachbarn"]).Split(',').SelectMany(m => Query(getCmds[cmd], InTown(p, m))).Select(r => r.DeepClone()).ToArray());
                case "notdienstlist":
                case "notdienstDetail":
                    {
                        // the services, each opening the list of its type (typ): that type's duties, which open their detail
                        string typ = Set(p["typ"]);
                        // Without typ, every service is listed with its typid. With typ, only
                        // services whose typid matches are kept, and the typid is then left out of
                        // each.
                        var services = Query(getCmds[cmd], p).OfType<JsonObject>().Where(r => typ == null || Same(r["typid"]?.ToString(), typ));
                        return new JsonArray(services.Select(r => { var c = (JsonObject)r.DeepClone(); if (typ != null) c.Remove("typid"); return (JsonNode)c; }).ToArray());
                    }
                case "gelbeseiteinfolist":
                    // the entries of the type asked for (typ: the typid of a club's entry)
                    return new JsonArray(Query(getCmds[cmd], p).OfType<JsonObject>().Where(r => Set(p["typ"]) == null || Same(r["typid"]?.ToString(), p["typ"])).Select(r => r.DeepClone()).ToArray());
                case "fotoinfo":
                    {
                        var all = Table("fotoinfo").OfType<JsonObject>().ToList();
                        // Adding "&" to both sides stops prefix matches. A record with fotourl
                        // "a.jpg?id=1" matches a request for "a.jpg?id=1&w=200" but not
                        // "a.jpg?id=12".
                        var hit = all.Where(f => f["fotourl"] != null && ((p["fotourl"] ?? "") + "&").Contains((string)f["fotourl"] + "&")).ToList();
                        // When no record matches, the records that have no fotourl are answered as
                        // the default.
                        return new JsonArray((hit.Any() ? hit : all.Where(f => f["fotourl"] == null)).Select(Expand).ToArray());
                    }
            }
            // getCmds maps a cmd to a rule string. Rules with special handling are picked in the
            // switch below, and every other rule is answered by Mine.
            if (getCmds.TryGetValue(cmd, out string rule))
            {
                switch (rule)
                {
                    case "pcard":
                        {
                            // the user's card; the passenger is the customer whose card the driver scanned (fahrgastOnr)
                            var customer = (JsonObject)Expand(Find("pcard", "onr", Set(p["fahrgastOnr"])));
                            var passengers = new JsonArray();
                            if (customer != null)
                            {
                                // bez is the first name, a space and the last name.
                                var passenger = new JsonObject { ["bez"] = customer["vorname"] + " " + customer["nachname"] };
                                foreach (var field in new[] { "onr", "vorname", "nachname", "geschlecht", "geburtsdatum", "ablaufdatum", "abgelaufen" })
                                {
                                    passenger[field] = customer[field]?.DeepClone();
                                }
                                passengers.Add(passenger);
                            }
                            var cards = Query(rule, p);
                            foreach (var card in cards.OfType<JsonObject>())
                            {
                                // Each card gets its own clone because a JsonNode can have only
                                // one parent. Adding the same array to a second card would throw.
                                card["fahrgast"] = passengers.DeepClone();
                            }
                            return cards;
                        }
                    // Only typ 4082 takes this branch. Any other typ of this rule falls through to
                    // Mine.
                    case "fundamt^" when p.Int("typ") == 4082:
                        {
                            // the district's scope (typ 4082; 4081 the municipality's own): the office's record with the found items of every municipality of the district
                            var district = Table("gemeinden").OfType<JsonObject>().Select(g => ((string)g["nachbarn"] ?? "").Split(',').Select(n => n.Trim()).ToList())
                                .Where(members => members.Contains(gnr.ToString())).SelectMany(members => members).Append(gnr.ToString()).Distinct();
                            // Each town is asked through InTown, and the found items in their
                            // fundamt arrays are flattened into one array.
                            var found = new JsonArray(district.SelectMany(g => Query(rule, InTown(p, g))).SelectMany(o => o["fundamt"]?.AsArray() ?? new JsonArray()).Select(i => i.DeepClone()).ToArray());
                            var offices = Query(rule, p);
                            foreach (var office in offices.OfType<JsonObject>())
                            {
                                // Every office record gets its own copy of the combined list,
                                // since one node cannot have two parents.
                                office["fundamt"] = found.DeepClone();
                            }
                            return offices;
                        }
                    case "snranking":
                        return Ranking(p);
                    case "referral":
                        return Referral(p);
                    case "wallet":
                        var u = User(p);
                        // wallet needs a session: receipts (belege) become walletbeleg and
                        // vouchers (gutscheine) become walletCoupon, each an empty array when the
                        // user has none.
                        return u == null ? new JsonArray() : new JsonArray(new JsonObject { ["onr"] = u["onr"].ToString(), ["walletbeleg"] = Expand(u["belege"] ?? new JsonArray()), ["walletCoupon"] = Expand(u["gutscheine"] ?? new JsonArray()) });
                    case "beleg":
                        {
                            // the user's receipt picked by detailonr, its text telling the points it brought
                            var b = (User(p)?["belege"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().FirstOrDefault(r => Same((string)r["onr"], p["detailonr"]));
                            if (b == null)
                            {
                                return new JsonArray();
                            }
                            var c = (JsonObject)Expand(b);
                            // ??= sets a default text only when the receipt has none. A receipt of
                            // 5 points reads "5 Punkte gutgeschrieben.".
                            c["text"] ??= c["punkte"] + " Punkte gutgeschrieben.";
                            return new JsonArray(c);
                        }
                }
                // TableOf gives the table from the rule, and Mine adds the asking user's counts
                // for stamp passes, coupons and draws.
                return Mine(TableOf(rule), Query(rule, p), User(p));
            }
            // An unknown cmd is written to the console and answered with an empty array, not an
            // error.
            Console.WriteLine("unknown cmd " + cmd);
            return new JsonArray();
        }

        /// <summary>
        /// Full-text search (suche) and map pins (suchekarte) over the tables that the tiles of
        /// the municipality's start page (or of the asked world) open: each hit names its tile and
        /// links to its detail.
        /// </summary>
        JsonArray Search(Params p, int gnr, bool map)
        {
            // Text search needs at least 3 characters after trimming. For map pins an empty text
            // is allowed and lists every located record.
            string text = Uri.UnescapeDataString(p["search"] ?? "").Trim();
            if (!map && text.Length < 3)
            {
                return new JsonArray();
            }
            // "151" a tile; "102-0" / "102-1" / "102-2" a tile's dates of today, the next two days, the weekend; "alle" every tile
            var kachelids = (p["kachelids"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).Where(s => s != "alle").ToList();
            // "102-1" becomes key "102" with the window Window(1). The lookup lets one tile carry
            // several windows, and a record passes when it falls in any of them.
            var windows = kachelids.Where(k => k.Contains('-')).ToLookup(k => k.Split('-')[0], k => Window(int.Parse(k.Split('-')[1])));
            // The window suffixes are cut off, so the tile ids compare against kachelId.
            kachelids = kachelids.Select(k => k.Split('-')[0]).ToList();
            var hits = new JsonArray();
            var seen = new HashSet<string>();
            // world values 2 to 5 name a konfig section. 0, 1 and out-of-range values give null
            // through ElementAtOrDefault, which means the start page's groups.
            string world = new[] { null, null, "bonuswelt", "talberexwelt", "gemeindekarte", "gemcard" }.ElementAtOrDefault(p.Int("world"));
            var konfig = Gemeinde(gnr)?["konfig"];
            var groups = (world == null ? konfig?["kachelgruppen"] : konfig?[world]?["kachelgruppen"]) as JsonArray ?? new JsonArray();
            foreach (var tile in groups.OfType<JsonObject>().SelectMany(g => (g["kacheln"] as JsonArray ?? new JsonArray()).OfType<JsonObject>()))
            {
                // The tile's funktiontypid is turned into a Funktion name, and that name is looked
                // up as a cmd in getCmds.
                string funktion = ((Funktion)(int)tile["funktiontypid"]).ToString();
                // A tile is skipped when it was not asked for or has no rule. snranking and wallet
                // are skipped too, since their answers depend on the asking user, not on
                // searchable records.
                if ((kachelids.Any() && !kachelids.Contains(tile["kachelId"].ToString())) || !getCmds.TryGetValue(funktion, out string rule) || rule == "snranking" || rule == "wallet")
                {
                    continue;
                }
                string table = TableOf(rule);
                // Each tile is queried on its own, with only gnr, kachelgid and the search text,
                // whatever else the request held.
                var q = new Params
                {
                    new("gnr", gnr.ToString()),
                    new("kachelgid", (string)tile["kachelgid"]),
                    new("search", text)
                };
                foreach (var rec in Query(table, q).SelectMany(Descendants))
                {
                    // The title is taken from bez, then name, then titel. A record with none of
                    // them is skipped below.
                    string bez = (string)(rec["bez"] ?? rec["name"] ?? rec["titel"]);
                    // The single & makes both TryParse calls run, so lng is always assigned. With
                    // &&, a failed lat would leave lng unset and the later use would not compile.
                    bool located = double.TryParse((string)rec["lat"], NumberStyles.Float, CultureInfo.InvariantCulture, out double lat) & double.TryParse((string)rec["lng"], NumberStyles.Float, CultureInfo.InvariantCulture, out double lng);
                    string onr = (string)rec["onr"];
                    // For a tile with windows, a record is dropped unless one of its dates lies in
                    // one of them. Each window's start is inclusive and its end exclusive.
                    if (windows.Contains(tile["kachelId"].ToString()) && !windows[tile["kachelId"].ToString()].Any(w => Dates(rec).Any(t => t >= w.Item1 && t < w.Item2)))
                    {
                        continue;
                    }
                    // seen.Add is the last test, so only a record that passed every other filter
                    // claims its "table/onr" key. A record reached again through another tile is
                    // then skipped.
                    if (bez == null || onr == null || (map && !located) || (text.Length > 0 && !Matches(rec, text)) || !detailOf.ContainsKey((string)rec["_table"] ?? table.Split('#')[0]) || !seen.Add(((string)rec["_table"] ?? table.Split('#')[0]) + "/" + onr))
                    {
                        continue;
                    }
                    string onrgnr = (string)rec["onrgnr"] ?? gnr.ToString();
                    string source = (string)rec["_table"] ?? table.Split('#')[0];
                    // link is null when the source table has no detail category. typoOnr defaults
                    // to 0, and lat and lng are 0 for records without a position.
                    hits.Add(new JsonObject
                    {
                        ["onr"] = onr,
                        ["onrgnr"] = onrgnr,
                        ["bez"] = bez,
                        ["text"] = (string)(rec["vorschautext"] ?? rec["kurztext"] ?? tile["icontext"]),
                        ["kachelId"] = (int)tile["kachelId"],
                        ["typoOnr"] = (int?)tile["typoonr"] ?? 0,
                        ["lat"] = located ? lat : 0,
                        ["lng"] = located ? lng : 0,
                        ["foto"] = (string)rec["foto"],
                        ["mapicon"] = (string)rec["mapicon"],
                        ["mapicondesc"] = (string)rec["mapicondesc"],
                        ["link"] = detailOf.TryGetValue(source, out string detail) ? $"gem2go://detailview?gnr={gnr}&onr={onr}&onrgnr={onrgnr}&category={detail}" : null
                    });
                }
            }
            return hits;
        }

        /// <summary>0: today, 1: today and tomorrow, 2: the (coming) weekend.</summary>
        static (DateTime, DateTime) Window(int kind)
        {
            var today = DateTime.Today;
            if (kind == 2)
            {
                // On a Wednesday, (6 − 3 + 7) % 7 = 3, so the window starts on the coming
                // Saturday. On a Saturday the offset is 0, so it starts today. On a Sunday the
                // window steps back to Saturday, so the weekend in progress still counts.
                var saturday = today.DayOfWeek == DayOfWeek.Sunday ? today.AddDays(-1) : today.AddDays(((int)DayOfWeek.Saturday - (int)today.DayOfWeek + 7) % 7);
                // The end is Monday at 00:00 and exclusive, so all of Saturday and Sunday is
                // covered.
                return (saturday, saturday.AddDays(2));
            }
            // Kind 0 covers today only (today up to tomorrow's 00:00). Kind 1 covers today and
            // tomorrow. Any kind other than 1 or 2 is treated as 0.
            return (today, today.AddDays(kind == 1 ? 2 : 1));
        }

        /// <summary>The dates a record takes place on (beginndate, datum, dates[].datumvon).</summary>
        static IEnumerable<DateTime> Dates(JsonObject rec)
        {
            foreach (var v in Values(rec, "beginndate").Concat(Values(rec, "dates.datumvon")).Concat(Values(rec, "datum")))
            {
                // Dates are parsed with the de-AT culture. Values that do not parse are skipped
                // without error.
                if (DateTime.TryParse(v, CultureInfo.GetCultureInfo("de-AT"), DateTimeStyles.None, out var t))
                {
                    yield return t;
                }
            }
        }

        /// <summary>Scavenger-hunt ranking of the hunt whose stations the app names (pois; none: all hunts): players by stations found, the asking player marked.</summary>
        JsonArray Ranking(Params p)
        {
            // pois arrives URL-escaped as a comma list. An empty list leaves every find in, so all
            // hunts are ranked together.
            var stations = Uri.UnescapeDataString(p["pois"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            var found = Table("snfunde").OfType<JsonObject>().Where(f => stations.Length == 0 || stations.Contains((string)f["poionr"])).ToList();
            // A player is a pair of nickname and e-mail, so the same nickname with another e-mail
            // counts as someone else.
            var players = found.GroupBy(f => ((string)f["nickname"], (string)f["email"]))
                .Select(g => (g.Key.Item1, g.Key.Item2, count: g.Count(), last: g.Max(f => (string)f["datum"])))
                .OrderByDescending(x => x.count).ThenBy(x => x.last).ToList();
            string email = Uri.UnescapeDataString(p["email"] ?? "");
            return new JsonArray(players.Select((x, i) => (JsonNode)new JsonObject
            {
                // The rank starts at 1 and doubles as onr. isowner compares the asking e-mail
                // without regard to case.
                ["onr"] = (i + 1).ToString(),
                ["ranking"] = i + 1,
                ["nickname"] = x.Item1,
                ["email"] = x.Item2,
                ["time"] = x.count + " Stationen",
                ["isowner"] = string.Equals(x.Item2, email, StringComparison.OrdinalIgnoreCase)
            }).ToArray());
        }

        /// <summary>The user's referral code (changed when another free one is asked for) and the users it brought.</summary>
        JsonArray Referral(Params p)
        {
            var u = User(p);
            if (u == null)
            {
                return new JsonArray();
            }
            // Only a non-empty code that differs from the current one starts a change.
            string wanted = Uri.UnescapeDataString(p["referralcode"] ?? "").Trim();
            string error = null;
            if (wanted.Length > 0 && wanted != (string)u["promotionid"])
            {
                // A code that any user already holds is refused with an error text, and the user's
                // own code stays as it was.
                if (Find("benutzer", "promotionid", wanted) != null)
                {
                    error = "Dieser Code ist bereits vergeben.";
                }
                else
                {
                    u["promotionid"] = wanted;
                }
            }
            // Error is null on success. ReferralList holds the users whose geworbenvon is this
            // user's onr, each shown by its login.
            return new JsonArray(new JsonObject
            {
                ["onr"] = u["onr"].ToString(),
                ["Error"] = error,
                ["Text"] = new JsonObject { ["ReferralProgramIntro"] = "Laden Sie Freunde ein: Für jede Anmeldung mit Ihrem Code erhalten Sie 50 Punkte." },
                ["UserReferralData"] = new JsonObject { ["ReferralCode"] = (string)u["promotionid"], ["ReferralCodeIsEditable"] = (bool?)u["referralcodeeditable"] ?? false },
                ["ReferralList"] = new JsonArray(Table("benutzer").OfType<JsonObject>().Where(b => Same((string)b["geworbenvon"], (string)u["onr"].ToString()))
                    .Select(b => (JsonNode)new JsonObject { ["ReferralCode"] = (string)b["login"], ["ReferralCodeIsEditable"] = false }).ToArray())
            });
        }

        /// <summary>The request's parameters, asked of another municipality.</summary>
        static Params InTown(Params p, string gnr)
        {
            var q = new Params();
            // gnr and onrgnr are both removed in any letter case, so the only town left is the new
            // onrgnr, which Get reads first. Its value is trimmed, because nachbarn lists may hold
            // spaces.
            q.AddRange(p.Where(kv => !string.Equals(kv.Key, "onrgnr", StringComparison.OrdinalIgnoreCase) && !string.Equals(kv.Key, "gnr", StringComparison.OrdinalIgnoreCase)));
            q.Add(new KeyValuePair<string, string>("onrgnr", gnr.Trim()));
            return q;
        }

        /// <summary>The table a cmd rule reads ("table#key" of "table#key:field^!param").</summary>
        static string TableOf(string rule) => rule.Split('!')[0].Split(':')[0].TrimEnd('^');

        /// <summary>
        /// Stamp passes, coupons and prize draws as the asking user has them: the stamps collected
        /// on a pass (and whether it is full), how often a coupon was redeemed, whether the user takes
        /// part in a draw and with how many tickets. The user keeps them under _stempel, _eingeloest
        /// and _lose, by the record's onr.
        /// </summary>
        static JsonArray Mine(string table, JsonArray recs, JsonObject user)
        {
            // The records are changed in place and the same array is returned. With no user, every
            // count is 0 and angemeldet is false.
            foreach (var r in recs.OfType<JsonObject>())
            {
                string onr = (string)r["onr"];
                switch (table)
                {
                    case "bonusstempelpass":
                        int have = (int?)user?["_stempel"]?[onr] ?? 0;
                        r["anzahlgesammelt"] = have;
                        // A pass can be cashed when the stamps reach anzahlstempel, or 10 when the
                        // pass sets none. So 7 of 10 gives false, and 10 of 10 gives true.
                        r["canBenutzerCashStempelpass"] = have >= ((int?)r["anzahlstempel"] ?? 10);
                        break;
                    case "bonuscoupons":
                        r["anzahleingeloest"] = (int?)user?["_eingeloest"]?[onr] ?? 0;
                        break;
                    case "bonusgewinnspiele":
                        // Joining a draw is marked by an entry in _lose; the value of that entry
                        // is the ticket count.
                        r["angemeldet"] = user?["_lose"]?[onr] != null;
                        r["anzahllosegesammelt"] = (int?)user?["_lose"]?[onr] ?? 0;
                        break;
                }
            }
            return recs;
        }

        /// <summary>The user's counts of one kind (_stempel, _eingeloest, _lose), by the record's onr.</summary>
        static JsonObject Counts(JsonObject user, string kind) => (user[kind] ??= new JsonObject()).AsObject();

        List<string> Interessen(int user)
        {
            // Interessen(0) and any unknown user find no record.
            var u = Table("benutzer").OfType<JsonObject>().FirstOrDefault(b => (int)b["onr"] == user);
            if (u != null)
            {
                // A missing interessen array is created on the user, so later setinteresse calls
                // have a list to change.
                return (u["interessen"] ??= new JsonArray()).AsArray().Select(i => i.ToString()).ToList();
            }
            // Without a user, the single geraeteinteressen table is used, so every call without a
            // session shares one list.
            return Table("geraeteinteressen").Select(i => i.ToString()).ToList();
        }

        #endregion

        #region setdata.axd, setpush.axd

        /// <summary>
        /// success is true only for status 0. A positive status that carries an onr still reports
        /// success as false.
        /// </summary>
        static JsonObject Status(int status, string response = null) => new JsonObject
        {
            ["success"] = status == 0,
            ["status"] = status,
            ["response"] = response
        };

        /// <summary>
        /// Only keys present in the request are copied. Keys that are absent keep the record's old
        /// value.
        /// </summary>
        static JsonObject Rec(JsonObject o, Params p, params string[] keys)
        {
            foreach (var k in keys)
            {
                if (p[k] != null)
                {
                    o[k] = p[k];
                }
            }
            return o;
        }

        /// <summary>Whether the asking device has voted in the televoting.</summary>
        static bool Voted(JsonObject televoting, Params p) =>
            televoting["_voted"] is JsonArray devices && devices.Any(d => Same((string)d, p["deviceId"]));

        /// <summary>
        /// ToString on the field lets a numeric field match a string value. Only the first match is
        /// returned.
        /// </summary>
        JsonObject Find(string table, string field, string value) =>
            Table(table).OfType<JsonObject>().FirstOrDefault(r => Same(r[field]?.ToString(), value));

        /// <summary>A set call: changes the records and answers as jsonStatusResponse.</summary>
        public JsonObject[] SetData(string cmd, Params p)
        {
            Log("set " + cmd, p);
            lock (gate)
            {
                // A cmd that Change does not know gives null, and the caller gets an empty array.
                // A known cmd always gets exactly one status object.
                var answer = Change(cmd ?? "", p);
                if (answer == null)
                {
                    Console.WriteLine("unknown cmd " + cmd);
                    return new JsonObject[0];
                }
                return new[] { answer };
            }
        }

        JsonObject Change(string cmd, Params p)
        {
            // user is null without a valid session. Cases that need one answer their own refusal
            // status.
            var user = User(p);
            int gnr = p.Int("gnr");
            string detail = Set(p["detailonr"]);
            switch (cmd)
            {
                case "registeruser-json":
                    {
                        // the app reads -1 as a user name in use, -2 as an e-mail address in use, -3 as another refusal
                        if (Find("benutzer", "login", p["username"]) != null)
                        {
                            return Status(-1);
                        }
                        if (!string.IsNullOrWhiteSpace(p["email"]) && Find("benutzer", "email", p["email"]) != null)
                        {
                            return Status(-2);
                        }
                        if (string.IsNullOrWhiteSpace(p["username"]) || string.IsNullOrWhiteSpace(p["password"]))
                        {
                            return Status(-3);
                        }
                        // The new user starts with 0 points and bonus status 0. The listed profile
                        // fields are copied only when the request sends them.
                        var u = Rec(new JsonObject { ["onr"] = NextOnr(), ["login"] = p["username"], ["pwd"] = p["password"], ["punkte"] = 0, ["bonusStatusTypId"] = 0 }, p,
                            "email", "anrede", "vtitel", "vname", "nname", "htitel", "plz", "ort", "strasse", "hnr", "tel", "mobil", "fax", "web");
                        Table("benutzer").Add(u);
                        return Status(0, "Vielen Dank für Ihre Registrierung, " + p["username"] + ". Sie können sich jetzt anmelden.");
                    }
                case "updateuser-json":
                    // Without a session the status is 1. A profile update never touches login or
                    // pwd.
                    if (user == null)
                    {
                        return Status(1);
                    }
                    Rec(user, p, "anrede", "vtitel", "vname", "nname", "htitel", "plz", "ort", "strasse", "hnr", "tel", "mobil", "fax", "web");
                    return Status(0);
                case "updateuserpwd-json":
                    {
                        // -1: the new user name is another user's, -3: refused; else the session starts anew
                        if (user == null || string.IsNullOrWhiteSpace(p["password"]))
                        {
                            return Status(-3);
                        }
                        // A new login is refused with −1 only when another user already holds it.
                        // Asking for one's own login again passes.
                        if (p.Bool("changelogin") && Find("benutzer", "login", p["username"]) is JsonObject other && other != user)
                        {
                            return Status(-1);
                        }
                        user["pwd"] = p["password"];
                        if (p.Bool("changelogin") && !string.IsNullOrWhiteSpace(p["username"]))
                        {
                            user["login"] = p["username"];
                        }
                        // The old session is removed and a new id is made, so the app must keep
                        // the sid returned in response.
                        sessions.Remove(p["sessionid"]);
                        string sid = Guid.NewGuid().ToString("N");
                        sessions[sid] = (int)user["onr"];
                        return Status(0, sid);
                    }
                case "userpwdforgotten-json":
                    // username is checked as a login and then as an e-mail. Status 0 only reports
                    // that a match exists; nothing is sent here.
                    return Find("benutzer", "login", p["username"]) != null || Find("benutzer", "email", p["username"]) != null
                        ? Status(0, "Sie erhalten eine E-Mail, mit der Sie ein neues Passwort setzen.") : Status(1);
                case "registerhpc-json":
                    // the app shows the response: under an error title for a negative status, else as the confirmation
                    if (string.IsNullOrWhiteSpace(p["email"]))
                    {
                        // Without an e-mail the request is refused with −1 and its message.
                        // Otherwise the registration is stored with a new onr and the current
                        // time.
                        return Status(-1, "Bitte geben Sie Ihre E-Mail-Adresse an.");
                    }
                    Table("hpcanmeldungen").Add(Rec(new JsonObject { ["onr"] = NextOnr(), ["datum"] = Now() }, p, "email", "vname", "nname", "plz", "ort", "strasse", "hnr", "tel", "kundennummer", "gebdatum"));
                    return Status(0, "Vielen Dank, " + p["vname"] + " " + p["nname"] + ". Ihre Anmeldung zur elektronischen Zustellung ist eingegangen; die Bestätigung geht an " + p["email"] + ".");
                case "login":
                    {
                        // The login name is matched with Same, while pwd must be equal exactly.
                        var u = Table("benutzer").OfType<JsonObject>().FirstOrDefault(b => Same((string)b["login"], p["username"]) && (string)b["pwd"] == p["pwd"]);
                        if (u == null)
                        {
                            return Status(1);
                        }
                        string sid = Guid.NewGuid().ToString("N");
                        sessions[sid] = (int)u["onr"];
                        var s = Status(0, sid);
                        s["onr"] = u["onr"].ToString();
                        s["onrgnr"] = gnr.ToString();
                        s["bonusStatusTypId"] = u["bonusStatusTypId"]?.DeepClone() ?? 0;
                        // The edit flag is true only for bonus status 3900 or 3902. Any other or
                        // missing status gives false.
                        s["isValidToEditBonussystem"] = (int?)u["bonusStatusTypId"] is 3900 or 3902;
                        // The login answer takes interests only from the interessen table, while
                        // userinteressen and setinteresse also take them from vereinsinteressen.
                        s["interessen"] = new JsonArray(Table("interessen").OfType<JsonObject>().Where(i => Interessen((int)u["onr"]).Contains((string)i["onr"])).Select(Expand).ToArray());
                        return s;
                    }
                case "logout":
                    // Logout always answers 0, even when the session was unknown or missing.
                    if (p["sessionid"] != null)
                    {
                        sessions.Remove(p["sessionid"]);
                    }
                    return Status(0);
                case "joinbonusprogram":
                    {
                        if (user == null)
                        {
                            // Joining or leaving needs a session; without one the status is −1.
                            return Status(-1);
                        }
                        // the app takes the status as the user's new bonus status: a member (3900) on joining, a non-member (3901) on leaving
                        int status = p.Bool("abmelden") ? 3901 : 3900;
                        user["bonusStatusTypId"] = status;
                        user["agbid"] = p["agbid"];
                        return Status(status);
                    }
                case "setbonuspromotion":
                    {
                        var werber = Find("benutzer", "promotionid", p["promotionId"]);
                        // A user cannot use their own promotion code. An unknown code or a missing
                        // session also gives 1.
                        if (user == null || werber == null || werber == user)
                        {
                            return Status(1);
                        }
                        user["promoted"] = true;
                        user["geworbenvon"] = werber["onr"].ToString();
                        // A null werberpunkte plus 50 is null, so ?? makes it 50. A referrer with
                        // 100 gets 150.
                        werber["werberpunkte"] = (decimal?)werber["werberpunkte"] + 50 ?? 50;
                        return Status(0);
                    }
                case "setbonusqr":
                    {
                        // the scanned promotion's points; the app shows the response, in red where success is false
                        var promotion = Find("bonusaktionen", "onr", p["qrcodeonr"]);
                        // An unknown qrcodeonr answers 1 with its message. Otherwise Points
                        // credits the promotion's punkte, and the cast expects every promotion to
                        // carry a punkte value.
                        return promotion == null ? Status(1, "Dieser Code gehört zu keiner Aktion.") : Points(user, (decimal)promotion["punkte"], (string)promotion["bez"]);
                    }
                case "sendrechnung-json":
                    // Only a signature is checked. Any signed receipt is worth a fixed 5 points,
                    // and isefstat only changes its label.
                    if (string.IsNullOrWhiteSpace(p["signature"]))
                    {
                        return Status(1);
                    }
                    return Points(user, 5, p.Bool("isefstat") ? "Beleg (efsta)" : "Beleg");
                case "sendcollectstempelpass-json":
                    {
                        var pass = Find("bonusstempelpass", "onr", detail);
                        if (user == null || pass == null)
                        {
                            return Status(1);
                        }
                        var stamps = Counts(user, "_stempel");
                        // Stamps stop at the pass's anzahlstempel, or 10 when it sets none. A full
                        // pass of 10 stays at 10 when collected again.
                        stamps[(string)pass["onr"]] = Math.Min(((int?)stamps[(string)pass["onr"]] ?? 0) + 1, (int?)pass["anzahlstempel"] ?? 10);
                        return Status(0);
                    }
                case "sendcashstempelpass-json":
                    {
                        var pass = Find("bonusstempelpass", "onr", detail);
                        // A pass can be cashed only when it is full. Cashing empties its stamps
                        // and adds a voucher worth 0 points to gutscheine.
                        if (user == null || pass == null || ((int?)user["_stempel"]?[(string)pass["onr"]] ?? 0) < ((int?)pass["anzahlstempel"] ?? 10))
                        {
                            return Status(1);
                        }
                        Counts(user, "_stempel").Remove((string)pass["onr"]);
                        Wallet(user, "gutscheine", (string)pass["bez"], 0);
                        return Status(0);
                    }
                case "sendcoupon-json":
                    {
                        var coupon = Find("bonuscoupons", "onr", detail);
                        if (user == null || coupon == null)
                        {
                            return Status(1);
                        }
                        decimal cost = (decimal?)coupon["punkte"] ?? 0, have = (decimal?)user["punkte"] ?? 0;
                        // Status 2 means the user has too few points. Otherwise the cost is
                        // deducted, the redemption counted, and a voucher of that cost added.
                        if (have < cost)
                        {
                            return Status(2);
                        }
                        user["punkte"] = have - cost;
                        var redeemed = Counts(user, "_eingeloest");
                        redeemed[(string)coupon["onr"]] = ((int?)redeemed[(string)coupon["onr"]] ?? 0) + 1;
                        Wallet(user, "gutscheine", (string)coupon["bez"], cost);
                        return Status(0);
                    }
                case "setbonusfavorit":
                    {
                        if (user == null)
                        {
                            return Status(1);
                        }
                        var favs = Table("bonusfavoriten");
                        // An existing favourite of this user for the onr is removed first. Setting
                        // it again therefore never duplicates it, and geloescht leaves it removed.
                        foreach (var old in favs.OfType<JsonObject>().Where(f => (int)f["_user"] == (int)user["onr"] && Same((string)f["onr"], detail)).ToList())
                        {
                            favs.Remove(old);
                        }
                        if (!p.Bool("geloescht"))
                        {
                            var gs = Find("gelbeseiten", "onr", detail);
                            // When detail is null, objektlink becomes 0. bez comes from the
                            // gelbeseiten entry when one is found.
                            favs.Add(new JsonObject { ["onr"] = detail, ["onrgnr"] = p["onrgnr"], ["bez"] = (string)gs?["bez"], ["objekttyp"] = "gelbeseite", ["objektlink"] = int.Parse(detail ?? "0"), ["_user"] = (int)user["onr"] });
                        }
                        return Status(0);
                    }
                case "setbonusgewinnspielanmeldung":
                    {
                        var draw = Find("bonusgewinnspiele", "onr", detail);
                        if (user == null || draw == null)
                        {
                            return Status(1);
                        }
                        var tickets = Counts(user, "_lose");
                        string onr = (string)draw["onr"];
                        if (p.Bool("abmelden"))
                        {
                            tickets.Remove(onr);
                        }
                        else
                        {
                            // Math.Max keeps an existing ticket count and gives a new entry 1.
                            // abmelden removes the entry, which also unmarks angemeldet.
                            tickets[onr] = Math.Max(1, (int?)tickets[onr] ?? 0);
                        }
                        return Status(0);
                    }
                case "sendlink-json":
                    // answers how many mails went out: one to a valid address, none otherwise
                    if (string.IsNullOrWhiteSpace(p["email"]) || !p["email"].Contains('@'))
                    {
                        return Status(0);
                    }
                    Table("links").Add(Rec(new JsonObject { ["datum"] = Now(), ["gnr"] = gnr }, p, "link", "email"));
                    return Status(1);
                case "setfav":
                    {
                        var favs = Table("objektfavoriten");
                        string del = p["del"], add = p["onr"];
                        // With del, that onr is removed. Otherwise any favourite with the added
                        // onr is removed before it is added again, so there is never more than
                        // one.
                        foreach (var f in favs.OfType<JsonObject>().Where(f => Same((string)f["onr"], del ?? add)).ToList())
                        {
                            favs.Remove(f);
                        }
                        if (del == null && add != null)
                        {
                            favs.Add(new JsonObject { ["onr"] = add, ["onrgnr"] = gnr.ToString(), ["datum"] = Now() });
                        }
                        // Status 1 only when neither del nor onr was sent.
                        return Status(del == null && add == null ? 1 : 0);
                    }
                case "setinteresse":
                    {
                        int owner = user != null ? (int)user["onr"] : 0;
                        // A signed-in user changes their own list. Without a session, the shared
                        // device list geraeteinteressen changes.
                        var mine = user != null ? (user["interessen"] ??= new JsonArray()).AsArray() : Table("geraeteinteressen");
                        string onr = detail;
                        if (onr == null)
                        {
                            return Status(1);
                        }
                        // Every copy of the onr is removed before it is added back when enabled is
                        // true, so the list never holds it twice.
                        foreach (var old in mine.Where(i => i.ToString() == onr).ToList())
                        {
                            mine.Remove(old);
                        }
                        if (p.Bool("enabled"))
                        {
                            mine.Add(onr);
                        }
                        var s = Status(0);
                        // The answer gives the interests after the change, looked up again through
                        // Interessen. For owner 0 that means the device list.
                        s["interessen"] = new JsonArray(Table("interessen").Concat(Table("vereinsinteressen")).OfType<JsonObject>().Where(i => Interessen(owner).Contains((string)i["onr"])).Select(Expand).ToArray());
                        return s;
                    }
                case "setstarttransaktion":
                    {
                        // The transaction number is "T" and a fresh onr, for example T900012. It
                        // serves as both onr and transaktionsnummer.
                        string nr = "T" + NextOnr();
                        Table("pcardtransaktionen").Add(new JsonObject { ["onr"] = nr, ["transaktionsnummer"] = nr, ["fahrgastOnr"] = p.Int("fahrgastonr"), ["praemie"] = p.Int("pramieonr"), ["betrag"] = p["betrag"], ["userOnr"] = (int?)user?["onr"] ?? 0, ["started"] = Now() });
                        return Status(0, nr);
                    }
                case "setstoptransaktion":
                    {
                        var t = Find("pcardtransaktionen", "transaktionsnummer", p["transaktionsnummer"]);
                        if (t == null)
                        {
                            return Status(1);
                        }
                        t["stopped"] = Now();
                        // The stopped parameter is stored as canceled. Status 1 means the
                        // transaction number is unknown.
                        t["canceled"] = p.Bool("stopped");
                        return Status(0);
                    }
                case "setpoireview":
                case "setroutereview":
                    {
                        var ratings = Table("bewertungen");
                        var old = Find("bewertungen", "onr", Set(p["id"]));
                        // the app reads a positive status as the rating's onr (done), anything else as refused
                        if (p.Bool("del"))
                        {
                            if (old == null)
                            {
                                return Status(-1);
                            }
                            ratings.Remove(old);
                            return Status(int.Parse(old["onr"].ToString()));
                        }
                        int stars = p.Int("rating");
                        // A rating outside 1 to 5 is refused with −1.
                        if (stars < 1 || stars > 5)
                        {
                            return Status(-1);
                        }
                        // A new rating starts as gesperrt and locked. An existing one found by id
                        // keeps its onr and its object fields, and only its text, stars, device
                        // and date change.
                        var r = old ?? new JsonObject { ["onr"] = NextOnr().ToString(), ["onrgnr"] = p["onrgnr"], ["objOnr"] = p.Int("objOnr"), ["objekttyp"] = cmd == "setpoireview" ? "poi" : "route", ["gesperrt"] = true, ["locked"] = true };
                        r["rating"] = stars;
                        r["ratingText"] = p["ratingText"];
                        r["answerUser"] = p["userInfo"];
                        r["deviceId"] = p["deviceId"];
                        r["datum"] = Now();
                        if (old == null)
                        {
                            ratings.Add(r);
                        }
                        return Status(int.Parse(r["onr"].ToString()));
                    }
                case "setvaanmeldungverein":
                    {
                        // The registration is found by detailonr or created, and either way the
                        // fields below are overwritten.
                        var a = Find("vaanmeldungen", "onr", detail);
                        if (a == null)
                        {
                            Table("vaanmeldungen").Add(a = new JsonObject { ["onr"] = NextOnr().ToString(), ["onrgnr"] = p["gnr"] });
                        }
                        a["vaonr"] = p["vaonr"];
                        a["statusTypId"] = p.Int("statustypid");
                        a["anmerkung"] = p["anmerkung"];
                        // the app sends the event's date as dd.MM.yyyy HH:mm:ss in its local time and compares it in UTC when reading it back
                        a["datum"] = DateTime.TryParseExact(p["datum"], "dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var termin) ? termin.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss") : Now();
                        a["benutzerOnr"] = (int?)user?["onr"] ?? 0;
                        a["vorname"] = (string)user?["vname"];
                        a["nachname"] = (string)user?["nname"];
                        // The abbreviation takes the first letter of the first and last name. A
                        // user with only a first name gets one letter, and no user gets "".
                        a["abbreviation"] = string.Concat(new[] { (string)user?["vname"], (string)user?["nname"] }.Where(n => !string.IsNullOrEmpty(n)).Select(n => n[0]));
                        a["isUser"] = user != null;
                        // the app keeps the registration's onr from the status, to change the registration later
                        return Status(int.Parse(a["onr"].ToString()));
                    }
                case "setkioskplayer":
                    {
                        // A kiosk player is found by playerid and made on its first call. Its onr
                        // comes back both as response and as onr.
                        var k = Find("kioskplayer", "playerid", p["playerid"]);
                        if (k == null)
                        {
                            Table("kioskplayer").Add(k = new JsonObject { ["onr"] = NextOnr().ToString(), ["playerid"] = p["playerid"] });
                        }
                        k["playerbez"] = p["playerbez"];
                        var s = Status(0, (string)k["onr"]);
                        s["onr"] = (string)k["onr"];
                        return s;
                    }
                case "setkiosklastseen":
                    {
                        // Status 1 means the kiosk onr is unknown. Otherwise lastseen and gnr are
                        // overwritten.
                        var k = Find("kioskplayer", "onr", p["playeronr"]);
                        if (k == null)
                        {
                            return Status(1);
                        }
                        k["lastseen"] = Now();
                        k["gnr"] = gnr;
                        return Status(0);
                    }
                case "schnitzeljagdgeraete":
                    // Each call adds a find, even for a station already found. Ranking then counts
                    // every row in the player's group.
                    Table("snfunde").Add(new JsonObject { ["poionr"] = detail, ["nickname"] = Uri.UnescapeDataString(p["nickname"] ?? ""), ["email"] = Uri.UnescapeDataString(p["email"] ?? ""), ["datum"] = Now() });
                    return Status(0);
                case "resetschnitzeljagd":
                    {
                        // the player's finds at the stations of the hunt (detailonr)
                        var stations = Values(Expand(Find("routen", "onr", detail)), "pois.onr").ToList();
                        var found = Table("snfunde");
                        foreach (var f in found.OfType<JsonObject>().Where(f => stations.Contains((string)f["poionr"]) && Same((string)f["email"], p["email"]) && Same((string)f["nickname"], p["nickname"])).ToList())
                        {
                            found.Remove(f);
                        }
                        return Status(0);
                    }
                case "setfavorit":
                    {
                        var favs = Table("favoriten");
                        // The device comes from deviceId or else pgid. Favourites are kept per
                        // device and municipality, and removed drops them.
                        string device = p["deviceId"] ?? p["pgid"];
                        foreach (var f in favs.OfType<JsonObject>().Where(f => Same((string)f["device"], device) && (int)f["gnr"] == p.Int("favgnr")).ToList())
                        {
                            favs.Remove(f);
                        }
                        if (!p.Bool("removed"))
                        {
                            favs.Add(new JsonObject { ["gnr"] = p.Int("favgnr"), ["device"] = device });
                        }
                        return Status(0);
                    }
                case "setfavoritencount":
                    {
                        var device = Push(p);
                        // favoritenanzahl comes first and anzahl is the fallback.
                        device["favoriten"] = p.Int("favoritenanzahl", p.Int("anzahl"));
                        return Status(0, (string)device["pgid"]);
                    }
                case "registertag":
                    {
                        var device = Push(p);
                        // tags must be JSON. A blank value stores [], and JsonNode.Parse throws on
                        // malformed text. The answer gets a clone because the stored node already
                        // has a parent.
                        device["tags"] = JsonNode.Parse(string.IsNullOrWhiteSpace(p["tags"]) ? "[]" : p["tags"]);
                        device["platformid"] = p["platformid"];
                        var s = Status(0, (string)device["pgid"]);
                        s["tags"] = device["tags"].DeepClone();
                        return s;
                    }
                case "unsubscribewarningnotification":
                    // the device gets no more warning notifications of the municipality
                    Push(p)["warningsoff"] = gnr;
                    return Status(0);
                case "testpush":
                    {
                        var device = Push(p);
                        // The test message is stored with this device's pgid and both dates set to
                        // now, and the answer returns that pgid.
                        Table("nachrichten").Add(new JsonObject
                        {
                            ["onr"] = NextOnr().ToString(),
                            ["onrgnr"] = gnr.ToString(),
                            ["msgid"] = Guid.NewGuid().ToString(),
                            ["pgid"] = (string)device["pgid"],
                            ["bez"] = "Testnachricht",
                            ["text"] = "Diese Nachricht bestätigt, dass Push-Nachrichten ankommen.",
                            ["datum"] = Now(),
                            ["sendedatum"] = Now(),
                            ["gelesen"] = false
                        });
                        return Status(0, (string)device["pgid"]);
                    }
                case "setpushempfangsdatum":
                case "setpushgelesen":
                    {
                        // A message is found by msgid, then by pushtrackingid as pushid, then by
                        // onr. Read sets gelesen to true, and received stores the current time.
                        var m = Find("nachrichten", "msgid", p["msgid"]) ?? Find("nachrichten", "pushid", Set(p["pushtrackingid"])) ?? Find("nachrichten", "onr", detail);
                        if (m == null)
                        {
                            return Status(1);
                        }
                        m[cmd == "setpushgelesen" ? "gelesen" : "empfangen"] = cmd == "setpushgelesen" ? true : Now();
                        return Status(0);
                    }
                case "setpushgeloescht":
                    {
                        // The message to delete is found by msgid or else by onr; status 1 when
                        // neither matches.
                        var m = Find("nachrichten", "msgid", p["msgid"]) ?? Find("nachrichten", "onr", detail);
                        if (m == null)
                        {
                            return Status(1);
                        }
                        Table("nachrichten").Remove(m);
                        return Status(0);
                    }
                case "settelevotingaccess-json":
                    {
                        // 0: may vote, -1: not entitled (unknown vote or wrong security code), -2: this device has voted
                        var v = Find("televotings", "onr", detail);
                        // This access check always needs the security code to match _code, and a
                        // device that already voted gets −2.
                        if (v == null || !Same((string)v["_code"], p["sicherheitscode"]))
                        {
                            return Status(-1);
                        }
                        return Status(Voted(v, p) ? -2 : 0);
                    }
                case "settelevoting":
                case "settelevoting-json":
                    {
                        // values: the onrs of the chosen answers; none only asks for the result
                        var v = Find("televotings", "onr", detail);
                        // Expired votes and those with canvote false are refused. A vote without
                        // _code needs no security code here.
                        if (v == null || ((bool?)v["abgelaufen"] ?? false) || !((bool?)v["canvote"] ?? true) || (v["_code"] != null && !Same((string)v["_code"], p["sicherheitscode"])))
                        {
                            return Status(-1);
                        }
                        var chosen = (p["values"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries);
                        // No values answers 0 without voting, so the app can ask for the result.
                        if (chosen.Length == 0)
                        {
                            return Status(0);
                        }
                        if (Voted(v, p))
                        {
                            return Status(-2);
                        }
                        // Each chosen answer's anzahl goes up by 1, and the device is added to
                        // _voted so it gets −2 next time.
                        foreach (var wert in v["werte"].AsArray().OfType<JsonObject>().Where(w => chosen.Any(c => Same(w["onr"]?.ToString(), c))))
                        {
                            wert["anzahl"] = (int)wert["anzahl"] + 1;
                        }
                        (v["_voted"] ??= new JsonArray()).AsArray().Add(p["deviceId"]);
                        return Status(0);
                    }
                case "notavailable":
                    // Each call is logged with the municipality and the time.
                    Table("nichtverfuegbar").Add(new JsonObject { ["gnr"] = gnr, ["datum"] = Now() });
                    return Status(0);
                case "setbeacondiscovered":
                    Table("beaconsgesehen").Add(Rec(new JsonObject { ["datum"] = Now() }, p, "instanceid", "batterylevel", "gesehen"));
                    return Status(0);
                case "setuserloggedinfortalberex":
                case "setuserloggedinforgemeindekarte":
                    {
                        // The two cmds differ only in the key used for the user field and the log
                        // entry.
                        string key = cmd == "setuserloggedinfortalberex" ? "talberex" : "gemeindekarte";
                        bool logout = p.Bool(key + "logout");
                        // The card id is taken from rfId, then kundennummer, then citizenId.
                        // Logging out sets the user's field to null.
                        string id = p["rfId"] ?? p["kundennummer"] ?? p["citizenId"];
                        if (user != null)
                        {
                            user[key] = logout ? null : id;
                        }
                        // The log entry is added even without a session.
                        Table("kartenanmeldungen").Add(new JsonObject { ["karte"] = key, ["id"] = id, ["abgemeldet"] = logout, ["datum"] = Now() });
                        return Status(0);
                    }
                case "gemeindekartedeletehistory":
                    {
                        var history = Table("gk_verlauf");
                        // Every history entry of the citizenId is removed; status 0 even when none
                        // existed.
                        foreach (var h in history.OfType<JsonObject>().Where(h => Same((string)h["citizenid"], p["citizenId"])).ToList())
                        {
                            history.Remove(h);
                        }
                        return Status(0);
                    }
                case "anfrage-json":
                    return Anfrage(p, gnr);
            }
            // null here tells SetData the cmd is unknown.
            return null;
        }

        JsonObject Points(JsonObject user, decimal punkte, string bez)
        {
            if (user == null)
            {
                return Status(1);
            }
            // A user with no points starts from 0. A credit of 5 answers "5 Punkte
            // gutgeschrieben.".
            user["punkte"] = ((decimal?)user["punkte"] ?? 0) + punkte;
            Wallet(user, "belege", bez, punkte);
            var s = Status(0, punkte + " Punkte gutgeschrieben.");
            s["bonusStatusTypId"] = user["bonusStatusTypId"]?.DeepClone() ?? 0;
            return s;
        }

        /// <summary>
        /// list is "belege" for receipts and "gutscheine" for vouchers. Each entry gets a new onr,
        /// the current time and a count of 1.
        /// </summary>
        void Wallet(JsonObject user, string list, string bez, decimal punkte)
        {
            (user[list] ??= new JsonArray()).AsArray().Add(new JsonObject { ["onr"] = NextOnr().ToString(), ["bez"] = bez, ["datum"] = Now(), ["punkte"] = punkte, ["anzahl"] = 1 });
        }

        /// <summary>The push registration of the asking device (pgid), made on its first call.</summary>
        JsonObject Push(Params p)
        {
            // A missing or unknown pgid creates a registration with a new Guid. deviceRegId and
            // deviceId are overwritten on every call, with null when not sent.
            var device = Find("pushgeraete", "pgid", Set(p["pgid"]));
            if (device == null)
            {
                Table("pushgeraete").Add(device = new JsonObject { ["pgid"] = Guid.NewGuid().ToString() });
            }
            device["deviceRegId"] = p["deviceRegId"];
            device["deviceId"] = p["deviceId"];
            return device;
        }

        /// <summary>A citizen request with its photos, or an answer to an earlier one (anfrageOnr).</summary>
        JsonObject Anfrage(Params p, int gnr)
        {
            // A request or answer without text is refused with 1.
            if (string.IsNullOrWhiteSpace(p["anfrage"]))
            {
                return Status(1);
            }
            var dateien = new JsonArray();
            // The count comes from the files parameter. File i is read from filename<i> and
            // foto<i>, and each gets its own onr as fileid.
            for (int i = 0; i < p.Int("files"); i++)
            {
                int fileId = NextOnr();
                Table("anfragefotos").Add(new JsonObject { ["fileid"] = fileId, ["name"] = p["filename" + i], ["foto"] = p["foto" + i] });
                dateien.Add(new JsonObject { ["onr"] = fileId.ToString(), ["dateibez"] = p["filename" + i], ["datei"] = "{server}/getimage.ashx?fileid=" + fileId, ["fileextenstion"] = "jpg" });
            }
            var earlier = Find("anfragen", "onr", Set(p["anfrageOnr"]));
            // An answer to an earlier request is added to its antworten, and the status is the
            // earlier request's onr. The photos stay in anfragefotos but are not linked to that
            // answer.
            if (earlier != null)
            {
                (earlier["antworten"] ??= new JsonArray()).AsArray().Add(new JsonObject { ["onr"] = NextOnr().ToString(), ["bez"] = p["betreff"], ["text"] = p["anfrage"], ["datum"] = Now() });
                return Status(int.Parse(earlier["onr"].ToString()));
            }
            var typ = Find("anfragetypen", "onr", Set(p["typoonr"]));
            int onr = NextOnr();
            Table("anfragen").Add(Rec(new JsonObject
            {
                ["onr"] = onr.ToString(),
                ["onrgnr"] = gnr.ToString(),
                ["bez"] = p["betreff"],
                ["text"] = p["anfrage"],
                ["datum"] = Now(),
                ["typoonr"] = p.Int("typoonr"),
                ["typobez"] = (string)typ?["bez"],
                ["antworten"] = new JsonArray(),
                ["dateien"] = dateien
            }, p, "deviceId", "absender", "email", "tel", "adresse", "lat", "lng"));
            // the app keeps the status as the request's onr, for the push about its answers
            return Status(onr);
        }

        #endregion

        #region access APIs

        /// <summary>
        /// missing_input names the field that was missing; it is null for other errors.
        /// </summary>
        static JsonObject ApiError(int code, string message, string missing = null) => new JsonObject { ["code"] = code, ["message"] = message, ["missing_input"] = missing };

        /// <summary>
        /// The Talberex access API (".../talberex/auth", check-valid, card, capacity,
        /// transactions, products; the token as bearer; an error answers its code as HTTP status)
        /// and the Gemeindekarte access API (".../gemeindekarte/activate-citizen",
        /// trigger-vs-relay, get-citizen, get-permissions, get-full-history): plain answers that
        /// let the app run. Null for any other path.
        /// </summary>
        public (JsonNode, int) AccessApi(string path, string method, Params p)
        {
            lock (gate)
            {
                // The path is only searched for the segment, so any prefix works. Any other path
                // gets null with HTTP 404.
                if (path.Contains("/talberex/"))
                {
                    Log("talberex " + method, p);
                    return Talberex(method, p);
                }
                if (path.Contains("/gemeindekarte/"))
                {
                    Log("gemeindekarte " + method, p);
                    // The card API always answers HTTP 200. Its own statusCode field, when
                    // present, carries the outcome.
                    return (Gemeindekarte(method, p), 200);
                }
                return (null, 404);
            }
        }

        (JsonNode, int) Talberex(string method, Params p)
        {
            // The Authorization parameter is taken with or without the "Bearer " prefix.
            string token = (p["Authorization"] ?? "").Replace("Bearer ", "").Trim();
            if (method == "auth")
            {
                string rfid = p["rfid_card_id"];
                // auth needs rfid_card_id, else 422. A new token is tied to that card, and
                // expires_in reports a time one hour ahead in round-trip form.
                if (string.IsNullOrWhiteSpace(rfid))
                {
                    return (ApiError(422, "Invalid", "rfid_card_id"), 422);
                }
                string t = Guid.NewGuid().ToString("N");
                tokens[t] = rfid;
                return (new JsonObject { ["code"] = 200, ["data"] = new JsonObject { ["access_token"] = t, ["expires_in"] = DateTimeOffset.Now.AddHours(1).ToString("o") } }, 200);
            }
            // Every method except auth needs a token that an auth call returned. Any other token
            // gives 401.
            if (!tokens.TryGetValue(token, out string card))
            {
                return (ApiError(401, "token invalid"), 401);
            }
            string search = p["search"];
            switch (method)
            {
                case "check-valid":
                    return (new JsonObject { ["code"] = 200, ["message"] = "valid" }, 200);
                case "card":
                    // card_hashed mixes the current ticks into the hash, so it differs on each
                    // call. The validity runs from one month back to eleven months ahead.
                    return (new JsonObject
                    {
                        ["code"] = 200,
                        ["data"] = new JsonObject
                        {
                            ["card_hashed"] = Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(card + DateTime.Now.Ticks))),
                            ["card_number"] = card,
                            ["info"] = "Saisonkarte Freizeitzentrum",
                            ["valid_from"] = DateTime.Today.AddMonths(-1).ToString("dd.MM.yyyy"),
                            ["valid_until"] = DateTime.Today.AddMonths(11).ToString("dd.MM.yyyy")
                        }
                    }, 200);
                case "capacity":
                    return (new JsonObject { ["code"] = 200, ["data"] = new JsonObject { ["capacity"] = Expand(Table("talberex_auslastung")) } }, 200);
                case "transactions":
                    {
                        // A missing from means no lower bound. until is a date whose whole day is
                        // included, because a day is added and the end is exclusive.
                        DateTime from = DateTime.TryParse(p["from"], CultureInfo.InvariantCulture, DateTimeStyles.None, out var f) ? f : DateTime.MinValue;
                        DateTime until = DateTime.TryParse(p["until"], CultureInfo.InvariantCulture, DateTimeStyles.None, out var u) ? u.AddDays(1) : DateTime.MaxValue;
                        var list = Table("talberex_buchungen").OfType<JsonObject>().Select(b => (JsonObject)Expand(b)).Where(b => Same((string)b["card_number"], card))
                            .Where(b => DateTime.Parse((string)b["date_time"], CultureInfo.InvariantCulture) is var t && t >= from && t < until)
                            .Where(b => string.IsNullOrWhiteSpace(search) || Matches(b, search)).ToList();
                        // Only the token's card's bookings are listed, all on one page.
                        return (new JsonObject { ["code"] = 200, ["data"] = new JsonObject { ["transactions"] = new JsonArray(list.ToArray()), ["page"] = 1, ["page_count"] = 1 } }, 200);
                    }
                case "products":
                    // Without search, every product is listed.
                    return (new JsonObject { ["code"] = 200, ["data"] = new JsonArray(Table("talberex_produkte").OfType<JsonObject>().Where(x => string.IsNullOrWhiteSpace(search) || Matches(x, search)).Select(Expand).ToArray()) }, 200);
            }
            return (ApiError(404, "unknown call " + method), 404);
        }

        JsonNode Gemeindekarte(string method, Params p)
        {
            string citizen = p["citizenid"];
            switch (method)
            {
                case "activate-citizen":
                    {
                        // Without c, the first citizen is activated. statusCode is text, "200" or
                        // "404".
                        var c = Table("gk_buerger").OfType<JsonObject>().FirstOrDefault(b => p["c"] == null || Same((string)b["_code"], p["c"]));
                        return c == null
                            ? new JsonObject { ["message"] = "unknown card", ["statusCode"] = "404" }
                            : new JsonObject { ["message"] = "activated", ["data"] = (string)c["id"], ["statusCode"] = "200" };
                    }
                case "trigger-vs-relay":
                    {
                        // relayid is optional: without it, any right of the citizen allows access.
                        // Every attempt is written to gk_verlauf, allowed or not.
                        var right = Table("gk_rechte").OfType<JsonObject>().FirstOrDefault(r => Same((string)r["citizenid"], citizen) && (p["relayid"] == null || Same((string)r["action_id"], p["relayid"])));
                        Table("gk_verlauf").Add(new JsonObject
                        {
                            ["citizenid"] = citizen,
                            ["name"] = (string)right?["name"] ?? "Zutritt " + p["relayid"],
                            ["activity_result"] = right != null ? "success" : "denied",
                            ["activity_result_desc"] = right != null ? "Tür geöffnet" : "Keine Berechtigung",
                            ["time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                        });
                        return new JsonObject { ["message"] = right != null ? "ok" : "forbidden", ["data"] = citizen, ["statusCode"] = right != null ? "200" : "403" };
                    }
                case "get-citizen":
                    // An empty object is returned when no citizen with that id is found.
                    return Expand(Find("gk_buerger", "id", citizen)) ?? new JsonObject();
                case "get-permissions":
                    return new JsonArray(Table("gk_rechte").OfType<JsonObject>().Where(r => Same((string)r["citizenid"], citizen)).Select(Expand).ToArray());
                case "get-full-history":
                    return new JsonArray(Table("gk_verlauf").OfType<JsonObject>().Where(r => Same((string)r["citizenid"], citizen)).Select(Expand).ToArray());
            }
            // Any other method gives null, which AccessApi still sends with status 200.
            return null;
        }

        #endregion
    }
}
