/*
 * Gives each data-layer test its own temporary folder holding a fresh SQLite file and a cache
 * directory. It also resets the static cache switches and installs a NativeFile hook that maps
 * cache file names into that directory. TinyServer is a local HttpListener back end that hands out
 * a token on generateAccess.axd and answers getData.axd with the settable Reply. It counts only
 * the data requests, so tests can tell which fetches reached the server.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using zentero.data;


namespace Gem2Go.Tests.Data
{
    /// <summary>
    /// A fresh SQLite store and cache folder for each test, with the cache file hook the Android
    /// head sets (FileInfo.NativeFile).
    /// </summary>
    public abstract class DataLayerTest : IDisposable
    {
        /// <summary>
        /// A new Guid per instance keeps each test's store and cache apart from earlier runs.
        /// </summary>
        protected readonly string Dir = Path.Combine(Path.GetTempPath(), "gem2go-data-" + Guid.NewGuid().ToString("N"));
        protected string CacheDir => Path.Combine(Dir, "cache");
        protected string DbFile => Path.Combine(Dir, "sqlite.db");

        protected DataLayerTest()
        {
            Directory.CreateDirectory(CacheDir);
            SqlDatabase.openDatabase(DbFile);
            // The switches are statics shared by the whole collection, so each test starts with
            // caching and offline mode off whatever the last test left.
            HttpRequest.EnableCaching = false;
            HttpRequest.EnableOfflineMode = false;
            // The hook always returns an info object. LastWriteTime stays DateTime.MinValue unless
            // the file exists and the mode is WriteTime, a stream is opened only for Read on an
            // existing file, and Write creates or overwrites the file.
            zentero.data.FileInfo.NativeFile = (mode, fileName, maxAge) =>
            {
                var info = new zentero.data.FileInfo.NativeFileInfo { FileName = Path.Combine(CacheDir, fileName), LastWriteTime = DateTime.MinValue };
                info.FileExists = File.Exists(info.FileName);
                if (mode == zentero.data.FileInfo.StreamMode.WriteTime && info.FileExists)
                    info.LastWriteTime = File.GetLastWriteTime(info.FileName);
                if (mode == zentero.data.FileInfo.StreamMode.Read && info.FileExists)
                    info.FileStream = File.OpenRead(info.FileName);
                if (mode == zentero.data.FileInfo.StreamMode.Write)
                    info.FileStream = File.Create(info.FileName);
                return info;
            };
        }

        public virtual void Dispose()
        {
            HttpRequest.EnableCaching = false;
            HttpRequest.EnableOfflineMode = false;
        }
    }

    /// <summary>
    /// A back end on a free local port: hands out a token and answers getData.axd with Reply.
    /// </summary>
    public sealed class TinyServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public string Url { get; }
        public string Reply { get; set; } = "[]";
        public int DataRequests;

        public TinyServer()
        {
            // Binding port 0 lets the OS pick a free loopback port. The probe is then stopped so
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/mobileapp/";
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(Serve);
        }

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                // GetContextAsync throws once Dispose closes the listener, which ends the loop.
                try { ctx = await listener.GetContextAsync(); } catch { return; }
                string body = "[]";
                if (ctx.Request.Url.AbsolutePath.EndsWith("generateAccess.axd"))
                    body = "[{\"status\":0,\"query\":\"" + Guid.NewGuid() + "\"}]";
                else if (ctx.Request.Url.AbsolutePath.EndsWith("getData.axd"))
                {
                    // Serve runs on a pool thread, so the count is raised with Interlocked while
                    // the test reads it.
                    Interlocked.Increment(ref DataRequests);
                    body = Reply;
                }
                var bytes = Encoding.UTF8.GetBytes(body);
                ctx.Response.ContentType = "application/json";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose() => listener.Close();
    }
}
