/*
 * Builds the shared frame for detail screens and keeps its bottom controls in step with the window
 * width. The constructor places everything in one absolute root: a full-size main column with a
 * scrolling content stack, a hidden search overlay, a hidden third-level bar, a hidden action
 * footer and two floating filter buttons. It then calls AddFilter. A hidden part is both invisible
 * and moved left by appContainerOutOfBounds, and showing it resets TranslationX to 0 and sets
 * IsVisible. The floating buttons swap with the footer through their tap handlers, and
 * OnSizeAllocated restores the resting state on each width change while hasFilter is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FFImageLoading;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using zentero.data;
using Newtonsoft.Json;
using Plugin.NFC;
using Syncfusion.SfCalendar.XForms;
using Syncfusion.SfPdfViewer.XForms;
using XF.Material.Forms.UI;
using Xamarin.Forms;
using Point = Xamarin.Forms.Point;
using TextAlignment = Xamarin.Forms.TextAlignment;
using Xamarin.Essentials;
using VisualElement = Xamarin.Forms.VisualElement;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Color = Xamarin.Forms.Color;
using SColor = System.Drawing.Color;
using Font = Xamarin.Forms.Font;

namespace Gem2Go.views {
	public abstract partial class
		MasterDetailView : ViewContainer {

		protected ImageSourceValueConverter fvl;
		protected AbsoluteLayout alRootLayout;
		protected ScrollView scrollView;
		/// <summary>
		/// Content stack inside scrollView. Its bottom padding is reset from GetBottomSpacerSize on
		/// each width change while hasFilter is true.
		/// </summary>
		protected TorreviaStacklayout stackView;
		protected TorreviaStacklayout slMain;
		ActionImage actionImage;
		protected Gem2GoHttpConnection connection;
		public StackLayout slSearchView;
		public AbsoluteLayout alSlSearch;
		public StackLayout slFilter;
		public StackLayout slFilterContent;
		protected StackLayout slActionBar;
		protected StackLayout slThirdLevelBar;
		protected StackLayout slThirdLevelFooterAction;
		protected StackLayout slFooterAction;
		protected Stack<View> containerBlocks = new Stack<View>();
		public TorreviaAbsolutelayout hotButtonFilter;
		public ActionImage hotButtonFilterClose;
		/// <summary>
		/// Last width handled by OnSizeAllocated. It starts at 0, so the first non-zero allocation
		/// always runs the layout branch, and changes to height alone are skipped.
		/// </summary>
		private double curWidth;
		private StackLayout slFooterFilter;
		/// <summary>
		/// Only while this is true does OnSizeAllocated rearrange the footer and the floating
		/// buttons. While it is false they keep whatever state the taps left.
		/// </summary>
		public bool hasFilter = false;
		/// <summary>
		/// Together with hasMoreFilters this picks the hot button's tap branch. The filter panel
		/// opens directly only when this is true and hasMoreFilters is false; every other
		/// combination slides the action footer in.
		/// </summary>
		bool hasFilterOnly = false;
		bool hasMoreFilters;
		FontAwesomeIconTextLabel fALabelFilter;
		FontAwesomeIconTextLabel fALabelBack;
		BadgeLabel lblBadge;
		TextLabel lblDelFilter;
		FontAwesomeIconTextLabel pushAboImgFont;
		
		protected override void OnSizeAllocated(double width, double height) {
			base.OnSizeAllocated(width, height);
			if (curWidth != width) {
				curWidth = width;
				if (hasFilter) {
					// Kiosk landscape rests on the floating filter button with the footer hidden.
					// Other layouts rest on a full bar-height footer with both floating buttons
					// hidden, which also undoes a footer the hot button opened at the reduced
					// ListItem / 2 height.
					if (LayoutSettings.isKioskLandscape) {
						slFooterAction.IsVisible = false;
						slFooterAction.TranslationX = -LayoutSettings.appContainerOutOfBounds;
						hotButtonFilter.TranslationX = 0;
						hotButtonFilter.IsVisible = true;
                    }
					else {
						// Rounds the bar height up so the action bar gets whole units, for example
						// 56.4 becomes 57. The footer around it keeps the unrounded value.
						int actionHeight = (int)Math.Ceiling(LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar));
						slActionBar.MinimumHeightRequest = actionHeight;
						slActionBar.HeightRequest = actionHeight;

						slFooterAction.MinimumHeightRequest =
							LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar);
						slFooterAction.HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar);
						hotButtonFilter.IsVisible = false;
						hotButtonFilter.TranslationX = -LayoutSettings.appContainerOutOfBounds;
						slFooterAction.TranslationX = 0;
						slFooterAction.IsVisible = true;
						hotButtonFilterClose.IsVisible = false;
						hotButtonFilterClose.TranslationX = -LayoutSettings.appContainerOutOfBounds;
					}

					// The footer filter may be null here. When present, its height follows the
					// same kiosk rule: ListItem / 2 in kiosk landscape, otherwise the bar height.
					if (slFooterFilter != null) {
						slFooterFilter.MinimumHeightRequest = LayoutSettings.isKioskLandscape
							? LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) / 2
							: LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar);
						slFooterFilter.HeightRequest = LayoutSettings.isKioskLandscape
							? LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) / 2
							: LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar);
					}

					stackView.Padding = new Thickness(0, 0, 0, GetBottomSpacerSize());
				}
			}
		}

		public MasterDetailView() {
			// The int casts truncate, so a list-image width of 57.9 reaches the converter as 57.
			var width = (int)LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImage);
			var height = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListImage);
			fvl = new ImageSourceValueConverter() {
				PreferedWidth = width,
				PreferedHeight = height
			};

			// Children are added in this order: main column, search overlay, third-level bar,
			// action footer, hot button, close button. Later children are drawn above earlier
			// ones.
			alRootLayout = new AbsoluteLayout();

			slMain = new TorreviaStacklayout() {
				VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand,
				Spacing = 0
			};
			scrollView = new ScrollView();
			// GetType() compares the exact runtime type, so subclasses of these three views take
			// the else branch. On iOS the three get a scroll view that fills its space; every
			// other case starts at the top and fills only horizontally.
			if (Device.RuntimePlatform == "iOS" && (GetType() == typeof(PdfDetailView) || GetType() == typeof(htmlDetailView) || GetType() == typeof(vorDetailView))) {
				scrollView.VerticalOptions = LayoutOptions.FillAndExpand;
				scrollView.HorizontalOptions = LayoutOptions.FillAndExpand;
			} else {
				scrollView.VerticalOptions = LayoutOptions.Start;
				scrollView.HorizontalOptions = LayoutOptions.FillAndExpand;
            }

			slMain.SetBinding(VisualElement.BackgroundColorProperty,
				ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundEven"));

			// Bounds (0, 0, 1, 1) with AbsoluteLayoutFlags.All make the main column fill the whole
			// root.
			AbsoluteLayout.SetLayoutBounds(slMain, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(slMain, AbsoluteLayoutFlags.All);
			alRootLayout.Children.Add(slMain);

			slMain.Children.Add(scrollView);

			stackView = new TorreviaStacklayout() {
				VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand,
				Spacing = 0
			};
			scrollView.Content = stackView;

			scrollView.SetBinding(VisualElement.BackgroundColorProperty,
				ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundEven"));
			slSearchView = new StackLayout() {IsVisible = false, Spacing = 0};
			// Width 1 is proportional and height -1 is AbsoluteLayout.AutoSize, so the hidden
			// search overlay spans the full width at its measured height.
			AbsoluteLayout.SetLayoutBounds(slSearchView, new Rectangle(0, 0, 1, -1));
			AbsoluteLayout.SetLayoutFlags(slSearchView, AbsoluteLayoutFlags.WidthProportional);
			alSlSearch = new AbsoluteLayout();
			alSlSearch.IsVisible = false;
			AbsoluteLayout.SetLayoutBounds(alSlSearch, new Rectangle(0, 0, 1, -1));
			AbsoluteLayout.SetLayoutFlags(alSlSearch, AbsoluteLayoutFlags.WidthProportional);
			alSlSearch.Children.Add(slSearchView);
			alRootLayout.Children.Add(alSlSearch);

			slSearchView.Children.Add(getSearchBar());

			// This bar is 15 units taller than the action bar: a bar height of 60 gives 75.
			slThirdLevelBar = new StackLayout() {
				Spacing = 0,
				MinimumHeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) + 15,
				HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) + 15
			};
			slThirdLevelBar.VerticalOptions = LayoutOptions.FillAndExpand;
			slThirdLevelBar.HorizontalOptions = LayoutOptions.FillAndExpand;
			if(Tools.eWorlds != Tools.Worlds.Default)
				slThirdLevelBar.SetBinding(VisualElement.BackgroundColorProperty,
					ThemeColor.Instance.GetBinding<ThemeColor>("ColorWeltMainColor"));
            else
				slThirdLevelBar.SetBinding(VisualElement.BackgroundColorProperty,
					ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBar"));

			// Only the top corners are rounded, by 10 * reduzeFaktor; the bottom corners stay
			// square.
			var thirdLevelBarPancake = new TorreviaPancake() {
				Border = new TorreviaBorder() {
					Color = Color.Transparent,
					Thickness = 0
				},
				
				CornerRadius =
					new CornerRadius(Convert.ToSingle(10 * LayoutSettings.reduzeFaktor), Convert.ToSingle(10 * LayoutSettings.reduzeFaktor), 0, 0),
				Padding = 0,
				Content = slThirdLevelBar,
				IsClippedToBounds = false,
				HasShadow = false
			};

			// TranslationY lifts this bottom-anchored bar by the bar height minus 15. With a bar
			// height of 60, the 75-high bar moves up 45.
			slThirdLevelFooterAction = new StackLayout() {
				Spacing = 0,
				MinimumHeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) + 15,
				HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) + 15,
				IsVisible = false,
				TranslationX = -LayoutSettings.appContainerOutOfBounds,
				TranslationY = -(LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) - 15)
			};
			// Position (0, 1) with PositionProportional anchors the bar at the bottom-left. Width
			// 1 spans the full width, and height -1 keeps the measured height.
			AbsoluteLayout.SetLayoutBounds(slThirdLevelFooterAction, new Rectangle(0, 1, 1, -1));
			AbsoluteLayout.SetLayoutFlags(slThirdLevelFooterAction, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);

			slThirdLevelFooterAction.Children.Add(thirdLevelBarPancake);
			alRootLayout.Children.Add(slThirdLevelFooterAction);

			// The close-button handler also captures this value, to restore the action bar after
			// the footer slides away.
			int actionHeight = (int)Math.Ceiling(LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar));
			slActionBar = new StackLayout() {
				Spacing = 0,
				MinimumHeightRequest = actionHeight,
				HeightRequest = actionHeight
			};
			slActionBar.VerticalOptions = LayoutOptions.FillAndExpand;
			slActionBar.HorizontalOptions = LayoutOptions.FillAndExpand;
			if(Tools.IsBonusWorld)
				slActionBar.SetBinding(VisualElement.BackgroundColorProperty,
					ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
			else
				slActionBar.SetBinding(VisualElement.BackgroundColorProperty,
					ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBar"));

			var actionBarPancake = new TorreviaPancake() {
				Border = new TorreviaBorder() {
					Color = Color.Transparent,
					Thickness = 0
				},
				CornerRadius =
					new CornerRadius(Convert.ToSingle(10 * LayoutSettings.reduzeFaktor), Convert.ToSingle(10 * LayoutSettings.reduzeFaktor), 0, 0),
				Padding = 0,
				Content = slActionBar,
				IsClippedToBounds = false,
			};

			// Only bonus world gets a black drop shadow with zero offset, blurred 1 on iOS and 5
			// elsewhere. Otherwise the shadow is off.
			if (!Tools.IsBonusWorld)
				actionBarPancake.HasShadow = false;
            else {
	            var pancakeShadow = new TorreviaDropShadow();
	            pancakeShadow.SetBinding(Xamarin.Forms.PancakeView.DropShadow.ColorProperty,
		            ThemeColor.Instance.GetBinding<ThemeColor>("ColorBlack"));
	            pancakeShadow.Offset = new Point(0, 0);
	            pancakeShadow.BlurRadius = Device.RuntimePlatform == "iOS" ? 1 : 5;
	            actionBarPancake.Shadow = pancakeShadow;
            }
            slFooterAction = new StackLayout() {
				Spacing = 0,
				MinimumHeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar),
				HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar),
				IsVisible = false,
				TranslationX = -LayoutSettings.appContainerOutOfBounds
			};
			AbsoluteLayout.SetLayoutBounds(slFooterAction, new Rectangle(0, 1, 1, -1));
			AbsoluteLayout.SetLayoutFlags(slFooterAction, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);

			slFooterAction.Children.Add(actionBarPancake);
			alRootLayout.Children.Add(slFooterAction);

			hotButtonFilter = new TorreviaAbsolutelayout();
			// The hot button is a square ListItem / 2 wide, with the back chevron at 20 % and the
			// filter icon at 70 % of its width. For ListItem 96 the box is 48, the filter icon 24
			// and the chevron 12.
			var filterActionCircle = new BoxView() {
				HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) / 2,
				WidthRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) / 2,
				BackgroundColor = ThemeColor.Instance.ColorActionBar
			};
			hotButtonFilter.Children.Add(filterActionCircle);
            fALabelFilter = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout
	            .IconTextLabelFontAwesomeSolidAction);
            fALabelFilter.Text = FontAwesome.FAFilter;
            fALabelFilter.CustomFontSize = (int)(LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) / 4);
			fALabelFilter.AltText = AppResourceTexts.lblFilter + " " + AppResourceTexts.lblSchaltfläche;
			fALabelBack = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout
				.IconTextLabelFontAwesomeSolidAction);
			fALabelBack.Text = FontAwesome.FAChevronLeft;
			fALabelBack.CustomFontSize = (int)(LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) / 8);
			fALabelBack.AltText = String.Format(AppResourceTexts.lblClickToClose, AppResourceTexts.lblFilter) + " " + AppResourceTexts.lblSchaltfläche;
			AbsoluteLayout.SetLayoutBounds(fALabelBack, new Rectangle(0.2, 0.5, -1, -1));
			AbsoluteLayout.SetLayoutFlags(fALabelBack, AbsoluteLayoutFlags.PositionProportional);
			AbsoluteLayout.SetLayoutBounds(fALabelFilter, new Rectangle(0.7, 0.5, -1, -1));
			AbsoluteLayout.SetLayoutFlags(fALabelFilter, AbsoluteLayoutFlags.PositionProportional);
			// With the chevron out of the accessibility tree, screen readers announce only the
			// filter icon's AltText.
			fALabelBack.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
			hotButtonFilter.Children.Add(fALabelBack);
            hotButtonFilter.Children.Add(fALabelFilter);
			hotButtonFilter.IsVisible = false;
			hotButtonFilter.TranslationX = -LayoutSettings.appContainerOutOfBounds;

			var hbTapGestureRecognizer = new TapGestureRecognizer();
			hbTapGestureRecognizer.Tapped += (s, e) => {
				// With one filter and no further ones, the filter panel opens directly and the
				// main column is hidden from accessibility. Otherwise the action footer slides in
				// at the reduced ListItem / 2 height and the hot button is hidden.
				if (!hasMoreFilters && hasFilterOnly) {
					if (!App.IsAnimationEnabled()) {
						slFilter.TranslationY = 0;
						slFilter.IsVisible = true;
						slMain.RemoveAccessibility = true;
					}
					else {
						// The panel is made visible before its 250 ms slide to TranslationY 0
						// starts, and the slide is not awaited.
						slFilter.IsVisible = true;
						slMain.RemoveAccessibility = true;
						slFilter.TranslateTo(0, 0, 250).ContinueWith(t => { });
                    }
					ReloadMultiselectDD();
				}
				else {
					// Starting one container width to the right lets the 250 ms TranslateTo slide
					// the footer into place at 0.
					slFooterAction.TranslationX = LayoutSettings.appContainerWidthCurrent;
					slFooterAction.MinimumHeightRequest = slActionBar.MinimumHeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) / 2;
					slFooterAction.HeightRequest = slActionBar.HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) / 2;
					slFooterAction.IsVisible = true;
					hotButtonFilter.IsVisible = false;
					hotButtonFilter.TranslationX = -LayoutSettings.appContainerOutOfBounds;
					slFooterAction.TranslateTo(0, 0, 250).ContinueWith(t => {
						// The continuation may run off the UI thread, so the close button is shown
						// through BeginInvokeOnMainThread, and only after the slide has ended.
						Device.BeginInvokeOnMainThread(() => {
							hotButtonFilterClose.TranslationX = 0;
							hotButtonFilterClose.IsVisible = true;
						});
					});
				}
			};
			hotButtonFilter.GestureRecognizers.Add(hbTapGestureRecognizer);
			// Position (1, 1) pins the hot button to the bottom-right corner at its natural size.
			// The close button below uses (0, 1), the bottom-left corner.
			AbsoluteLayout.SetLayoutBounds(hotButtonFilter, new Rectangle(1, 1, -1, -1));
			AbsoluteLayout.SetLayoutFlags(hotButtonFilter, AbsoluteLayoutFlags.PositionProportional);
			alRootLayout.Children.Add(hotButtonFilter);

			hotButtonFilterClose = new ActionImage(LayoutSettings.LayoutImage.ActionHotButton, FontAwesome.FAChevronRight, LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
			hotButtonFilterClose.CircleSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) / 2;
			hotButtonFilterClose.IsVisible = false;
			hotButtonFilterClose.TranslationX = -LayoutSettings.appContainerOutOfBounds;
			hotButtonFilterClose.CustomFontSize = (int)(LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) / 4);

			var hbfTapGestureRecognizer = new TapGestureRecognizer();
			// Reverses the hot-button tap. It hides the close button and slides the footer right
			// by one container width. On the main thread it then shows the hot button, parks the
			// footer off-screen and restores the bar heights.
			hbfTapGestureRecognizer.Tapped += (s, e) => {
				hotButtonFilterClose.IsVisible = false;
				hotButtonFilterClose.TranslationX = -LayoutSettings.appContainerOutOfBounds;
				slFooterAction.TranslateTo(LayoutSettings.appContainerWidthCurrent, 0, 250).ContinueWith(t => {
					Device.BeginInvokeOnMainThread(() => {
						hotButtonFilter.TranslationX = 0;
						hotButtonFilter.IsVisible = true;
						slFooterAction.IsVisible = false;
						slFooterAction.TranslationX = -LayoutSettings.appContainerOutOfBounds;
						slActionBar.MinimumHeightRequest = actionHeight;
						slActionBar.HeightRequest = actionHeight;
						slFooterAction.MinimumHeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar);
						slFooterAction.HeightRequest = slActionBar.HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar);
					});
				});
			};
			hotButtonFilterClose.GestureRecognizers.Add(hbfTapGestureRecognizer);
			AbsoluteLayout.SetLayoutBounds(hotButtonFilterClose, new Rectangle(0, 1, -1, -1));
			AbsoluteLayout.SetLayoutFlags(hotButtonFilterClose, AbsoluteLayoutFlags.PositionProportional);
			alRootLayout.Children.Add(hotButtonFilterClose);
			hotButtonFilterClose.AltText = String.Format(AppResourceTexts.lblClickToClose, AppResourceTexts.lblFilter);

			AbsoluteLayout.SetLayoutBounds(alRootLayout, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(alRootLayout, AbsoluteLayoutFlags.All);
			Content = alRootLayout;
			Content.SetBinding(VisualElement.BackgroundColorProperty,
				ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundEven"));
			// Clips children to the view's bounds, so the footer is cut at the edge while it
			// slides in from the right.
			IsClippedToBounds = true;

			
			// Runs last, once every bar, button and overlay above exists.
			AddFilter();
		}
		
		protected abstract void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data);
		/// <summary>
		/// Only this class can set the loader data; derived views can read it.
		/// </summary>
		protected DetailLoadingData _loaderData { get; private set; }

		public void ShowThirdLevelMenu() {
			// Undoes the off-screen parking; HideThirdLevelMenu below reverses both steps.
			slThirdLevelFooterAction.TranslationX = 0;
			slThirdLevelFooterAction.IsVisible = true;
		}

		public void HideThirdLevelMenu() {
			slThirdLevelFooterAction.IsVisible = false;
			slThirdLevelFooterAction.TranslationX = -LayoutSettings.appContainerOutOfBounds;
		}
	}
}
