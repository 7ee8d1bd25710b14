/*
 * Wraps FFImageLoading's CachedImage so that an address string becomes its image source, and so
 * that changes in size, orientation and zoom come out as events. Setting UrlSource, directly or
 * through CacheUrlSource, runs LoadUrl. LoadUrl picks a web or file source and then raises
 * AfterLoading. The fields keep the last size and zoom state, so the size and zoom events fire
 * only on a real change.
 */
namespace Gem2Go
{

    using System;
    using Xamarin.Forms;

    /// <summary>
    /// The app's image: shows the image of an address (UrlSource, or CacheUrlSource as a
    /// binding target), rounded when asked, with the placeholders given; raises AfterLoading once
    /// a new source is set. Tag tells the bars which button it is, Item carries the bound item,
    /// AltText is what screen readers announce. OnFotoSizeChanged reports a new size,
    /// OnOrientationChanged a change between portrait and landscape, OnFotoZoomed a zoom in
    /// (scale above 1) or back out.
    /// </summary>
    public class CachedImageFF : global::FFImageLoading.Forms.CachedImage
    {
        public delegate void AfterLoadingEvent(object sender, EventArgs e);
        public event AfterLoadingEvent AfterLoading;
        public delegate void FotoZoomedEvent(object sender, bool zoomedIn);
        public event FotoZoomedEvent OnFotoZoomed;
        public delegate void OrientationChangedEvent(object sender, double width, double height);
        public event OrientationChangedEvent OnOrientationChanged;
        public event EventHandler OnFotoSizeChanged;

        /// <summary>
        /// These start at -1, so the first positive size always counts as new and is never taken as
        /// an orientation change.
        /// </summary>
        private double lastWidth = -1;
        private double lastHeight = -1;
        private bool zoomedIn;

        /// <summary>
        /// The change callback runs only when the stored value really changes, so setting the same
        /// address again neither reloads nor raises AfterLoading.
        /// </summary>
        public static readonly BindableProperty UrlSourceProperty = BindableProperty.Create(
            nameof(UrlSource), typeof(string), typeof(CachedImageFF), null, propertyChanged: (b, o, n) => ((CachedImageFF)b).LoadUrl((string)n));

        /// <summary>
        /// This property is registered as CacheUrl and keeps its own value. A change only forwards
        /// to UrlSource, so loading still happens in one place.
        /// </summary>
        public static readonly BindableProperty CacheUrlSource = BindableProperty.Create(
            "CacheUrl", typeof(string), typeof(CachedImageFF), null, propertyChanged: (b, o, n) => ((CachedImageFF)b).UrlSource = (string)n);

        public static readonly BindableProperty ItemProperty = BindableProperty.Create(
            nameof(Item), typeof(object), typeof(CachedImageFF), null);

        public CachedImageFF(bool useRounded = false, bool downsampleToViewSize = false, ImageSource loadingPlaceholder = null, ImageSource errorPlaceholder = null)
            : base(useRounded, downsampleToViewSize)
        {
            LoadingPlaceholder = loadingPlaceholder;
            ErrorPlaceholder = errorPlaceholder;
        }

        public CachedImageFF(ImageSource loadingPlaceholder, ImageSource errorPlaceholder, bool useRounded = false)
            : this(useRounded, false, loadingPlaceholder, errorPlaceholder)
        {
        }

        public object Tag { get; set; }

        public string UrlSource
        {
            get => (string)GetValue(UrlSourceProperty);
            set => SetValue(UrlSourceProperty, value);
        }

        public object Item
        {
            get => GetValue(ItemProperty);
            set => SetValue(ItemProperty, value);
        }

        public string AltText
        {
            get => AutomationProperties.GetName(this);
            set
            {
                // A null text takes the image out of the accessibility tree, so it is not
                // announced without a name.
                AutomationProperties.SetIsInAccessibleTree(this, value != null);
                AutomationProperties.SetName(this, value);
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Sizes of zero or less and repeats of the last size are skipped.
            if (width <= 0 || height <= 0 || (width == lastWidth && height == lastHeight))
            {
                return;
            }

            // This compares landscape before and now, and a square counts as portrait. For 300×500
            // followed by 500×300 the check gives false against true, so the orientation changed.
            var orientationChanged = lastWidth > 0 && (lastWidth > lastHeight) != (width > height);
            lastWidth = width;
            lastHeight = height;
            OnFotoSizeChanged?.Invoke(this, EventArgs.Empty);
            if (orientationChanged)
            {
                OnOrientationChanged?.Invoke(this, width, height);
            }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Only a crossing of scale 1 is reported. Going from 1 to 1.5 raises true, from 1.5 to
            // 2 raises nothing, and from 2 to 1 raises false.
            if (propertyName == ScaleProperty.PropertyName && (Scale > 1) != zoomedIn)
            {
                zoomedIn = Scale > 1;
                OnFotoZoomed?.Invoke(this, zoomedIn);
            }
        }

        private void LoadUrl(string url)
        {
            // An empty string clears the image. A string that parses as an absolute URI loads from
            // the web, and any other string goes to the file source as a path.
            Source = string.IsNullOrEmpty(url) ? null
                : Uri.TryCreate(url, UriKind.Absolute, out var uri) ? ImageSource.FromUri(uri) : ImageSource.FromFile(url);
            // This is raised right after Source is set, not when the image has finished loading.
            AfterLoading?.Invoke(this, EventArgs.Empty);
        }
    }
}
