/*
 * Holds a bindable video file path and passes requests outward: ReleaseVideoPlayer and IsScrolling
 * raise events for any subscriber, and Stop runs whatever delegate has been assigned to
 * StopAction. With no subscriber or no assigned action, each of these calls does nothing.
 */
using System;
using Xamarin.Forms;

namespace Gem2Go
{
    public class VideoViewRender : View
    {
        /// <summary>
        /// The default is the empty string, so FileSource reads "" rather than null until it is
        /// set.
        /// </summary>
        public static readonly BindableProperty FileSourceProperty = BindableProperty.Create(
            "FileSource", typeof(string), typeof(VideoViewRender), string.Empty);

        public delegate void ReleasePlayerDelegate(object sender, EventArgs e);
        public event ReleasePlayerDelegate ReleasePlayer;
        protected void OnReleasePlayer(object sender, EventArgs e)
        {
            if (ReleasePlayer != null)
            {
                ReleasePlayer(sender, e);
            }
        }

        public void ReleaseVideoPlayer()
        {
            OnReleasePlayer(this, new EventArgs());
        }

        public Action StopAction;
        public Action HandleFinishedLoadingPlayerAction;

        public string FileSource
        {
            get { return (string)GetValue(FileSourceProperty); }
            set { SetValue(FileSourceProperty, value); }
        }

        public delegate void ScrollToDelegate(object sender, EventArgs e);
        public event ScrollToDelegate ScrollTo;
        protected void OnScrollTo(object sender, EventArgs e)
        {
            if (ScrollTo != null)
            {
                ScrollTo(sender, e);
            }
        }

        /// <summary>
        /// Raises ScrollTo with this view as sender and an empty EventArgs; it returns and reports
        /// no scroll state.
        /// </summary>
        public void IsScrolling()
        {
            OnScrollTo(this, new EventArgs());
        }

        public VideoViewRender()
        {
            BackgroundColor = Color.Black;
        }

        public void Stop()
        {
            if (StopAction != null)
                StopAction();
        }
    }
}
