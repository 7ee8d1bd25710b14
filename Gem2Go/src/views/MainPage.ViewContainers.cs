/*
 * Keeps the main screen's stack of content panels in viewContainers, whose order is the navigation
 * order. Adding a panel records it, places it in one of three hosts (the mainLayout grid for
 * photos, the full-size mainContainer, or the innerLayout grid), wires its navigation and
 * bar-button events and recomputes whether the back button is exposed to accessibility; removing
 * and cleaning undo this in the same host split. Horizontal swipes are mapped onto photo paging,
 * the menu or the back action, and also reset the kiosk idle timer. The remaining members set up
 * the kiosk background and startup screen, register default push tags, show at most one linker
 * overlay, and reload the municipality configuration before restarting the data load of gsv.
 */
#define FreeHandicappedscreenOnly
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Gem2Go.Contracts;
using Gem2Go.Contracts.Views;

using System.Net.Http;
using Newtonsoft.Json;


using zentero.data;
using zentero.data.sql;
using zentero.data.json;

namespace Gem2Go.views
{
	public partial class MainPage : ContentPage
	{
		private void addViewContainer(MainPageViewContainer content)
		{
			// In Kommunalmesse without a kiosk number, or with the bottom sheet world in the
			// default world, back is reachable for everything except the start and favourites
			// panels. Otherwise it is reachable for non-favourites panels, whenever the stack
			// already holds entries, or in kiosk mode.
			if((App.ApplicationRunAs == App.AppRunAs.Kommunalmesse && App.KioskGnr == 0) || (IsBottomSheetWorldAvailable && Tools.eWorlds == Tools.Worlds.Default))
			{
				SetBackButtonAccessibility(content.ContentType != MainPageViewContainer.ViewContentType.GemeindeStart && content.ContentType != MainPageViewContainer.ViewContentType.FavoritenLayout);
			}
			else
			{
				SetBackButtonAccessibility(content.ContentType != MainPageViewContainer.ViewContentType.FavoritenLayout || (viewContainers != null && viewContainers.Any()) || App.KioskGnr > 0);
			}

			// Remove similar containers if necessary
			if(content.ContentType == MainPageViewContainer.ViewContentType.Menu)
			{
				// Only one Menu entry is kept, so reopening the menu does not stack duplicates
				// that later pops would have to unwind one by one.
				viewContainers.RemoveAll(x => x.ContentType == MainPageViewContainer.ViewContentType.Menu);
			}
			else if(content.ContentType == MainPageViewContainer.ViewContentType.Settings)
			{
				viewContainers.RemoveAll(x => x.ContentType == MainPageViewContainer.ViewContentType.Settings);
			}

			// The entry is appended before any layout work, because removeViewContainer without an
			// argument pops the last entry of this list.
			viewContainers.Add(content);

			if(content.ContentType == MainPageViewContainer.ViewContentType.Menu || content.ContentType == MainPageViewContainer.ViewContentType.Settings)
			{
				// Menu and Settings are never inserted into a layout here and return early; only
				// app variants other than KioskMode, TalroNo, IxraLio and Kommunalmesse get the
				// home and notification buttons. The bonus intro check at the end is skipped for
				// them.
				if(App.ApplicationRunAs != App.AppRunAs.KioskMode && App.ApplicationRunAs != App.AppRunAs.TalroNo && App.ApplicationRunAs != App.AppRunAs.IxraLio && App.ApplicationRunAs != App.AppRunAs.Kommunalmesse)
				{
					SetBarButtons(null, new ViewContainer.BarButtonEventArgs()
					{
						addButton = false,
						barButtons = BarButtons.ButtonHome | BarButtons.ButtonNotification
					}, IconImage.TapImageType.None);
				}
				return;
			}
			else
			{
				ViewContainer vc = null;

				// An InnerLayout wraps its ViewContainer as the first child of a Grid; the cast
				// assumes Children[0] is a ViewContainer and throws otherwise.
				if(content.ContentType == MainPageViewContainer.ViewContentType.InnerLayout && content.Content is Grid)
				{
					vc = (ViewContainer)((Grid)content.Content).Children[0];
				}
				else if(content.Content is ViewContainer)
				{
					vc = (ViewContainer)content.Content;
				}

				if(vc != null)
				{
					// These subscriptions let the panel itself request content switches and
					// bar-button changes on this page.
					vc.SwitchContent += MainPage_SwitchContent;
					vc.SetBarButtons += SetBarButtons;
				}
				else if(content.ContentType == MainPageViewContainer.ViewContentType.Content)
				{
					// A plain Content panel without a ViewContainer clears all bar buttons.
					SetBarButtons(null, new ViewContainer.BarButtonEventArgs()
					{
						addButton = false,
						barButtons = BarButtons.None
					}, IconImage.TapImageType.None);
				}

				// Photos go into column 1, row 0 of the mainLayout grid and span both rows.
				if(content.ContentType == MainPageViewContainer.ViewContentType.Foto)
				{
					((Grid)mainLayout.Content).Children.Add(content, 1, 0);
					Grid.SetRowSpan(content, 2);
				}
				else if(content.ContentType != MainPageViewContainer.ViewContentType.Content)
				{
					// Bounds (0,0,1,1) with AbsoluteLayoutFlags.All make the panel fill
					// mainContainer completely.
					AbsoluteLayout.SetLayoutBounds(content, new Rectangle(0, 0, 1, 1));
					AbsoluteLayout.SetLayoutFlags(content, AbsoluteLayoutFlags.All);
					mainContainer.Children.Add(content);
				}
				else
				{
					((Grid)innerLayout.Content).Children.Add(content, 0, 0);
				}
			}

			// The type match is exact, so only a gsv of type BonusweltStartView has its intro
			// removed once a non-start panel opens.
			if(content.ContentType != MainPageViewContainer.ViewContentType.GemeindeStart && gsv != null && gsv.GetType() == typeof(BonusweltStartView))
			{
				((BonusweltStartView)gsv).RemoveBonusweltIntro();
			}
		}

