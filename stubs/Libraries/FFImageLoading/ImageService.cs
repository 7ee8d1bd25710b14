// Stands in for FFImageLoading's ImageService: preloads images from URLs into a memory cache and puts compiled (embedded) images into views.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using FFImageLoading.Config;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Config
{
    public class Configuration
    {
        public HttpClient HttpClient { get; set; }
    }
}

namespace FFImageLoading
{
    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();

        internal readonly ConcurrentDictionary<string, byte[]> MemoryCache = new ConcurrentDictionary<string, byte[]>();

        internal Configuration Config { get; private set; } = new Configuration();

        internal HttpClient Http => Config.HttpClient ?? (Config.HttpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(30) });

        public void Initialize(Configuration configuration) => Config = configuration ?? new Configuration();

        public void InvalidateMemoryCache() => MemoryCache.Clear();

        /// <summary>
        /// The cacheDuration argument is ignored in this stub, whereas FFImageLoading uses it as
        /// the disk cache duration for the downloaded image.
        /// </summary>
        public TaskParameter LoadUrl(string url, TimeSpan? cacheDuration = null) => new TaskParameter(this, url, null);

        public TaskParameter LoadCompiledResource(string resourceName) => new TaskParameter(this, null, resourceName);
    }
}

namespace FFImageLoading.Work
{
    public class TaskParameter
    {
        readonly ImageService service;
        readonly string url;
        readonly string resourceName;

        internal TaskParameter(ImageService service, string url, string resourceName)
        {
            this.service = service;
            this.url = url;
            this.resourceName = resourceName;
        }

        /// <summary>Downloads the image into the memory cache unless it is there already.</summary>
        public async Task PreloadAsync()
        {
            // The stub keeps downloads only as raw bytes in MemoryCache, with no disk cache, and
            // Into never reads them back.
            if (url == null || service.MemoryCache.ContainsKey(url))
                return;
            service.MemoryCache[url] = await service.Http.GetByteArrayAsync(url).ConfigureAwait(false);
        }

        /// <summary>Shows the image in the given view, when it is a Xamarin.Forms Image.</summary>
        public void Into(object imageView)
        {
            if (!(imageView is Image image))
                return;
            if (resourceName != null)
            {
                var assembly = AppDomain.CurrentDomain.GetAssemblies()
                    .FirstOrDefault(a => !a.IsDynamic && a.GetManifestResourceNames().Contains(resourceName));
                image.Source = assembly != null ? ImageSource.FromResource(resourceName, assembly) : ImageSource.FromFile(resourceName);
            }
            else
            {
                image.Source = ImageSource.FromUri(new Uri(url));
            }
        }
    }
}
