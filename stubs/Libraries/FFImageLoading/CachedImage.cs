// Stands in for FFImageLoading.Forms CachedImage: an Image showing its Source; caching, downsampling and transformations are kept as settings.
using System;
using System.Collections.Generic;
using FFImageLoading.Cache;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public static readonly BindableProperty CacheDurationProperty = BindableProperty.Create(nameof(CacheDuration), typeof(TimeSpan), typeof(CachedImage), TimeSpan.FromDays(30));

        public TimeSpan CacheDuration { get => (TimeSpan)GetValue(CacheDurationProperty); set => SetValue(CacheDurationProperty, value); }
        public CacheType CacheType { get; set; } = CacheType.All;
        public bool BitmapOptimizations { get; set; } = true;
        public int LoadingDelay { get; set; }
        public int RetryCount { get; set; }
        public int RetryDelay { get; set; } = 250;
        public LoadingPriority LoadingPriority { get; set; } = LoadingPriority.Normal;
        public bool CancelIfNotVisible { get; set; } = true;
        public double DownsampleWidth { get; set; }
        public double DownsampleHeight { get; set; }
        public bool DownsampleToViewSize { get; set; }
        public bool DownsampleUseDipUnits { get; set; } = true;
        public ImageSource LoadingPlaceholder { get; set; }
        public ImageSource ErrorPlaceholder { get; set; }
        public bool TransformPlaceholders { get; set; } = true;
        public List<ITransformation> Transformations { get; set; } = new List<ITransformation>();

        public CachedImage() { }

        public CachedImage(bool useRounded, bool downsampleToViewSize)
        {
            if (useRounded) Transformations.Add(new Transformations.RoundedTransformation(30));
            DownsampleToViewSize = downsampleToViewSize;
        }

        /// <summary>Loads the current Source again, as after a change of its transformations.</summary>
        public void ReloadImage()
        {
            // This stub reloads only by clearing and restoring Source, so that Xamarin.Forms sees
            // a property change. The library's CachedImage instead asks its platform renderer to
            // load the image again.
            ImageSource source = Source;
            Source = null;
            Source = source;
        }
    }
}

namespace FFImageLoading.Svg.Forms
{
    /// <summary>An SVG image: the source it reads, and the size and colour replacements it is drawn with.</summary>
    public class SvgImageSource : ImageSource
    {
        public SvgImageSource(ImageSource imageSource, int vectorWidth = 0, int vectorHeight = 0, bool useDipUnits = true, Dictionary<string, string> colorMap = null)
        {
            ImageSource = imageSource;
            VectorWidth = vectorWidth;
            VectorHeight = vectorHeight;
            UseDipUnits = useDipUnits;
            ReplaceStringMap = colorMap;
        }

        public ImageSource ImageSource { get; }
        public int VectorWidth { get; }
        public int VectorHeight { get; }
        public bool UseDipUnits { get; }
        public Dictionary<string, string> ReplaceStringMap { get; }

        public override bool IsEmpty => ImageSource == null || ImageSource.IsEmpty;

        public override string ToString() => ImageSource switch
        {
            FileImageSource file => file.File,
            UriImageSource uri => uri.Uri?.ToString(),
            _ => ImageSource?.ToString()
        };
    }

    public class SvgCachedImage : FFImageLoading.Forms.CachedImage
    {
        /// <summary>Registers the SVG view with the platform; nothing is needed here.</summary>
        public static void Init() { }
    }
}

namespace FFImageLoading.Cache
{
    public enum CacheType
    {
        Memory,
        Disk,
        All,
        None
    }
}
