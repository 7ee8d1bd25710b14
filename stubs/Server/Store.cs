// Stands in for the back end's database: the records in data/*.json, the cmd map, and what set calls change in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Funktion = zentero.data.Gem2GoHttpConnection.Gem2GoFunktion;

namespace Gem2Go.Server
{
    /// <summary>
    /// The parameters of one request: query first, then the posted values, looked up by name
    /// without regard to case.
    /// </summary>
    public class Params : List<KeyValuePair<string, string>>
    {
        public string this[string key] => this.Where(p => string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase)).Select(p => p.Value).FirstOrDefault();

        public int Int(string key, int fallback = 0) => int.TryParse(this[key], out int v) ? v : fallback;

        bool Posted;

        public bool Bool(string key) => bool.TryParse(this[key], out bool b) && b;

        public static Params FromQuery(IQueryCollection query)
        {
            var p = new Params();
            foreach (var q in query)
            {
                p.Add(new KeyValuePair<string, string>(q.Key, q.Value.ToString()));
            }
            return p;
        }

        /// <summary>A posted body: a JSON array of {"Key","Value"}, a JSON object, or form values.</summary>
        public void AddBody(string body)
        {
            if (string.IsNullOrWhiteSpace(body) || Posted)
            {
                return;
            }
            Posted = true;
            if (body.TrimStart().StartsWith("{"))
            {
                foreach (var kv in JsonNode.Parse(body).AsObject())
                {
                    Add(new KeyValuePair<string, string>(kv.Key, kv.Value is JsonValue v && v.TryGetValue(out string s) ? s : kv.Value?.ToJsonString()));
                }
                return;
            }
            if (body.TrimStart().StartsWith("["))
            {
                foreach (var kv in JsonNode.Parse(body).AsArray().OfType<JsonObject>())
                {
                    Add(new KeyValuePair<string, string>((string)kv["Key"], (string)kv["Value"]));
                }
                return;
            }
            foreach (var pair in QueryHelpers.ParseQuery(body))
            {
                Add(new KeyValuePair<string, string>(pair.Key, pair.Value.ToString()));
            }
        }
    }

    public partial class Store
    {
        /// <summary>Common parameters of every call; they pick no records by themselves.</summary>
        static readonly HashSet<string> NoFilter = new(StringComparer.OrdinalIgnoreCase)
        {
            "version", "device", "sprachid", "sessionid", "gnr", "hubid", "playeronr", "cmd", "detailonr", "onrgnr",
            "position", "ts", "search", "world", "kachelids", "lastmodified", "isslideshow", "chkversion",
            "appName", "platformid", "deviceRegId", "showproduktandtags", "tokenchanged", "fotourl", "blnr"
        };

        /// <summary>Parameters named otherwise than the record field they pick by.</summary>
        static readonly Dictionary<string, string> FieldOf = new(StringComparer.OrdinalIgnoreCase)
        {
            ["typeids"] = "typid",
            ["gnrs"] = "gnr",
        };

        public readonly Dictionary<string, JsonArray> Tables = new(StringComparer.OrdinalIgnoreCase);
        /// <summary>cmd → "table", "table:field" (field matched against detailonr), each optionally with "!param,param" (parameters that pick nothing there).</summary>
        readonly Dictionary<string, string> getCmds = new(StringComparer.Ordinal);
        /// <summary>table → the function that opens one of its records (links of search results and map pins).</summary>
        readonly Dictionary<string, string> detailOf = new(StringComparer.OrdinalIgnoreCase);
        /// <summary>Every get and set call received, as "cmd k=v&amp;k=v".</summary>
        public readonly List<string> Received = new();
        readonly object gate = new();
        public readonly string DataDir;

        public Store(string dataDir)
        {
            DataDir = dataDir;
            foreach (var file in Directory.GetFiles(dataDir, "*.json"))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                var node = JsonNode.Parse(File.ReadAllText(file), documentOptions: new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
                if (name == "cmds")
                {
                    foreach (var kv in node["get"].AsObject())
                    {
                        getCmds[kv.Key] = (string)kv.Value;
                    }
                    foreach (var kv in node["detail"].AsObject())
                    {
                        detailOf[kv.Key] = (string)kv.Value;
                    }
                    continue;
                }
                ResolveFunktionen(node);
                Tables[name] = node.AsArray();
            }
            foreach (var g in Table("gemeinden").OfType<JsonObject>())
            {
                PrepareTiles(g["konfig"], (int)g["gnr"]);
            }
        }

        public JsonArray Table(string name)
        {
            if (!Tables.TryGetValue(name, out var t))
            {
                Tables[name] = t = new JsonArray();
            }
            return t;
        }

        public bool KnowsCmd(string cmd) => getCmds.ContainsKey(cmd);

        /// <summary>Data name functions by name ("funktiontypid": "newslist"); the app reads their numbers.</summary>
        static void ResolveFunktionen(JsonNode node)
        {
            if (node is JsonArray a)
            {
                foreach (var n in a)
                {
                    ResolveFunktionen(n);
                }
            }
            else if (node is JsonObject o)
            {
                foreach (var kv in o.ToList())
                {
                    if (kv.Key == "funktiontypid" && kv.Value is JsonValue v && v.TryGetValue(out string name))
                    {
                        if (!Enum.TryParse(name, false, out Funktion f))
                        {
                            Console.WriteLine("data: unknown function " + name);
                        }
                        o["funktiontypid"] = (int)f;
                    }
                    else
                    {
                        ResolveFunktionen(kv.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Tiles get what the data leaves out: their number, position and a kachelgid made from
        /// the municipality and the tile number.
        /// </summary>
        static void PrepareTiles(JsonNode node, int gnr)
        {
            if (node is JsonArray a)
            {
                foreach (var n in a)
                {
                    PrepareTiles(n, gnr);
                }
            }
            else if (node is JsonObject o)
            {
                if (o["kacheln"] is JsonArray tiles)
                {
                    int pos = 0;
                    foreach (var t in tiles.OfType<JsonObject>())
                    {
                        pos++;
                        t["position"] ??= pos;
                        int id = (int)t["kachelId"];
                        t["kachelgid"] ??= TileGid(gnr, id);
                        t["onrgnr"] ??= gnr.ToString();
                    }
                }
                foreach (var kv in o.ToList())
                {
                    PrepareTiles(kv.Value, gnr);
                }
            }
        }

        public static string TileGid(int gnr, int kachelId) => string.Format("{0:x8}-0000-4000-8000-{1:x12}", gnr, kachelId);

        static IEnumerable<JsonObject> Descendants(JsonNode node)
        {
            if (node is JsonObject o)
            {
                yield return o;
                foreach (var kv in o)
                {
                    foreach (var d in Descendants(kv.Value))
                    {
                        yield return d;
                    }
                }
            }
            else if (node is JsonArray a)
            {
                foreach (var n in a)
                {
                    foreach (var d in Descendants(n))
                    {
                        yield return d;
                    }
                }
            }
        }

        public JsonObject Gemeinde(int gnr) => Table("gemeinden").OfType<JsonObject>().FirstOrDefault(g => (int)g["gnr"] == gnr);

        public void Log(string what, Params p)
        {
            lock (Received)
            {
                Received.Add(what + " " + string.Join("&", p.Select(kv => kv.Key + "=" + kv.Value)));
            }
        }

        #region reading

        /// <summary>
        /// Answers a getData cmd by its rule "table[#key][:field][^][!param,param]": the records
        /// of the table (those whose _key is key). With detailonr the record of that onr, also one
        /// nested in a record (^: the record around it, its lists cut down to it), or with :field
        /// the records whose field holds detailonr; else the records of the asked municipality.
        /// Every other parameter that a record carries as a field must match (but the !params), a
        /// search text must occur in it, and records of one user are shown to that user only.
        /// </summary>
        public JsonArray Query(string rule, Params p)
        {
            string[] ignore = rule.Contains('!') ? rule.Substring(rule.IndexOf('!') + 1).Split(',') : new string[0];
            rule = rule.Split('!')[0];
            bool around = rule.EndsWith("^");
            rule = rule.TrimEnd('^');
            string[] parts = rule.Split(':');
            string by = parts.Length > 1 ? parts[1] : null;
            string[] tk = parts[0].Split('#');
            string detail = ignore.Contains("detailonr") ? null : Set(p["detailonr"]);
            int user = SessionUser(p);
            IEnumerable<JsonObject> recs;
            lock (gate)
            {
                recs = Table(tk[0]).OfType<JsonObject>().Where(r => tk.Length == 1 || Same((string)r["_key"], tk[1])).Select(r => (JsonObject)Expand(r)).ToList();
            }
            if (detail == null || by != null)
            {
                string gnr = Set(p["onrgnr"]) ?? Set(p["gnr"]);
                if (gnr != null && detail == null)
                {
                    recs = recs.Where(r => Set(r["onrgnr"]?.ToString()) == null || Same(r["onrgnr"].ToString(), gnr));
                }
                if (by != null && detail != null)
                {
                    recs = recs.Where(r => Values(r, by).Any(v => Same(v, detail)));
                }
            }
            foreach (var kv in p.Where(kv => !NoFilter.Contains(kv.Key) && !ignore.Contains(kv.Key, StringComparer.OrdinalIgnoreCase) && Set(kv.Value) != null))
            {
                string field = FieldOf.TryGetValue(kv.Key, out var f) ? f : kv.Key;
                var wanted = Uri.UnescapeDataString(kv.Value).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
                recs = recs.Where(r =>
                {
                    var have = Field(r, field);
                    return have == null || Values(r, have.Value.Key).Any(v => wanted.Any(w => Same(v, w)));
                });
            }
            string search = Uri.UnescapeDataString(p["search"] ?? "");
            if (!string.IsNullOrWhiteSpace(search))
            {
                recs = recs.Where(r => Matches(r, search));
            }
            recs = recs.Where(r => r["_user"] == null || (int)r["_user"] == user).ToList();
            var result = recs.ToList();
            if (around && detail == null && !string.IsNullOrWhiteSpace(search))
            {
                // a search within a record's lists (streets of the street list): its lists cut down to the hits
                result = result.Select(r => Around(r, d => Matches(d, search)) ?? r).ToList();
            }
            if (detail != null && by == null)
            {
                var top = result.Where(r => Same(r["onr"]?.ToString(), detail)).ToList();
                if (top.Any())
                {
                    result = top;
                }
                else
                {
                    result = result.Select(r => around ? Around(r, detail) : Descendants(r).Skip(1).FirstOrDefault(d => Same(d["onr"]?.ToString(), detail)))
                        .Where(r => r != null).Take(1).ToList();
                }
            }
            return new JsonArray(result.Select(r => (JsonNode)(r.Parent == null ? r : r.DeepClone())).ToArray());
        }

        /// <summary>The record with its lists cut down to the entries that hold the record of that onr; null if none does.</summary>
        static JsonObject Around(JsonObject r, string onr) => Around(r, d => Descendants(d).Any(x => Same(x["onr"]?.ToString(), onr)));

        /// <summary>The record with its lists cut down to the entries that hold one that fits; null if none does.</summary>
        static JsonObject Around(JsonObject r, Func<JsonObject, bool> holds)
        {
            bool found = false;
            foreach (var kv in r.ToList())
            {
                if (kv.Value is JsonArray a && a.OfType<JsonObject>().Any(holds))
                {
                    r[kv.Key] = new JsonArray(a.OfType<JsonObject>().Where(holds).Select(d => d.DeepClone()).ToArray());
                    found = true;
                }
            }
            return found ? r : null;
        }

        /// <summary>A parameter value that says something (not empty, 0, -1, int.MinValue or an empty Guid).</summary>
        static string Set(string v)
        {
            if (string.IsNullOrWhiteSpace(v) || v == "0" || v == "-1" || v == int.MinValue.ToString() || v == Guid.Empty.ToString())
            {
                return null;
            }
            return v;
        }

        static bool Same(string a, string b) => a != null && b != null && string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);

        static KeyValuePair<string, JsonNode>? Field(JsonObject r, string name)
        {
            foreach (var kv in r)
            {
                if (string.Equals(kv.Key, name, StringComparison.OrdinalIgnoreCase))
                {
                    return kv;
                }
            }
            return null;
        }

        /// <summary>The values at a field path ("gslist.onr"), through arrays.</summary>
        static IEnumerable<string> Values(JsonNode node, string path)
        {
            if (node == null)
            {
                yield break;
            }
            if (node is JsonArray a)
            {
                foreach (var n in a)
                {
                    foreach (var v in Values(n, path))
                    {
                        yield return v;
                    }
                }
                yield break;
            }
            if (path.Length == 0)
            {
                yield return node is JsonValue jv && jv.TryGetValue(out string s) ? s : node.ToJsonString().Trim('"');
                yield break;
            }
            if (node is JsonObject o)
            {
                int dot = path.IndexOf('.');
                string head = dot < 0 ? path : path.Substring(0, dot);
                var f = Field(o, head);
                if (f != null)
                {
                    foreach (var v in Values(f.Value.Value, dot < 0 ? "" : path.Substring(dot + 1)))
                    {
                        yield return v;
                    }
                }
            }
        }

        static bool Matches(JsonNode node, string text)
        {
            if (node is JsonObject o)
            {
                return o.Any(kv => !kv.Key.StartsWith("_") && Matches(kv.Value, text));
            }
            if (node is JsonArray a)
            {
                return a.Any(n => Matches(n, text));
            }
            return node is JsonValue v && v.TryGetValue(out string s) && s.Contains(text, StringComparison.CurrentCultureIgnoreCase);
        }

        static readonly Regex DateTemplate = new(@"\{today([+-]\d+)?(T\d\d:\d\d)?(?::([^}]+))?\}");

        /// <summary>
        /// A copy of a record, {"$ref": "table/onr"} replaced by that record (marked with its
        /// _table), with its dates made from today: "{today+3}" is in three days
        /// (ISO), "{today-1T18:30}" yesterday evening, "{today+2:dd.MM.yyyy}" in the given format.
        /// </summary>
        public JsonNode Expand(JsonNode node)
        {
            if (node is JsonObject o)
            {
                if (o.Count == 1 && o["$ref"] is JsonValue rv)
                {
                    return Expand(Ref((string)rv));
                }
                var c = new JsonObject();
                foreach (var kv in o)
                {
                    c[kv.Key] = Expand(kv.Value);
                }
                return c;
            }
            if (node is JsonArray a)
            {
                return new JsonArray(a.Select(Expand).ToArray());
            }
            if (node is JsonValue v && v.TryGetValue(out string s) && s.Contains("{today"))
            {
                return JsonValue.Create(DateTemplate.Replace(s, m =>
                {
                    var d = DateTime.Today.AddDays(m.Groups[1].Success ? int.Parse(m.Groups[1].Value) : 0);
                    if (m.Groups[2].Success)
                    {
                        d = d.Add(TimeSpan.Parse(m.Groups[2].Value.Substring(1), CultureInfo.InvariantCulture));
                    }
                    return d.ToString(m.Groups[3].Success ? m.Groups[3].Value : "yyyy-MM-ddTHH:mm:ss", CultureInfo.GetCultureInfo("de-AT"));
                }));
            }
            return node?.DeepClone();
        }

        /// <summary>The record of that onr in a table, also one nested in its records.</summary>
        JsonObject Ref(string reference)
        {
            string[] tr = reference.Split('/');
            var hit = Table(tr[0]).OfType<JsonObject>().SelectMany(Descendants).FirstOrDefault(d => Same(d["onr"]?.ToString(), tr[1]));
            if (hit == null)
            {
                Console.WriteLine("data: no record " + reference);
                return new JsonObject();
            }
            var c = (JsonObject)hit.DeepClone();
            c["_table"] ??= tr[0];
            return c;
        }

        #endregion
    }
}
