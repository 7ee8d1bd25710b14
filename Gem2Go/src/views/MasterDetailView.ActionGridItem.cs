/*
 * Builds one tappable icon column in an action bar grid from an ActionBarItem, and returns true
 * only when a column was actually added. First it picks the tap recognizer's CommandParameter from
 * the action type: LoadContentEventArgs to open content views, ActionLoadEventArgs for generic
 * actions, or the raw payload. A visibility rule based on SkipOnActionBar and App.KioskGnr then
 * decides whether anything is built. If the item is shown, a switch picks the label text and
 * FontAwesome glyph for its type, pads the icon to a share of the bar width, places it in a new
 * Auto column and routes its tap to a handler for that type. Along the way the method updates
 * state shared across the partial class: the actionBarItems counter, the lblBadge field for Filter
 * items and the pushAboImgFont field for BonusAbo items.
 */
using zentero.data;
using static zentero.data.Gem2GoHttpConnection;
using zentero.data.sql;
using MvvmHelpers;
using Plugin.NFC;
using Syncfusion.SfListView.XForms;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public abstract partial class MasterDetailView : ViewContainer
    {

        /// <summary>
        /// Returns true only after a new column holding the item's icon has been appended to
        /// actionGrid. It returns false when the item is a Telefon action on a non-phone device,
        /// when the visibility rule hides it, or when its type has no case in the switch. Each true
        /// result also raises actionBarItems by one. Every new column is appended at the right end,
        /// so calling this for items in order lays them out left to right in row 0.
        /// </summary>
        private Boolean addActionGridItem(Grid actionGrid, ActionBarItem data)
        {
            TapGestureRecognizer tgr;
            TextLabel imgFont = null;
            TextLabel lbl;
            ImageSourceValueConverter imgConverter = new ImageSourceValueConverter();
            StackLayout grdActionIconDatei = null;

            // Telefon actions are dropped before anything is built on any idiom other than Phone,
            // so tablets and desktops never get a call button. Mail and Contact items are not
            // affected by this check.
            if (Device.Idiom != TargetIdiom.Phone && data.actionType == ActionType.Telefon)
            {
                return false;
            }

            tgr = new TapGestureRecognizer();

            // The two scroll types get no parameter here; they are given one only when they are
            // wired further down, and only if their payload is a View. Every other type gets a
            // parameter at this point, even if the visibility rule later hides the item.
            if (data.actionType != ActionType.scrollViewScrollToPosKalender && data.actionType != ActionType.scrollViewScrollToPosAnhang)
            {
                // Review opens reviewObjektDetailView in the generic view. The payload is cast to
                // itemBase, so a non-null payload of any other type throws InvalidCastException
                // here, before any view is built. The same cast appears in most branches below.
                if (data.actionType == ActionType.Review)
                {
                    tgr.CommandParameter = new LoadContentEventArgs
                    {
                        Target = LoadContentEventArgs.SwitchTarget.GenericView,
                        TargetFunktion = Gem2GoFunktion.reviewObjektDetailView,
                        SourceItemData = (itemBase)data.actionData
                    };
                }
                else if (data.actionType == ActionType.Firma)
                {
                    // Firma opens gelbeseiteDetail in the generic view and passes the item payload
                    // as SourceItemData.
                    tgr.CommandParameter = new LoadContentEventArgs
                    {
                        Target = LoadContentEventArgs.SwitchTarget.GenericView,
                        TargetFunktion = Gem2GoFunktion.gelbeseiteDetail,
                        SourceItemData = (itemBase)data.actionData
                    };
                }
                else if (data.actionType == ActionType.VereinAbo || data.actionType == ActionType.BonusAbo)
                {
                    // Both subscription types share one target, DOPushUserSettings, so on tap they
                    // behave alike and differ only in the label and glyph chosen in the switch
                    // below.
                    tgr.CommandParameter = new LoadContentEventArgs
                    {
                        Target = LoadContentEventArgs.SwitchTarget.GenericView,
                        TargetFunktion = Gem2GoFunktion.DOPushUserSettings,
                        SourceItemData = (itemBase)data.actionData
                    };
                }
                else if (data.actionType == ActionType.BonusUnternehmen)
                {
                    tgr.CommandParameter = new LoadContentEventArgs
                    {
                        Target = LoadContentEventArgs.SwitchTarget.GenericView,
                        TargetFunktion = Gem2GoFunktion.bonusweltUnternehmenDetail,
                        SourceItemData = (itemBase)data.actionData
                    };
                }
                else if (data.actionType == ActionType.StartSchnitzeljagd)
                {
                    // StartSchnitzeljagd is the only type aimed at the map view. Its argument
                    // carries MapData from getOnMapClickData instead of the item payload, and that
                    // data is fetched when the item is built, not when it is tapped.
                    tgr.CommandParameter = new LoadContentEventArgs
                    {
                        Target = LoadContentEventArgs.SwitchTarget.MapView,
                        TargetFunktion = Gem2GoFunktion.SchnitzeljagdToggle,
                        MapData = getOnMapClickData()
                    };
                }
                else if (data.actionType == ActionType.SNLogin)
                {
                    // SNLogin opens schnitzeljagdlogin in the generic view with the item payload.
                    tgr.CommandParameter = new LoadContentEventArgs
                    {
                        Target = LoadContentEventArgs.SwitchTarget.GenericView,
                        TargetFunktion = Gem2GoFunktion.schnitzeljagdlogin,
                        SourceItemData = (itemBase)data.actionData

                    };
                }
                else if (data.actionType == ActionType.ResetSchnitzeljagd)
                {
                    // ResetSchnitzeljagd opens schnitzeljagdreset in the generic view with the
                    // item payload.
                    tgr.CommandParameter = new LoadContentEventArgs
                    {
                        Target = LoadContentEventArgs.SwitchTarget.GenericView,
                        TargetFunktion = Gem2GoFunktion.schnitzeljagdreset,
                        SourceItemData = (itemBase)data.actionData

                    };
                }
                else if (data.actionType == ActionType.NextSnPoi)
                {
                    // NextSnPoi opens the quiz function in the generic view with the item payload.
                    tgr.CommandParameter = new LoadContentEventArgs
                    {
                        Target = LoadContentEventArgs.SwitchTarget.GenericView,
                        TargetFunktion = Gem2GoFunktion.quiz,
                        SourceItemData = (itemBase)data.actionData
                    };
                }
                else if (data.actionType == ActionType.Bestenliste)
                {
                    // Bestenliste opens snRankingList in the generic view with the item payload.
                    tgr.CommandParameter = new LoadContentEventArgs
                    {
                        Target = LoadContentEventArgs.SwitchTarget.GenericView,
                        TargetFunktion = Gem2GoFunktion.snRankingList,
                        SourceItemData = (itemBase)data.actionData
                    };
                }
                else if (data.actionType == ActionType.VAAnmeldung)
                {
                    // VAAnmeldung passes only the registration URL instead of the whole item, so
                    // its payload must be a veranstaltungItem. A non-null payload of another type
                    // throws at this cast.
                    tgr.CommandParameter = new ActionLoadEventArgs
                    {
                        TypeOfAction = data.actionType,
                        ActionValue = ((zentero.data.sql.veranstaltungItem)data.actionData).AnmeldeUrl
                    };
                }
                else if (data.actionType != ActionType.CalenderEvents)
                {
                    // This is the fallback for the remaining types, such as Web, ShopUrl, File,
                    // Share and Provider: the handler receives the action type together with the
                    // unchanged payload. DetailPage and Info replace this parameter with the raw
                    // payload in the switch below.
                    tgr.CommandParameter = new ActionLoadEventArgs
                    {
                        TypeOfAction = data.actionType,
                        ActionValue = data.actionData
                    };
                }
                else
                {
                    // Only CalenderEvents reaches this branch. It navigates to the Calendar
                    // function with the item as source, and is then wired to ActionLoad further
                    // down.
                    tgr.CommandParameter = new LoadContentEventArgs
                    {
                        Target = LoadContentEventArgs.SwitchTarget.GenericView,
                        TargetFunktion = Gem2GoFunktion.Calendar,
                        SourceItemData = (itemBase)data.actionData
                    };
                }


            }
            // Outside kiosk mode (KioskGnr equal to 0) an item is shown unless SkipOnActionBar is
            // set. In kiosk mode (KioskGnr above 0) SkipOnActionBar is ignored and only the nine
            // listed types may appear, so a Web item, for example, returns false there. A negative
            // KioskGnr fails both halves of the condition, so no item is shown at all.
            if ((!data.SkipOnActionBar && App.KioskGnr == 0) || (App.KioskGnr > 0 && (data.actionType == ActionType.File || data.actionType == ActionType.DetailPage || data.actionType == ActionType.Filter || data.actionType == ActionType.Reminder || data.actionType == ActionType.Provider || data.actionType == ActionType.CalenderEvents || data.actionType == ActionType.Review || data.actionType == ActionType.Firma || data.actionType == ActionType.Info)))  //Kioskmode
            {
                // Each case sets lbl and imgFont. The label is never placed in the layout; its
                // text only becomes part of the icon's AltText further down. Types without a case
                // reach default and return false.
                switch (data.actionType)
                {

                    case ActionType.Filter:
                        {
                            // Filter and Reminder wrap their icon in a horizontal StackLayout so
                            // that a second element can sit beside it. A non-null
                            // grdActionIconDatei later selects the branch that adds this wrapper
                            // instead of the bare icon.
                            grdActionIconDatei = new StackLayout
                            {
                                Spacing = 0,
                                Orientation = StackOrientation.Horizontal
                            };
                            // The `??` operator falls back only on null. An empty actionText is
                            // kept and produces an empty label, which shortens the AltText to just
                            // the button suffix.
                            lbl = new TextLabel
                            {
                                Text = data.actionText ?? AppResourceTexts.lblFilter
                            };
                            // Bonus world uses the regular glyph weight and other apps use the
                            // solid weight. Most cases below repeat this same choice.
                            if (Tools.IsBonusWorld)
                            {
                                imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                            }
                            else
                            {
                                imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                            }
                            imgFont.Text = FontAwesome.FAFilter;

                            grdActionIconDatei.Children.Add(imgFont);

                            var imgBadge = LayoutSettings.setLayoutImage(new CircledImage(), LayoutSettings.LayoutImage.BadgeIcon);
                            // The badge is stored in the class field lblBadge, so each Filter item
                            // that is built replaces the earlier reference. That lets other
                            // members of the class reach the badge after this method returns.
                            lblBadge = new BadgeLabel();
                            lblBadge.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                            lblBadge.CustomFont = TextLabel.FontStyle.OpenSansBold;
                            lblBadge.HorizontalTextAlignment = TextAlignment.Center;
                            lblBadge.VerticalTextAlignment = TextAlignment.Start;
                            // The badge size scales with container width against a 640-unit
                            // reference. A width of 640 gives 21 × 0.875 = 18.375, and a width of
                            // 320 gives 9.1875.
                            lblBadge.CustomFontSize = (LayoutSettings.appContainerWidth / 640f) * 21 * 0.875;
                            // The negative top margin of size / 2.5 raises the badge toward the
                            // icon's top edge. At size 18.375 the badge moves up by 7.35 and sits
                            // 5 units to the right of the icon.
                            lblBadge.Margin = new Thickness(5, -lblBadge.CustomFontSize / 2.5, 0, 0);



                            // The badge starts hidden, so a new filter button shows no count until
                            // something sets IsVisible to true.
                            lblBadge.IsVisible = false;

                            // In bonus world the badge is configured and stored in the field but
                            // never added to the wrapper, so it cannot appear on screen there.
                            if (!Tools.IsBonusWorld)
                            {
                                grdActionIconDatei.Children.Add(lblBadge);
                            }
                        }
                        break;
                    case ActionType.Reminder:
                        {
                            grdActionIconDatei = new StackLayout
                            {
                                Spacing = 0,
                                Orientation = StackOrientation.Horizontal
                            };
                            lbl = new TextLabel
                            {
                                Text = data.actionText ?? AppResourceTexts.lblPushVerwalten
                            };
                            // Reminder always uses the regular glyph weight, whether or not the
                            // app is in bonus world.
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                            imgFont.Text = FontAwesome.FAAlarmClock;

                            grdActionIconDatei.Children.Add(imgFont);

                        }
                        break;
                    case ActionType.CalenderEvents:
                        var imgBackgroundHorizontalDatei = new CircledImage();

                        lbl = new TextLabel();
                        // This branch uses IsNullOrEmpty, so an empty actionText also falls back
                        // to a derived text. The derived text is plural for events and official
                        // dates that have several entries in Dates, and singular for every other
                        // case.
                        if (!String.IsNullOrEmpty(data.actionText))
                        {
                            lbl.Text = data.actionText;
                        }
                        else if (data.actionData is zentero.data.sql.veranstaltungItem)
                        {
                            // For example, Dates.Count of 2 gives actionTermine, while a count of
                            // 1 or 0 gives actionCalender. The amtlicherTerminItem branch below
                            // applies the same rule.
                            lbl.Text = ((zentero.data.sql.veranstaltungItem)data.actionData).Dates.Count > 1 ? AppResourceTexts.actionTermine : AppResourceTexts.actionCalender;
                        }
                        else if (data.actionData is zentero.data.sql.amtlicherTerminItem)
                        {
                            lbl.Text = ((zentero.data.sql.amtlicherTerminItem)data.actionData).Dates.Count > 1 ? AppResourceTexts.actionTermine : AppResourceTexts.actionCalender;
                        }
                        else
                        {
                            lbl.Text = AppResourceTexts.actionCalender;
                        }
                        if (Tools.IsBonusWorld)
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                        }
                        else
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                        }
                        imgFont.Text = FontAwesome.FACalendarAlt;
                        break;
                    case ActionType.scrollViewScrollToPosKalender:

                        var imgBackgroundHorizontalDatei2 = new CircledImage();
                        lbl = new TextLabel();
                        // As with CalenderEvents, both a null and an empty actionText fall back to
                        // lblTermine.
                        if (!String.IsNullOrEmpty(data.actionText))
                        {
                            lbl.Text = data.actionText;
                        }
                        else
                        {
                            lbl.Text = AppResourceTexts.lblTermine;
                        }
                        if (Tools.IsBonusWorld)
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                        }
                        else
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                        }
                        imgFont.Text = FontAwesome.FACalendarAlt;
                        break;
                    case ActionType.scrollViewScrollToPosAnhang:

                        var imgBackgroundHorizontalDateie3 = new CircledImage();
                        lbl = new TextLabel();
                        // The jump to the attachments section ignores actionText; it always uses
                        // lblAnlagen with a down-arrow glyph.
                        lbl.Text = AppResourceTexts.lblAnlagen;
                        if (Tools.IsBonusWorld)
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                        }
                        else
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                        }
                        imgFont.Text = FontAwesome.FAAngleDown;
                        break;
                    case ActionType.File:

                        var imgBackgroundHorizontalDatei4 = new CircledImage();
                        // File ignores actionText and always shows the download title text.
                        lbl = new TextLabel
                        {
                            Text = AppResourceTexts.dlgTitleDownload
                        };

                        if (Tools.IsBonusWorld)
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                        }
                        else
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                        }
                        imgFont.Text = FontAwesome.FAFileDownload;
                        break;
                    case ActionType.Web:

                        var imgBackgroundHorizontalWeb = new CircledImage();
                        // Web falls back to actionWeb only when actionText is null.
                        lbl = new TextLabel
                        {
                            Text = data.actionText ?? AppResourceTexts.actionWeb
                        };
                        if (Tools.IsBonusWorld)
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                        }
                        else
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                        }
                        imgFont.Text = FontAwesome.FAGlobe;

                        break;
                    case ActionType.ShopUrl:

                        var imgBackgroundHorizontalShop = new CircledImage();
                        lbl = new TextLabel
                        {
                            Text = data.actionText ?? AppResourceTexts.actionTicket
                        };
                        if (Tools.IsBonusWorld)
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                        }
                        else
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                        }
                        // ShopUrl and VAAnmeldung share the ticket glyph and differ only in their
                        // fallback text.
                        imgFont.Text = FontAwesome.FATicketAlt;
                        break;
                    case ActionType.VAAnmeldung:

                        var imgBackgroundHorizontalVeranstaltungAnmeldung = new CircledImage();
                        lbl = new TextLabel
                        {
                            Text = data.actionText ?? AppResourceTexts.lblAnmelden
                        };
                        if (Tools.IsBonusWorld)
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                        }
                        else
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                        }
                        imgFont.Text = FontAwesome.FATicketAlt;
                        break;
                    case ActionType.VMVAAnmeldung:

                        var imgBackgroundHorizontalVMVeranstaltungAnmeldung = new CircledImage();
                        lbl = new TextLabel
                        {
                            Text = data.actionText ?? AppResourceTexts.lblAnmelden
                        };
                        // Both VM cases use the solid glyph weight even in bonus world.
                        imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                        imgFont.Text = FontAwesome.FAPen;
                        break;
                    case ActionType.VMLeaveClub:

                        var imgBackgroundHorizontalVMVeranstaltungAnmeldung2 = new CircledImage();
                        // Unlike the other cases, this fallback is a fixed string literal and not
                        // an AppResourceTexts entry.
                        lbl = new TextLabel
                        {
                            Text = data.actionText ?? "Verein verlassen"
                        };
                        imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                        imgFont.Text = FontAwesome.FASignOut;
                        break;
                    case ActionType.Review:

                        var imgBackgroundHorizontalReviewAnmeldung = new CircledImage();
                        lbl = new TextLabel
                        {
                            Text = data.actionText ?? AppResourceTexts.lblBewerten
                        };
                        if (Tools.IsBonusWorld)
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                        }
                        else
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                        }
                        imgFont.Text = FontAwesome.FAStar;
                        break;
                    case ActionType.ResetSchnitzeljagd:

                        var imgBackgroundHorizontalResetSN = new CircledImage();
                        // ResetSchnitzeljagd ignores actionText and always uses lblneustarten.
                        lbl = new TextLabel
                        {
                            Text = AppResourceTexts.lblneustarten
                        };
                        if (Tools.IsBonusWorld)
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                        }
                        else
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                        }
                        imgFont.Text = FontAwesome.FAUndo;
                        break;
                    case ActionType.StartSchnitzeljagd:

                        var imgBackgroundHorizontalStartSN = new CircledImage();
                        // The label and glyph depend on whether App.taskSchnitzelJagd is null at
                        // build time. A null task gives the start text and play glyph; any task
                        // gives the stop text and stop glyph. Both values are assigned once here,
                        // not bound, so they keep their state from the moment the item was built.
                        lbl = new TextLabel
                        {
                            Text = data.actionText ?? (App.taskSchnitzelJagd == null ? AppResourceTexts.lblSnStart : AppResourceTexts.lblSnStop)
                        };
                        if (Tools.IsBonusWorld)
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                        }
                        else
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                        }
                        imgFont.Text = App.taskSchnitzelJagd == null ? FontAwesome.FAPlay : FontAwesome.FAStop;
                        break;

                    case ActionType.SNLogin:
                        // The variable pw holds the SNEmail setting, and username holds the SNUser
                        // setting. Both are read for id 0 with an empty-string default, and the
                        // user counts as logged in only when both are non-empty.
                        string pw = SqlDatabase.getSetting<string>(0, userSetting.SettingType.SNEmail, "");
                        string username = SqlDatabase.getSetting<string>(0, userSetting.SettingType.SNUser, "");
                        bool loggedIn = !string.IsNullOrEmpty(pw) && !string.IsNullOrEmpty(username);

                        var imgBackgroundHorizontalSNLogin = new CircledImage();
                        lbl = new TextLabel
                        {
                            Text = AppResourceTexts.lblProfil
                        };
                        if (Tools.IsBonusWorld)
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                        }
                        else
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                        }
                        // A logged-in user sees the sign-out glyph and anyone else sees sign-in.
                        // The label text is always lblProfil.
                        imgFont.Text = loggedIn ? FontAwesome.FASignOut : FontAwesome.FASignIn;
                        break;
                    case ActionType.Bestenliste:

                        var imgBackgroundHorizontalBestenliste = new CircledImage();
                        lbl = new TextLabel
                        {
                            Text = data.actionText ?? AppResourceTexts.lblBestenliste
                        };
                        if (Tools.IsBonusWorld)
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                        }
                        else
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                        }
                        imgFont.Text = FontAwesome.FAAward;
                        break;
                    case ActionType.NextSnPoi:

                        var imgBackgroundHorizontalNextSnPoi = new CircledImage();
                        // NextSnPoi has no fallback text. A null actionText leaves the label
                        // empty, so the AltText consists of only the button suffix.
                        lbl = new TextLabel
                        {
                            Text = data.actionText
                        };
                        if (Tools.IsBonusWorld)
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                        }
                        else
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                        }
                        // int.MinValue in App.nextPoi selects the award glyph; any other value
                        // selects the binoculars glyph.
                        imgFont.Text = (App.nextPoi != int.MinValue) ? FontAwesome.FABinoculars : FontAwesome.FAAward;
                        break;
                    case ActionType.NotAvaliableYes:

                        var imgBackgroundHorizontalNotAvaliableYes = new CircledImage();
                        // This case has no fallback text, so the label depends entirely on
                        // actionText.
                        lbl = new TextLabel
                        {
                            Text = data.actionText
                        };
                        if (Tools.IsBonusWorld)
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                        }
                        else
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                        }
                        imgFont.Text = FontAwesome.FACheckCircle;
                        break;
                    case ActionType.NotAvaliableNo:

                        var imgBackgroundHorizontalNotAvaliableNo = new CircledImage();
                        // Like NotAvaliableYes, this case has no fallback text; only the glyph
                        // differs.
                        lbl = new TextLabel
                        {
                            Text = data.actionText
                        };
                        if (Tools.IsBonusWorld)
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                        }
                        else
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                        }
                        imgFont.Text = FontAwesome.FATimesCircle;
                        break;
                    case ActionType.Provider:

                        tgr.CommandParameter = new ActionLoadEventArgs
                        {
                            TypeOfAction = ActionType.Provider,
                            ActionValue = data.actionData
                        };
                        lbl = new TextLabel
                        {
                            Text = "Copyright"
                        };
                        imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                        imgFont.Text = FontAwesome.FACopyright;
                        break;
                    case ActionType.Share:

                        var imgBackgroundHorizontalTeilen = new CircledImage();
                        lbl = new TextLabel
                        {
                            Text = data.actionText ?? AppResourceTexts.lblTeilen
                        };
                        if (Tools.IsBonusWorld)
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                        }
                        else
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                        }
                        // In the Share case the glyph itself also depends on bonus world, not only
                        // its weight.
                        imgFont.Text = (Tools.IsBonusWorld) ? FontAwesome.FAShareSquare : FontAwesome.FAShareAlt;
                        break;

                    case ActionType.DetailPage:
                        // DetailPage replaces the parameter set at the top with the raw
                        // actionData, which is what ActionLoadDetailView receives on tap.
                        tgr.CommandParameter = data.actionData;

                        var imgBackgroundHorizontalDetails = new CircledImage();
                        lbl = new TextLabel
                        {
                            Text = data.actionText ?? AppResourceTexts.lblDetails
                        };
                        if (Tools.IsBonusWorld)
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                        }
                        else
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                        }
                        imgFont.Text = FontAwesome.FAFileAlt;
                        break;

                    case ActionType.Info:
                        // Info also passes the raw payload to its handler. Its label ignores
                        // actionText and is always lblWeitereInformationen.
                        tgr.CommandParameter = data.actionData;
                        lbl = new TextLabel
                        {
                            Text = AppResourceTexts.lblWeitereInformationen
                        };
                        if (Tools.IsBonusWorld)
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                        }
                        else
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                        }
                        imgFont.Text = FontAwesome.FAInfo;
                        break;

                    case ActionType.VereinAbo:

                        // VereinAbo follows the usual weight rule for bonus world and uses the
                        // bell glyph.
                        var imgBackgroundVereinAbo = new CircledImage();
                        lbl = new TextLabel
                        {
                            Text = data.actionText ?? AppResourceTexts.nachrichtendienstBenachrichtigungen
                        };
                        if (Tools.IsBonusWorld)
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                        }
                        else
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                        }
                        imgFont.Text = FontAwesome.FABell;
                        break;

                    case ActionType.BonusAbo:

                        var imgBackgroundBonusAbo = new CircledImage();
                        lbl = new TextLabel
                        {
                            Text = data.actionText ?? AppResourceTexts.nachrichtendienstBenachrichtigungen
                        };

                        // BonusAbo always uses the regular glyph weight, unlike VereinAbo.
                        imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                        imgFont.Text = FontAwesome.FABell;
                        // The icon is kept in the pushAboImgFont field so that other members of
                        // the class can reach it after it is placed. The cast throws
                        // InvalidCastException if the returned label is not a
                        // FontAwesomeIconTextLabel, and each BonusAbo item that is built
                        // overwrites the field.
                        pushAboImgFont = (FontAwesomeIconTextLabel)imgFont;
                        break;

                    case ActionType.Firma:

                        var imgBackgroundHorizontalFirma = new CircledImage();
                        lbl = new TextLabel
                        {
                            Text = data.actionText ?? AppResourceTexts.lblFirma
                        };
                        if (Tools.IsBonusWorld)
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                        }
                        else
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                        }
                        imgFont.Text = FontAwesome.FABriefcase;
                        break;
                    case ActionType.GutscheinScannen:
                        {
                            // GutscheinScannen falls back to lblScanQrCode and uses the barcode
                            // glyph.
                            lbl = new TextLabel
                            {
                                Text = data.actionText ?? AppResourceTexts.lblScanQrCode
                            };
                            if (Tools.IsBonusWorld)
                            {
                                imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                            }
                            else
                            {
                                imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                            }
                            imgFont.Text = FontAwesome.FABarcodeRead;

                        }
                        break;
                    case ActionType.BonusFavoriten:

                        // BonusFavoriten chooses its text from IsAktiv: false gives the
                        // add-favorite text and true gives the remove-favorite text. The star
                        // glyph stays the same; in bonus world the color binding below also
                        // follows IsAktiv.
                        imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                        if (!data.IsAktiv)
                        {
                            lbl = new TextLabel { Text = AppResourceTexts.spraddfavorit };
                        }
                        else
                        {
                            lbl = new TextLabel { Text = AppResourceTexts.sprremovefavorit };
                        }
                        imgFont.Text = FontAwesome.FAStar;
                        break;

                    case ActionType.BonusWeltInfo:

                        lbl = new TextLabel
                        {
                            Text = data.actionText ?? AppResourceTexts.lblWeitereInformationen
                        };
                        // BonusWeltInfo always uses the regular glyph weight.
                        imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                        imgFont.Text = FontAwesome.FAInfoSquare;
                        break;

                    case ActionType.BonusFlashLight:

                        // The fallback is the "on" text, and it is set once at build time.
                        lbl = new TextLabel
                        {
                            Text = data.actionText ?? AppResourceTexts.lblBonusFlashLightEin
                        };
                        imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                        imgFont.Text = FontAwesome.FAFlashlight;
                        break;

                    case ActionType.Calender:

                        // Calender falls back to sprsavetermin and uses the calendar-plus glyph.
                        // It is a different type from CalenderEvents and has its own handler.
                        lbl = new TextLabel
                        {
                            Text = data.actionText ?? AppResourceTexts.sprsavetermin
                        };
                        imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                        imgFont.Text = FontAwesome.FACalendarPlus;
                        break;
                    case ActionType.BonusUnternehmen:

                        var imgBackgroundBonusUnternehmen = new CircledImage();
                        // BonusUnternehmen falls back to lblPushZumUnternehmen and uses the gift
                        // glyph.
                        lbl = new TextLabel
                        {
                            Text = data.actionText ?? AppResourceTexts.lblPushZumUnternehmen
                        };
                        if (Tools.IsBonusWorld)
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                        }
                        else
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                        }
                        imgFont.Text = FontAwesome.FAGift;
                        break;

                    case ActionType.Telefon:
                    case ActionType.Mail:
                    case ActionType.Contact:

                        // Telefon reaches this case only on phones because of the idiom check at
                        // the top. All three contact types share the user glyph and the literal
                        // fallback "Contactblock".
                        var imgBackgroundContact = new CircledImage();

                        lbl = new TextLabel
                        {
                            Text = data.actionText ?? "Contactblock"
                        };
                        if (Tools.IsBonusWorld)
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                        }
                        else
                        {
                            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                        }
                        imgFont.Text = FontAwesome.FAUser;
                        break;
                    default:
                        // Types without a case return here with no column added and no count
                        // taken. The recognizer and parameter built above stay unused.
                        return false;

                }

                // The counter rises only for items that actually receive a column.
                actionBarItems++;

                // x is the number of slots the bar width is divided into: 6 by default, or 5 in
                // bonus world.
                int x = 6;
                if(Tools.IsBonusWorld)
                {
                    x = 5;
                }
                // Each slot reserves the bar height divided by 1.5 for its icon, and the remaining
                // width is kept for padding. For example, a width of 360 and a bar height of 60
                // give 360 − 6 × 40 = 120. If the container is narrower than x times that share,
                // the result is negative.
                double width = LayoutSettings.appContainerWidth - (x * (LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 1.5));
                // The leftover is split into a left and a right pad for each of the x slots. In
                // the example, 120 / 12 gives 10 per side, while bonus world gives (360 − 5 × 40)
                // / 10 = 16.
                width /= (x*2);

                // The padded stack is what receives the tap recognizer, so taps on its padding
                // also trigger the action.
                var grdActionIconPadded = new StackLayout
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.Center,
                    Spacing = 0,
                    Padding = new Thickness(width,0,width,0)
                };

                // This is the wrapper branch for Filter and Reminder. In bonus world their icon
                // always takes the inactive highlight color, whatever IsAktiv says.
                if (grdActionIconDatei != null)
                {
                    // The glyph size is half the bar height; for example, a bar height of 60 gives
                    // 30.
                    imgFont.CustomFontSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 2;
                    if (Tools.IsBonusWorld)
                    {
                        imgFont.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorHighlightFilterInaktiv"));
                    }
                    else
                    {
                        imgFont.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                    }
                    imgFont.VerticalOptions = LayoutOptions.Center;
                    if(lbl != null)
                    {
                        // The AltText combines the label text with the lblSchaltfläche suffix, and
                        // it is the only place where the label's text is used.
                        imgFont.AltText = lbl.Text + " " + AppResourceTexts.lblSchaltfläche;
                    }

                    grdActionIconPadded.Children.Add(grdActionIconDatei);
                }
                else if (imgFont != null)
                {
                    // Every case assigns imgFont, so this branch runs for all shown types except
                    // Filter and Reminder. The sizing matches the wrapper branch above.
                    imgFont.CustomFontSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 2;
                    if (Tools.IsBonusWorld)
                    {
                        // In bonus world IsAktiv chooses between the active and inactive highlight
                        // colors. Other apps always use the action bar text color.
                        imgFont.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(data.IsAktiv ? "ColorHighlightFilterAction" : "ColorHighlightFilterInaktiv"));
                    }
                    else
                    {
                        imgFont.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                    }
                    imgFont.VerticalOptions = LayoutOptions.Center;
                    if (lbl != null)
                    {
                        imgFont.AltText = lbl.Text + " " + AppResourceTexts.lblSchaltfläche;
                    }

                    grdActionIconPadded.Children.Add(imgFont);
                }

                // Each call appends an Auto-width column that fits its content. The child is
                // placed in the newest column, at index Count − 1, in row 0. For a grid that
                // started with no columns, the third shown item therefore lands in column 2.
                actionGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = GridLength.Auto
                });
                actionGrid.Children.Add(grdActionIconPadded, actionGrid.ColumnDefinitions.Count - 1, 0);

                // Types with their own handler are matched in turn. All other shown types fall
                // through to ActionLoad with the parameter set at the top; these include Web,
                // ShopUrl, File, Review, Firma, CalenderEvents, SNLogin, NextSnPoi, Bestenliste,
                // VereinAbo, BonusAbo and BonusUnternehmen.
                if (data.actionType == ActionType.Provider)
                {
                    tgr.Tapped += gotoProvider;
                }
                else if (data.actionType == ActionType.Info)
                {
                    tgr.Tapped += gotoInfo;
                }

                else if (data.actionType == ActionType.VMVAAnmeldung || data.actionType == ActionType.VMLeaveClub)
                {
                    tgr.Tapped += ActionLoadVM;
                }
                else if (data.actionType == ActionType.GutscheinScannen)
                {
                    tgr.Tapped += ActionLoadGutscheinScanner;
                }
                else if (data.actionType == ActionType.BonusFavoriten)
                {
                    tgr.Tapped += ActionLoadToggleFavorit;
                }
                else if (data.actionType == ActionType.DetailPage)
                {
                    tgr.Tapped += ActionLoadDetailView;
                }
                else if (data.actionType == ActionType.BonusWeltInfo)
                {
                    tgr.Tapped += gotoBonusWeltInfo;
                }
                else if (data.actionType == ActionType.Filter)
                {
                    tgr.Tapped += ActionLoadFilter;
                }
                else if (data.actionType == ActionType.Reminder)
                {
                    tgr.Tapped += ActionLoadPushSelectionView;
                }
                else if (data.actionType == ActionType.scrollViewScrollToPosKalender || data.actionType == ActionType.scrollViewScrollToPosAnhang)
                {

                    // Scroll items get a parameter and a handler only when their payload is a
                    // View. With any other payload the icon is still shown and counted, but
                    // tapping it runs nothing.
                    if (data.actionData is View)
                    {
                        tgr.CommandParameter = data.actionData;
                        tgr.Tapped += AmtlicherTerminKalenderScroll;
                    }
                }
                else if (data.actionType == ActionType.StartSchnitzeljagd)
                {
                    tgr.Tapped += ActionLoadSchnitzeljagd;
                }
                else if (data.actionType == ActionType.ResetSchnitzeljagd)
                {
                    tgr.Tapped += ActionLoadResetSchnitzeljagd;
                }
                else if (data.actionType == ActionType.NotAvaliableNo)
                {
                    tgr.Tapped += ActionLoadNAN;
                }
                else if (data.actionType == ActionType.NotAvaliableYes)
                {
                    tgr.Tapped += ActionLoadNAY;
                }
                else if (data.actionType == ActionType.BonusFlashLight)
                {
                    tgr.Tapped += ActionLoadBonusFlashlight;
                }
                else if (data.actionType == ActionType.Share)
                {
                    tgr.Tapped += VeranstaltungShare;
                }
                else if (data.actionType == ActionType.Calender)
                {
                    // Only the Calender type reaches AmtlicherTerminToCalender. CalenderEvents is
                    // wired to ActionLoad through the fallback with its Calendar navigation
                    // arguments.
                    tgr.Tapped += AmtlicherTerminToCalender;
                }
                else if (data.actionType == ActionType.VAAnmeldung)
                {
                    tgr.Tapped += VeranstaltungAnmeldung;
                }
                else if (data.actionType == ActionType.Contact || data.actionType == ActionType.Telefon || data.actionType == ActionType.Mail)
                {
                    // All three contact types go to SbContact, which receives the
                    // ActionLoadEventArgs set at the top.
                    tgr.Tapped += SbContact;
                }
                else
                {
                    tgr.Tapped += ActionLoad;
                }
                // The recognizer is attached only after its handler has been subscribed, and it
                // applies to the whole padded stack.
                grdActionIconPadded.GestureRecognizers.Add(tgr);

                return true;

            }
            else
            {
                if (data.actionType == ActionType.scrollViewScrollToPosKalender || data.actionType == ActionType.scrollViewScrollToPosAnhang)
                {

                    if (data.actionData is View)
                    {
                        tgr.CommandParameter = data.actionData;
                        tgr.Tapped += AmtlicherTerminKalenderScroll;
                    }
                }
                else
                {
                    tgr.Tapped += ActionLoad;
                }


                // A hidden item adds no column and leaves actionBarItems unchanged. The false
                // result tells the caller that nothing was placed in the grid.
                return false;
            }

        }

    }
}
