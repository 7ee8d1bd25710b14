/*
 * Builds and shows the bottom info sheet for a redeemed stamp pass as a vertical stack of rounded
 * cards. From top to bottom it holds a header with the stamp count, the pass name, the stored
 * redemption time with a live remaining-time label, an optional card for the first linked
 * business, and a tappable footer for ending the pass. One LoadBottomInfoSheetEventArgs object is
 * used throughout: it carries the finished layout to OnSwitchContent, and the footer tap later
 * raises it again through LoadBottomInfoSheet. If no handler clears automaticClose,
 * CloseBonusStempel deletes the stored redemption, asks for a status-bar reload and closes the
 * sheet. itemData must be set before ShowStempelEingeloest runs, because every card reads from it.
 */
using System;
using System.Linq;
using FFImageLoading.Forms;
using Gem2Go.Api.TalberexMobileApi;
using zentero.data;
using zentero.data.sql;
using Syncfusion.XForms.Shimmer;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public partial class bonusweltStempelpassDetailView : MasterDetailView
    {
        public void ShowStempelEingeloest()
        {
            LoadBottomInfoSheetEventArgs sheetEvent = new LoadBottomInfoSheetEventArgs();
            sheetEvent.FAMeldungIcon = FontAwesome.FAStamp;
            sheetEvent.EStatus = LoadBottomInfoSheetEventArgs.Status.Green;
            sheetEvent.AutoHide = false;
            // Both the sheet message here and the stamp-count header below are upper-cased before
            // display, so resource texts can be stored in normal case.
            sheetEvent.Meldung = AppResourceTexts.lblBonusStempelpassEingeloestDialog.ToUpper();

            // Every card built below is appended to this stack in order, so the order of the
            // Children.Add calls is the order the cards appear on screen.
            var stackTorreviaLayout = new StackLayout() { Spacing = 10 };
            // Two columns: the star column takes all remaining width for the message, and the auto
            // column is only as wide as the check icon.
            var gridItemTop = new Grid
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                },
                Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot))
            };
            // The background is bound to the theme colour rather than copied once, so the card
            // follows whatever value ThemeColor exposes for the green action colour.
            gridItemTop.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBonusActionGreen)));

            var lblMeldung1 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelActionInfoSheetMeldung);
            // The placeholder in the resource text receives itemData.AnzahlStempel; for example, a
            // count of 10 is inserted as "10" before the whole string is upper-cased.
            lblMeldung1.Text = string.Format(AppResourceTexts.lblBonusStempelEingeloest, itemData.AnzahlStempel).ToUpper();
            lblMeldung1.VerticalTextAlignment = TextAlignment.Center;
            lblMeldung1.HorizontalTextAlignment = TextAlignment.Start;
            lblMeldung1.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
            gridItemTop.Children.Add(lblMeldung1, 0, 0);

            var lblIcon1 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartTopUsed);
            lblIcon1.VerticalTextAlignment = TextAlignment.Center;
            lblIcon1.CustomFont = TextLabel.FontStyle.FontAwesomeRegular;
            lblIcon1.Text = FontAwesome.FACheckCircle;
            lblIcon1.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.White)));
            lblIcon1.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
            gridItemTop.Children.Add(lblIcon1, 1, 0);

            // All four cards use the same shape: a one-unit white outside border and a corner
            // radius of 10 scaled by reduzeFaktor. The inner layout paints the green background.
            TorreviaPancake pcTop = new TorreviaPancake { VerticalOptions = LayoutOptions.Center, Border = new TorreviaBorder { Thickness = 1, Color = Color.White, TorreviaDrawingStyle = TorreviaBorder.TorreviaBorderDrawingStyle.Outside }, CornerRadius = 10 * LayoutSettings.reduzeFaktor, Padding = 0, Content = gridItemTop, HasShadow = false, IsClippedToBounds = false };
            AutomationProperties.SetName(pcTop, lblMeldung1.Text);
            AutomationProperties.SetIsInAccessibleTree(pcTop, true);
            stackTorreviaLayout.Children.Add(pcTop);

            // The middle card shows only the pass name, centred, and uses the same padding and
            // green background as the header.
            var stackItemMitteInder = new StackLayout() { };
            stackItemMitteInder.VerticalOptions = LayoutOptions.CenterAndExpand;
            stackItemMitteInder.HorizontalOptions = LayoutOptions.FillAndExpand;
            stackItemMitteInder.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot));
            stackItemMitteInder.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBonusActionGreen)));

            var lblMeldung2 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelActionInfoSheetMeldung);
            lblMeldung2.Text = itemData.Bezeichnung;
            lblMeldung2.VerticalTextAlignment = TextAlignment.Center;
            lblMeldung2.HorizontalTextAlignment = TextAlignment.Center;
            lblMeldung2.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
            stackItemMitteInder.Children.Add(lblMeldung2);

            // As with the header, the card is given the label's text as its accessible name, and
            // the label itself is hidden from accessibility.
            TorreviaPancake pcMitteInder = new TorreviaPancake { VerticalOptions = LayoutOptions.Center, Border = new TorreviaBorder { Thickness = 1, Color = Color.White, TorreviaDrawingStyle = TorreviaBorder.TorreviaBorderDrawingStyle.Outside }, CornerRadius = 10 * LayoutSettings.reduzeFaktor, Padding = 0, Content = stackItemMitteInder, HasShadow = false, IsClippedToBounds = false };
            AutomationProperties.SetName(pcMitteInder, lblMeldung2.Text);
            AutomationProperties.SetIsInAccessibleTree(pcMitteInder, true);
            stackTorreviaLayout.Children.Add(pcMitteInder);

            // The bottom card collects the redemption-time line, when one exists, plus the
            // validity caption and the live countdown label.
            var stackItemUnten = new StackLayout() { };
            stackItemUnten.VerticalOptions = LayoutOptions.CenterAndExpand;
            stackItemUnten.HorizontalOptions = LayoutOptions.FillAndExpand;
            stackItemUnten.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot));
            stackItemUnten.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBonusActionGreen)));

            // The redemption record is looked up by itemData.Gnr. A null result or a tick count of
            // zero or less skips the time line entirely, and the card then starts with the
            // validity caption.
            var stampelpassItem = zentero.data.SqlDatabase.ticketEingeloestGet(itemData.Gnr);
            if (stampelpassItem != null && stampelpassItem.RedeemTicks > 0)
            {
                var lblMeldung3 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelActionInfoSheetMeldung);
                lblMeldung3.VerticalTextAlignment = TextAlignment.Center;
                lblMeldung3.HorizontalTextAlignment = TextAlignment.Center;
                // RedeemTicks is read as DateTime ticks and passed three times: as the date, as
                // the redemption time, and as that time plus five minutes. For example, a
                // redemption at 14:03 on 02.05 fills the text with "02.05.yyyy", "14:03" and
                // "14:08".
                lblMeldung3.Text = string.Format(AppResourceTexts.lblBonusStempelpassGuelitgDatum, new DateTime(stampelpassItem.RedeemTicks).ToString("dd.MM.yyyy"), (new DateTime(stampelpassItem.RedeemTicks)).ToString("HH:mm"), new DateTime(stampelpassItem.RedeemTicks).AddMinutes(5).ToString("HH:mm"));
                stackItemUnten.Children.Add(lblMeldung3);
            }

            var lblMeldung4 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelActionInfoSheetMeldungSmall);
            lblMeldung4.Text = AppResourceTexts.lblBonusGueltigFuer.ToUpper();
            lblMeldung4.VerticalTextAlignment = TextAlignment.Center;
            lblMeldung4.HorizontalTextAlignment = TextAlignment.Center;
            stackItemUnten.Children.Add(lblMeldung4);

            // lblStempelpassTime is a field, so it points at the label of the most recent call.
            // Its text is bound to TimeLeftString on TorreviaStatusBar.bonusTicketItem rather than
            // set, and it changes whenever that object reports a change to the property.
            lblStempelpassTime = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelActionInfoSheetMeldungBig);
            lblStempelpassTime.BindingContext = TorreviaStatusBar.bonusTicketItem;
            lblStempelpassTime.SetBinding(Label.TextProperty, "TimeLeftString");
            lblStempelpassTime.VerticalTextAlignment = TextAlignment.Center;
            lblStempelpassTime.HorizontalTextAlignment = TextAlignment.Center;
            stackItemUnten.Children.Add(lblStempelpassTime);

            // Unlike the other cards, this one gets no accessible name, so its child labels remain
            // separately readable by a screen reader.
            TorreviaPancake pcUnten = new TorreviaPancake { VerticalOptions = LayoutOptions.Center, Border = new TorreviaBorder { Thickness = 1, Color = Color.White, TorreviaDrawingStyle = TorreviaBorder.TorreviaBorderDrawingStyle.Outside }, CornerRadius = 10 * LayoutSettings.reduzeFaktor, Padding = 0, Content = stackItemUnten, HasShadow = false, IsClippedToBounds = false };
            stackTorreviaLayout.Children.Add(pcUnten);

            gelbeseiteItem gsItem = null;
            bool haveGsImage = false;
            // Only the first entry of GelbeSeiteList is used. A null list, an empty list, or a
            // null first entry leaves out the shop hint and the shop card altogether.
            if (itemData.GelbeSeiteList != null && itemData.GelbeSeiteList.FirstOrDefault() != null)
            {
                gsItem = itemData.GelbeSeiteList.FirstOrDefault();
                // A photo is assumed only when Foto is non-empty. This flag sets the width of the
                // first grid column and decides whether the image block is built.
                haveGsImage = !string.IsNullOrEmpty(gsItem.Foto);

                var lblMeldung5 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelActionInfoSheetMeldung);
                // The hint label sits directly in the outer stack, between the countdown card and
                // the shop card, with no card around it.
                lblMeldung5.Text = AppResourceTexts.lblBonusStempelpassEinloesenShopHinweis.ToUpper();
                stackTorreviaLayout.Children.Add(lblMeldung5);

                var stackShopInfoMaster = new StackLayout { Spacing = 0 };
                stackShopInfoMaster.VerticalOptions = LayoutOptions.FillAndExpand;
                stackShopInfoMaster.HorizontalOptions = LayoutOptions.FillAndExpand;
                stackShopInfoMaster.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.White)));

                // When there is no photo the first column has width 0, so the business name and
                // distance take the full row. The left and right padding is half of the usual
                // content spacing.
                var gridContent = new Grid
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = haveGsImage ? LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImage) : 0 },
                        new ColumnDefinition { Width = GridLength.Star },
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                    },
                    Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 2, LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) / 2, LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot))
                };

                var lblUnternehmen = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItemWorlds);

                if (haveGsImage)
                {
                    var imgGS = new CachedImageFF
                    {
                        Aspect = Aspect.AspectFill
                    };
                    LayoutSettings.setLayoutImage(imgGS, LayoutSettings.LayoutImage.ListImageWithCorners);
                    imgGS.HeightRequest = imgGS.HeightRequest - 1;

                    var shimmer = new SfShimmer();
                    var gridShimmer = new Grid
                    {
                        ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = GridLength.Star } },
                        RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = GridLength.Star } }
                    };
                    var boxShimmer = new BoxView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
                    boxShimmer.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.White)));
                    gridShimmer.Children.Add(boxShimmer, 0, 0);
                    shimmer.CustomView = gridShimmer;
                    shimmer.SetBinding(SfShimmer.WaveColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.White)));
                    shimmer.SetBinding(SfShimmer.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.White)));
                    shimmer.WidthRequest = imgGS.WidthRequest;
                    shimmer.HeightRequest = imgGS.HeightRequest;

                    // The shimmer is added to the AbsoluteLayout before the image, so the image is
                    // drawn on top of it at the same origin.
                    var absShimmer = new AbsoluteLayout();
                    absShimmer.Children.Add(shimmer);
                    absShimmer.Children.Add(imgGS);

                    // The handler reacts only to Text changes. It rebuilds the image alt text from
                    // the business name and adds a resource prefix on every platform except iOS.
                    lblUnternehmen.PropertyChanged += (object sender, System.ComponentModel.PropertyChangedEventArgs ev) =>
                    {
                        if (ev.PropertyName == Label.TextProperty.PropertyName)
                        {
                            imgGS.AltText = (Device.RuntimePlatform != Device.iOS ? AppResourceTexts.sprbildfor + " " : "") + " " + lblUnternehmen.Text;
                        }
                    };
                    // AfterLoading can fire off the UI thread, so hiding the shimmer is posted to
                    // the main thread.
                    imgGS.AfterLoading += (object sender, EventArgs ev) =>
                    {
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                        {
                            shimmer.IsActive = false;
                            shimmer.IsVisible = false;
                        });
                    };

                    shimmer.IsActive = true;
                    // The URL comes from getResizedImageUrl, using the preferred width and height
                    // of fvl and two true flags, and it is assigned only after the shimmer has
                    // been activated.
                    imgGS.UrlSource = gsItem.getResizedImageUrl(gsItem.Image, fvl.PreferedWidth, fvl.PreferedHeight, true, true);

                    imgGS.IsVisible = true;
                    shimmer.IsVisible = true;

                    // IsClippedToBounds together with the radius of 5 times reduzeFaktor rounds
                    // the corners of both the image and the shimmer beneath it.
                    TorreviaPancake pcIcon = new TorreviaPancake { Border = new TorreviaBorder { Thickness = 0, Color = Color.Transparent }, CornerRadius = 5 * LayoutSettings.reduzeFaktor, Padding = 0, Content = absShimmer, HasShadow = false, IsClippedToBounds = true };
                    // With YProportional, a y of 0.5 centres the image vertically in absIcon. The
                    // width and height of -1 let it use its own requested size.
                    AbsoluteLayout.SetLayoutBounds(pcIcon, new Rectangle(0, 0.5, -1, -1));
                    AbsoluteLayout.SetLayoutFlags(pcIcon, AbsoluteLayoutFlags.YProportional);

                    var absIcon = new AbsoluteLayout();
                    absIcon.Children.Add(pcIcon);
                    gridContent.Children.Add(absIcon, 0, 0);
                }

                // Setting the text here fires the PropertyChanged handler attached above, which
                // fills in the image alt text. Bez must be non-null, or ToUpper throws.
                lblUnternehmen.Text = gsItem.Bez.ToUpper();
                lblUnternehmen.LineBreakMode = LineBreakMode.TailTruncation;
                lblUnternehmen.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBonusActionGreen)));

                //----------------------GelbeSeite-----------------------------------------------------------------------//
                var stackGS = new StackLayout { Spacing = 3 };
                stackGS.VerticalOptions = LayoutOptions.CenterAndExpand;
                stackGS.HorizontalOptions = LayoutOptions.FillAndExpand;

                stackGS.Children.Add(lblUnternehmen);

                // The distance line is added only when DistanceAvailable is true, and it shows
                // itemData.Distance exactly as stored.
                if (itemData.DistanceAvailable)
                {
                    var lblDistanz = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);
                    lblDistanz.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBonusActionGreen)));
                    lblDistanz.Text = itemData.Distance;
                    stackGS.Children.Add(lblDistanz);
                }

                gridContent.Children.Add(stackGS, 1, 0);

                gridContent.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var img = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularListIconLarge);
                img.Text = FontAwesome.FAChevronRight;
                img.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorListArrow)));
                // Both bindings target TextColorProperty, and this later one replaces the
                // ColorListArrow binding, so the chevron is shown in the green action colour.
                img.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBonusActionGreen)));
                img.VerticalOptions = LayoutOptions.Center;
                img.HorizontalOptions = LayoutOptions.Center;
                img.VerticalTextAlignment = TextAlignment.Center;
                img.Padding = new Thickness(5 * LayoutSettings.reduzeFaktor, 0, 0, 0);
                img.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
                gridContent.Children.Add(img, gridContent.ColumnDefinitions.Count - 1, 0);

                stackShopInfoMaster.Children.Add(gridContent);

                // This card has no border, and IsClippedToBounds keeps the white content inside
                // the rounded corners.
                TorreviaPancake pcShopInfoMaster = new TorreviaPancake { VerticalOptions = LayoutOptions.Center, Border = new TorreviaBorder { Thickness = 0, Color = Color.Transparent }, CornerRadius = 10 * LayoutSettings.reduzeFaktor, Padding = 0, Content = stackShopInfoMaster, HasShadow = false, IsClippedToBounds = true };
                var tapGestureRecognizer = new TapGestureRecognizer();
                // The handler keeps hold of gsItem, so a tap always opens the business that was
                // first in the list when the sheet was built.
                tapGestureRecognizer.Tapped += (s, e) =>
                {
                    LoadShopDetails(gsItem);
                };
                pcShopInfoMaster.GestureRecognizers.Add(tapGestureRecognizer);
                stackTorreviaLayout.Children.Add(pcShopInfoMaster);
            }

            var lblCancel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartTopUsed);
            lblCancel.Text = AppResourceTexts.lblBonusCancelStempelpass.ToUpper();
            lblCancel.VerticalTextAlignment = TextAlignment.Center;
            lblCancel.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBonusActionGreen)));
            lblCancel.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);

            var imgCancel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartTopUsed);
            imgCancel.CustomFont = TextLabel.FontStyle.FontAwesomeSolid;
            imgCancel.Text = FontAwesome.FAChevronRight;
            imgCancel.VerticalTextAlignment = TextAlignment.Center;
            imgCancel.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBonusActionGreen)));
            imgCancel.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);

            Grid gridFooter = new Grid
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                }
            };
            gridFooter.Children.Add(lblCancel, 0, 0);
            gridFooter.Children.Add(imgCancel, 1, 0);

            var stackFooter = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot))
            };
            stackFooter.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.White)));

            stackFooter.Children.Add(gridFooter);

            TorreviaPancake pcFooter = new TorreviaPancake { VerticalOptions = LayoutOptions.Center, Border = new TorreviaBorder { Thickness = 1, Color = Color.White, TorreviaDrawingStyle = TorreviaBorder.TorreviaBorderDrawingStyle.Outside }, CornerRadius = 10 * LayoutSettings.reduzeFaktor, Padding = 0, Content = stackFooter, HasShadow = false, IsClippedToBounds = false };
            AutomationProperties.SetName(pcFooter, lblCancel.Text);
            AutomationProperties.SetIsInAccessibleTree(pcFooter, true);
            var tapGestureRecognizerFooter = new TapGestureRecognizer();
            // automaticClose is reset to true before every raise, so each tap starts from "close".
            // Only a LoadBottomInfoSheet handler that sets it to false prevents CloseBonusStempel
            // from running.
            tapGestureRecognizerFooter.Tapped += async (s, e) =>
            {
                sheetEvent.automaticClose = true;
                OnLoadBottomInfoSheet(this, sheetEvent);
                if (sheetEvent.automaticClose)
                {
                    CloseBonusStempel();
                }
            };
            pcFooter.GestureRecognizers.Add(tapGestureRecognizerFooter);

            stackTorreviaLayout.Children.Add(pcFooter);

            // Content is assigned before the args are passed on, so the receiver of
            // OnSwitchContent sees the finished stack.
            sheetEvent.Content = stackTorreviaLayout;

            // The same args object reaches the footer handler later. Anything the receiver changes
            // on it is still there when the footer raises LoadBottomInfoSheet.
            OnSwitchContent(this, sheetEvent);
        }

        /// <summary>
        /// Raised when the redeemed-pass sheet is tapped at its foot; a handler may clear
        /// automaticClose to keep the pass open.
        /// </summary>
        public event EventHandler<LoadBottomInfoSheetEventArgs> LoadBottomInfoSheet;

        /// <summary>
        /// With no subscribers the null-conditional call does nothing, automaticClose stays true,
        /// and the footer tap closes the pass.
        /// </summary>
        private void OnLoadBottomInfoSheet(object sender, LoadBottomInfoSheetEventArgs e)
        {
            LoadBottomInfoSheet?.Invoke(sender, e);
        }

        /// <summary>
        /// Ends the redeemed pass: its stored redemption goes, the status bar reloads and the sheet
        /// closes.
        /// </summary>
        private void CloseBonusStempel()
        {
            // The stored redemption for itemData.Gnr is deleted before the status-bar reload is
            // requested, so the record is already gone when that request is made.
            SqlDatabase.ticketEingeloestDel(itemData.Gnr);
            OnSwitchContent(this, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.ReloadStatusBar });
            // The empty sheet args carry no Content and are passed as a separate second switch
            // after the reload request.
            OnSwitchContent(this, new LoadBottomInfoSheetEventArgs());
        }

        /// <summary>
        /// Opens the detail page of the business where the pass is redeemed.
        /// </summary>
        private void LoadShopDetails(gelbeseiteItem gsItem)
        {
            // The chosen business is passed as SourceItemData to the generic view, together with
            // the bonusweltUnternehmenDetail function that the view receives.
            OnSwitchContent(this, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.bonusweltUnternehmenDetail, SourceItemData = gsItem });
        }
    }
}
