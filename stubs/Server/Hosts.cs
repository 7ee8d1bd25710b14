// Stands in for the hosts the app calls: its back end's scripts, images and files, tracking, routing, basemap tiles, the Talberex and Gemeindekarte access APIs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Gem2Go.Server
{
    public class Reply
    {
        public string ContentType;
        public byte[] Body;
        public int Status = 200;

        static readonly JsonSerializerOptions Plain = new() { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>JSON; "{server}" in the data stands for this server's own address.</summary>
        /// <summary>JSON without the fields only the server reads (_name); "{server}" in the data stands for this server's own address.</summary>
        public static Reply Json(JsonNode node, string server) => new Reply
        {
            ContentType = "application/json; charset=utf-8",
            Body = Encoding.UTF8.GetBytes(Public(node?.DeepClone()).ToJsonString(Plain).Replace("{server}", server))
        };

        static JsonNode Public(JsonNode node)
        {
            if (node is JsonObject o)
            {
                foreach (var kv in o.ToList())
                {
                    if (kv.Key.StartsWith("_"))
                    {
                        o.Remove(kv.Key);
                    }
                    else
                    {
                        Public(kv.Value);
                    }
                }
            }
            else if (node is JsonArray a)
            {
                foreach (var n in a)
                {
                    Public(n);
                }
            }
            return node;
        }

        public static Reply Text(string text) => new Reply { ContentType = "text/plain", Body = Encoding.UTF8.GetBytes(text) };
    }

    public static class Hosts
    {
        public static Reply Answer(Store store, string server, string path, string last, Params p, string body)
        {
            switch (last)
            {
                case "generateaccess.axd":
                    return Reply.Json(store.Token(p), server);
                case "getdata.axd":
                    return Reply.Json(store.GetData(p), server);
                case "setdata.axd":
                case "setpush.axd":
                    p.AddBody(body);
                    return Reply.Json(new JsonArray(store.SetData(p["cmd"], p)), server);
                case "getimage.ashx":
                case "getremoteimage.ashx":
                    // Every image request gets a blank light grey PNG instead of a real picture.
                    // Its size comes from width and height, defaulting to 1 × 1 and clamped to 1
                    // through 256.
                    return new Reply { ContentType = "image/png", Body = Png(p.Int("width", 1), p.Int("height", 1)) };
                case "piwik.php":
                    store.CountHit(p);
                    return Reply.Text("");
            }
            if (path.Contains("/route/v1/"))
            {
                return Reply.Json(Route(path), server);
            }
            if (path.EndsWith(".png", StringComparison.OrdinalIgnoreCase) || path.Contains("/basemap/"))
            {
                // Basemap tiles and any other .png path get a blank 256 × 256 grey tile instead of
                // map imagery.
                return new Reply { ContentType = "image/png", Body = Png(256, 256) };
            }
            if (path.StartsWith("/files/", StringComparison.OrdinalIgnoreCase))
            {
                string file = Path.Combine(store.DataDir, "files", Path.GetFileName(path));
                store.Log("file " + Path.GetFileName(path), p);
                if (!File.Exists(file))
                {
                    return null;
                }
                string ext = Path.GetExtension(file).ToLowerInvariant();
                return new Reply { ContentType = ext == ".pdf" ? "application/pdf" : ext == ".mp4" ? "video/mp4" : "application/octet-stream", Body = File.ReadAllBytes(file) };
            }
            p.AddBody(body);
            var (access, status) = store.AccessApi(path, last, p);
            if (access == null)
            {
                return null;
            }
            var reply = Reply.Json(access, server);
            reply.Status = status;
            return reply;
        }

        /// <summary>
        /// An OSRM answer for the asked points (".../route/v1/driving/lng,lat;lng,lat"): the
        /// straight line between them as an encoded polyline, its length, and the time on foot or
        /// by car.
        /// </summary>
        static JsonNode Route(string path)
        {
            // Unlike OSRM, which follows the road network and also returns legs and named
            // waypoints, this stub returns only the straight line through the given points. Each
            // leg is split into ten equal steps in longitude and latitude. A coordinate that does
            // not parse throws, and the request then ends with status 500.
            string coords = path.Substring(path.IndexOf("/route/v1/") + 10);
            coords = coords.Substring(coords.IndexOf('/') + 1);
            var pts = coords.Split(';').Select(c => c.Split(',').Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray()).ToList();
            var line = new List<double[]>();
            double distance = 0;
            for (int i = 0; i < pts.Count; i++)
            {
                if (i > 0)
                {
                    distance += Meters(pts[i - 1], pts[i]);
                    for (int s = 1; s < 10; s++)
                    {
                        line.Add(new[] { pts[i - 1][0] + (pts[i][0] - pts[i - 1][0]) * s / 10, pts[i - 1][1] + (pts[i][1] - pts[i - 1][1]) * s / 10 });
                    }
                }
                line.Add(pts[i]);
            }
            // Duration here is the distance divided by a fixed speed: 1.4 m/s when the path
            // contains "foot", otherwise 13.9 m/s. OSRM's profile-based times are not used. For
            // example, 1390 m by car gives 100.0 s.
            double duration = Math.Round(distance / (path.Contains("foot") ? 1.4 : 13.9), 1);
            return new JsonObject
            {
                ["code"] = "Ok",
                ["routes"] = new JsonArray(new JsonObject
                {
                    ["geometry"] = Polyline(line),
                    ["weight_name"] = "routability",
                    ["weight"] = duration,
                    ["duration"] = duration,
                    ["distance"] = (long)Math.Round(distance)
                }),
                ["waypoints"] = new JsonArray(pts.Select(pt => (JsonNode)new JsonObject { ["location"] = new JsonArray(pt[0], pt[1]) }).ToArray())
            };
        }

        /// <summary>Distance in metres between two points given as {lng, lat}.</summary>
        static double Meters(double[] a, double[] b)
        {
            double r = Math.PI / 180;
            double dLat = (b[1] - a[1]) * r, dLng = (b[0] - a[0]) * r;
            double h = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(a[1] * r) * Math.Cos(b[1] * r) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            return 6371000 * 2 * Math.Atan2(Math.Sqrt(h), Math.Sqrt(1 - h));
        }

        /// <summary>The encoded polyline format (precision 5, latitude first) of points given as {lng, lat}.</summary>
        static string Polyline(List<double[]> pts)
        {
            var sb = new StringBuilder();
            long lastLat = 0, lastLng = 0;
            foreach (var pt in pts)
            {
                long lat = (long)Math.Round(pt[1] * 1e5), lng = (long)Math.Round(pt[0] * 1e5);
                foreach (long d in new[] { lat - lastLat, lng - lastLng })
                {
                    long v = d < 0 ? ~(d << 1) : d << 1;
                    while (v >= 0x20)
                    {
                        sb.Append((char)((0x20 | (v & 0x1f)) + 63));
                        v >>= 5;
                    }
                    sb.Append((char)(v + 63));
                }
                lastLat = lat;
                lastLng = lng;
            }
            return sb.ToString();
        }

        /// <summary>A blank light grey PNG of the asked size (at most 256 × 256).</summary>
        public static byte[] Png(int width, int height)
        {
            width = Math.Clamp(width, 1, 256);
            height = Math.Clamp(height, 1, 256);
            var raw = new MemoryStream();
            for (int y = 0; y < height; y++)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width * 3; x++)
                {
                    raw.WriteByte(0xE6);
                }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true))
            {
                raw.Position = 0;
                raw.CopyTo(zs);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var ihdr = new byte[13];
            BigEndian(ihdr, 0, (uint)width);
            BigEndian(ihdr, 4, (uint)height);
            ihdr[8] = 8;
            ihdr[9] = 2;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[4];
            BigEndian(b, 0, (uint)data.Length);
            s.Write(b);
            var td = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(td);
            BigEndian(b, 0, Crc32(td));
            s.Write(b);
        }

        static void BigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static uint Crc32(byte[] data)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte d in data)
            {
                c ^= d;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                }
            }
            return ~c;
        }
    }
}