		/// <summary>
		/// Without an argument the top entry is popped; Last() throws on an empty stack.
		/// </summary>
		private void removeViewContainer(MainPageViewContainer vc = null)
		{
			if(null == vc)
			{
				vc = viewContainers.Last();
			}

			viewContainers.Remove(vc);

			// MainLayout, Menu and Settings are only taken off the list here and stay in their
			// layouts; cleanViewContainer slides Menu and Settings away separately.
			if(vc.ContentType != MainPageViewContainer.ViewContentType.MainLayout && vc.ContentType != MainPageViewContainer.ViewContentType.Menu && vc.ContentType != MainPageViewContainer.ViewContentType.Settings)
			{
				if(vc.ContentType == MainPageViewContainer.ViewContentType.Foto)
				{
					((Grid)mainLayout.Content).Children.Remove(vc);
				}
				else if(vc.ContentType != MainPageViewContainer.ViewContentType.Content)
				{
					mainContainer.Children.Remove(vc);
				}
				else
				{
					if(vc.Content is schnitzeljagdListView)
					{
						// Passing null ends the schnitzeljagd subscription when its list closes.
						App.subscribeForSchnitzeljagd(null);
					}

					if(vc.Content is reviewObjektDetailView)
					{
						// Reset caching to db setting
						HttpRequest.EnableCaching = zentero.data.SqlDatabase.getSetting<bool>(0, zentero.data.sql.userSetting.SettingType.NetworkConnectCachingAllowReviews, true);
					}

					// The coupon time label is detached from its binding and context before the
					// view leaves the inner grid.
					if(vc.Content is bonusweltCouponDetailView && ((bonusweltCouponDetailView)vc.Content).lblCouponTime != null)
					{
						((bonusweltCouponDetailView)vc.Content).lblCouponTime.RemoveBinding(Label.TextProperty);
						((bonusweltCouponDetailView)vc.Content).lblCouponTime.BindingContext = null;
					}

					if(vc.Content is bonusweltStempelpassDetailView && ((bonusweltStempelpassDetailView)vc.Content).lblStempelpassTime != null)
					{
						((bonusweltStempelpassDetailView)vc.Content).lblStempelpassTime.RemoveBinding(Label.TextProperty);
						((bonusweltStempelpassDetailView)vc.Content).lblStempelpassTime.BindingContext = null;
						((bonusweltStempelpassDetailView)vc.Content).lblStempelpassTime.BindingContext = null;
					}

					((Grid)innerLayout.Content).Children.Remove(vc);
				}
			}

			// Favourites is on top when it is the only entry, or when the top entry is a Grid with
			// exactly two children whose second is a FavoritenView. In that state swipes are
			// switched off, because GestureMovement returns false while RemovePanGestureRecognizer
			// is set.
			if(viewContainers.Count == 1 && viewContainers[0].Content is FavoritenView ||
				viewContainers.Count > 0 && viewContainers[viewContainers.Count - 1].Content is Grid && ((Grid)viewContainers[viewContainers.Count - 1].Content).Children.Count == 2 &&
				((Grid)viewContainers[viewContainers.Count - 1].Content).Children[1] is FavoritenView)
			{
				RemovePanGestureRecognizer = true;
				if(viewContainers.Count == 1 && viewContainers[0].Content is FavoritenView)
				{
					// Back is offered over the favourites only while their search view exists and
					// is visible.
					SetBackButtonAccessibility(((FavoritenView)viewContainers[0].Content).slSearchView != null && ((FavoritenView)viewContainers[0].Content).slSearchView.IsVisible);
					return;
				}
				else if(viewContainers.Count > 0 && viewContainers[viewContainers.Count - 1].Content is Grid && ((Grid)viewContainers[viewContainers.Count - 1].Content).Children.Count == 2 &&
				((Grid)viewContainers[viewContainers.Count - 1].Content).Children[1] is FavoritenView)
				{
					SetBackButtonAccessibility(((FavoritenView)((Grid)viewContainers[viewContainers.Count - 1].Content).Children[1]).slSearchView != null && ((FavoritenView)((Grid)viewContainers[viewContainers.Count - 1].Content).Children[1]).slSearchView.IsVisible);
					return;
				}
				else
				{
					SetBackButtonAccessibility(false);
					return;
				}

			}
			else
			{
				// Any other top panel switches swipe navigation back on.
				RemovePanGestureRecognizer = false;
				bool haslast = viewContainers != null && viewContainers.Any();
				// The ternary binds after the ||, so the Kommunalmesse or bottom-sheet test picks
				// the branch. In that branch the top entry must not be favourites and must be
				// either a non-start panel or the start panel outside the default world; in other
				// modes back depends on the first entry being FavoritenLayout. Kiosk mode always
				// keeps back reachable.
				SetBackButtonAccessibility(
					App.KioskGnr > 0 ||
					(haslast && (App.ApplicationRunAs == App.AppRunAs.Kommunalmesse || IsBottomSheetWorldAvailable
						? (viewContainers.Last().ContentType != MainPageViewContainer.ViewContentType.GemeindeStart || (viewContainers.Last().ContentType == MainPageViewContainer.ViewContentType.GemeindeStart && Tools.eWorlds != Tools.Worlds.Default))
							&& !(viewContainers.Last().ContentType == MainPageViewContainer.ViewContentType.FavoritenLayout)
						: viewContainers.First().ContentType == MainPageViewContainer.ViewContentType.FavoritenLayout)));
			}
		}

