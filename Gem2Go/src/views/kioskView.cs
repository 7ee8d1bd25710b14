/*
 * Drives a kiosk display from playlists. The constructor stacks three layers: a background-image
 * layer, a content layer holding one full-size layer per line, and a tappable overlay layer; it
 * then shows the overlay at once if it is already due. IdleTimer is called repeatedly: each call
 * counts the overlay down through LoadOverlay, and only while the overlay is inactive does it
 * count down each line's timer. Expired lines trigger LoadDetailData, which works on a background
 * task under a lock: it picks the in-time timeline, moves to the next one once every line has
 * stopped, and loads and shows items. SwitchPlaylist swaps the data and restarts this cycle.
 */
using System.Threading.Tasks;
using System.Drawing.Printing;
using FFImageLoading.Forms;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using FFImageLoading;

namespace Gem2Go.views {
    public partial class kioskView : ViewContainer
    {

        /// <summary>
        /// Timelines of the current playlist, searched in list order for one whose isInTime holds.
        /// </summary>
        public List<jsonKioskTimeline> kioskTimelines;

        jsonKioskPlaylist currentPlayList;

        private Gem2GoHttpConnection instanceHttpConnection;

        /// <summary>
        /// Content layer; the constructor adds each line's own AbsoluteLayout to it.
        /// </summary>
        private KioskAbsolutelayout alImgView;

		/// <summary>
		/// Overlay layer above the content, hidden until LoadOverlay makes it visible.
		/// </summary>
		private AbsoluteLayout alImgOverlay;
		private CachedImageFF overlayImage, StartImage;
		private StackLayout slGemeindeName;

		private AbsoluteLayout alBgImg;

		private CachedImageFF bgImage;

		/// <summary>
		/// Re-entry guard for IdleTimer: a call that arrives while the previous one is still inside
		/// is logged and skipped.
		/// </summary>
		bool isIdleTimeRunning = false;

		/// <summary>
		/// Lock object that lets only one LoadDetailData task work on the lines and the current
		/// timeline at a time.
		/// </summary>
		private readonly object detailLock = new object();

		/// <summary>
		/// The constructor creates three lines; the loops below handle however many the list holds.
		/// </summary>
		public List<KioskLine> lines;

		/// <summary>
		/// Null means the next LoadDetailData must pick the first in-time timeline again;
		/// SwitchPlaylist sets it back to null.
		/// </summary>
		private jsonKioskTimeline currentTimeline;
		/// <summary>
		/// IdleTimer advances nothing until this is true; LoadDetailData sets it after a pass and
		/// clears it when no timeline is in time.
		/// </summary>
		public bool initialize = false;
        private jsonKiosk kiosk;
        /// <summary>
        /// Serves as the view's binding context; its Time value backs any label bound to the path
        /// "Time".
        /// </summary>
        private kioskSettingsItem kioskSettings;

        public event FotoClicked OnFotoClicked;

