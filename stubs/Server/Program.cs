// Stands in for the app's back end (generateAccess.axd, getData.axd, setdata.axd, setpush.axd, images, files) and the other outside hosts the app calls.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Gem2Go.Server
{
    /// <summary>
    /// Start: dotnet Gem2Go.Server.dll --urls http://127.0.0.1:5080 [--data DIR].
    /// Every request is answered by its last path segment, so the base paths the app builds
    /// (mobileapp/, system/mobileapp/, extra/ …) all reach the same handlers.
    /// </summary>
    public static class ServerApp
    {
        public static void Main(string[] args)
        {
            Create(args).Run();
        }

        /// <summary>
        /// Builds the server; data comes from --data DIR or the data folder beside the program.
        /// </summary>
        public static WebApplication Create(string[] args, string dataDir = null)
        {
            return Create(args, dataDir, out _);
        }

        public static WebApplication Create(string[] args, string dataDir, out Store store)
        {
            int i = Array.IndexOf(args, "--data");
            if (i >= 0 && i + 1 < args.Length)
            {
                dataDir = args[i + 1];
                args = args.Where((a, n) => n != i && n != i + 1).ToArray();
            }
            dataDir ??= FindDataDir();

            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            var app = builder.Build();
            var state = store = new Store(dataDir);
            app.Use(async (ctx, next) =>
            {
                Console.WriteLine(ctx.Request.Method + " " + ctx.Request.Path + ctx.Request.QueryString);
                await next();
            });
            app.Run(ctx => Handle(state, ctx));
            return app;
        }

        static string FindDataDir()
        {
            foreach (var d in new[] { Path.Combine(AppContext.BaseDirectory, "data"), Path.Combine(Directory.GetCurrentDirectory(), "data") })
            {
                if (Directory.Exists(d))
                {
                    return d;
                }
            }
            throw new DirectoryNotFoundException("data folder not found beside the program");
        }

        static async Task Handle(Store store, HttpContext ctx)
        {
            string path = ctx.Request.Path.Value ?? "/";
            string last = path.TrimEnd('/').Split('/').Last();
            var q = Params.FromQuery(ctx.Request.Query);
            string body = null;
            if (ctx.Request.ContentLength > 0 || ctx.Request.Headers.ContainsKey("Transfer-Encoding"))
            {
                using var sr = new StreamReader(ctx.Request.Body, Encoding.UTF8);
                body = await sr.ReadToEndAsync();
            }
            if (ctx.Request.Headers.TryGetValue("Authorization", out var auth))
            {
                q.Add(new System.Collections.Generic.KeyValuePair<string, string>("Authorization", auth.ToString()));
            }
            Reply reply;
            try
            {
                reply = Hosts.Answer(store, ctx.Request.Scheme + "://" + ctx.Request.Host, path, last.ToLowerInvariant(), q, body);
            }
            catch (Exception ex)
            {
                Console.WriteLine("error " + path + ": " + ex.Message);
                ctx.Response.StatusCode = 500;
                return;
            }
            if (reply == null)
            {
                ctx.Response.StatusCode = 404;
                return;
            }
            ctx.Response.StatusCode = reply.Status;
            ctx.Response.ContentType = reply.ContentType;
            ctx.Response.ContentLength = reply.Body.Length;
            await ctx.Response.Body.WriteAsync(reply.Body);
        }
    }
}