		/// <summary>
		/// Entry 0 is always kept; with keepStartAndMenu the start, menu and settings entries
		/// survive too.
		/// </summary>
		private void cleanViewContainer(bool keepStartAndMenu = false)
		{
			EnableVoiceOver();

			// The loop has no increment: removeViewContainer shrinks the list, so the same index
			// then points at the next entry. Example with keepStartAndMenu true and [Fav, Start,
			// Content, Menu]: i=1 keeps Start, i=2 removes Content, leaving [Fav, Start, Menu];
			// i=2 keeps Menu and the loop ends at 3.
			for(int i = 1; i < viewContainers.Count;)
			{
				if((viewContainers[i].ContentType == MainPageViewContainer.ViewContentType.GemeindeStart ||
					viewContainers[i].ContentType == MainPageViewContainer.ViewContentType.Menu ||
					viewContainers[i].ContentType == MainPageViewContainer.ViewContentType.Settings) && keepStartAndMenu)
				{
					++i;
					continue;
				}

				if(viewContainers[i].ContentType != MainPageViewContainer.ViewContentType.Menu && viewContainers[i].ContentType != MainPageViewContainer.ViewContentType.Settings)
				{
					if(viewContainers[i].ContentType == MainPageViewContainer.ViewContentType.Foto)
					{
						((Grid)mainLayout.Content).Children.Remove(viewContainers[i]);
					}
					else if(viewContainers[i].ContentType != MainPageViewContainer.ViewContentType.Content)
					{
						mainContainer.Children.Remove(viewContainers[i]);
					}
					else
					{
						((Grid)innerLayout.Content).Children.Remove(viewContainers[i]);
					}
				}
				else
				{
					// Menu and Settings stay in their layouts and are only parked to the right;
					// closing Settings also clears isSettingsAktiv.
					viewContainers[i].viewMove(MainPageViewContainer.ViewParking.Right, true, true);
					if(viewContainers[i].ContentType == MainPageViewContainer.ViewContentType.Settings)
					{
						isSettingsAktiv = false;
					}
				}
				removeViewContainer(viewContainers[i]);
			}
			SetBarButtons(null, new ViewContainer.BarButtonEventArgs()
			{
				addButton = false,
				barButtons = BarButtons.None
			}, IconImage.TapImageType.None);

			if(viewContainers.Count > 0)
			{
				// A non-favourites bottom panel is brought back into view; a visible favourites
				// bottom panel is parked left instead.
				if(viewContainers[0].ContentType != MainPageViewContainer.ViewContentType.FavoritenLayout)
				{
					viewContainers[0].viewMove(MainPageViewContainer.ViewParking.Visible, true, true);
				}
				else
				{
					if(viewContainers[0].ParkPosition == MainPageViewContainer.ViewParking.Visible)
					{
						viewContainers[0].viewMove(MainPageViewContainer.ViewParking.Left, true, false);
					}
				}
			}

			// The inner and settings layouts are parked right in every case.
			innerLayout.viewMove(MainPageViewContainer.ViewParking.Right, true, true);
			settingLayout.viewMove(MainPageViewContainer.ViewParking.Right, true, true);

			// When the favourites panel is the only entry left, it ends up visible again after
			// having been parked left above.
			if(viewContainers.Count == 1)
			{
				if(viewContainers[0].ContentType == MainPageViewContainer.ViewContentType.FavoritenLayout)
				{
					viewContainers[0].viewMove(MainPageViewContainer.ViewParking.Visible, true, true);
				}
			}
		}

