/*
 * Builds one slot of a list screen's bottom action bar per call: addActionGridItem reads an
 * ActionBarItem, picks the label text and the icon by its action type, wraps the icon in a padded
 * StackLayout, attaches a tap action and adds the wrapper to the given grid as a new auto-width
 * column. A combined list-and-map item is split by recursion into two slots. Bonus-world mode
 * (Tools.IsBonusWorld) changes icon style, colors and the slot count used for spacing. Icons that
 * later taps must reach are kept in instance fields, so their state persists across calls on the
 * same view. Taps go to OnSwitchContent, OnSwitchList, ShowFilter, toggleListAndMap or a provider
 * popup that is attached to alRootLayout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

using Gem2Go.Api.TalberexMobileApi;

using static zentero.data.Gem2GoHttpConnection;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Gem2Go.views
{
	/// <summary>
	/// Abstract base for list views. alRootLayout is protected so derived views can supply the root
	/// that the provider popup is added to, and the BonusWeltInfo tap picks its value from the
	/// concrete derived type.
	/// </summary>
	public abstract partial class MasterListView : ViewContainer
	{
		#region Instance Variables
		/// <summary>
		/// Root that the provider popup is added to on tap. The Provider and InfoSign handler
		/// dereferences it, so it must be assigned before either button is tapped.
		/// </summary>
		/// <summary>
		/// Filter badge, created hidden; the field always points to the badge of the last Filter
		/// item added.
		/// </summary>
		/// <summary>
		/// Icon shared by the Filter and Reminder cases. The styling step after the switch uses it
		/// whenever slCount is set, so both cases must assign it.
		/// </summary>
		/// <summary>
		/// Provider popup, built on the first Provider or InfoSign tap and reused by all later taps
		/// of either button.
		/// </summary>
		/// <summary>
		/// Number of slots added. A ListAndMap item adds two, one per recursive call, and unhandled
		/// types add none.
		/// </summary>
		/// <summary>
		/// The two bonus-wallet icons are fields so that each button's tap can recolor both: the
		/// tapped one gets ColorHighlightFilterAction and the other gets
		/// ColorHighlightFilterInaktiv.
		/// </summary>
		#endregion

		#region Instane Methods
		/// <summary>
		/// Adds one slot for data to actionGrid and returns true. For an action type it does not
		/// handle, it returns false and leaves the grid untouched. The switch chooses the text and
		/// the icon; the code after it sizes and colors the icon, wraps it, wires the tap action
		/// and then appends the wrapper in row 0.
		/// </summary>
		bool addActionGridItem(Grid actionGrid, ActionBarItem data)
		{
			ImageSourceValueConverter imgSource = new ImageSourceValueConverter();

			TextLabel lblActionText;

			//schaut ob auf den buttons weißer text sein sollte, oder die themeColor verwendet werden soll
			FontAwesomeIconTextLabel imgFontAction = null;

			//steht für den label vom Filter
			StackLayout slCount = null;

			//wenn diymg, dann wird das Bild in den Mittelpunkt gelegt
			CachedImageFF imgActionIcon = null;
			// One recognizer per slot. Some cases store their payload in CommandParameter so that
			// the tap handler can read it back later.
			TapGestureRecognizer tgr = new TapGestureRecognizer();

			switch (data.actionType)
			{
				// Split into two slots by recursion. The List call and the Map call each add their
				// own column and increment actionBarItems, so this case returns without doing
				// either itself.
				case ActionType.ListAndMap:
					ActionBarItem abiList = data;
					abiList.actionType = ActionType.List;
					addActionGridItem(actionGrid, abiList);

					ActionBarItem abiMap = data;
					abiMap.actionType = ActionType.Map;
					addActionGridItem(actionGrid, abiMap);

					return true;
				case ActionType.List:
					tgr.CommandParameter = data.actionData;
					lblActionText = new TextLabel { Text = AppResourceTexts.lblShowList };
					// Bonus world uses the regular icon style and other screens use the solid one;
					// the same choice repeats in the Map, Filter and Info cases.
					if (Tools.IsBonusWorld)
					{
						imgListIcon = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
					}
					else
					{
						imgListIcon = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
					}
					imgListIcon.Text = FontAwesome.FAListUl;
					break;
				case ActionType.Map:
					tgr.CommandParameter = data.actionData;
					lblActionText = new TextLabel { Text = AppResourceTexts.sprshowmap };
					if (Tools.IsBonusWorld)
					{
						imgMapIcon = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
					}
					else
					{
						imgMapIcon = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
					}
					imgMapIcon.Text = FontAwesome.FAMap;
					break;
				case ActionType.Filter:

					slCount = new StackLayout
					{
						Spacing = 0,
						Orientation = StackOrientation.Horizontal
					};

					// A null actionText falls back to the resource text, as in the cases below.
					// The label is never added to the layout; it serves only to build the icon's
					// accessibility text of the form "label + lblSchaltfläche".
					lblActionText = new TextLabel { Text = data.actionText == null ? AppResourceTexts.lblFilter : data.actionText };

					if (Tools.IsBonusWorld)
					{
						imgFontFilter = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
					}
					else
					{
						imgFontFilter = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
					}
					imgFontFilter.Text = FontAwesome.FAFilter;

					slCount.Children.Add(imgFontFilter);

					LayoutSettings.setLayoutImage(new CircledImage(), LayoutSettings.LayoutImage.BadgeIcon);

					//anzeige für gesetzten filter
					lblBadge = new BadgeLabel();
					lblBadge.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
					lblBadge.CustomFont = TextLabel.FontStyle.OpenSansBold;
					lblBadge.HorizontalTextAlignment = TextAlignment.Center;
					lblBadge.VerticalTextAlignment = TextAlignment.Start;
					// Badge size scales with the container width against a base of 640. At width
					// 640 it is 21 * 0.875 = 18.375.
					lblBadge.CustomFontSize = LayoutSettings.appContainerWidth / 640 * 21 * 0.875;

					// The negative top margin lifts the badge. For size 18.375 it moves up by
					// 18.375 / 2.5 = 7.35.
					lblBadge.Margin = new Thickness(5, -(lblBadge.CustomFontSize / 2.5), 0, 0);
					lblBadge.IsVisible = false;

					// In bonus world the badge is created but never placed in the layout, so
					// changing its visibility there shows nothing.
					if (!Tools.IsBonusWorld)
					{
						slCount.Children.Add(lblBadge);
					}
					break;
				case ActionType.Reminder:
					slCount = new StackLayout
					{
						Spacing = 0,
						Orientation = StackOrientation.Horizontal
					};

					lblActionText = new TextLabel { Text = data.actionText == null ? AppResourceTexts.lblPushVerwalten : data.actionText };

					// Reminder reuses imgFontFilter and a slCount wrapper without a badge, so it
					// runs through the same styling branch as Filter.
					imgFontFilter = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
					imgFontFilter.Text = FontAwesome.FAAlarmClock;

					slCount.Children.Add(imgFontFilter);
					break;
				case ActionType.Provider:
					// Provider stores typed event args rather than the raw data. The tap handler
					// casts CommandParameter back to ActionLoadEventArgs, so the two must stay in
					// step.
					tgr.CommandParameter = new MasterDetailView.ActionLoadEventArgs
					{
						TypeOfAction = MasterDetailView.ActionType.Provider,
						ActionValue = data.actionData
					};
					lblActionText = new TextLabel { Text = "Copyright" };

					imgFontAction = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
					imgFontAction.Text = FontAwesome.FACopyright;

					break;
				case ActionType.Info:
					// The Info tap handler casts this back to string, so for Info the actionData
					// must be a string or null; any other type makes the cast throw on tap.
					tgr.CommandParameter = data.actionData;
					lblActionText = new TextLabel { Text = AppResourceTexts.lblWeitereInformationen };

					if (Tools.IsBonusWorld)
					{
						imgFontAction = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
					}
					else
					{
						imgFontAction = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
					}
					imgFontAction.Text = FontAwesome.FAInfo;

					break;
				// InfoSign differs from Info in its payload and handler: it uses the Provider args
				// and opens the provider popup, not the text view.
				case ActionType.InfoSign:
					tgr.CommandParameter = new MasterDetailView.ActionLoadEventArgs
					{
						TypeOfAction = MasterDetailView.ActionType.Provider,
						ActionValue = data.actionData
					};

					lblActionText = new TextLabel { Text = AppResourceTexts.lblWeitereInformationen };

					if (Tools.IsBonusWorld)
					{
						imgFontAction = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
					}
					else
					{
						imgFontAction = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
					}
					imgFontAction.Text = FontAwesome.FAInfo;

					break;
				case ActionType.GutscheinScannen:
					lblActionText = new TextLabel { Text = data.actionText == null ? AppResourceTexts.lblScanQrCode : data.actionText };

					imgFontAction = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
					imgFontAction.Text = FontAwesome.FABarcodeRead;
					break;
				case ActionType.BonusWeltInfo:

					lblActionText = new TextLabel { Text = data.actionText == null ? AppResourceTexts.lblWeitereInformationen : data.actionText };

					imgFontAction = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
					imgFontAction.Text = FontAwesome.FAInfoSquare;
					break;
				case ActionType.BonusWalletBelegList:
					lblActionText = new TextLabel { Text = data.actionText == null ? AppResourceTexts.lblBonusRechnungen : data.actionText };

					// The bonus icons are fully styled here because the wrapper chain below adds
					// them unchanged. The receipt icon starts highlighted and the coupon icon
					// starts inactive.
					imgFontBonusRechnung = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
					imgFontBonusRechnung.Text = FontAwesome.FAList;
					imgFontBonusRechnung.CustomFontSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 2;
					imgFontBonusRechnung.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorHighlightFilterAction"));
					imgFontBonusRechnung.VerticalOptions = LayoutOptions.Center;
					if (lblActionText != null)
					{
						imgFontBonusRechnung.AltText = $"{lblActionText.Text} {AppResourceTexts.lblSchaltfläche}";
					}
					break;
				case ActionType.BonusWalletCouponList:
					lblActionText = new TextLabel { Text = data.actionText == null ? AppResourceTexts.lblBonusDetailCoupons : data.actionText };

					imgFontBonusCoupon = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
					imgFontBonusCoupon.Text = FontAwesome.FATicket;
					imgFontBonusCoupon.CustomFontSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 2;
					imgFontBonusCoupon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorHighlightFilterInaktiv"));
					imgFontBonusCoupon.VerticalOptions = LayoutOptions.Center;
					if (lblActionText != null)
					{
						imgFontBonusCoupon.AltText = $"{lblActionText.Text} {AppResourceTexts.lblSchaltfläche}";
					}
					break;
				case ActionType.BonusAbo:
					lblActionText = new TextLabel { Text = data.actionText == null ? AppResourceTexts.nachrichtendienstBenachrichtigungen : data.actionText };

					imgFontAction = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
					imgFontAction.Text = FontAwesome.FABell;
					break;
				default:
					return false;
			}

			// Reached only for handled single types; the returns in the ListAndMap and default
			// cases skip it.
			actionBarItems++;

			// Spacing assumes a fixed slot count, 6 or 5 in bonus world, whatever the number of
			// items actually added.
			var iActions = 6;
			if (Tools.IsBonusWorld)
			{
				iActions = 5;
			}

			// Each icon counts as bar height / 1.5 wide, and the leftover width is split into
			// equal left and right padding for every slot. For width 360 and bar height 60: 6 * 40
			// = 240 leaves 120, so each side gets 120 / 12 = 10 and every slot is 60 wide. In
			// bonus world, 5 * 40 = 200 leaves 160, giving 16 per side and 72 per slot.
			double sidePadding = LayoutSettings.appContainerWidth - (iActions * (LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 1.5));

			sidePadding /= (iActions * 2);
			StackLayout slActionWrapper = new StackLayout
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.Center,
				Spacing = 0,
				Padding = new Thickness(
				sidePadding, 0, sidePadding, 0
				)
			};

			// The first non-null entry in this chain decides what goes into the wrapper. slCount
			// is set only by Filter and Reminder, which both fill imgFontFilter. imgFontAction
			// covers Provider, Info, InfoSign, GutscheinScannen, BonusWeltInfo and BonusAbo.
			if (slCount != null)
			{
				imgFontFilter.CustomFontSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 2;
				if (Tools.IsBonusWorld)
				{
					imgFontFilter.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorHighlightFilterInaktiv"));
				}
				else
				{
					imgFontFilter.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
				}
				imgFontFilter.VerticalOptions = LayoutOptions.Center;
				if (lblActionText != null)
				{
					imgFontFilter.AltText = $"{lblActionText.Text} {AppResourceTexts.lblSchaltfläche}";
				}
				slActionWrapper.Children.Add(slCount);
			}
			else if (imgFontAction != null)
			{
				imgFontAction.CustomFontSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 2;
				if (Tools.IsBonusWorld)
				{
					imgFontAction.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorHighlightFilterInaktiv"));
				}
				else
				{
					imgFontAction.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
				}
				imgFontAction.VerticalOptions = LayoutOptions.Center;
				if (lblActionText != null)
				{
					imgFontAction.AltText = $"{lblActionText.Text} {AppResourceTexts.lblSchaltfläche}";
				}
				slActionWrapper.Children.Add(imgFontAction);
			}
			else if (data.actionType == ActionType.BonusWalletCouponList && imgFontBonusCoupon != null)
			{
				// These icons were fully sized, colored and labelled in the switch, so they are
				// added as they are.
				slActionWrapper.Children.Add(imgFontBonusCoupon);
			}
			else if (data.actionType == ActionType.BonusWalletBelegList && imgFontBonusRechnung != null)
			{
				slActionWrapper.Children.Add(imgFontBonusRechnung);
			}
			else if (imgActionIcon != null)
			{
				if (lblActionText != null)
				{
					imgActionIcon.AltText = $"{lblActionText.Text} {AppResourceTexts.lblSchaltfläche}";
				}
				slActionWrapper.Children.Add(imgActionIcon);
			}
			else if (data.actionType == ActionType.List && imgListIcon != null)
			{
				// List and map get an icon centred in an AbsoluteLayout with a small dot below it.
				// The icon is half the bar height and the dot one eighth. For bar height 60 that
				// gives icon 30, dot 7.5 and a layout height of 48.
				AbsoluteLayout al = new AbsoluteLayout();

				imgListIcon.CustomFontSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 2;
				if (Tools.IsBonusWorld)
				{
					imgListIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorHighlightFilterAction"));
				}
				else
				{
					imgListIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
				}
				imgListIcon.VerticalOptions = LayoutOptions.Center;
				if (lblActionText != null)
				{
					imgListIcon.AltText = $"{lblActionText.Text} {AppResourceTexts.lblSchaltfläche}";
				}
				// The list slot starts hidden and, together with its icon and dot, outside the
				// accessibility tree; the map slot below starts the same way.
				slActionWrapper.IsVisible = false;
				AutomationProperties.SetIsInAccessibleTree(imgListIcon, false);
				AutomationProperties.SetIsInAccessibleTree(slActionWrapper, false);
				AbsoluteLayout.SetLayoutBounds(imgListIcon, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
				AbsoluteLayout.SetLayoutFlags(imgListIcon, AbsoluteLayoutFlags.PositionProportional);

				FontAwesomeIconTextLabel imgListActiveIcon = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
				// The list dot starts visible and the map dot hidden. In bonus world the list icon
				// and dot also get the highlight color, while the map ones get the inactive color.
				imgListActiveIcon.IsVisible = true;
				imgListActiveIcon.Text = FontAwesome.FACircle;
				imgListActiveIcon.CustomFontSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 8;
				if (Tools.IsBonusWorld)
				{
					imgListActiveIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorHighlightFilterAction"));
				}
				else
				{
					imgListActiveIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
				}
				imgListActiveIcon.VerticalOptions = LayoutOptions.Center;
				// Proportional position (0.5, 1) pins the dot to the bottom centre, while the icon
				// sits at (0.5, 0.5). AutoSize lets both keep their measured size.
				AbsoluteLayout.SetLayoutBounds(imgListActiveIcon, new Rectangle(0.5, 1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
				AbsoluteLayout.SetLayoutFlags(imgListActiveIcon, AbsoluteLayoutFlags.PositionProportional);
				AutomationProperties.SetIsInAccessibleTree(imgListActiveIcon, false);

				al.Children.Add(imgListIcon);
				al.Children.Add(imgListActiveIcon);

				// The inner layout fills its parent proportionally. It also gets an explicit
				// height of bar height / 1.25, so the icon and the dot have room.
				AbsoluteLayout.SetLayoutBounds(al, new Rectangle(0, 0, 1, 1));
				AbsoluteLayout.SetLayoutFlags(al, AbsoluteLayoutFlags.All);
				al.HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 1.25;

				slActionWrapper.Children.Add(al);
			}
			else if (data.actionType == ActionType.Map && imgMapIcon != null)
			{
				AbsoluteLayout al = new AbsoluteLayout();

				imgMapIcon.CustomFontSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 2;
				if (Tools.IsBonusWorld)
				{
					imgMapIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorHighlightFilterInaktiv"));
				}
				else
				{
					imgMapIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
				}
				imgMapIcon.VerticalOptions = LayoutOptions.Center;
				if (lblActionText != null)
				{
					imgMapIcon.AltText = $"{lblActionText.Text} {AppResourceTexts.lblSchaltfläche}";
				}
				slActionWrapper.IsVisible = false;
				AutomationProperties.SetIsInAccessibleTree(imgMapIcon, false);
				AutomationProperties.SetIsInAccessibleTree(slActionWrapper, false);
				AbsoluteLayout.SetLayoutBounds(imgMapIcon, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
				AbsoluteLayout.SetLayoutFlags(imgMapIcon, AbsoluteLayoutFlags.PositionProportional);

				FontAwesomeIconTextLabel imgMapActiveIcon = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
				imgMapActiveIcon.IsVisible = false;
				imgMapActiveIcon.Text = FontAwesome.FACircle;
				imgMapActiveIcon.CustomFontSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 8;
				if (Tools.IsBonusWorld)
				{
					imgMapActiveIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorHighlightFilterInaktiv"));
				}
				else
				{
					imgMapActiveIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
				}
				imgMapActiveIcon.VerticalOptions = LayoutOptions.Center;
				AbsoluteLayout.SetLayoutBounds(imgMapActiveIcon, new Rectangle(0.5, 1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
				AbsoluteLayout.SetLayoutFlags(imgMapActiveIcon, AbsoluteLayoutFlags.PositionProportional);
				AutomationProperties.SetIsInAccessibleTree(imgMapActiveIcon, false);

				al.Children.Add(imgMapIcon);
				al.Children.Add(imgMapActiveIcon);

				AbsoluteLayout.SetLayoutBounds(al, new Rectangle(0, 0, 1, 1));
				AbsoluteLayout.SetLayoutFlags(al, AbsoluteLayoutFlags.All);
				al.HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 1.25;

				slActionWrapper.Children.Add(al);
			}

			if (data.actionType == ActionType.Info)
			{
				// Reads CommandParameter at tap time and opens a generic info view with that text,
				// passing on the current tile position from _loaderData.
				tgr.Tapped += (sender, e) =>
				{

					// Show Modal for this description
					OnSwitchContent(sender, new LoadContentEventArgs
					{
						Target = LoadContentEventArgs.SwitchTarget.GenericView,
						TargetFunktion = Gem2GoFunktion.Text,
						KachelPosition = _loaderData.KachelPosition,
						SourceItemData = new zentero.data.sql.textItem
						{
							Text = (string)tgr.CommandParameter
						}
					});
				};
			}
			else if (data.actionType == ActionType.Filter)
			{
				// Filter and Reminder both open the same filter panel through ShowFilter(false).
				tgr.Tapped += (sender, e) =>
				{
					ShowFilter(false);
				};
			}
			else if (data.actionType == ActionType.Reminder)
			{
				tgr.Tapped += (sender, e) =>
				{
					ShowFilter(false);
				};
			}
			else if (data.actionType == ActionType.Provider || data.actionType == ActionType.InfoSign)
			{
				tgr.Tapped += (sender, e) =>
				{
					// The popup is built from the args of the first tap only. Later taps reuse it,
					// even when they come from the other of the Provider and InfoSign buttons.
					MasterDetailView.ActionLoadEventArgs mdvArgsAction = (MasterDetailView.ActionLoadEventArgs)tgr.CommandParameter;
					if (alProviderPopUp == null)
					{
						alProviderPopUp = CreateProviderPopupPanel(AppResourceTexts.dlgTitleNote, mdvArgsAction);
					}

					// The popup is added on the main thread. The IndexOf check stops it from being
					// added twice, and TranslationX is reset to 0 to clear any horizontal offset
					// left on it before it is shown.
					Device.BeginInvokeOnMainThread(() =>
					{
						if (alRootLayout.Children.IndexOf(alProviderPopUp) < 0)
						{
							alRootLayout.Children.Add(alProviderPopUp);
						}
						alProviderPopUp.TranslationX = 0;
						alProviderPopUp.IsVisible = true;
					});
				};
			}
			else if (data.actionType == ActionType.List)
			{
				tgr.Tapped += (sender, e) =>
				{
					toggleListAndMap(ActionType.List, false);
				};
			}
			else if (data.actionType == ActionType.Map)
			{
				tgr.Tapped += (sender, e) =>
				{
					toggleListAndMap(ActionType.Map, false);
				};
			}
			else if (data.actionType == ActionType.GutscheinScannen)
			{
				tgr.Tapped += (sender, e) =>
				{
					// Opens the QR scanner view with an empty menuItem as its source. The sender
					// here is this view, not the tapped element.
					OnSwitchContent(this, new LoadContentEventArgs
					{
						Target = LoadContentEventArgs.SwitchTarget.GenericView,
						TargetFunktion = Gem2GoFunktion.qrScanBonus,
						SourceItemData = new zentero.data.sql.menuItem()
					});
				};
			}
			else if (data.actionType == ActionType.BonusWeltInfo)
			{
				tgr.Tapped += (sender, e) =>
				{
					// The info page number depends on the runtime type of this view, checked in
					// order; any other view sends 0. For example, a bonusweltCouponListView sends
					// onr "4".
					int ionr = 0;

					if (this is bonusweltUnternehmenListView)
					{
						ionr = 1;
					}
					else if (this is bonusweltCouponListView)
					{
						ionr = 4;
					}
					else if (this is bonusweltGuthabenListView)
					{
						ionr = 5;
					}
					else if (this is bonusweltStempelpassListView)
					{
						ionr = 10;
					}
					else if (this is bonusweltGewinnspielListView)
					{
						ionr = 11;
					}

					OnSwitchContent(sender, new LoadContentEventArgs
					{
						Target = LoadContentEventArgs.SwitchTarget.GenericView,
						TargetFunktion = Gem2GoFunktion.bonusweltInfoDetail,
						KachelPosition = _loaderData.KachelPosition,
						SourceItemData = new zentero.data.sql.faqItem
						{
							onr = ionr.ToString()
						}
					});
				};
			}
			else if (data.actionType == ActionType.BonusWalletBelegList)
			{
				tgr.Tapped += (sender, e) =>
					{
						// Refreshes the list, moves the highlight to the receipt icon and the
						// inactive color to the coupon icon, then requests the receipt list. The
						// coupon branch below mirrors this.
						ListRefresh();

						// The null checks allow a bar that has only one of the two bonus-wallet
						// buttons.
						if (imgFontBonusCoupon != null)
						{
							imgFontBonusCoupon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorHighlightFilterInaktiv"));
						}
						if (imgFontBonusRechnung != null)
						{
							imgFontBonusRechnung.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorHighlightFilterAction"));
						}
						OnSwitchList(sender, new ListSwitchEventArgs
						{
							eListType = ListSwitchEventArgs.ListType.RechnungList
						});
					};
			}
			else if (data.actionType == ActionType.BonusWalletCouponList)
			{
				tgr.Tapped += (sender, e) =>
					{
						ListRefresh();

						if (imgFontBonusCoupon != null)
						{
							imgFontBonusCoupon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorHighlightFilterAction"));
						}
						if (imgFontBonusRechnung != null)
						{
							imgFontBonusRechnung.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorHighlightFilterInaktiv"));
						}
						OnSwitchList(sender, new ListSwitchEventArgs
						{
							eListType = ListSwitchEventArgs.ListType.CouponList
						});
					};
			}
			else if (data.actionType == ActionType.BonusAbo)
			{
				// Gem2GoHttpConnection.Gem2GoFunktion.NotificationSettings
				tgr.CommandParameter = new LoadContentEventArgs
				{
					Target = LoadContentEventArgs.SwitchTarget.GenericView,
					TargetFunktion = Gem2GoFunktion.DOPushUserSettings,
					SourceItemData = (zentero.data.sql.itemBase)data.actionData
				};
				// The cast of actionData to itemBase runs when the slot is built, not on tap, so a
				// wrong data type throws while the bar is being filled. The tap only forwards the
				// stored args.
				tgr.Tapped += (sender, e) =>
				{
					OnSwitchContent(sender, (LoadContentEventArgs)tgr.CommandParameter);
				};
			}

			// Every handled item gets its own auto-width column in row 0, so the slots follow the
			// call order.
			actionGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
			actionGrid.Children.Add(slActionWrapper, actionGrid.ColumnDefinitions.Count - 1, 0);

			// The recognizer sits on the padded wrapper, so the whole slot reacts to taps, padding
			// included.
			slActionWrapper.GestureRecognizers.Add(tgr);

			return true;
		}
		#endregion
	}
}
