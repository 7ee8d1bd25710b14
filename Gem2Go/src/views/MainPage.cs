/*
 * Handles the page's back navigation and builds containers for inner content pages.
 * getGenericInnerContentPage wraps a view in a right-parked single-row grid container, registers
 * it and wires the view's GoBack event to SendBackButton, which routes into OnBackButtonPressed.
 * OnBackButtonPressed tries a fixed order of dismissals: open menu, bottom info sheet, rating
 * overlay, kiosk linker, world reset, extra rootGrid layers, and the top view's own back handling.
 * Only then does it slide the last two view containers and remove the last one. Each step that
 * handles the press returns true, so later steps run only when earlier ones did nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using zentero.data;
using zentero.data.sql;
using Gem2Go.Contracts;
using Gem2Go.Contracts.Views;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace Gem2Go.views
{
	public partial class MainPage : ContentPage
	{
		MainPageViewContainer getGenericInnerContentPage(string piwikPageTrackingName, string headTitle, ViewContainer innerContent, bool ViewStackClearParents = false)
		{
			MainPageViewContainer result = new MainPageViewContainer()
			{
				ContentType = MainPageViewContainer.ViewContentType.InnerLayout,
				ParkPosition = MainPageViewContainer.ViewParking.Right,
				ViewStackClearParents = ViewStackClearParents,
				Content = new Grid() {
					RowDefinitions = { new RowDefinition () },
					RowSpacing = 0,
				}
			};

			// A back request from the inner view goes through the same platform routing as a
			// hardware back press.
			innerContent.GoBack += (s, e) => {
				SendBackButton();
			};
			innerContent.SetPageTitle(headTitle);
			((Grid)result.Content).Children.Add(innerContent, 0, 0);

			if (!string.IsNullOrEmpty(piwikPageTrackingName))
				Tools.piwikTracker.trackAction(null, piwikPageTrackingName);

			// The container is registered before RestoreBarButtons, so the bar buttons are
			// restored once the new view is in the stack.
			addViewContainer(result);
			innerContent.RestoreBarButtons();

			return result;
		}

		protected void SendBackButton()
		{
			// Only the first and fourth platform actions are set. One calls this page's handler
			// directly and the other uses the base page's back handling.
			DeviceExtensions.OnPlatform (
				() => { OnBackButtonPressed ();},
				null,
				null,
				() => { base.SendBackButtonPressed (); }
			);
		}

		protected override bool OnBackButtonPressed ()
		{
			if(App.KioskGnr > 0 && Device.RuntimePlatform == "Android")
				App.CloseKeyboard();
			
			resetIdleTimer();
			//close menu if open
			if (this.rootGrid.TranslationX != 0)
			{
				// In a reduced layout rootGrid rests at MainTranslationX, so only an offset other
				// than that counts as an open menu.
				if (LayoutSettings.reduzeFaktor == 1.0d || (LayoutSettings.reduzeFaktor < 1.0d && this.rootGrid.TranslationX != LayoutSettings.MainTranslationX))
				{
					closeMenu(true, false);
					return true;
				}
			}

			if(IsBottomInfoSheetAvailable)
	            if (bottomInfoSheet.HasContent && !bottomInfoSheet.InputTransparent)
	            {
	                CloseBottomInfoSheet();
	                return true;
	            }

			// The finally block runs GC.Collect on every exit from here, including each early
			// return true.
			try{
				bool showRatingDialog = false;
				App.autoSwitched = false;
				App.solvingQuiz = false;
				App.PopUpVisible = false;
				
				if(overlayRating != null)
				{
					App.LogEvent("rateApp", new Dictionary<string, string>{{"closeDialog","1"}} );
					closeRatingOverlay();
					// Closing the rating prompt with back postpones the next reminder by one day.
					SqlDatabase.setSetting<DateTime>(0,userSetting.SettingType.RatingNextRemindDate,DateTime.Now.AddDays(1));
					return true;
				}
				
				if(overlayKioskLinker != null)
				{
					RemoveLinkerPanel();
					return true;
				}

				MainPageViewContainer vcLast = viewContainers.LastOrDefault();
				MainPageViewContainer vcPrev = viewContainers.Count >= 2 ? viewContainers[viewContainers.Count - 2] : null;

                // Going back from a start view in a non-default world returns to the default world
                // and reloads the current Gemeinde without the welcome screen, after clearing the
                // containers and the HTTP connection.
                if (vcLast != null && vcLast.Content != null && vcLast.Content is IGemeindeStartView && !(vcLast.Content is loginDetailView) && Tools.eWorlds != Tools.Worlds.Default)
                {
					Tools.eWorlds = Tools.Worlds.Default;
					cleanViewContainer(false);
					instanceHttpConnection = null;
					MainPage_OnGemeindeSwitch(Tools.instanceConfig.Gnr, FavoritenView.GemeindeSwitchMode.LoadGemeindeWithoutWelcome);
					return true;
				}

				if (vcLast?.Content != null)
				{
					if(vcLast.Content is telteviaPinView || vcLast.Content is qrScanBonusView)
						App.SetScreenOrientation(Tools.AllowLandscape);
				}

				if (vcPrev?.Content != null)
				{
					if (vcPrev.Content is telteviaPinView)
						App.SetScreenOrientation(false);
				}
				
				if (vcPrev != null && vcPrev.ContentType ==  MainPageViewContainer.ViewContentType.FavoritenLayout)
				{
					// The previous container is cast to FavoritenView, so a FavoritenLayout
					// container must hold one. Back stays accessible only while its search view is
					// shown.
					SetBackButtonAccessibility(vcPrev != null && vcPrev.Content != null && ((FavoritenView)vcPrev.Content).slSearchView != null && ((FavoritenView)vcPrev.Content).slSearchView.IsVisible);
				}
				else if (vcPrev != null && vcPrev.ContentType ==  MainPageViewContainer.ViewContentType.GemeindeStart)
				{
					if (vcPrev != null && vcLast != null && vcLast.Content is MasterListView && ((MasterListView)vcLast.Content).IsFilterVisible())
						SetBackButtonAccessibility(true);
					else if (vcPrev != null && vcLast != null && vcLast.Content is mapView && ((mapView)vcLast.Content).IsFilterVisible())
						SetBackButtonAccessibility(true);
					else if (vcPrev != null && vcLast != null && vcLast.Content is textSearchListView && ((textSearchListView)vcLast.Content).IsFilterVisible())
						SetBackButtonAccessibility(true);
					else
						SetBackButtonAccessibility(App.KioskGnr > 0 || (viewContainers!=null && viewContainers.Any() && viewContainers.First().ContentType == MainPageViewContainer.ViewContentType.FavoritenLayout && Tools.eWorlds != Tools.Worlds.Default));
				}
				else if (vcPrev == null)
					SetBackButtonAccessibility(App.KioskGnr > 0);
				else 
					SetBackButtonAccessibility(true);

				//remove all other pages exclude main page and menu
				bool remove = false;
				// The index only advances when a child is kept, because RemoveAt shifts the later
				// children down into position i.
				for (int i = 0; i < rootGrid.Children.Count; )
				{
					if (rootGrid.Children[i] != mainLayout && rootGrid.Children[i] != Menu) {
						remove = true;
						rootGrid.Children.RemoveAt (i);
					} else {
						i++;
					}
				}

				if (remove) {
					if(!App.IsAnimationEnabled()) mainLayout.Opacity = 1.0d; else mainLayout.FadeTo(1.0d);
						
					if (viewContainers.Count != 0 && viewContainers.Last().Content is ViewContainer)
						((ViewContainer)viewContainers.Last().Content).RestoreBarButtons();
					// Removing extra layers counts as a full back step, so the view stack is left
					// unchanged.
					return true;
				}
				
				if (settingLayout.ParkPosition == MainPageViewContainer.ViewParking.Visible)
				{
					EnableVoiceOver();
					isSettingsAktiv = false;
				}
				
				if (vcLast?.Content != null)
				{
					if (vcLast.Content is ViewContainer)
						if (((ViewContainer)vcLast.Content).OnBackButtonPressed())
							return true;
					
					// Grid-wrapped content passes the press to its first child when that child is
					// a MasterListView or FavoritenView.
					if (vcLast.Content is Grid)
						if (((Grid)vcLast.Content).Children[0] is MasterListView || ((Grid)vcLast.Content).Children[0] is FavoritenView)
							if (((ViewContainer)((Grid)vcLast.Content).Children[0]).OnBackButtonPressed())
								return true;
				}
				
				// move viewContainers
				if (vcPrev != null)
				{
					// Returning false leaves the press unhandled, so the platform's default back
					// behavior takes over on the start view.
					if(vcLast != null && vcLast.ContentType == MainPageViewContainer.ViewContentType.GemeindeStart && IsBottomSheetWorldAvailable && Tools.eWorlds == Tools.Worlds.Default && App.KioskGnr ==0)
						return false;
					
					Task<bool> taskMove = null;
					
					if (vcPrev.ContentType ==  MainPageViewContainer.ViewContentType.Menu || (vcPrev.ContentType ==  MainPageViewContainer.ViewContentType.GemeindeStart && vcLast != null &&  vcLast.ContentType !=  MainPageViewContainer.ViewContentType.Menu)) {

						if(App.KioskGnr <= 0 && SqlDatabase.getSetting(0,userSetting.SettingType.ShowRating,true))
						{
							int rCount = SqlDatabase.getSetting(0,userSetting.SettingType.RatingMenuCount,0);
							int rLaunchCount = SqlDatabase.getSetting(0,userSetting.SettingType.RatingLaunchTimes,0);
							DateTime rTime = SqlDatabase.getSetting(0,userSetting.SettingType.RatingNextRemindDate,DateTime.MinValue);
							// For example, with a menu count of 2, a launch count of 4 and a past
							// remind date, the prompt shows on Android but not on iOS, which needs
							// more than 4. The first counted return always finds a count of 0,
							// stores 1 and shows nothing.
							showRatingDialog = rCount > 0 && rLaunchCount > ( Device.RuntimePlatform == "iOS" ? 4 : 3 )  && rTime < DateTime.Now ? true : false;

							if(LayoutSettings.appContainerWidthCurrent > LayoutSettings.appContainerHeightCurrent)
								showRatingDialog = false;
							
							if(!showRatingDialog)
								SqlDatabase.setSetting(0,userSetting.SettingType.RatingMenuCount,++rCount);
						}
						
						if (vcPrev.ContentType ==  MainPageViewContainer.ViewContentType.Menu) {
							SetBarButtons(null,new ViewContainer.BarButtonEventArgs(){addButton=false,barButtons= BarButtons.ButtonHome | BarButtons.ButtonNotification },IconImage.TapImageType.None);
						}
					}
					
					// When vcPrev exists the list has at least two entries, so vcLast is not null
					// here. When moving from a Content view that is not over settings, the shared
					// innerLayout slides out instead of the container itself.
					if (vcPrev.ContentType != vcLast.ContentType) {
						vcPrev.viewMove (MainPageViewContainer.ViewParking.Visible);
						
						if (vcLast.ContentType ==  MainPageViewContainer.ViewContentType.Content && vcPrev != settingLayout) {
							taskMove = innerLayout.viewMove (MainPageViewContainer.ViewParking.Right);
						} else {
							taskMove = vcLast.viewMove (MainPageViewContainer.ViewParking.Right);
						}
					} else {
						vcPrev.viewMove (MainPageViewContainer.ViewParking.Visible);
						taskMove = vcLast.viewMove (MainPageViewContainer.ViewParking.Right);
					}

					if (taskMove != null) {
						taskMove.ContinueWith(delegate(Task<bool> t)
                        {
							// The continuation runs off the UI thread. It posts the removal to the
							// main thread and blocks until the finally block signals, so the task
							// ends only after the container is gone.
							using (AutoResetEvent autoEvent = new AutoResetEvent(false)) {
							Device.BeginInvokeOnMainThread(() => {
								
								try{
								removeViewContainer(vcLast);
								
								// After removal, the bar buttons of the view now on top are
								// restored. The settings panel gets no bar buttons.
								if(vcPrev.Content is ViewContainer)
									((ViewContainer)vcPrev.Content).RestoreBarButtons();
								else if(vcPrev.ContentType == MainPageViewContainer.ViewContentType.InnerLayout && ((Grid)vcPrev.Content).Children[0] is ViewContainer)
									((ViewContainer)((Grid)vcPrev.Content).Children[0]).RestoreBarButtons();
								else if(vcPrev.ContentType == MainPageViewContainer.ViewContentType.Settings)
									SetBarButtons(null,new ViewContainer.BarButtonEventArgs(){addButton=false,barButtons= BarButtons.None },IconImage.TapImageType.None);
								}catch(Exception e){
								Logger.Log("Exception: "+e.ToString());
								}finally{
								
									// Set runs in the finally block, so the waiting thread is
									// released even when removal throws.
									autoEvent.Set();
									tools.printViewContainerInfo("del/clean", viewContainers);
								}
								
							});
							autoEvent.WaitOne();
							}
                        });
					}else
						tools.printViewContainerInfo("del", viewContainers);
						
					// The rating overlay opens while the slide animation is still running.
					if(showRatingDialog && App.RateApp != null)
					{
						App.LogEvent("rateApp", new Dictionary<string, string>{{"showOverlay","1"}} );
						showRatingOverlay();
					}
						
					return true;
				}
				
			}finally{
				GC.Collect();
			}

			// Reached only when nothing above handled the press, so the platform's default back
			// behavior applies.
			return false;
		}
	}
}