		/// <summary>
		/// Returns true only when the swipe was consumed.
		/// </summary>
		public bool GestureMovement(Point firstTouch, Point currentTouch, float velocityX, float velocityY)
		{
			if(App.KioskGnr > 0)
			{
				// In kiosk mode any touch resets the idle timer unless the top child of rootGrid
				// is the kioskView (when kiosk exists) or the fotoView (when kiosk is null).
				if((!(rootGrid.Children.Last() is kioskView) && kiosk != null) ||
					(!(rootGrid.Children.Last() is fotoView) && kiosk == null))
				{
					resetIdleTimer();
				}
			}

			// A positive x means the finger moved to the left.
			double x = firstTouch.X - currentTouch.X;
			double y = firstTouch.Y - currentTouch.Y;

			if(this.RemovePanGestureRecognizer == true)
			{
				return false;
			}

			if(favoritenLayout != null)
			{
				if(favoritenLayout.swipeStarted == true)
				{
					return false;
				}
			}

			// Swipes slower than 5 in horizontal velocity are ignored.
			if(Math.Abs(velocityX) < 5)
			{
				return false;
			}

			// The swipe must cover more than a fifth of the container width and be more horizontal
			// than vertical; for a width of 400, that means over 80 units with a smaller vertical
			// offset.
			if(Math.Abs(x) > LayoutSettings.appContainerWidthCurrent / 5 && Math.Abs(y) < Math.Abs(x))
			{

				if(x > 0)
				{
					// A right-to-left swipe counts only when it starts in the right quarter (past
					// 300 of 400), unless a photo or kiosk view is on top.
					if(firstTouch.X > LayoutSettings.appContainerWidthCurrent * 0.75 || rootGrid.Children.Last() is fotoView || rootGrid.Children.Last() is kioskView)
					{
						Logger.Log("SWIPE R>L");

						if(introPage != null && ((AbsoluteLayout)Content).Children.Contains(introPage))
						{
							// An intro page on screen takes the swipe but still lets the method
							// return false.
							introPage.SwipeGesture(false);
						}
						else
						{
							if(rootGrid.Children.Last() is fotoView)
							{
								((fotoView)rootGrid.Children.Last()).switchFoto(true, false);
								return true;
							}
							else if(rootGrid.Children.Last() is kioskView)
							{
								// The kiosk view swallows the swipe without any action.
								return true;
							}
							else if(firstTouch.X > this.Width * 0.75)
							{
								// The menu opens only on iOS outside kiosk landscape; the start
								// point is checked again against the page width, not the container
								// width.
								if(Device.RuntimePlatform == Device.iOS && LayoutSettings.isKioskLandscape == false)
								{
									MainPage_SwitchContent(this, new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.MenuView });
									return true;
								}
								return false;
							}
						}
					}
				}
				else
				{
					// Side back button for iOS
					if(firstTouch.X < LayoutSettings.appContainerWidthCurrent * 0.25 || rootGrid.Children.Last() is fotoView || rootGrid.Children.Last() is kioskView)
					{
						// Mirrors the right-to-left case: photos page back, the kiosk view
						// swallows the swipe, and a start in the left quarter acts as back on iOS
						// only.
						Logger.Log("SWIPE L>R");
						if(rootGrid.Children.Last() is fotoView)
						{
							((fotoView)rootGrid.Children.Last()).switchFoto(false, false);
							return true;
						}
						else if(rootGrid.Children.Last() is kioskView)
						{
							return true;
						}
						else if(firstTouch.X < this.Width * 0.25)
						{
							if(Device.RuntimePlatform == Device.iOS)
							{
								SendBackButton();
								return true;
							}
							return false;
						}
					}
				}

			}
			return false;
		}

