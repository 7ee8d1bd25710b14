// Stands in for the Xamarin.Forms MediaElement (left Xamarin.Forms in 5.0): keeps its source and whether it plays; no media is decoded.
using System;

namespace Xamarin.Forms
{
    /// <summary>
    /// CurrentState here is only Stopped or Playing: a non-null Source set while AutoPlay is on
    /// gives Playing, and Stop gives Stopped; the Forms control also buffers, pauses and reports
    /// position and duration.
    /// </summary>
    public enum MediaElementState
    {
        Stopped,
        Playing
    }

    /// <summary>A file path or URL to play.</summary>
    public sealed class MediaSource
    {
        public MediaSource(string path) => Path = path;

        public string Path { get; }

        public static implicit operator MediaSource(string path) => string.IsNullOrEmpty(path) ? null : new MediaSource(path);

        public override string ToString() => Path;
    }

    public class MediaElement : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(MediaSource), typeof(MediaElement), null, propertyChanged: (b, o, n) => ((MediaElement)b).OnSourceChanged());
        public static readonly BindableProperty AutoPlayProperty = BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(MediaElement), true);
        public static readonly BindableProperty ShowsPlaybackControlsProperty = BindableProperty.Create(nameof(ShowsPlaybackControls), typeof(bool), typeof(MediaElement), false);
        public static readonly BindableProperty AspectProperty = BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(MediaElement), Aspect.AspectFit);

        public MediaSource Source { get => (MediaSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public bool AutoPlay { get => (bool)GetValue(AutoPlayProperty); set => SetValue(AutoPlayProperty, value); }
        public bool ShowsPlaybackControls { get => (bool)GetValue(ShowsPlaybackControlsProperty); set => SetValue(ShowsPlaybackControlsProperty, value); }
        public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }

        public MediaElementState CurrentState { get; private set; }

        void OnSourceChanged() => CurrentState = Source != null && AutoPlay ? MediaElementState.Playing : MediaElementState.Stopped;

        public void Stop() => CurrentState = MediaElementState.Stopped;
    }
}
