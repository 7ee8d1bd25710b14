using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.Pickers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using zentero.data;
using static zentero.data.Gem2GoHttpConnection;
using zentero.data.json;
using zentero.data.sql;
using Plugin.NFC;
using Syncfusion.XForms.Shimmer;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Gem2Go.views
{
	public abstract partial class MasterDetailView : ViewContainer
	{
		#region listViewItem

		/// <summary>
		/// Returns one row holding a rounded photo. The row's binding context must supply Foto (the
		/// image URL, run through ImageSourceValueConverter) and Item (the itemBase handed to the
		/// fullscreen viewer). fotos becomes the gallery the viewer pages through, and headerTitle
		/// only feeds the accessible name.
		/// </summary>
		public View getListItemView(SimpleListItemList item, fotogalerieItem[] fotos = null, string headerTitle = null)
		{
			// A single star column and one row; the side padding is 20 percent of the configured
			// content spacing, e.g. a left spacing of 20 gives 4.
			var itemRow = new Grid
			{
				ColumnDefinitions = new ColumnDefinitionCollection {
					new ColumnDefinition { Width = GridLength.Star },

				},
				RowDefinitions = new RowDefinitionCollection { new RowDefinition() },
				Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) * 0.2, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) * 0.2,0)
			};

			// Foto
		
			// The image
			var isvc = new ImageSourceValueConverter();
			// Width and height come from the converter's preferred size, so the shimmer below
			// fills the same box before the image arrives.
			CachedImageFF img = new CachedImageFF
			{
				HeightRequest = isvc.PreferedHeight,
				WidthRequest = isvc.PreferedWidth,
				Aspect = Aspect.AspectFill
			};
			// Hidden from screen readers because the row itself carries the spoken name.
			AutomationProperties.SetIsInAccessibleTree(img, false);
		
			// Shimmer
			SfShimmer shimmer = new SfShimmer();
			// The placeholder is a BoxView filling a one-cell grid. Its colour depends on whether
			// containerBlocks.Count is even or odd, so the shimmer matches the striped background
			// of the block being added; e.g. a Count of 3 uses ColorBackgroundOdd.
			shimmer.CustomView = new Grid
			{
				ColumnDefinitions = new ColumnDefinitionCollection 
				{
					new ColumnDefinition { Width = GridLength.Star }
				},
				RowDefinitions = new RowDefinitionCollection 
				{
					new RowDefinition { Height = GridLength.Star }
				},
				Children = 
				{
					{ new BoxView()
						{ 
							HorizontalOptions = LayoutOptions.FillAndExpand,
							VerticalOptions = LayoutOptions.FillAndExpand,
						}.WithBinding(BoxView.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(containerBlocks.Count % 2 == 0 ? "ColorBackgroundEven" : "ColorBackgroundOdd")),0,0}
				}
			};
			// The wave uses ColorWhite over the same even/odd base colour; both are theme
			// bindings, so a theme change recolours the shimmer.
			shimmer.WithBinding(SfShimmer.WaveColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
			shimmer.WithBinding(SfShimmer.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(containerBlocks.Count % 2 == 0 ? "ColorBackgroundEven" : "ColorBackgroundOdd")); 
			shimmer.WidthRequest = isvc.PreferedWidth;
			shimmer.HeightRequest = isvc.PreferedHeight;
			string AltText = null;

			// The shimmer is added first and the image second, so the image sits on top and covers
			// the shimmer once it has loaded.
			AbsoluteLayout alImage = new AbsoluteLayout();
			alImage.Children.Add(shimmer);

			// Proportional bounds (0,0,1,1) make the image wrapper fill the whole absolute layout.
			alImage.Children.Add(new StackLayout { Children = { img } },
				new Rectangle(0, 0, 1, 1),
				AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.HeightProportional);
			
			// Overlay for Copyright Foto
			TextLabel lblFotoCopyRight = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFotoOverlay);
			lblFotoCopyRight.VerticalOptions = LayoutOptions.FillAndExpand;
			lblFotoCopyRight.HorizontalOptions = LayoutOptions.EndAndExpand; 
			lblFotoCopyRight.IsVisible = false;
			lblFotoCopyRight.BackgroundColor = Color.Black;
			// Only the lower-left corner is rounded, scaled by reduzeFaktor like the photo's own
			// corner radius.
			var fotoOverlay = new TorreviaPancake
			{
				CornerRadius = new CornerRadius(0, 0, 0, 10 * LayoutSettings.reduzeFaktor),
				Border = new TorreviaBorder { Thickness = 0, Color = Color.Transparent },
				Padding = 0,
				Content = lblFotoCopyRight,
				HasShadow = false,
				IsClippedToBounds = true
			};
			// A width and height of -1 mean auto size in AbsoluteLayout; with only the position
			// proportional, (1,1) pins the badge to the bottom-right corner.
			AbsoluteLayout.SetLayoutBounds(fotoOverlay, new Rectangle(1,1,-1,-1));
			AbsoluteLayout.SetLayoutFlags(fotoOverlay, AbsoluteLayoutFlags.PositionProportional);
			AutomationProperties.SetIsInAccessibleTree(fotoOverlay, false);

			// Half opacity makes the black badge translucent over the photo, and VerticalOptions
			// End keeps it at the bottom.
			var overlayLayout = new StackLayout
			{
				VerticalOptions = LayoutOptions.End,
				Opacity = 0.5,
				Children =
				{
					fotoOverlay
				}	
			};
			// With all flags proportional, (1,1,1,1) fills the whole image area, because a
			// full-size child at proportional position 1 lands at offset 0.
			AbsoluteLayout.SetLayoutBounds(overlayLayout, new Rectangle(1, 1, 1, 1));
			AbsoluteLayout.SetLayoutFlags(overlayLayout, AbsoluteLayoutFlags.All);
			AutomationProperties.SetIsInAccessibleTree(overlayLayout, true);
			alImage.Children.Add(overlayLayout);
			// The outer rounded frame clips photo, shimmer and badge to one corner radius.
			var fotoViewGnrUsrRiss = new TorreviaPancake
			{
				CornerRadius = 10 * LayoutSettings.reduzeFaktor,
				Border = new TorreviaBorder { Thickness = 0, Color = Color.Transparent },
				Padding = 0,
				Content = alImage,
				HasShadow = false,
				IsClippedToBounds = true
			};
			AutomationProperties.SetIsInAccessibleTree(fotoViewGnrUsrRiss, false);

			var fotoViewGnrUsr = new StackLayout { Spacing = 0, Children = { fotoViewGnrUsrRiss } };
			AutomationProperties.SetIsInAccessibleTree(fotoViewGnrUsr, false);

			// Runs each time the image finishes loading. The shimmer is stopped and hidden on the
			// main thread whether or not extra photo info follows.
			img.AfterLoading += (sender, ev) => 
			{
				Device.BeginInvokeOnMainThread(() => 
				{
					shimmer.IsActive = false;
					shimmer.IsVisible = false;
				});
				
				// Only URLs containing "getimage", in any letter case, trigger the fotoinfo
				// request; other sources keep the default accessible name and get no badge.
				if (!String.IsNullOrEmpty(img.UrlSource) && img.UrlSource.ToLower().Contains("getimage"))
					Task.Factory.StartNew(async () => 
					{
						// The image URL is escaped because it travels as the value of the fotourl
						// parameter.
						List<jsonFotoInfo> fotoInfo = await connection.getDataList<jsonFotoInfo>("fotoinfo", new KeyValuePair<string, string>("fotourl", Uri.EscapeDataString(img.UrlSource)));
						
						Device.BeginInvokeOnMainThread(() => 
						{
							// Only the first returned record is used. A null or empty list leaves
							// the badge and the name unchanged, but the layout is still refreshed.
							if (fotoInfo != null && fotoInfo.Any()) 
							{
								if (lblFotoCopyRight != null && !String.IsNullOrEmpty(fotoInfo[0].copyright)) 
								{
									lblFotoCopyRight.Text = " © ";
									lblFotoCopyRight.IsVisible = true;
								}
								
								if (!String.IsNullOrEmpty(fotoInfo[0].altbez))
								{
									// The alt text replaces the name set at build time, so screen
									// readers announce the photo's description once it is known;
									// the text is also kept in AltText.
									AutomationProperties.SetName(itemRow, fotoInfo[0].altbez + ". " + AppResourceTexts.sprclicktoopen);
									AltText = fotoInfo[0].altbez;
								}
							}
							// Forces the absolute layout to measure again, so the newly visible
							// badge gets its auto size.
							alImage.ForceLayout();
						});
					});
			};

			// Accessibility
			AutomationProperties.SetName(itemRow, (Device.RuntimePlatform != Device.iOS ? AppResourceTexts.sprbildfor + " " : "") + " " + headerTitle + ". " + AppResourceTexts.sprclicktoopen);

			// Setting this binding starts the load: the value flows from the Foto property through
			// the converter, and AfterLoading fires afterwards.
			img.SetBinding(CachedImageFF.CacheUrlSource, "Foto", BindingMode.TwoWay, isvc);

			//Put it all together
			itemRow.Children.Add(fotoViewGnrUsr, 0, 0);
			var tgr = new TapGestureRecognizer();
			// The tapped event's Parameter is the binding context's Item, which is cast to
			// itemBase below; a context whose Item is not an itemBase makes that cast fail.
			tgr.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Item");
			tgr.Tapped += (sender, ev) =>
			{
				// Opens the fullscreen photo view at the tapped item, with fotos as the gallery
				// and photo descriptions shown.
				if (img != null)
				OnSwitchContent(sender, new fotogalerieDetailView.LoadContentFotogalerieEventArgs { Target = LoadContentEventArgs.SwitchTarget.FullscreenFotoView, SourceItemData = (itemBase)((TappedEventArgs)ev).Parameter, GalerieItems = fotos, ShowFotoBez = true});
			};
			itemRow.GestureRecognizers.Add(tgr);

			AutomationProperties.SetIsInAccessibleTree(itemRow, true);

			return itemRow;
		}

		#endregion

		#region ActionBar

			/// <summary>
			/// Builds the standard action tile: the title in row 0, optional info text in row 1,
			/// and an optional right arrow in column 1 spanning both rows. Many tile builders reuse
			/// this and attach their own recognizer to the returned Grid, so a tap fires both that
			/// recognizer and the one added here when data.action is set.
			/// </summary>
			public Grid getActionBarView(ActionBarItem data)
		{
			Grid item = new Grid();
			item.ColumnDefinitions = new ColumnDefinitionCollection {
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = GridLength.Auto }
				};
			item.WithStyle(SettingsGrid);

			var lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.Note, data.actionText);
			lbl.HorizontalTextAlignment = TextAlignment.Start;
			lbl.VerticalTextAlignment = TextAlignment.Center;
			// NoWrap keeps the title on one line, while the info text below wraps.
			lbl.LineBreakMode = LineBreakMode.NoWrap;
			lbl.HorizontalOptions = LayoutOptions.FillAndExpand;

			item.Children.Add(lbl, 0, 0);

			// Falls gewünscht Pfeil anzeigen, wenn Aktion (z.B. das Laden eine neuer Dateninstanz dargestellt werden darf, bzw. diese vorhanden ist)
			if (
				(!data.arrowForbidden || Tools.instanceConfig.AppLayout == zentero.data.Config.LayoutType.Individuell08 || Tools.instanceConfig.AppLayout == zentero.data.Config.LayoutType.Individuell10 || Tools.instanceConfig.AppLayout == zentero.data.Config.LayoutType.Individuell13) && 
				data is ActionBarItem &&
				((ActionBarItem)data).action != null)
			{
				// The arrow appears when three things hold. Arrows are allowed, or the app uses
				// one of the three listed individual layouts, which overrides arrowForbidden. An
				// action exists. borderPosition includes the Right flag. For example,
				// arrowForbidden true on Individuell08 with an action and a Right border still
				// shows the arrow.
				if ((((ActionBarItem)data).borderPosition & BorderPosition.Right) == BorderPosition.Right)
				{
					var imgFont = LayoutSettings.getLayoutLabels(LayoutSettings.LabelLayout.IconActionBarMark, (string)null, FontAwesome.FAAngleRight, false);

					item.Children.Add(imgFont, 1, 0);
					// Spanning two rows keeps the arrow beside both the title and the info text.
					Grid.SetRowSpan(imgFont, 2);
				}
			}

			// Without infoText only row 0 gets content.
			if (data.infoText != null)
			{
				var lblSub = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.SubDescription, data.infoText);
				lblSub.HorizontalTextAlignment = TextAlignment.Start;
				lblSub.VerticalTextAlignment = TextAlignment.Center;
				lblSub.LineBreakMode = LineBreakMode.WordWrap;
				lblSub.HorizontalOptions = LayoutOptions.FillAndExpand;

				item.Children.Add(lblSub, 0, 1);
			}
			// Visibility follows the binding context. actionVisibleBinding names the property,
			// defaulting to Count, and IntToBoolConverter turns its value into visible or hidden.
			item.SetBinding(Grid.IsVisibleProperty, new Binding(data.actionVisibleBinding ?? "Count", converter: new IntToBoolConverter()));

			var tgr = new TapGestureRecognizer();
			tgr.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Item");
			tgr.Tapped += (sender, e) =>
			{
				// Calls the item's action with the tapped view as argument. Tiles without an
				// action react only through recognizers the caller adds.
				if (data.action != null) {
					data.action.Invoke((View)sender);
				}
			};
			item.GestureRecognizers.Add(tgr);

			// Null parts become empty strings, so the spoken name is never null; it joins the
			// title, the info text and the open hint.
			AutomationProperties.SetName(item, (lbl.Text ?? "") + " " + (data.infoText ?? "") + ". " + AppResourceTexts.sprclicktoopen);

			return item;
		}

		/// <summary>
		/// Same layout as getActionBarView, but a tap opens the provider popup instead of calling
		/// data.action.
		/// </summary>
		public View getActionPhoneBarView(ActionBarItem data)
		{
			var tgr = new TapGestureRecognizer();
			tgr.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Item");
			tgr.Tapped += (sender, e) =>
			{
				// CommandParameter is bound to the binding context's Item and must be an
				// ActionLoadEventArgs.
				ActionLoadEventArgs o = (ActionLoadEventArgs)tgr.CommandParameter;

				// The popup is built once from the first tap's arguments and cached in
				// alProviderPopUp; later taps reuse it, even when their Item differs.
				if (alProviderPopUp == null)
					alProviderPopUp = CreateProviderPopupPanel(AppResourceTexts.dlgTitleNote, o);

				Device.BeginInvokeOnMainThread(() =>
				{
					// The popup is added to alRootLayout only if it is not already a child, so
					// repeated taps don't stack copies. Resetting TranslationX brings it back into
					// view.
					if (alRootLayout.Children.IndexOf(alProviderPopUp) < 0)
						alRootLayout.Children.Add(alProviderPopUp);

					alProviderPopUp.TranslationX = 0;
					alProviderPopUp.IsVisible = true;
				});
			};

			var item = new Grid()
			{
				ColumnDefinitions = new ColumnDefinitionCollection {
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = GridLength.Auto }
				}
			};
			item.WithStyle(SettingsGrid);

			var lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.Note, data.actionText);
			lbl.HorizontalTextAlignment = TextAlignment.Start;
			lbl.VerticalTextAlignment = TextAlignment.Center;
			lbl.LineBreakMode = LineBreakMode.NoWrap;
			lbl.HorizontalOptions = LayoutOptions.FillAndExpand;

			item.Children.Add(lbl, 0, 0);

			// Pfeil rechts anzeigen (Wenn keine Einschraenkung der Benutzung definiert wurde)
			if (!data.arrowForbidden)
			{
				// This ORs Right into borderPosition and compares the result with Right, so the
				// arrow shows only when borderPosition holds no flag other than Right. Right alone
				// shows it; Right plus Bottom does not.
				if (((data.borderPosition | BorderPosition.Right) == BorderPosition.Right))
				{
					var imgFont = LayoutSettings.getLayoutLabels(LayoutSettings.LabelLayout.IconActionBarMark, (string)null, FontAwesome.FAAngleRight, false);
					item.Children.Add(imgFont, 1, 0);
					Grid.SetRowSpan(imgFont, 2);
				}
			}

			if (data.infoText != null)
			{
				var lblSub = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.SubDescription, data.infoText);
				lblSub.HorizontalTextAlignment = TextAlignment.Start;
				lblSub.VerticalTextAlignment = TextAlignment.Center;
				// Unlike getActionBarView, the info text here does not wrap.
				lblSub.LineBreakMode = LineBreakMode.NoWrap;
				lblSub.HorizontalOptions = LayoutOptions.FillAndExpand;

				item.Children.Add(lblSub, 0, 1);
			}
			item.SetBinding(Grid.IsVisibleProperty, new Binding(data.actionVisibleBinding ?? "Count", converter: new IntToBoolConverter()));

			item.GestureRecognizers.Add(tgr);

			AutomationProperties.SetName(item, (lbl.Text ?? "") + " " + (data.infoText ?? "") + ". " + AppResourceTexts.sprclicktoopen);

			return item;
		}

		/// <summary>
		/// Plain text tile; a tap opens the FAQ view, passing the bound Item cast to string as the
		/// text item.
		/// </summary>
		public View getActionBarFAQView(ActionBarItem data)
		{
			var tgr = new TapGestureRecognizer();
			tgr.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Item");
			tgr.Tapped += (sender, e) =>
			{
				OnSwitchContent(sender, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = Gem2GoFunktion.faq, KachelPosition = _loaderData.KachelPosition, SourceItemData = new textItem { Text = (string)tgr.CommandParameter} });
			};

			var item = new StackLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				Padding = 8,
				Spacing = 0,
				HorizontalOptions = LayoutOptions.FillAndExpand,
			};
			item.Children.Add(LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.Note, data.actionText, false));
			item.GestureRecognizers.Add(tgr);

			AutomationProperties.SetName(item, data.actionText + ". " + AppResourceTexts.sprclicktoopen);

			return item;
		}

		#endregion
		#region ActionBarActions

		/// <summary>
		/// Shows a page picker and returns a task that completes with true when the picker's
		/// selection changes. All steps run on the main thread, and the task stays pending until
		/// that event fires.
		/// </summary>
		private Task<bool> OpenMenuPopup(ActionLoadEventArgs o)
		{
			var tcs = new TaskCompletionSource<bool>();
			Device.BeginInvokeOnMainThread(() =>
			{
				List<jsonMenu> menus = SqlDatabase.loadLocalMobileMenu();

				// A stored default home menu with a positive Id is placed first, so it becomes
				// index 0 in the picker.
				jsonMenu homeMenu = SqlDatabase.getSetting<jsonMenu>("defaultHomeMenu");
				if (homeMenu != null && homeMenu.Id > 0)
					menus.Insert(0, homeMenu);

				Picker p = new Picker()
				{
					Title = AppResourceTexts.sprselectpage,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					WidthRequest = 125 
				};

				// Entries are added in list order, so SelectedIndex maps directly onto menus; e.g.
				// with a home menu inserted, index 1 is the first local menu.
				foreach (jsonMenu mls in menus)  
					p.Items.Add(mls.Title);
				
				p.SelectedIndexChanged += (sender, e) => {
					// Guards against -1 (no selection) and out-of-range indexes. In those cases
					// nothing is opened, but the picker still loses focus and the task completes.
					if (p.SelectedIndex >= 0 && p.SelectedIndex < menus.Count)
					{
						jsonMenu mlsSelected = menus.ElementAt(p.SelectedIndex);

						// Menus with a UrlParam open their target. Their first menu item qualifies
						// when the target is not Intern, or, for Intern, when its UrlParam names a
						// Gem2GoFunktion value. That item supplies both the function and the URI.
						// Menus without a UrlParam open the start view for the menu's Id.
						if (mlsSelected.UrlParam != null)
							OnSwitchContent(sender, new LoadContentEventArgs
							{
								Target = mlsSelected.Target,
								TargetFunktion = mlsSelected.MenuItems.FirstOrDefault(men => (!mlsSelected.Target.Equals(LoadContentEventArgs.SwitchTarget.Intern) || Enum.IsDefined(typeof(Gem2GoFunktion), men.UrlParam ?? ""))).Funktion,
								TargetUri = new Uri(mlsSelected.MenuItems.FirstOrDefault(men => (!mlsSelected.Target.Equals(LoadContentEventArgs.SwitchTarget.Intern) || Enum.IsDefined(typeof(Gem2GoFunktion), men.UrlParam ?? ""))).UrlParam),
								KachelPosition = o.KplPosition,
								SourceItemData = o.SourceData
							});
						else
							OnSwitchContent(sender, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.StartView, MenuId = mlsSelected.Id, KachelPosition = o.KplPosition, SourceItemData = o.SourceData });
					}
					p.Unfocus();
					tcs.SetResult(true);
				};

				// Focusing opens the picker's selection dialog right away.
				p.Focus();
				var sf = new StackLayout
				{
					BackgroundColor = Color.Transparent,
					Padding = 5,
					Children = { p }
				};

				// Shows the picker through OnLocalUiGon, passing it as the view list together with
				// the original event args.
				OnLocalUiGon(sf, new List<View> { p }, true, o);
			});
			return tcs.Task;
		}

		/// <summary>
		/// Tile that starts NFC reading when tapped; it is visible only when the binding context's
		/// Count converts to true.
		/// </summary>
		public View getActionBarNFCView(View data)
		{
			var sslBarcodeDetails = new StackLayout
			{
				Padding = 5,
				ClassId = "none",
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Children =
				{
					new Label { Text = AppResourceTexts.lblactionNFCRead, HorizontalOptions = LayoutOptions.CenterAndExpand },
					new Label { Text = AppResourceTexts.lblactionNFCReadHint, HorizontalOptions = LayoutOptions.CenterAndExpand, FontSize = Device.GetNamedSize(NamedSize.Small , (Label)null) }
				}
			};

			TapGestureRecognizer tgsr = new TapGestureRecognizer();
			tgsr.Tapped += (sender, ev) =>
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					// Builds the scan details panel and shows it through vct. Reading is then
					// marked active and the last result cleared before listening starts, so an old
					// result is not taken for a new scan.
					StackLayout abBarcodeDetails = getLocalActionbarDetailsView();
					((MasterDetailView)vct).OnLocalUiGon(abBarcodeDetails, new List<View> { sslBarcodeDetails }, true, null);
					((MasterDetailView)vct).NFCReading = true;
					((MasterDetailView)vct).lastNFCResult = null;
					// Publishing is stopped before listening is started.
					CrossNFC.Current.StopPublishing();

					CrossNFC.Current.StartListening();
				});
			};

			sslBarcodeDetails.GestureRecognizers.Add(tgsr);
			sslBarcodeDetails.SetBinding(StackLayout.IsVisibleProperty, new Binding("Count", converter: new IntToBoolConverter()));

			return sslBarcodeDetails;
		}
		#endregion

		#region FavoritenToggle
		/// <summary>
		/// Favourite toggle built on getActionBarView. The icon's TextColor holds the toggle state:
		/// ColorHighlightFilterAction means the entry is a favourite and a tap deletes it; any
		/// other colour means a tap adds it. lblFav is a field, so building another toggle replaces
		/// it.
		/// </summary>
		public View getFavoritenToggle(ActionBarItem data)
		{

			CrossNFC.Current.StopPublishing();

			TapGestureRecognizer tgr = new TapGestureRecognizer();
			tgr.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Item");
			var imgFont = LayoutSettings.getLayoutLabels(LayoutSettings.LabelLayout.IconActionBarMark, (string)null, FontAwesome.FAHeart, false);
			var lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.Note, "");
			
			// Status setzen
			lblFav = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.Description, AppResourceTexts.lblFavoritIstFav, false);
			lblFav.HorizontalOptions = LayoutOptions.CenterAndExpand;

			// With CalendarButton action data the icon becomes a calendar minus or plus, depending
			// on the button's status.
			if (data.actionData != null && data.actionData is CalendarButton) 
				imgFont.Text = (((CalendarButton)data.actionData).status) ? FontAwesome.FACalendarMinus : FontAwesome.FACalendarPlus;


			// The initial state loads in the background. Entries in the top five only change the
			// label text; for all others the local favourite table decides the icon colour and the
			// spoken text.
			Task.Factory.StartNew(async () =>
			{
				if (await connection.isTop5(_loaderData.DetailOnr))
				{
					lblFav.Text = AppResourceTexts.lblFavoritIstTop5;
				}
				else if (zentero.data.SqlDatabase.favoritObjektExist(_loaderData.DetailOnr.ToString(), _loaderData.DetailOnrGnr.ToString(), Tools.instanceConfig.Gnr, connection))
				{
					lblFav.Text = AppResourceTexts.lblFavoritIstFav;
					imgFont.TextColor = imgFont.TextColor;
					imgFont.TextColor = ThemeColor.Instance.ColorHighlightFilterAction;

					if (imgFont != null) imgFont.AltText = AppResourceTexts.spraddfavorit + " " + AppResourceTexts.lblSchaltfläche;
				}
				else
				{
					imgFont.TextColor = imgFont.TextColor;
					imgFont.TextColor = ThemeColor.Instance.ColorHighlightFilterInaktiv;
					imgFont.AltText = AppResourceTexts.sprremovefavorit + " " + AppResourceTexts.lblSchaltfläche;
				}
			});

			tgr.Tapped += (sender, e) =>
			{
				// wasDel and wasAdd record whether the local database change succeeded; they
				// decide the bottom sheets further down.
				bool wasDel = false, wasAdd = false;

				if (imgFont.TextColor == ThemeColor.Instance.ColorHighlightFilterAction)
				{ // Del FAV
					// Deletion uses DetailOnr, DetailOnrGnr and connection.Gnr as the key, the
					// same values that are written on add.
					wasDel = zentero.data.SqlDatabase.favoritObjektDel(_loaderData.DetailOnr.ToString(), _loaderData.DetailOnrGnr.ToString(), connection.Gnr);
					if (wasDel)
					{
						Task.Factory.StartNew(async () =>
						{
							Dictionary<string, int> ret = new Dictionary<string, int>();

							// The server is told about the removal only while lblFav shows
							// lblFavoritIstFav, so not for entries marked as top five; the reply
							// is not used.
							if (lblFav.Text == AppResourceTexts.lblFavoritIstFav)
							{
								ret.Add("del", _loaderData.DetailOnr);
								ret = await connection.getNotification("setfav", -1, ret);
							}
						});

						// The colour is set through a theme binding, and the next tap compares
						// against that same colour.
						imgFont.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorHighlightFilterInaktiv"));
						if (imgFont != null) imgFont.AltText = AppResourceTexts.spraddfavorit + " " + AppResourceTexts.lblSchaltfläche;
					}
				}
				else
				{ // Add FAV
					// The new favourite stores the entry numbers as strings, the community number,
					// the tile text as its label and the function type id.
					favoritObjektItem favObjekt = new favoritObjektItem();
					favObjekt.onr = _loaderData.DetailOnr.ToString();
					favObjekt.onrgnr = _loaderData.DetailOnrGnr.ToString();
					favObjekt.Gnr = connection.Gnr;
					favObjekt.Bezeichnung = data.actionText;
					favObjekt.Funktiontypid = (int)_loaderData.Funktion;
					wasAdd = zentero.data.SqlDatabase.favoritObjektAdd(favObjekt);
					if (wasAdd)
					{
						Task.Factory.StartNew(async () =>
						{
							Dictionary<string, int> ret = new Dictionary<string, int>();
							// Same rule as for deletion: the add notification, keyed onr, is sent
							// only while the label shows the favourite text.
							if (lblFav.Text == AppResourceTexts.lblFavoritIstFav)
							{
								ret.Add("onr", _loaderData.DetailOnr);
								ret = await connection.getNotification("setfav", -1, ret);
							}
						});

						imgFont.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorHighlightFilterAction"));
						if (imgFont != null) imgFont.AltText = AppResourceTexts.sprremovefavorit + " " + AppResourceTexts.lblSchaltfläche;
					}
				}

				// Bonus views confirm a change with a green bottom sheet. For coupons and stamp
				// passes the uppercased text names the entry and, when set, the business name;
				// e.g. a removal with a business name uses the
				// lblBonusFavoritCouponEntferntGelbeseite format with both values.
				if (this is bonusweltCouponDetailView) {
					if ((wasAdd || wasDel) ) {
						string msg = "";
						if (data.actionData != null && data.actionData is bonusCouponItem && !string.IsNullOrEmpty((data.actionData as bonusCouponItem).GelbeseiteName)) {
							msg = string.Format((wasDel) ? AppResourceTexts.lblBonusFavoritCouponEntferntGelbeseite : AppResourceTexts.lblBonusFavoritCouponHinzugefuegtGelbeseite, data.actionText, (data.actionData as bonusCouponItem).GelbeseiteName).ToUpper();
						} else {
							msg = string.Format((wasDel) ? AppResourceTexts.lblBonusFavoritCouponEntferntOhneGelbeseite : AppResourceTexts.lblBonusFavoritCouponHinzugefuegtOhneGelbeseite, data.actionText).ToUpper();
						}

						LoadBottomInfoSheetEventArgs action = GetBottomInfoSheetItem(msg, FontAwesome.FACheckCircle, LoadBottomInfoSheetEventArgs.Status.Green, addCloseAction: true);
						OnSwitchContent(sender, action);
					}
				} else if (this is bonusweltStempelpassDetailView) {
					if ((wasAdd || wasDel) ) {
						string msg = "";
						if (data.actionData != null && data.actionData is bonusStempelpassItem && !string.IsNullOrEmpty((data.actionData as bonusStempelpassItem).GelbeseiteName)) {
							msg = string.Format((wasDel) ? AppResourceTexts.lblBonusFavoritStempelpassEntferntGelbeseite : AppResourceTexts.lblBonusFavoritStempelpassHinzugefuegtGelbeseite, data.actionText, (data.actionData as bonusStempelpassItem).GelbeseiteName).ToUpper();
						} else {
							msg = string.Format((wasDel) ? AppResourceTexts.lblBonusFavoritStempelpassEntferntOhneGelbeseite : AppResourceTexts.lblBonusFavoritStempelpassHinzugefuegtOhneGelbeseite, data.actionText).ToUpper();
						}

						LoadBottomInfoSheetEventArgs action = GetBottomInfoSheetItem(msg, FontAwesome.FACheckCircle, LoadBottomInfoSheetEventArgs.Status.Green, addCloseAction: true);
						OnSwitchContent(sender, action);
					}
				} else if (this is bonusweltUnternehmenDetailView) {
					// For businesses only an add offers an extra action. Its tap opens the message
					// center and stores 1 under SettingEnable_Notification_34, and this sheet gets
					// no close action. A removal shows a plain sheet.
					if (wasAdd) {
						TapGestureRecognizer tgrPush = new TapGestureRecognizer();
						tgrPush.Tapped += (sender2, e2) => {
							OnSwitchContent(sender2, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = Gem2GoFunktion.MessageCenter, KachelPosition = _loaderData.KachelPosition, SourceItemData = new menuItem() });
							Preferences.Set("SettingEnable_Notification_34", 1);
						};


						LoadBottomInfoSheetEventArgs action = GetBottomInfoSheetItem(string.Format(AppResourceTexts.lblBonusFavoritCouponUnternehmen, data.actionText), FontAwesome.FACheckCircle, LoadBottomInfoSheetEventArgs.Status.Green, addCloseAction: false, actionMsg: AppResourceTexts.lblBonusActionSheetPushAktivieren, tgrPush: tgrPush);
						OnSwitchContent(sender, action);
					} else if (wasDel) {
						LoadBottomInfoSheetEventArgs action = GetBottomInfoSheetItem(string.Format(AppResourceTexts.lblBonusFavoritCouponUnternehmenEntfernt, data.actionText), FontAwesome.FACheckCircle, LoadBottomInfoSheetEventArgs.Status.Green, addCloseAction: true);
						OnSwitchContent(sender, action);
					}
				}
			};


			Grid item = getActionBarView(data);
			if (item != null) item.GestureRecognizers.Add(tgr);

			return item;
		}

		#endregion

		#region shortCutActionBarItems
		/// <summary>
		/// The tap passes btAction as the event args, so btAction must be an EventArgs type that
		/// OnSwitchContent accepts.
		/// </summary>
		private View GetTileSchajaSuchenButton(ActionBarItem data)
		{
			TapGestureRecognizer tgrFAQ = new TapGestureRecognizer
			{
				CommandParameter = data.btAction ?? null
			};
			tgrFAQ.Tapped += (sender, e) =>
			{
				OnSwitchContent(sender, (EventArgs)tgrFAQ.CommandParameter);
			};

			Grid item = getActionBarView(data);
			if (item != null) item.GestureRecognizers.Add(tgrFAQ);
			return item;
		}

		private View GetTileBottomInfoSheetButton(ActionBarItem data)
		{
			TapGestureRecognizer tgr = new TapGestureRecognizer();
			tgr.Tapped += (sender, e) =>
			{
				// The check compares exact types, so only a LoadBottomInfoSheetEventArgs itself
				// opens a sheet, not a subclass; any other action data makes the tap do nothing.
				if (data.actionData != null && data.actionData.GetType() == typeof(LoadBottomInfoSheetEventArgs))
					OnSwitchContent(sender, (LoadBottomInfoSheetEventArgs)data.actionData);
			};

			Grid item = getActionBarView(data);
			if (item != null) item.GestureRecognizers.Add(tgr);
			return item;
		}

		private View GetTileMessageCenterButton(ActionBarItem data)
		{
			TapGestureRecognizer tgr = new TapGestureRecognizer();
			tgr.Tapped += (sender, e) =>
			{
				// Opens the message center with this view as the sender, not the tapped view.
				OnSwitchContent(this, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = Gem2GoFunktion.MessageCenter, SourceItemData = new menuItem() });
			};

			Grid item = getActionBarView(data);
			if (item != null) item.GestureRecognizers.Add(tgr);
			return item;
		}

		/// <summary>
		/// Help tile for bonus views; a tap maps the current view type to an FAQ number and opens
		/// the BonusweltBonusCouponHilfe function with it.
		/// </summary>
		private View GetTileHilfeButton(ActionBarItem data)
		{
			TapGestureRecognizer tgrHilfe = new TapGestureRecognizer
			{
				CommandParameter = 0
			};
			if (this is bonusweltUnternehmenDetailView)
			{
				tgrHilfe.CommandParameter = Gem2GoFunktion.BonusweltUnternehmenHilfe;
			}
			else if (this is qrScanBonusView)
			{
				tgrHilfe.CommandParameter = Gem2GoFunktion.BonusweltQrScannerHilfe;
			}
			else if (this is bonusweltCouponDetailView)
			{
				tgrHilfe.CommandParameter = Gem2GoFunktion.BonusweltCouponHilfe;
			}
			else if (this is bonusweltStempelpassDetailView)
			{
				tgrHilfe.CommandParameter = Gem2GoFunktion.BonusweltStempelpassHilfe;
			}
			else if (this is bonusweltGewinnspielDetailView)
			{
				tgrHilfe.CommandParameter = Gem2GoFunktion.BonusweltGewinnspielHilfe;
			}

			tgrHilfe.Tapped += (sender, e) =>
			{
				// The type checks run in this order and the first match wins; e.g. a coupon detail
				// view sends onr "4", and any unlisted view sends "0".
				int faqOnr = 0;
				if (this is bonusweltUnternehmenDetailView)
				{
					faqOnr = 1;
				}
				else if (this is qrScanBonusView)
				{
					faqOnr = 3;
				}
				else if (this is bonusweltCouponDetailView)
				{
					faqOnr = 4;
				}
				else if (this is bonusweltStempelpassDetailView)
				{
					faqOnr = 10;
				}
				else if (this is bonusweltGewinnspielDetailView)
				{
					faqOnr = 11;
				}

				OnSwitchContent(sender, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = Gem2GoFunktion.BonusweltBonusCouponHilfe, KachelPosition = _loaderData.KachelPosition, SourceItemData = new faqItem { onr = faqOnr.ToString() } });
			};

			Grid item = getActionBarView(data);
			if (item != null) item.GestureRecognizers.Add(tgrHilfe);
			return item;
		}

		/// <summary>
		/// The tile's look comes from a new item with the filter text, radius 20, no arrow and no
		/// border; data only becomes the CommandParameter. Because dataFilter has no action or
		/// visibility path, the tile has no built-in action and its visibility falls back to Count.
		/// </summary>
		private View GetTileFilterButton(ActionBarItem data)
		{
			TapGestureRecognizer tgrFilter = new TapGestureRecognizer
			{
				CommandParameter = data.actionQuickFilter
			};
			tgrFilter.Tapped += (sender, e) =>
			{
				// Shows the filter panel, then reloads the multiselect dropdowns, in that order,
				// on the main thread.
				Device.BeginInvokeOnMainThread(() =>
				{
					ShowFilter();
					this.ReloadMultiselectDD();
				});
			};

			ActionBarItem dataFilter = new ActionBarItem();
			dataFilter.actionText = AppResourceTexts.filterTopActionBar;
			dataFilter.actionBorderRadius = 20;
			dataFilter.arrowForbidden = true;
			dataFilter.borderPosition = BorderPosition.None;
			Grid item = getActionBarView(dataFilter);
			if (item != null) item.GestureRecognizers.Add(tgrFilter);
			return item;
		}

		/// <summary>
		/// Same tile as the filter button but with the change-filter text; a tap only shows the
		/// filter panel, without reloading the dropdowns.
		/// </summary>
		private View GetTileNotFilterButton(ActionBarItem data)
		{
			TapGestureRecognizer tgrFilter = new TapGestureRecognizer
			{
				CommandParameter = 0
			};
			tgrFilter.Tapped += (sender, e) =>
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					ShowFilter();
				});
			};

			ActionBarItem dataFilter = new ActionBarItem();
			dataFilter.actionText = AppResourceTexts.lblButFilterAendern;
			dataFilter.actionBorderRadius = 20;
			dataFilter.arrowForbidden = true;
			dataFilter.borderPosition = BorderPosition.None;
			Grid item = getActionBarView(dataFilter);
			if (item != null) item.GestureRecognizers.Add(tgrFilter);
			return item;
		}

		private View GetTileDetailsSucheButton(object data)
		{
			Grid gDetailBarcode = new Grid();
			gDetailBarcode.WithStyle(TileCenter);

			TapGestureRecognizer tgrsDetailBarcode = new TapGestureRecognizer();
			tgrsDetailBarcode.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Item");
			tgrsDetailBarcode.Tapped += async (sender, e) =>
			{
				// Looks for a Grid with ClassId barcodeDetailGrid in the page's scrollView and
				// scrolls it to the top.
				await scrollView.ScrollToAsync((View)scrollView.Descendants().FirstOrDefault(obj => obj is Grid && ((Grid)obj).ClassId == "barcodeDetailGrid"), ScrollToPosition.Start, true);
			};

			gDetailBarcode.GestureRecognizers.Add(tgrsDetailBarcode);

			Label lDDBarcode = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.ActionCenterText, AppResourceTexts.lblactionDetailSearch, false);
			lDDBarcode.HorizontalOptions = LayoutOptions.FillAndExpand;
			lDDBarcode.HorizontalTextAlignment = TextAlignment.Center;

			Label l2DDBarcode = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.SubDescription, AppResourceTexts.lblactionDetailInceptSearch, false);
			l2DDBarcode.HorizontalOptions = LayoutOptions.FillAndExpand;
			l2DDBarcode.HorizontalTextAlignment = TextAlignment.Center;

			gDetailBarcode.Children.Add(new StackLayout
			{
				Children = { lDDBarcode, l2DDBarcode }
			});
			return gDetailBarcode;
		}

		/// <summary>
		/// A tap scrolls scrollView until the view stored in data.actionData sits at the bottom
		/// edge; actionData must be a View.
		/// </summary>
		private View GetTileMapsButton(ActionBarItem data)
		{
			TapGestureRecognizer tgr = new TapGestureRecognizer();
			tgr.Tapped += (sender, e) =>
			{
				scrollView.ScrollToAsync((View)data.actionData, ScrollToPosition.End, true);
			};

			// Sets the radius on the caller's item before getActionBarView reads it.
			data.actionBorderRadius = 20;
			Grid item = getActionBarView(data);
			item.GestureRecognizers.Add(tgr);
			return item;
		}

		/// <summary>
		/// Back tile with its own layout: the icon text is the string form of btAction, and icon
		/// and title share cell 0,0, with the title centred and prefixed by a space.
		/// </summary>
		private View GetTileBackButton(ActionBarItem data)
		{
			TapGestureRecognizer tgrBack = new TapGestureRecognizer();
			tgrBack.Tapped += (sender, e) =>
			{
				OnGoBack(e);
			};

			var imgFont = LayoutSettings.getLayoutLabels(LayoutSettings.LabelLayout.ActionCenter, data.btAction.ToString());

			imgFont.IsEnabled = true;

			Grid item = new Grid();
			item.ColumnDefinitions = new ColumnDefinitionCollection {
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = GridLength.Auto }
				};
			item.WithStyle(TileCenter);

			item.Children.Add(imgFont, 0, 0);

			var lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.ActionCenterText, " " + data.actionText, false);
			lbl.HorizontalOptions = LayoutOptions.CenterAndExpand;
			item.Children.Add(lbl, 0, 0);

			item.GestureRecognizers.Add(tgrBack);

			return item;
		}

		/// <summary>
		/// Lets the user report that an entry is missing; a report is sent at most once per
		/// community number.
		/// </summary>
		private View GetTileNotAvailableButton()
		{
			Grid gNotAvailable = new Grid();
			gNotAvailable.WithStyle(TileCenter);

			TapGestureRecognizer tgrNotAvailable = new TapGestureRecognizer();
			tgrNotAvailable.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Item");
			tgrNotAvailable.Tapped += async (sender, e) =>
			{
				// The stored value equals connection.Gnr only after an earlier successful report,
				// because the default int.MinValue never matches. For example, after success for
				// Gnr 5 the key for 5 holds 5, and later taps only show the not-possible note. A
				// null connection shows the same note.
				if (connection == null || Preferences.Get("notavailable_" + connection.Gnr.ToString(), int.MinValue) == connection.Gnr)
				{
					App.GetMessageBoxDialog(AppResourceTexts.dlgTitleNote, AppResourceTexts.dlgSucNotPossible, App.MessageBoxButtons.Ok, null);
				}
				else
				{
					// The key is stored only if the request succeeded, but the thank-you note
					// appears either way, so a failed request can be tried again.
					bool success = await connection.setNotavailable();
					if (success)
						Preferences.Set("notavailable_" + connection.Gnr.ToString(), connection.Gnr);

					App.GetMessageBoxDialog(AppResourceTexts.dlgTitleNote, AppResourceTexts.dlgSucNotAvailable, App.MessageBoxButtons.Ok, null);
				}

				// The event is logged with the community name on every tap, whichever branch ran.
				Dictionary<string, string> param = new Dictionary<string, string>();
				param.Add("gemeinde", Tools.instanceConfig.MobileName);
				App.LogEvent("moreMessage", param);
			};

			Label lNotAvailable = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.ActionCenterText, AppResourceTexts.btDetailNotAvailable, false);
			lNotAvailable.HorizontalOptions = LayoutOptions.FillAndExpand;
			lNotAvailable.HorizontalTextAlignment = TextAlignment.Center;
			// The recognizer is attached to both labels rather than to the grid, so only taps on
			// the text react.
			lNotAvailable.GestureRecognizers.Add(tgrNotAvailable);

			Label l2NotAvailable = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.SubDescription, AppResourceTexts.btDetailNotAvailableDesc, false);
			l2NotAvailable.HorizontalOptions = LayoutOptions.FillAndExpand;
			l2NotAvailable.HorizontalTextAlignment = TextAlignment.Center;
			l2NotAvailable.GestureRecognizers.Add(tgrNotAvailable);

			gNotAvailable.Children.Add(new StackLayout
			{
				Children = { lNotAvailable, l2NotAvailable }
			});
			return gNotAvailable;
		}

		/// <summary>
		/// Flashlight toggle whose state is the icon's TextColor, as in the favourite toggle.
		/// </summary>
		private View GetTileFlashlightButton(ActionBarItem data)
		{
			TapGestureRecognizer tgr = new TapGestureRecognizer();
			tgr.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Item");
			var imgFont = LayoutSettings.getLayoutLabels(LayoutSettings.LabelLayout.IconActionBarMark, (string)null, FontAwesome.FALightbulb, false);
			var lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.Note, "");

			// The starting look comes from comparing the newly built icon's colour with the
			// inactive theme colour.
			if (imgFont.TextColor == ThemeColor.Instance.ColorHighlightFilterInaktiv)
			{
				imgFont.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorHighlightFilterAction"));
				imgFont.AltText = AppResourceTexts.lblBonusFlashLightAus + " " + AppResourceTexts.lblSchaltfläche;
			}
			else
			{
				imgFont.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorHighlightFilterInaktiv"));
				imgFont.AltText = AppResourceTexts.lblBonusFlashLightEin + " " + AppResourceTexts.lblSchaltfläche;
			}

			tgr.Tapped += (sender, e) =>
			{
				// Each tap flips the colour and the spoken text between action and inactive, then
				// calls OnSwitchBonusFlash.
				if (imgFont.TextColor == ThemeColor.Instance.ColorHighlightFilterAction)
				{
					imgFont.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorHighlightFilterInaktiv"));
					imgFont.AltText = AppResourceTexts.lblBonusFlashLightEin + " " + AppResourceTexts.lblSchaltfläche;
				}
				else
				{
					imgFont.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorHighlightFilterAction"));
					imgFont.AltText = AppResourceTexts.lblBonusFlashLightAus + " " + AppResourceTexts.lblSchaltfläche;
				}

				OnSwitchBonusFlash(sender, e);
			};

			Grid item = getActionBarView(data);
			if (item != null) item.GestureRecognizers.Add(tgr);

			return item;
		}

		/// <summary>
		/// A tap shares the current entry: it tracks the action, then passes the subject and
		/// getShareLink() to App.ShareUrl.
		/// </summary>
		private View GetTileSteepBounceButton(ActionBarItem data)
		{
			TapGestureRecognizer tgr = new TapGestureRecognizer();
			tgr.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Item");
			var imgFont = LayoutSettings.getLayoutLabels(LayoutSettings.LabelLayout.IconActionBarMark, (string)null, FontAwesome.FALightbulb, false);
			var lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.Note, "");

			tgr.Tapped += (sender, e) =>
			{
				Tools.piwikTracker.trackAction(null, "Aktion, Eintrag teilen", null);

				string itemSubject = _trackingTitle;

				// A missing title or the placeholder "-unkown-" becomes an empty subject.
				if (String.IsNullOrEmpty(itemSubject) || itemSubject == "-unkown-")
					itemSubject = "";

				App.ShareUrl(itemSubject, getShareLink());
			};

			Grid item = getActionBarView(data);
			if (item != null) item.GestureRecognizers.Add(tgr);

			return item;
		}
		
		private View GetTileDateButton(ActionBarItem data)
		{
		   TapGestureRecognizer tgr = new TapGestureRecognizer();
		   tgr.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Item");
			tgr.Tapped += (sender, e) =>
			{
			// Only action data of exactly type CalendarButton is saved, through SaveCalendar with
			// its action.
			if (data != null && data.actionData != null && data.actionData.GetType() == typeof(CalendarButton))
			   	SaveCalendar(this, ((CalendarButton)data.actionData).action);
			};

			Grid item = getActionBarView(data);
			if (item != null) item.GestureRecognizers.Add(tgr);

			return item;
		}
		#endregion
		#region dynamische Views
		public StackLayout getLocalDetails()
		{
			// Stacks the content detail's own view above the photo description.
			Label lFotoDesc = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.InhaltDetailText, _contentDetail.fotodesc, false);

			// Without a description a Dummy label takes the description's place.
			if (lFotoDesc == null || String.IsNullOrEmpty(_contentDetail.fotodesc))
				lFotoDesc = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.Dummy);
			// Visibility is bound to the Text path of the binding context and converted by
			// StringToBoolConverter.
			lFotoDesc.SetBinding(Label.IsVisibleProperty, "Text", converter: new StringToBoolConverter());

			return new StackLayout
			{
				Children = 
				{
					_contentDetail.getView(this),
					lFotoDesc
				}
			};
		}

		// Gerenriert die popup-Detailansicht  des Symboles mit dem qrcode
		public StackLayout getLocalActionbarDetailsView(StackLayout details = null)
		{
			// Builds the scan details panel from a reference image, the scan result and two hint
			// texts, all bound to this view. If a panel is passed in, the four views are inserted
			// at its top instead of creating a new panel.
			var img = new CachedImageFF(null, null, false)
			{
				WidthRequest = 138 * LayoutSettings.reduzeFaktor,
			};
			Grid.SetRowSpan(img, 2);

			// Source is bound to the Text property of this view, then replaced below once
			// Tools.Logo is known.
			img.SetBinding(CachedImageFF.SourceProperty, "Text");

			Label contextlabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.Description, "-unkown-", false, LineBreakMode.TailTruncation);
			// The placeholder text shows until ScanResult provides a value.
			contextlabel.SetBinding(Label.TextProperty, "ScanResult");

			TapGestureRecognizer tgr2 = new TapGestureRecognizer();
			tgr2.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Item");
			Task.Factory.StartNew(async () => {
				// Tools.Logo supplies the tag type and the reference string that decide the image.
				var result = await Tools.Logo;
				
				if (img != null) {
					// NfcA uses a fixed image, and the other listed types load ReferenzString plus
					// ".png"; any other type leaves the image as bound. The image is marked as the
					// barcode details image only while Scrollview holds no CachedImageFF with that
					// ClassId.
					switch (result.Type) {
						case NfcTagType.NfcA:
							img.Source = "websiteReferenzzeichenNfcA.png";
							if (!String.IsNullOrEmpty(img.Source.ToString()) && this.Scrollview.ChildElements.FirstOrDefault(obj => obj is CachedImageFF && ((CachedImageFF)obj).ClassId == "imgBarcodeDetails") == null) {
								img.Aspect = Aspect.AspectFit;
								img.ClassId = "imgBarcodeDetails";
								img.IsVisible = true;
							}

							break;
						case NfcTagType.NfcB:
						case NfcTagType.NfcF:
						case NfcTagType.NfcV:
						case NfcTagType.NfcBarcode:
							img.Source = result.ReferenzString + ".png";
							if (!String.IsNullOrEmpty(img.Source.ToString()) && this.Scrollview.ChildElements.FirstOrDefault(obj => obj is CachedImageFF && ((CachedImageFF)obj).ClassId == "imgBarcodeDetails") == null) {
								img.Aspect = Aspect.AspectFit;
								img.ClassId = "imgBarcodeDetails";
								img.IsVisible = true;
							}

							break;
					}
				}

			});
			// A tap on the panel opens the logo popup. The popup is created on the first tap,
			// cached in alQrPopUp, and attached to alRootLayout only if it is not already there.
			tgr2.Tapped += (sender, ev) =>
			{
				ActionLoadEventArgs o = (ActionLoadEventArgs)tgr2.CommandParameter;

				if (alQrPopUp == null)
					alQrPopUp = CreateLogoPopupPanel(AppResourceTexts.dlgTitleInfo, o);

				Device.BeginInvokeOnMainThread(() =>
				{
					if (alRootLayout.Children.IndexOf(alQrPopUp) < 0)
						alRootLayout.Children.Add(alQrPopUp);

					alQrPopUp.TranslationX = 0;
					alQrPopUp.IsVisible = true;
				});
			};

			var text = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.SubDescription, AppResourceTexts.ScanBarcodeCouponText1);
			// Tablets get the small named font size.
			if (Device.Idiom == TargetIdiom.Tablet) text.FontSize = Device.GetNamedSize(NamedSize.Small, (Label)null);
			text.HorizontalTextAlignment = TextAlignment.Start;


			var text2 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.SubDescription, AppResourceTexts.ScanBarcodeCouponText2);
			if (Device.Idiom == TargetIdiom.Tablet) text2.FontSize = Device.GetNamedSize(NamedSize.Small, (Label)null);
			text2.HorizontalTextAlignment = TextAlignment.Start;
			// The second hint takes its visibility and its text from the Visible and ControlResult
			// properties of this view.
			text2.SetBinding(Label.IsVisibleProperty, "Visible");
			text2.SetBinding(Label.TextProperty, "ControlResult");
			CrossNFC.Current.StopPublishing();

			Task.Factory.StartNew(async () =>
			{
				var scr = "";

				// The footer text depends on the tag type: NfcA uses the NFC text and the other
				// listed types the barcode text; any other type leaves it empty.
				switch ((await Tools.Logo).Type)
				{
					case NfcTagType.NfcA:
						scr = AppResourceTexts.scannerfooternfc;
						break;
					case NfcTagType.NfcF:
					case NfcTagType.NfcV:
					case NfcTagType.NfcB:
					case NfcTagType.NfcBarcode:
						scr = AppResourceTexts.scannerfooterbarcode;
						break;
				}

				Device.BeginInvokeOnMainThread(() =>
				{
					// Escaped "\n" sequences in the resource become real line breaks and other
					// backslashes are removed. Placeholder 0 receives the mobile name, and
					// "InMeine" is split into "In Meine".
					text.Text = String.Format(scr?.Replace("\\n", "\n").Replace("\\", ""), Tools.instanceConfig.MobileName).Replace("InMeine", "In Meine");
				});

			});

			if (details == null)
				details = new StackLayout
				{
					Children = 
					{
						img,
						contextlabel,
						text,
						text2
					}
				};
			else
			{
				// Inserting at 0 to 3 puts the four views before any children the passed panel
				// already had, in the same order as in a new panel.
				details.InsertChild(0, img);
				details.InsertChild(1, contextlabel);
				details.InsertChild(2, text);
				details.InsertChild(3, text2);
			}

			details.IsVisible = true;
			// The binding context is this view, so ScanResult, Visible, ControlResult and Text
			// resolve against it.
			details.BindingContext = this;
			details.WithStyle(MasterDetailView.SettingsPanel);
			details.GestureRecognizers.Add(tgr2);
			return details;
		}
		#endregion
		public void getListItemClickablePhoto(Layout<View> itemRow, TapGestureRecognizer handler, TapGestureRecognizer handlerPhoto1)
		{

			// headerTitle stays empty, so the spoken name holds only the alt text or the default
			// wording.
			string headerTitle = "";

			// The image
			var isvc = new ImageSourceValueConverter();
			CachedImageFF img = new CachedImageFF
			{
				HeightRequest = isvc.PreferedHeight,
				WidthRequest = isvc.PreferedWidth,
				Aspect = Aspect.AspectFill
			};

			{

				img.AfterLoading += (sender, ev) => {
					// Same getimage rule as in the list rows; only the alt text is taken from the
					// first fotoinfo record.
					if (!String.IsNullOrEmpty(img.UrlSource) && img.UrlSource.ToLower().Contains("getimage"))
						Task.Factory.StartNew(async () => {
							List<jsonFotoInfo> fotoInfo = await connection.getDataList<jsonFotoInfo>("fotoinfo", new KeyValuePair<string, string>("fotourl", Uri.EscapeDataString(img.UrlSource)));

							if (fotoInfo != null && fotoInfo.Any()) {
								Device.BeginInvokeOnMainThread(() => {
									if (!String.IsNullOrEmpty(fotoInfo[0].altbez)) {
										AutomationProperties.SetName(itemRow, fotoInfo[0].altbez + headerTitle + ". " + AppResourceTexts.sprclicktoopen);
									}
								});
							}
						});
				};


				img.SetBinding(CachedImageFF.CacheUrlSource, "Foto", BindingMode.TwoWay, isvc);
				// The image is appended after the row's existing children.
				itemRow.Children.Add(img);
				img.GestureRecognizers.Add(handlerPhoto1);
			}

			// Accessibility
			AutomationProperties.SetName(itemRow, (Device.RuntimePlatform != Device.iOS ? AppResourceTexts.sprbildfor + " " : "") + " " + headerTitle + ". " + AppResourceTexts.sprclicktoopen);
			// The row handler is added alongside the photo's own handler.
			itemRow.GestureRecognizers.Add(handler);
		}
	}
}