		public void InitHandicappedView(gemeindeKonfig gmdKonfig)
		{
			// The background is only shown in kiosk mode and when the configuration names a
			// background photo; otherwise an existing background is cleared and hidden.
			if(App.KioskGnr > 0 && gmdKonfig != null && !string.IsNullOrEmpty(gmdKonfig.HandicappedBgFoto))
			{
				alBgImg.Children.Clear();
				alBgImg.IsVisible = true;

				var bgImg = new CachedImageFF() { Aspect = Aspect.Fill, BackgroundColor = Color.Transparent };
				// The image URL is requested at the current container size.
				var valConverter = new ImageSourceValueConverter() { PreferedWidth = (int)LayoutSettings.appContainerWidthCurrent, PreferedHeight = (int)LayoutSettings.appContainerHeightCurrent };
				bgImg.UrlSource = valConverter.getResizedImageUrl(gmdKonfig.HandicappedBgFoto, valConverter.PreferedWidth, valConverter.PreferedHeight);

				AbsoluteLayout.SetLayoutBounds(bgImg, new Rectangle(0, 0, 1, 1));
				// Bounds (0,0,1,1) with SizeProportional place the image at the origin at full
				// container size.
				AbsoluteLayout.SetLayoutFlags(bgImg, AbsoluteLayoutFlags.SizeProportional);
				alBgImg.Children.Add(bgImg);

				// Kept out of the accessibility tree so screen readers skip the decorative
				// background.
				AutomationProperties.SetIsInAccessibleTree(bgImg, false);
			}
			else
			{
				if(alBgImg != null && alBgImg.IsVisible == true)
				{
					alBgImg.Children.Clear();
					alBgImg.IsVisible = false;
				}
			}
		}