        public kioskView(Gem2GoHttpConnection instanceHttpConnection, jsonKioskPlaylist CurrentPlayList, jsonKiosk kiosk)
        {
	        kioskSettings = new kioskSettingsItem();
            lines = new List<KioskLine>();
            lines.Add(new KioskLine());
            lines.Add(new KioskLine());
            lines.Add(new KioskLine());

            this.instanceHttpConnection = instanceHttpConnection;
            kioskTimelines = CurrentPlayList.timeline;
            currentPlayList = CurrentPlayList;

            this.kiosk = kiosk;

            this.BindingContext = kioskSettings;

            this.BackgroundColor = Color.Transparent;

            // The content layer is transparent when the playlist has a background photo, so the
            // photo layer beneath shows through; otherwise it starts black until the playlist
            // color is applied further down.
            alImgView = new KioskAbsolutelayout()
            {
	            BackgroundColor = !string.IsNullOrEmpty(currentPlayList.hintergrundfoto)
		            ? Color.Transparent : Color.Black,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

	        AbsoluteLayout.SetLayoutBounds(alImgView, new Rectangle(0, 0, 1, 1));
	        AbsoluteLayout.SetLayoutFlags(alImgView, AbsoluteLayoutFlags.All);

            alImgOverlay = new AbsoluteLayout()
            {
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

			AbsoluteLayout.SetLayoutBounds(alImgOverlay, new Rectangle(0, 0, 1, 1));
	        AbsoluteLayout.SetLayoutFlags(alImgOverlay, AbsoluteLayoutFlags.All);
			// Starts hidden; the overlay appears only once LoadOverlay decides it is due.
			alImgOverlay.IsVisible = false;


			// The converter requests images resized to the current container size, with the double
			// sizes truncated to ints.
			var valueConvert = new ImageSourceValueConverter
			{
				PreferedWidth = (int) LayoutSettings.appContainerWidthCurrent,
				PreferedHeight = (int) LayoutSettings.appContainerHeightCurrent
			};

            // Overlay images are created only when an overlay timeout is configured; without one,
            // overlayImage stays null and LoadOverlay never shows anything.
            if (kiosk != null && kiosk.overlayTimeout > 0)
            {
	            overlayImage = new CachedImageFF
	            {
		            Aspect = Aspect.Fill
	            };
	            if (kiosk.overlayFoto != null)
		            overlayImage.UrlSource =
			            valueConvert.getResizedImageUrl(kiosk.overlayFoto, valueConvert.PreferedWidth,
				            valueConvert.PreferedHeight);
	            overlayImage.AltText = "";

	            StartImage = new CachedImageFF
	            {
		            Aspect = Aspect.Fill,
	            };
	            if (Tools.instanceConfig.StartImage != null)
		            StartImage.UrlSource =
			            valueConvert.getResizedImageUrl(Tools.instanceConfig.StartImage, valueConvert.PreferedWidth,
				            valueConvert.PreferedHeight);
	            StartImage.AltText = "";

	            slGemeindeName = new StackLayout() {HorizontalOptions = LayoutOptions.CenterAndExpand};
	            var lGemeindeName = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelKioskGemeindeName);
	            lGemeindeName.Text = Tools.instanceConfig.HeaderTitle;
	            slGemeindeName.Children.Add(lGemeindeName);

	            AbsoluteLayout.SetLayoutBounds(StartImage, new Rectangle(0, 0, 1, 1));
	            // SizeProportional reads width and height 1,1 as the full layer size, while x and
	            // y 0,0 stay absolute.
	            AbsoluteLayout.SetLayoutFlags(StartImage, AbsoluteLayoutFlags.SizeProportional);

	            // Width and height -1 mean auto size; only x and y are proportional, centering the
	            // title horizontally a quarter of the way down.
	            AbsoluteLayout.SetLayoutBounds(slGemeindeName, new Rectangle(0.5, 0.25, -1, -1));
	            AbsoluteLayout.SetLayoutFlags(slGemeindeName,
		            AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);

	            AbsoluteLayout.SetLayoutBounds(overlayImage, new Rectangle(0, 0, 1, 1));
	            AbsoluteLayout.SetLayoutFlags(overlayImage, AbsoluteLayoutFlags.SizeProportional);

	            // In fullscreen mode the start image and the header-title label sit beneath the
	            // overlay image; otherwise the overlay image is the only child.
	            if (kiosk.fullscreenOverlay)
	            {
		            alImgOverlay.Children.Add(StartImage);
		            alImgOverlay.Children.Add(slGemeindeName);
	            }

	            alImgOverlay.Children.Add(overlayImage);
            }

            // Tapping the overlay raises OnFotoClicked; CommandParameter is set to null and never
            // changed here, so handlers receive null arguments.
            var tgr = new TapGestureRecognizer();
            tgr.Tapped += (s, e) =>
            {
	            OnFotoClicked?.Invoke(this, (KioskLoadEventArgs) tgr.CommandParameter);
            };
            tgr.CommandParameter = null;
            
            alImgOverlay.GestureRecognizers.Add(tgr);

            AbsoluteLayout al = new AbsoluteLayout();

			// Child order sets drawing order: content first, overlay on top; the background layer
			// is later inserted below both at index 0.
			al.Children.Add(alImgView);
            al.Children.Add(alImgOverlay);

            this.Content = al;

			//create absolute layout for every line
            foreach (var line in lines)
            {
	            // Each line gets a full-size layer, and layers added later draw over earlier ones.
	            line.al = new AbsoluteLayout()
	            {
		            VerticalOptions = LayoutOptions.FillAndExpand,
		            HorizontalOptions = LayoutOptions.FillAndExpand
	            };
	            
	            AbsoluteLayout.SetLayoutBounds(line.al, new Rectangle(0, 0, 1, 1));
	            AbsoluteLayout.SetLayoutFlags(line.al, AbsoluteLayoutFlags.All);

	            this.alImgView.Children.Add(line.al);
            }

			alBgImg = new AbsoluteLayout();
			bgImage = new CachedImageFF
	        {
		        Aspect = Aspect.Fill
	        };
			
	        if (!string.IsNullOrEmpty(currentPlayList.hintergrundfoto))
	        {
		        // With a photo, the playlist color goes on the image view's background; without
		        // one, it colors the content layer directly.
		        bgImage.BackgroundColor = currentPlayList.getColor();
		        if (currentPlayList.hintergrundfoto != null)
			        bgImage.UrlSource =
				        valueConvert.getResizedImageUrl(currentPlayList.hintergrundfoto, valueConvert.PreferedWidth,
					        valueConvert.PreferedHeight);
		        bgImage.AltText = "";
	        }
	        else
	        {
		        alImgView.BackgroundColor = currentPlayList.getColor();
	        }

	        AbsoluteLayout.SetLayoutBounds(bgImage, new Rectangle(0, 0, 1, 1));
	        AbsoluteLayout.SetLayoutFlags(bgImage, AbsoluteLayoutFlags.SizeProportional);

	        alBgImg.Children.Add(bgImage);

	        
	        AbsoluteLayout.SetLayoutBounds(alBgImg, new Rectangle(0, 0, 1, 1));
	        AbsoluteLayout.SetLayoutFlags(alBgImg, AbsoluteLayoutFlags.All);
	        // The background layer is visible only when a photo is set.
	        alBgImg.IsVisible = !string.IsNullOrEmpty(currentPlayList.hintergrundfoto);

            al.Children.Insert(0, alBgImg);

			// The initial call does not decrement the overlay counter; it shows the overlay at
			// once only if the counter is already in its due window.
			LoadOverlay(true);
		}

		/// <summary>
		/// Replaces the playlist and kiosk data in place, reuses the existing layers, then reloads
		/// all lines; any exception is logged and the call returns normally.
		/// </summary>
		public void SwitchPlaylist(jsonKioskPlaylist CurrentPlayList, jsonKiosk kiosk)
		{
			try
			{
				// Drops FFImageLoading's memory cache and forces a full garbage collection before
				// the new playlist's images load.
				ImageService.Instance.InvalidateMemoryCache();
				GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
				Logger.Log("Switching Playlist");
				kioskTimelines = CurrentPlayList.timeline;
				currentPlayList = CurrentPlayList;
				this.kiosk = kiosk;

				if (kiosk != null && kiosk.overlayTimeout > 0)
				{
					// Creates the overlay image on demand when the previous kiosk had no overlay
					// timeout, adding it on top of whatever the overlay layer already holds.
					if (overlayImage == null)
					{
						overlayImage = new CachedImageFF { Aspect = Aspect.Fill, AltText = "" };
						AbsoluteLayout.SetLayoutBounds(overlayImage, new Rectangle(0, 0, 1, 1));
						AbsoluteLayout.SetLayoutFlags(overlayImage, AbsoluteLayoutFlags.SizeProportional);
						alImgOverlay.Children.Add(overlayImage);
					}
					overlayImage.UrlSource = kiosk.overlayFoto != null
						? new ImageSourceValueConverter().getResizedImageUrl(kiosk.overlayFoto, (int) LayoutSettings.appContainerWidthCurrent, (int) LayoutSettings.appContainerHeightCurrent)
						: null;
				}

		        alImgView.BackgroundColor = !string.IsNullOrEmpty(currentPlayList.hintergrundfoto)
			        ? Color.Transparent
			        : currentPlayList.getColor();

		        if (!string.IsNullOrEmpty(currentPlayList.hintergrundfoto))
				{
					var valueConvert = new ImageSourceValueConverter
					{
						PreferedWidth = (int) LayoutSettings.appContainerWidthCurrent,
						PreferedHeight = (int) LayoutSettings.appContainerHeightCurrent
					};
					if (currentPlayList.hintergrundfoto != null)
					{
						string url = valueConvert.getResizedImageUrl(currentPlayList.hintergrundfoto,
							valueConvert.PreferedWidth, valueConvert.PreferedHeight);
						// The URL is reassigned only when it changed, so an unchanged background
						// is not reloaded.
						if (bgImage.UrlSource != url)
						{
					        bgImage.BackgroundColor = currentPlayList.getColor();
							bgImage.UrlSource = url;
							bgImage.AltText = "";
						}
					}
					
				}
				alBgImg.IsVisible = !string.IsNullOrEmpty(currentPlayList.hintergrundfoto);

				// Clearing the timeline makes LoadDetailData pick the first in-time timeline of
				// the new playlist.
				currentTimeline = null;

				LoadOverlay(true);
				// initial true skips advancing and loads the first timeline item for every line.
				LoadDetailData(true);
		        
			}
			catch (Exception ex)
			{
				Logger.Log("SwitchPlaylist: " + ex.ToString());
			}
		}

		public void IdleTimer()
		{
			if (!isIdleTimeRunning)
			{
				isIdleTimeRunning = true;
				try
				{
					// While the overlay is active (LoadOverlay returns true), the line timers are
					// frozen, so content does not advance behind the overlay.
					if (initialize)
						if (!LoadOverlay())
						{
							Logger.Log("Time Overlay: " + kiosk?.nextOverlayTimeout);
							foreach (var line in lines)
							{
								Logger.Log("Time: " + line.nextTimer);
								// Timers at 0 or below are left alone; e.g. nextTimer 2 becomes 1
								// on one tick and 0 on the next, which flags the line for its next
								// item.
								if (line.nextTimer > 0)
								{
									if (--line.nextTimer == 0)
										line.loadNextItem = true;
								}

								// Refreshes the bound clock text on each tick.
								kioskSettings.Time = DateTime.Now.ToString("t");
							}

							// A single LoadDetailData pass handles all flagged lines together.
							if (lines.Any(a => a.loadNextItem))
								LoadDetailData();

						}

					// The guard is released on both the normal path and the exception path, so one
					// failing tick does not block later ones.
					isIdleTimeRunning = false;

				}
				catch (Exception ex)
				{
					Logger.Log("IdleTimer: " + ex.ToString());
					isIdleTimeRunning = false;
				}
			}
			else
			{
				Logger.Log("IdleTimer still running and skipped");
			}
		}

		/// <summary>
		/// Counts the overlay down by one per non-initial call and returns true while the overlay
		/// period is active. Traced with overlayTimeout 30: counter values 0 to -4 show the overlay
		/// and return true; -5 returns false while the overlay is still shown; -6 resets the
		/// counter to 30, hides the overlay and returns false.
		/// </summary>
		private bool LoadOverlay(bool initial = false)
		{
			bool firstStart = initial;
			//load Overlay
			if (kiosk != null && kiosk.overlayTimeout > 0)
			{
				if (!firstStart)
					--kiosk.nextOverlayTimeout;

				// The due window is a counter in (-5, 0], i.e. five consecutive calls.
				if (kiosk.nextOverlayTimeout <= 0 && kiosk.nextOverlayTimeout > -5)
				{
					// Only the first call in the window does UI work; later calls in the window
					// just return true.
					if (!alImgOverlay.IsVisible)
					{
						// Visibility and translation changes are posted to the main thread, where
						// UI properties must be changed.
						Device.BeginInvokeOnMainThread(() =>
						{
							// For a non-fullscreen overlay with animations enabled, the image
							// starts one container height lower and slides up to 0 over 1000 ms;
							// on first start it appears without animation.
							if (!kiosk.fullscreenOverlay && !firstStart && App.IsAnimationEnabled() && overlayImage != null)
							{
								overlayImage.TranslationY = LayoutSettings.appContainerHeightCurrent;
							}
					
							alImgOverlay.IsVisible = true;
							alImgOverlay.ForceLayout();
					
							if (!kiosk.fullscreenOverlay && !firstStart && App.IsAnimationEnabled() && overlayImage != null)
							{
								try
								{
									overlayImage.TranslateTo(0, 0, 1000, Easing.Linear);
								}
								catch (Exception)
								{
									// If starting the animation throws, the end state is set
									// directly.
									Device.BeginInvokeOnMainThread(() =>
									{
										if (overlayImage != null && alImgOverlay != null)
										{
											overlayImage.TranslationY = 0;

											alImgOverlay.IsVisible = true;
											alImgOverlay.ForceLayout();
										}
									});//ignore
								}
							}

						});
						
					}

					return true;
				}

				//Hide Overlay
				if (kiosk.nextOverlayTimeout < -5)
				{
					// The counter is reset to the full timeout before hiding, so the next
					// countdown starts on the following call.
					kiosk.nextOverlayTimeout = kiosk.overlayTimeout;
					Device.BeginInvokeOnMainThread(() =>
					{
						if (!kiosk.fullscreenOverlay && App.IsAnimationEnabled() && overlayImage != null)
						{
							try
							{
								// Slides the image down off screen, then hides the layer in a
								// continuation posted back to the main thread; the continuation
								// passes the animation's result through unchanged.
								overlayImage.TranslateTo(0, LayoutSettings.appContainerHeightCurrent, 1000, Easing.Linear).
									ContinueWith(t =>
									{
										Device.BeginInvokeOnMainThread(() =>
										{
											if (alImgOverlay != null)
											{
												alImgOverlay.IsVisible = false;
												alImgOverlay.ForceLayout();
											}
										});
										return t.Result;
									});
							}
							catch (Exception)
							{
								Device.BeginInvokeOnMainThread(() =>
								{
									if (alImgOverlay != null)
									{
										alImgOverlay.IsVisible = false;
										alImgOverlay.ForceLayout();
									}
								}); //ignore
							}
						}
						else
						{
							// Without animation the layer is hidden immediately.
							if (alImgOverlay != null)
							{
								alImgOverlay.IsVisible = false;
								alImgOverlay.ForceLayout();
							}
						}
					});
				}
			}

			return false;

		}

		/// <summary>
		/// Runs the whole pass on a background task; the lock makes concurrent calls wait for each
		/// other instead of interleaving.
		/// </summary>
		public void LoadDetailData(bool initial = false)
		{
			Task.Factory.StartNew(() =>
			{
				lock (detailLock)
				try
				{
					if (this.currentTimeline == null)
					{
						// Takes the first timeline in list order that is in time and lays the
						// lines out for it.
						currentTimeline = kioskTimelines.Where(w => w.isInTime).FirstOrDefault();
						
						if (currentTimeline == null)
						{
							// With no timeline in time, clearing initialize stops IdleTimer from
							// advancing, and Tools.idleTimeout is set to 1.
							initialize = false;
							Tools.idleTimeout = 1;
							return;
						}

						SetTimelineLayout();

					}

					if (!initial)
						NextTimelineItem(lines);

					// The view moves on only when every line has stopped. It searches forward from
					// the current timeline and never wraps to earlier ones; e.g. with the current
					// one at index 1 it tries 2, 3 and so on.
					if (lines.All(a => a.eStatus == KioskLine.Status.Stopped))
					{
						jsonKioskTimeline nextTimeRecord = null;
						foreach (jsonKioskTimeline item in kioskTimelines.Skip(kioskTimelines.IndexOf(currentTimeline) + 1))
						{
							if (item.isInTime)
							{
								nextTimeRecord = item;
								break;
							}
						}
						
						if (nextTimeRecord == null)
						{
							initialize = false;
							Tools.idleTimeout = 1;
							return;
						}

						currentTimeline = nextTimeRecord;
						SetTimelineLayout();
					}

					foreach (var line in lines)
					{
						// Lines flagged for reloading, or every line on an initial pass, load
						// their timeline item before any item is shown.
						if (initial || line.eLoadTimelineItem == KioskLine.LoadTimelineItem.Yes)
							LoadTimelineItem(line);
					}

					foreach (var line in lines)
					{
						if (!line.loadNextItem) continue;
						
						try
						{
							ShowKioskItem(line);
						}
						catch (Exception e)
						{
							Logger.Log("ShowKioskItem loadNextItem: " + e.ToString());
						}
						// The flag is cleared even when showing failed, so a failing item is not
						// retried within the same pass.
						line.loadNextItem = false;
					}

					// Set after any pass that reaches this point, including one where showing an
					// item failed.
					initialize = true;
				}
				catch (Exception e)
				{
					Logger.Log("LoadDetailData: " + e.ToString());
				}
			});
		}

		/// <summary>
		/// Moves each due line to its next item or, past the last item, to its next timeline item;
		/// when a line's timeline items are exhausted, it wraps to the first one and is marked
		/// stopped.
		/// </summary>
		private void NextTimelineItem(List<KioskLine> lines)
		{
			//Nächster Eintrag - läd als erstes
			foreach (var line in lines)
			{
				// Every line starts unflagged; only a line that runs out of items is flagged for
				// reloading below.
				line.eLoadTimelineItem = KioskLine.LoadTimelineItem.No;

				// Lines without items, or not due to change, are skipped.
				if (line.KioskItems == null || !line.loadNextItem) continue;
				
				//Wenn Mehr als eine Zeile und Ereignisse die Seitennummer erhöhen verwenden
				if (line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.Mitteilungen || 
				    line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.EventsAktuell || 
				    line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.EventsHeute || 
				    line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.EventsMorgenWoche ||
				    line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.PingPongTisch)
				{
					// For these functions a page holds nrOfItemsPerLine × nrOfLines items, so the
					// current item jumps by that many; e.g. 2 per line on 2 lines moves from index
					// 0 to 4 and increments the page counter.
					if (line.currentTimelineItem.nrOfItemsPerLine > 1 || line.currentTimelineItem.nrOfLines > 1)
					{
						line.CurrentKioskItem = line.KioskItems.Skip(line.KioskItems.IndexOf(line.CurrentKioskItem) + line.currentTimelineItem.nrOfItemsPerLine * line.currentTimelineItem.nrOfLines).FirstOrDefault();
						++line.currentPage;
					}
					else
					{
						line.CurrentKioskItem = line.KioskItems.Skip(line.KioskItems.IndexOf(line.CurrentKioskItem) + 1).FirstOrDefault();
					}
				}
				else
				{
					line.CurrentKioskItem = line.KioskItems.Skip(line.KioskItems.IndexOf(line.CurrentKioskItem) + 1).FirstOrDefault();
				}

				// Running past the last item ends the current timeline item.
				if (line.CurrentKioskItem == null) // nächste Zeit
				{
					line.currentPage = 1; // Pagesummer zurücksetzen
					jsonKioskTimelineItem nextKioskTimelineDetail = line.currentTimelineItemList
						.Skip(line.currentTimelineItemList.IndexOf(line.currentTimelineItem) + 1).FirstOrDefault();

					if (nextKioskTimelineDetail == null)
					{
						// With no further timeline item, the line wraps to the first one and is
						// marked stopped, which LoadDetailData uses to switch timelines once all
						// lines are stopped.
						line.currentTimelineItem = line.currentTimelineItemList.FirstOrDefault();
						line.eStatus = KioskLine.Status.Stopped;
					}
					else if (nextKioskTimelineDetail != line.currentTimelineItem)
						line.currentTimelineItem = nextKioskTimelineDetail;

					// In either case the line must reload its now-current timeline item.
					line.eLoadTimelineItem = KioskLine.LoadTimelineItem.Yes;
				}
				else //normal page
				{
					// A normal advance restarts the countdown with the current timeline item's
					// duration.
					line.nextTimer = line.currentTimelineItem.duration;
				}
			}
		}

		//relevante Felder zum Merken für die nächste Anzeigeausgabe, wenn mehrere Zeilen verwendet werden
		public void SetTimeLineItem(List<jsonKioskTimelineItem> timelineitem, KioskLine line)
		{
			// Resets a line to the start of the given list. A null list stops the line, sets its
			// timer to -1 so IdleTimer never counts it, and flags nothing. A non-null list runs
			// from its first item with that item's duration and flags the line both to load the
			// item and to show its next one. An empty list still counts as running, with timer -1.
			line.currentTimelineItemList = timelineitem;
			line.currentTimelineItem = line.currentTimelineItemList != null ? line.currentTimelineItemList.FirstOrDefault() : null;
			line.nextTimer = line.currentTimelineItem != null ? line.currentTimelineItem.duration : -1;
			line.eStatus = timelineitem != null ? KioskLine.Status.Running : KioskLine.Status.Stopped;
			line.eLoadTimelineItem = timelineitem != null ? KioskLine.LoadTimelineItem.Yes : KioskLine.LoadTimelineItem.No;
			line.loadNextItem = timelineitem != null;
		}
    }        
}
