/*
 * Builds a Xamarin.Forms row template that is shared by many list views. Each row is a grid: the
 * left column holds a date badge, a rank badge or a photo (or none), and the right column holds a
 * stack of bound labels with an optional favourite star. The subclass type (checked with `is`)
 * decides padding, which labels appear, whether the title wraps to two lines and whether an arrow
 * is added. Colours come from bindings to the ThemeColor singleton, so rows restyle when the theme
 * changes. When collectionvItems is set, the template yields a bare view for a CollectionView;
 * otherwise it wraps the grid in a ViewCell for lvItems.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Gem2Go.views;
using zentero.data.sql;
using Image = Xamarin.Forms.Image;
using XF.Material.Forms.UI.Dialogs;
using Switch = Xamarin.Forms.Switch;

namespace Gem2Go.views
{
    public abstract partial class MasterListView : ViewContainer
    {

        /// <summary>
        /// Returns a template for one row; even picks the ColorBackgroundEven or ColorBackgroundOdd
        /// theme colour, so callers can alternate row shading by building one template per parity.
        /// </summary>
        private DataTemplate BonusTemplate(bool even)
        {
            // The factory runs once per realised row, so every `this is`, Items and
            // ListPicturesTyp() check below is evaluated again for each row.
            return new DataTemplate(() =>
            {
                // Left padding is ContentSpacingLeft, halved for the five bonuswelt lists listed
                // here (for example, 20 becomes 10). Right padding is ContentSpacingRight, but it
                // drops to 0 for coupon and Praemien lists. It also drops to 0 when the first
                // entry in Items is a bonusWalletCouponItem. When Items is null or empty, the
                // right spacing is kept.
                Grid itemRow = new Grid()
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    Padding = new Thickness(LayoutSettings.getLayoutWidth(
                                                LayoutSettings.LayoutWidth.ContentSpacingLeft)
                                                / (this is bonusweltCouponListView || this is bonusweltStempelpassListView || this is bonusweltGewinnspielListView || this is bonusweltPraemienListView || this is bonusweltUnternehmenListView ? 2 : 1),
                                                0,
                                                this is bonusweltCouponListView || this is bonusweltPraemienListView || (Items != null && Items.Any() && Items[0].GetType() == typeof(bonusWalletCouponItem)) ? 0 : LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight),
                                                0),
                };
                // Row shading is bound rather than assigned, so it follows theme changes without
                // rebuilding the template.
                itemRow.SetBinding(Grid.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                // Column 0 is the image column and is 0 wide when ListPicturesTyp() is None.
                // Column 1 is Star and takes the rest for the text block.
                itemRow.ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition{
                         Width = ListPicturesTyp() != eListImageTyp.None ? (ListPicturesTyp() == eListImageTyp.Foto ? LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImage) : LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImage)) : 0,
                    },
                    new ColumnDefinition(),
                };
                // A non-null collectionvItems means the template serves the CollectionView;
                // otherwise it serves lvItems, and the platform handling below depends on
                // HasUnevenRows.
                if (collectionvItems != null)
                {
                    itemRow.RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition{
                            // With setRowHeight, every row gets the fixed ListItem height;
                            // otherwise it sizes to content, and a minimum height is enforced near
                            // the end of the template.
                            Height = collectionvItems.setRowHeight ? LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) : GridLength.Auto
                        },
                    };
                }
                else
                {
                    // A default RowDefinition is Star, so in the ListView path the row fills the
                    // cell height unless the platform branches switch it to Auto.
                    itemRow.RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition()
                    };
                    // Only the first and third platform slots get an action, and both do the same
                    // thing: uneven ListView rows need an Auto row so the cell can grow to its
                    // content.
                    DeviceExtensions.OnPlatform(
                            () =>
                            {
                                if (lvItems.HasUnevenRows)
                                {
                                    itemRow.RowDefinitions[0].Height = GridLength.Auto;
                                }
                            },
                            null,
                            () =>
                            {
                                if (lvItems.HasUnevenRows)
                                {
                                    itemRow.RowDefinitions[0].Height = GridLength.Auto;
                                }
                            },
                            null
                        );
                }
                // The title label is created early because the photo branch hooks its
                // PropertyChanged to keep the image alt text in step with the title.
                TextLabel lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItemWorlds);

                if (ListPicturesTyp() != eListImageTyp.None)
                {
                    // img stays null if ListPicturesTyp() is not one of the three handled values;
                    // then column 0 stays empty even though it has width.
                    View img = null;
                    if (ListPicturesTyp() == eListImageTyp.Datum)
                    {
                        // Two equal rows stack day over month; the day sits at the bottom of the
                        // top row and the month at the top of the bottom row, so the pair meets in
                        // the centre of the badge.
                        var layout = new Grid
                        {
                            RowSpacing = 0,
                            ColumnSpacing = 0,
                            ColumnDefinitions = {
                                new ColumnDefinition {
                                        Width = new GridLength (1,GridUnitType.Star)
                                }},
                            Padding = new Thickness(5 * LayoutSettings.reduzeFaktor, 0, 0, 0),
                            RowDefinitions = new RowDefinitionCollection
                            {
                                new RowDefinition (),
                                new RowDefinition (),
                            }
                        };
                        var lblDay = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListDateItem);
                        lblDay.SetBinding(TextLabel.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                        // The converter formats DateListViewDate with "dd", and stringFormat then
                        // appends a dot; for example, a converter result of 07 is shown as 07.
                        lblDay.SetBinding(TextLabel.TextProperty, new Binding("DateListViewDate", mode: BindingMode.OneWay, converter: listSourceValueConverter, converterParameter: "dd", stringFormat: "{0}."));
                        lblDay.HorizontalOptions = LayoutOptions.Center;
                        lblDay.VerticalOptions = LayoutOptions.End;
                        layout.Children.Add(lblDay, 0, 0);
                        var lblMonth = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListDateItem);
                        lblMonth.SetBinding(TextLabel.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                        // Same source with "MM"; with the day label this shows, for example, 07.
                        // above 03.
                        lblMonth.SetBinding(TextLabel.TextProperty, new Binding("DateListViewDate", mode: BindingMode.OneWay, converter: listSourceValueConverter, converterParameter: "MM", stringFormat: "{0}."));
                        lblMonth.HorizontalOptions = LayoutOptions.Center;
                        lblMonth.VerticalOptions = LayoutOptions.Start;
                        layout.Children.Add(lblMonth, 0, 1);

                        // The frame outline is bound to ColorDetailText like the digits, so border
                        // and text always match.
                        img = new ExtendedFrame
                        {
                            Content = layout,
                            BorderWidth = 1,
                            BorderRadius = 10,
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.Center,
                            Padding = 0
                        };
                        img.BackgroundColor = Color.Transparent;
                        img.SetBinding(ExtendedFrame.OutlineColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                        // Badge side is one eighth of the app container width; for a width of 400,
                        // the badge is 50 by 50.
                        img.WidthRequest = LayoutSettings.appContainerWidth * 0.125;
                        img.HeightRequest = LayoutSettings.appContainerWidth * 0.125;
                    }
                    else if (ListPicturesTyp() == eListImageTyp.Ranking)
                    {
                        // Single-cell grid that centres the Ranking number; the left padding
                        // matches the date badge so both badge types line up.
                        var layout = new Grid
                        {
                            RowSpacing = 0,
                            ColumnSpacing = 0,
                            ColumnDefinitions = {
                                new ColumnDefinition {
                                        Width = new GridLength (1,GridUnitType.Star)
                                }},
                            Padding = new Thickness(5 * LayoutSettings.reduzeFaktor, 0, 0, 0),
                            RowDefinitions = new RowDefinitionCollection
                            {
                                new RowDefinition ()
                            }
                        };

                        var lblRanking = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListRankingItem);
                        lblRanking.SetBinding(TextLabel.TextProperty, "Ranking");
                        lblRanking.SetBinding(TextLabel.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction"));
                        lblRanking.HorizontalOptions = LayoutOptions.Center;
                        lblRanking.VerticalOptions = LayoutOptions.Center;
                        layout.Children.Add(lblRanking, 0, 0);
                        // Same 12.5% square as the date badge, but with a thicker border tinted
                        // ColorAction to match the number.
                        img = new ExtendedFrame
                        {
                            Content = layout,
                            BorderWidth = 2,
                            BorderRadius = 10,
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.Center,
                            Padding = 0
                        };
                        img.SetBinding(ExtendedFrame.OutlineColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction"));
                        img.WidthRequest = LayoutSettings.appContainerWidth * 0.125;
                        img.HeightRequest = LayoutSettings.appContainerWidth * 0.125;
                    }
                    else if (ListPicturesTyp() == eListImageTyp.Foto)
                    {
                        // Photo path: a cached image layered over a shimmer placeholder, with a
                        // font icon fallback, all inside a rounded clipping container.
                        CachedImageFF s = new CachedImageFF();
                        s.Aspect = Aspect.AspectFill;
                        // setLayoutImage supplies the image size; every later size in this branch
                        // (shimmer, fallback icon, type badge) is derived from s after the
                        // one-unit height reduction on the next line, so this order must be kept.
                        LayoutSettings.setLayoutImage(s, LayoutSettings.LayoutImage.ListImageWithCorners);
                        s.HeightRequest = s.HeightRequest - 1;

                        // The shimmer's custom view is a single box coloured like the row, so
                        // while loading only the wave colour stands out against the row
                        // background.
                        Syncfusion.XForms.Shimmer.SfShimmer shimmer = new Syncfusion.XForms.Shimmer.SfShimmer();
                        Grid g = new Grid()
                        {
                            ColumnDefinitions = new ColumnDefinitionCollection
                            {
                                new ColumnDefinition { Width = GridLength.Star },
                            },
                            RowDefinitions = new RowDefinitionCollection
                            {
                                new RowDefinition { Height = GridLength.Star },
                            }
                        };
                        var taaa = new BoxView
                        {
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.FillAndExpand
                        };
                        taaa.SetBinding(BoxView.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));

                        g.Children.Add(taaa, 0,0);
                        shimmer.CustomView = g;
                        shimmer.SetBinding(Syncfusion.XForms.Shimmer.SfShimmer.WaveColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
                        shimmer.SetBinding(Syncfusion.XForms.Shimmer.SfShimmer.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                        // Shimmer is sized to the image and added to the AbsoluteLayout before s,
                        // so the loaded image is drawn over it.
                        shimmer.WidthRequest = s.WidthRequest;
                        shimmer.HeightRequest = s.HeightRequest;
                        var imgLayout = new AbsoluteLayout();
                        imgLayout.Children.Add(shimmer);
                        imgLayout.Children.Add(s);
                        // Praemien rows get a type badge in the image's top-right corner, bound to
                        // TypIcon and shown only when TypIconVisible is true.
                        if (this is bonusweltPraemienListView)
                        {
                            var typBox = new BoxView
                            {
                                Color = ThemeColor.Instance.ColorBonusWeltMainColor,
                                Opacity = 0.65
                            };
                            // SizeProportional with a size of 1,1 makes the tinted box fill its
                            // container at 65% opacity.
                            AbsoluteLayout.SetLayoutBounds(typBox, new Rectangle(0, 0, 1, 1));
                            AbsoluteLayout.SetLayoutFlags(typBox, AbsoluteLayoutFlags.SizeProportional);
                            // CornerRadius is given as top-left, top-right, bottom-left,
                            // bottom-right, so only the top-right corner (which meets the image's
                            // rounded corner) and the inner bottom-left corner are rounded.
                            var typBackground = new TorreviaPancake
                            {
                                Border = new TorreviaBorder
                                {
                                    Thickness = 0,
                                    Color = Color.Transparent
                                },
                                CornerRadius = new CornerRadius(0, 5 * LayoutSettings.reduzeFaktor, 5 * LayoutSettings.reduzeFaktor, 0),
                                Padding = 0,
                                Content = typBox,
                                HasShadow = false,
                                IsClippedToBounds = true
                            };
                            AbsoluteLayout.SetLayoutBounds(typBackground, new Rectangle(0, 0, 1, 1));
                            AbsoluteLayout.SetLayoutFlags(typBackground, AbsoluteLayoutFlags.SizeProportional);
                            // Icon size is one eighth of the image height; for example, an image
                            // height of 80 gives a font size of 10.
                            var typIcon = new FontAwesomeIconTextLabel
                            {
                                CustomFont = TextLabel.FontStyle.FontAwesomeSolid,
                                CustomFontSize = s.HeightRequest / 8,
                                TextColor = Color.White
                            };
                            typIcon.SetBinding(TextLabel.TextProperty, "TypIcon");
                            typIcon.VerticalTextAlignment = TextAlignment.Center;
                            typIcon.HorizontalTextAlignment = TextAlignment.Center;
                            var typIconLayout = new StackLayout
                            {
                                HorizontalOptions = LayoutOptions.CenterAndExpand,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                Children = {
                                    typIcon
                                }
                            };
                            AbsoluteLayout.SetLayoutBounds(typIconLayout, new Rectangle(0, 1, 1, 1));
                            AbsoluteLayout.SetLayoutFlags(typIconLayout, AbsoluteLayoutFlags.SizeProportional);
                            var rightTop = new AbsoluteLayout
                            {
                                VerticalOptions = LayoutOptions.Start,
                                HorizontalOptions = LayoutOptions.End,
                                Children = {
                                    typBackground,
                                    typIconLayout
                                }
                            };
                            // Position is proportional (x = 1 puts it at the right, y = 0 at the
                            // top); the width and height of -1 are AbsoluteLayout.AutoSize, so the
                            // size comes from WidthRequest and HeightRequest below.
                            AbsoluteLayout.SetLayoutBounds(rightTop, new Rectangle(1, 0, -1, -1));
                            AbsoluteLayout.SetLayoutFlags(rightTop, AbsoluteLayoutFlags.PositionProportional);
                            // The badge is square: the icon size plus 5 × reduzeFaktor of margin
                            // on each side; with a font size of 10 and a reduzeFaktor of 1, that
                            // is 20 by 20.
                            rightTop.HeightRequest = typIcon.CustomFontSize + 2 * (5 * LayoutSettings.reduzeFaktor);
                            rightTop.WidthRequest = rightTop.HeightRequest;
                            // A one-unit nudge right and up pushes the badge into the clipped
                            // corner so no image edge shows around it.
                            rightTop.TranslationX = 1;
                            rightTop.TranslationY = -1;
                            rightTop.SetBinding(AbsoluteLayout.IsVisibleProperty, "TypIconVisible");
                            imgLayout.Children.Add(rightTop);
                        }
                        // Font icon fallback for items without a photo; FAHasImage controls
                        // whether it shows.
                        var imgFA = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidListIcon);
                        // Hooked before the Title binding is set, so every title value that the
                        // binding delivers updates the alt text of both the photo and the fallback
                        // icon. Outside iOS, the text is prefixed with a resource string.
                        lblTitle.PropertyChanged += (object sender, System.ComponentModel.PropertyChangedEventArgs ev) => {
                            if (ev.PropertyName == TextLabel.TextProperty.PropertyName)
                            {
                                s.AltText = imgFA.AltText = (Device.RuntimePlatform != Device.iOS ? AppResourceTexts.sprbildfor + " " : "") + " " + lblTitle.Text;
                            }
                            };
                        // AfterLoading may not be raised on the UI thread, so hiding and stopping
                        // the shimmer is marshalled to the main thread.
                        s.AfterLoading += (object sender, EventArgs ev) => { Device.BeginInvokeOnMainThread(() => {
                            shimmer.IsActive = false;
                            shimmer.IsVisible = false;
                        }); };
                        // The shimmer only animates for items with an image; rows without one
                        // never show the loading wave.
                        shimmer.SetBinding(Syncfusion.XForms.Shimmer.SfShimmer.IsActiveProperty, "HasImage");

                        // The cache source comes from Image through imageSrcConverter, and OneWay
                        // is enough because the view never writes back.
                        s.SetBinding(CachedImageFF.CacheUrlSource, "Image", converter: imageSrcConverter, mode: BindingMode.OneWay);
                        s.SetBinding(CachedImageFF.IsVisibleProperty, "HasImage");
                        shimmer.SetBinding(CachedImageFF.IsVisibleProperty, "HasImage");
                        imgFA.Padding = new Thickness(5 * LayoutSettings.reduzeFaktor);
                        // The fallback glyph is half the image height; for example, 80 gives 40.
                        imgFA.CustomFontSize = s.HeightRequest / 2;
                        imgFA.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorListArrow"));
                        imgFA.VerticalOptions = LayoutOptions.CenterAndExpand;
                        imgFA.HorizontalOptions = LayoutOptions.CenterAndExpand;
                        imgFA.VerticalTextAlignment = TextAlignment.Center;
                        imgFA.HorizontalTextAlignment = TextAlignment.Center;
                        imgFA.SetBinding(Label.TextProperty, "FAImage");
                        imgFA.SetBinding(Label.IsVisibleProperty, "FAHasImage");
                        // The wrapper has the same size as the photo, so the icon centres in the
                        // same area that the image would fill.
                        var imgOrFAImgLayout = new StackLayout { Spacing = 0, WidthRequest = s.WidthRequest, HeightRequest = s.HeightRequest, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };
                        imgOrFAImgLayout.SetBinding(Button.IsVisibleProperty, "FAHasImage");
                        imgOrFAImgLayout.Children.Add(imgFA);
                        imgLayout.Children.Add(imgOrFAImgLayout);
                        // The outer container rounds all corners by 5 × reduzeFaktor and clips its
                        // children, which is what makes the photo, shimmer and badge appear
                        // rounded.
                        img = new TorreviaPancake
                        {
                            Border = new TorreviaBorder
                            {
                                Thickness = 0,
                                Color = Color.Transparent
                            },
                            CornerRadius = 5 * LayoutSettings.reduzeFaktor,
                            Padding = 0,
                            Content = imgLayout,
                            HasShadow = false,
                            IsClippedToBounds = true
                        };
                    }
                    if (img != null)
                    {
                        // Anchored at x = 0 and vertically centred (y = .5 proportional),
                        // auto-sized, so the badge or photo sits in the middle of the row height
                        // in column 0.
                        AbsoluteLayout.SetLayoutBounds(img, new Rectangle(0, .5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                        AbsoluteLayout.SetLayoutFlags(img, AbsoluteLayoutFlags.YProportional);
                        itemRow.Children.Add(new AbsoluteLayout
                        {
                            Children =
                            {
                                img
                            }
                        }, 0, 0);
                    }
                }

                // Inner grid: an Auto column for the optional favourite star, then a Star column
                // for the labels, so the text starts right after the star or at the left edge when
                // no star is added.
                Grid after = new Grid()
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition{ Width = GridLength.Auto },
                        new ColumnDefinition{ Width = GridLength.Star },
                    },
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // Only the five bonuswelt lists named here reserve the star slot.
                if (this is bonusweltUnternehmenListView || this is bonusweltCouponListView || this is bonusweltStempelpassListView || this is bonusweltGewinnspielListView || this is bonusweltPraemienListView)
                {
                    var fav = new StackLayout { Spacing = 0, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
                    var favText = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItemWorlds);
                    favText.CustomFont = TextLabel.FontStyle.FontAwesomeSolid;
                    // The star glyph is fixed; only its visibility (IsFavorit) and colour are
                    // bound per item.
                    favText.Text = FontAwesome.FAStar;
                    favText.VerticalTextAlignment = TextAlignment.Start;
                    favText.SetBinding(TextLabel.IsVisibleProperty, "IsFavorit");
                    favText.SetBinding(TextLabel.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBonusWeltMainDetailTextColor"));
                    fav.Children.Add(favText);
                    // The column width is fixed to 1.2 times the glyph size (for example, 15 gives
                    // 18), so titles stay aligned whether or not the star is visible.
                    fav.MinimumWidthRequest = fav.WidthRequest = favText.CustomFontSize * 1.2;
                    // A 2-unit downward shift on iOS lines the glyph up with the first title line.
                    if (Device.RuntimePlatform == Device.iOS)
                        fav.TranslationY = 2;
                    after.Children.Add(fav, 0, 0);
                }
                var lblLayout = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };
                // Title is truncated at the tail; in ranking lists, its colour comes from the
                // item's OwnerTextColor instead of the style.
                lblTitle.SetBinding(TextLabel.TextProperty, "Title");
                lblTitle.LineBreakMode = LineBreakMode.TailTruncation;
                if (this is snRankingListView)
                    lblTitle.SetBinding(TextLabel.TextColorProperty, "OwnerTextColor");
                // These bonuswelt lists allow two title lines with 3 units of spacing; Guthaben is
                // included here but gets no later Spacing binding, so it keeps the 3.
                if (this is bonusweltGuthabenListView || this is bonusweltCouponListView || this is bonusweltPraemienListView || this is bonusweltUnternehmenListView || this is bonusweltStempelpassListView || this is bonusweltGewinnspielListView)
                {
                    lblTitle.Lines = 2;
                    lblLayout.Spacing = 3;
                }
                lblLayout.Children.Add(lblTitle);
                // Subtitle label only when the subclass reports one; it hides per item through
                // SubTitleVisible.
                if (ListHasSubtitle())
                {
                    var lblSub = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);
                    // For personListView, the subtitle wraps by word only in the two
                    // App.ApplicationRunAs modes named here; otherwise it keeps the label style's
                    // line break mode.
                    if (this is personListView)
                    {
                        if(App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNOREN || App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNORENShell)
                            lblSub.LineBreakMode = LineBreakMode.WordWrap;
                    }
                    lblSub.SetBinding(TextLabel.TextProperty, "SubTitle");
                    lblSub.SetBinding(TextLabel.IsVisibleProperty, "SubTitleVisible");
                    lblLayout.Children.Add(lblSub);
                }
                // Coupon, Stempelpass and Praemien rows add a GelbeseiteName line; these three
                // plus Unternehmen add a distance line that shows only when DistanceAvailable is
                // true.
                if (this is bonusweltUnternehmenListView || this is bonusweltCouponListView || this is bonusweltPraemienListView || this is bonusweltStempelpassListView)
                {
                    if (this is bonusweltCouponListView || this is bonusweltStempelpassListView || this is bonusweltPraemienListView)
                    {
                        var lblSubGeezA = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);
                        lblSubGeezA.LineBreakMode = LineBreakMode.TailTruncation;
                        lblSubGeezA.SetBinding(TextLabel.TextProperty, "GelbeseiteName");
                        lblSubGeezA.SetBinding(TextLabel.IsVisibleProperty, "SubVisible");
                        lblLayout.Children.Add(lblSubGeezA);
                    }

                    var lblSubzA = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);
                    lblSubzA.SetBinding(TextLabel.TextProperty, "Distance");
                    lblSubzA.SetBinding(TextLabel.IsVisibleProperty, "DistanceAvailable");
                    lblLayout.Children.Add(lblSubzA);
                    // The stack spacing is bound to the item's Spacing, which replaces the fixed 3
                    // set earlier for these lists.
                    lblLayout.SetBinding(StackLayout.SpacingProperty, "Spacing");
                }
                // Every list except ranking and the two gemeindekarte lists gets the arrow from
                // AddArrowToList.
                if (!(this is snRankingListView) && !(this is gemeindekartePermissionsListView) && !(this is gemeindekarteHistoryListView))
                {
                    this.AddArrowToList(itemRow);
                }
                // The italic GemeindeName line is always added last, so it stays at the bottom
                // below title, subtitle, the company name and distance.
                var lblSub2 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItemItalic);
                lblSub2.SetBinding(TextLabel.TextProperty, "GemeindeName");
                lblSub2.SetBinding(TextLabel.IsVisibleProperty, "GemeindeNameVisible");
                lblLayout.Children.Add(lblSub2);
                after.Children.Add(lblLayout, 1, 0);
                itemRow.Children.Add(after, 1, 0);
                
                // CollectionView rows are returned as plain views; ListView needs a Cell, hence
                // the ViewCell wrapper in the else branch.
                if (collectionvItems != null)
                {
                    // Without a fixed row height, a 1-wide extra column holds an invisible box of
                    // ListItem height. It is placed in the last column just added, so auto-sized
                    // rows never shrink below the standard list item height.
                    if (!collectionvItems.setRowHeight)
                    {
                        itemRow.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)1 });
                        BoxView bv = new BoxView() { BackgroundColor = Color.Transparent, HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) };
                        itemRow.Children.Add(bv, itemRow.ColumnDefinitions.Count - 1 ,0);
                    }
                    return itemRow;
                }
                else
                    return new ViewCell { View = itemRow };
                
            }

                );

        }
    }
    
}