		public void InitHandicappedStartupScreen(gemeindeKonfig gmdKonfig)
		{
			if(App.KioskGnr > 0 && gmdKonfig != null && gmdKonfig.EnableHandicappedScreenStartup)
			{
				// ReduceSize is a percentage: 80 gives a factor of 0.8, which
				// LoadBarriereFreiheitsView treats as below 1 and answers with a black background.
				LayoutSettings.reduzeFaktor = gmdKonfig.ReduceSize / 100.0;

				// The switch to the accessible view is queued on the main thread.
				Device.BeginInvokeOnMainThread(() =>
				{
					MainPage_SwitchContent(this, new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.BarriereFreiheitsView });
				});
			}
		}

		private void AddStandardPushes()
		{
			// Existing tags are read once and are not refreshed after the additions below, so the
			// duplicate checks compare only against what was stored beforehand.
			List<pushTags> siteTags = SqlDatabase.gemeindePushList(Tools.instanceConfig.Gnr);

			List<jsonGemeindePushListItem> jpush = instanceHttpConnection.getDataList<jsonGemeindePushListItem>("getgemeindepush", new KeyValuePair<string, string>("gnrs", instanceHttpConnection.Gnr.ToString())).Result;
			if(jpush != null)
			{
				// The general municipality tag sets only Gnr, so the duplicate test compares every
				// key field against its default value.
				pushTags allgemeindeInfo = new pushTags() { Gnr = Tools.instanceConfig.Gnr };
				if(!siteTags.Any(x => x.Gnr == allgemeindeInfo.Gnr &&
										x.Onr == allgemeindeInfo.Onr &&
										x.KachelGid == allgemeindeInfo.KachelGid &&
										x.TypoOnr == allgemeindeInfo.TypoOnr &&
										x.HnrId == allgemeindeInfo.HnrId &&
										x.OnrGnr == allgemeindeInfo.OnrGnr &&
										x.ObjektAktionsDatum == allgemeindeInfo.ObjektAktionsDatum &&
										x.PushDate == allgemeindeInfo.PushDate))
				{
					pushTagAdd(allgemeindeInfo);
				}
				if(jpush.Any())
				{
					// Only the first list item's tiles are used; a tile gets a tag unless one with
					// the same KachelGid and Onr 0 already exists.
					foreach(jsonPushListItem jpi in jpush[0].kacheldetail)
					{
						if(!siteTags.Any(x => x.KachelGid == jpi.kachelgid && x.Onr == 0))
						{
							pushTagAdd(new pushTags() { Gnr = Tools.instanceConfig.Gnr, KachelGid = jpi.kachelgid, FunktionTypId = jpi.funktiontypid });
						}
					}
				}
			}

			if(App.ApplicationRunAs == App.AppRunAs.Kommunalmesse)
			{
				// In Kommunalmesse, event pushes are fetched without parameters.
				List<jsonGemeindePushListItem> jpushVA = instanceHttpConnection.getDataList<jsonGemeindePushListItem>("getkommunalvapush", null).Result;
				if(jpushVA != null && jpushVA.Any())
				{
					foreach(jsonPushListItem jpi in jpushVA[0].kacheldetail)
					{
						// An existing tag with the same Gnr and Onr is deleted and added again
						// with the current dates and name; otherwise a new tag is added.
						if(siteTags != null && siteTags.Any(x => x.Gnr == Tools.instanceConfig.Gnr && x.Onr == jpi.onrAsInt))
						{
							pushTags tmp = siteTags.FirstOrDefault(x => x.Gnr == Tools.instanceConfig.Gnr && x.Onr == jpi.onrAsInt);

							pushTagDel(tmp);

							tmp.ObjektAktionsDatum = jpi.objActionDate;
							tmp.PushDate = jpi.pushDate;
							tmp.Bez = jpi.bez;
							pushTagAdd(new pushTags() { Gnr = Tools.instanceConfig.Gnr, Bez = jpi.bez, OnrGnr = jpi.onrGnrAsInt, Onr = jpi.onrAsInt, ObjektAktionsDatum = jpi.objActionDate, PushDate = jpi.pushDate });
						}
						else
						{
							pushTagAdd(new pushTags() { Gnr = Tools.instanceConfig.Gnr, Bez = jpi.bez, OnrGnr = jpi.onrGnrAsInt, Onr = jpi.onrAsInt, ObjektAktionsDatum = jpi.objActionDate, PushDate = jpi.pushDate });
						}
					}
				}
			}
		}

		public void ShowLinkerPanel(string HeaderText, string Link)
		{
			// Only one linker overlay can exist; further calls return while it is open.
			if(overlayKioskLinker != null)
			{
				return;
			}

			overlayKioskLinker = new OverlayKioskLinker(HeaderText, Link, instanceHttpConnection);

			// Closing goes through RemoveLinkerPanel, which also clears the field so a new overlay
			// can be opened.
			overlayKioskLinker.CloseOverlay += () =>
			{
				RemoveLinkerPanel();
			};

			((AbsoluteLayout)this.Content).Children.Insert(((AbsoluteLayout)this.Content).Children.IndexOf(busyIndicator), overlayKioskLinker);
			// The overlay is inserted just before busyIndicator in the page's AbsoluteLayout, so
			// the busy indicator still draws above it; then the email and QR code animation
			// starts.
			overlayKioskLinker.AnimateEmailAndQrCode();
		}

		public void RemoveLinkerPanel()
		{
			if(overlayKioskLinker != null)
			{
				((AbsoluteLayout)this.Content).Children.Remove(overlayKioskLinker);
			}
			// The field is cleared even when nothing was shown, so repeated calls do no harm.
			overlayKioskLinker = null;
		}

		private void reloadGmdConfig(FavoritenView.GemeindeSwitchMode mode, bool forceNewList = false)
		{
			// The connection is cleared before the switch; the callback then reads
			// instanceHttpConnection again when it hands it to gsv.LoadData.
			instanceHttpConnection = null;
			MainPage_OnGemeindeSwitch(Tools.instanceConfig.Gnr, mode, () =>
			{
				if(gsv != null)
				{
					gsv.StopTasks();
					List<menuItem> newItems = GetLastUsedItems();

					Device.BeginInvokeOnMainThread(() =>
					{
						// The last argument is true for the SOLNOREN variants or when no
						// StartLoadingMode date is stored for this municipality, which the
						// DateTime.MinValue default detects.
						gsv.LoadData(this.instanceHttpConnection, Tools.instanceConfig, this.instanceMenuItems, newItems, App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNOREN || App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNORENShell || zentero.data.SqlDatabase.getSetting<DateTime>(Tools.instanceConfig.Gnr, zentero.data.sql.userSetting.SettingType.StartLoadingMode, DateTime.MinValue) == DateTime.MinValue);
					});
				}
				// The busy indicator is turned off even when gsv is null.
				busyIndicator.setLoading(false);
				busyIndicator.UpdateTextLabel();
			},
			null, forceNewList, false);
		}

		private void LoadBarriereFreiheitsView()
		{
			// A reduction factor below 1 switches the page background to black; otherwise the
			// background is white.
			if(LayoutSettings.reduzeFaktor < 1)
			{
				base.Content.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.Black)));
			}
			else
			{
				base.Content.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.ColorWhite)));
			}
			if(TopBarController != null)
			{
				TopBarController.LoadBarriereFreiheitsView();
			}

			if(BotBarController != null)
			{
				BotBarController.LoadBarriereFreiheitsView();
			}

			if(MenuController != null)
			{
				MenuController.LoadBarriereFreiheitsView();
			}

			// The layout is rebuilt first, and then the stack is cleared down to its bottom entry,
			// with start and menu not kept.
			ReloadLayout(force: true);
			cleanViewContainer(false);

			if(gsv != null)
			{
				// Restarts gsv the same way reloadGmdConfig does, with the same rule for the last
				// LoadData argument.
				gsv.StopTasks();
				List<menuItem> newItems = GetLastUsedItems();

				Device.BeginInvokeOnMainThread(() =>
				{
					gsv.LoadData(this.instanceHttpConnection, Tools.instanceConfig, this.instanceMenuItems, newItems, App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNOREN || App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNORENShell || zentero.data.SqlDatabase.getSetting<DateTime>(Tools.instanceConfig.Gnr, zentero.data.sql.userSetting.SettingType.StartLoadingMode, DateTime.MinValue) == DateTime.MinValue);
				});
			}
		}
	}
}
