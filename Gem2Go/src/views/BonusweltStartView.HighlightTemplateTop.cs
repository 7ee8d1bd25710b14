/*
 * Builds a reusable data template for one highlight tile on the bonus start screen. Each time the
 * template makes a tile, it stacks a layered AbsoluteLayout: the image from getDarkedImage, a
 * shimmer placeholder that hides once the image finishes loading, and a bottom band holding the
 * title. The tile is wrapped in a rounded pancake view inside a one-cell Grid row. The title and
 * image come from the bound item's Title and Image properties. When the title text arrives, it
 * also sets the tile's accessibility name.
 */
#pragma warning disable CS0436 // Typ stimmt mit importiertem Typ überein.

using System;
using System.ComponentModel;
using Gem2Go.Contracts.Views;
using Syncfusion.XForms.Shimmer;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace Gem2Go.views
{
    public partial class BonusweltStartView : ViewContainer, IGemeindeStartView
    {
        protected DataTemplate getHighLightTemplateTop()
        {
            // The factory runs once per tile the list creates, so every tile gets its own controls
            // and event handlers and shares none of them.
            DataTemplate itemTemplate = new DataTemplate(() =>
            {
                // The side padding is a quarter of the content spacing; for example, a spacing of
                // 20 gives 5 units on each side.
                Grid itemRow = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition() { Width = GridLength.Star },
                    },
                    RowDefinitions =
                    {
                        new RowDefinition()
                    },
                    Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 4, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) / 4, 0)

                };

                CachedImageFF imgStart = new CachedImageFF()
                {
                    HeightRequest = isvc.PreferedHeight,
                    WidthRequest = isvc.PreferedWidth,
                    Aspect = Aspect.AspectFill,
                    VerticalOptions = LayoutOptions.Start,
                };
                // The image starts hidden from screen readers; on iOS the title handler later
                // makes it the accessible element.
                AutomationProperties.SetIsInAccessibleTree(imgStart, false);
                AbsoluteLayout.SetLayoutBounds(imgStart, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(imgStart, AbsoluteLayoutFlags.SizeProportional);

                // getDarkedImage returns the AbsoluteLayout that every later layer is added to.
                AbsoluteLayout alStart = getDarkedImage(imgStart, 0);
                AbsoluteLayout.SetLayoutBounds(alStart, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(alStart, AbsoluteLayoutFlags.SizeProportional);

                AbsoluteLayout alBackground = new AbsoluteLayout { VerticalOptions = LayoutOptions.End, HorizontalOptions = LayoutOptions.FillAndExpand };
                BoxView bvBackgroundColor = new BoxView
                {
                    Color = ThemeColor.Instance.ColorBonusWeltMainColor,
                    Opacity = 0.65,
                };

                AbsoluteLayout.SetLayoutBounds(bvBackgroundColor, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(bvBackgroundColor, AbsoluteLayoutFlags.SizeProportional);

                TorreviaPancake pnBackground = new TorreviaPancake()
                {
                    Border = new TorreviaBorder { Thickness = 0, Color = Color.Transparent },
                    CornerRadius = new CornerRadius(0, 0, (10 * LayoutSettings.reduzeFaktor), (10 * LayoutSettings.reduzeFaktor)),
                    Padding = 0,
                    Content = bvBackgroundColor,
                    HasShadow = false,
                    IsClippedToBounds = true,
                };
                AbsoluteLayout.SetLayoutBounds(pnBackground, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(pnBackground, AbsoluteLayoutFlags.SizeProportional);
                alBackground.Children.Add(pnBackground);

                StackLayout slTitle = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 5 * LayoutSettings.reduzeFaktor, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 5 * LayoutSettings.reduzeFaktor)
                };

                //bw-teaser background
                TextLabel lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelHighlightHeaderTitle, null, false);
                lblTitle.LineBreakMode = LineBreakMode.TailTruncation;
                lblTitle.VerticalTextAlignment = TextAlignment.Center;
                lblTitle.HorizontalTextAlignment = TextAlignment.Center;
                lblTitle.TextColor = Color.White;
                slTitle.Children.Add(lblTitle);

                // Only the size is proportional here, so x 0 and y 1 are absolute offsets, while
                // the width and height fill the band.
                AbsoluteLayout.SetLayoutBounds(slTitle, new Rectangle(0, 1, 1, 1));
                AbsoluteLayout.SetLayoutFlags(slTitle, AbsoluteLayoutFlags.SizeProportional);

                alBackground.Children.Add(slTitle);
                // Y proportional 1 pins the band to the bottom of the tile, and a height of -1 is
                // AbsoluteLayout's auto-size value.
                AbsoluteLayout.SetLayoutBounds(alBackground, new Rectangle(0, 1, 1, -1));
                AbsoluteLayout.SetLayoutFlags(alBackground, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
                // The band height follows the title's font size; a size of 18 gives a 36-unit
                // band.
                alBackground.HeightRequest = lblTitle.CustomFontSize * 2;

                alStart.Children.Add(alBackground);


                //Spezialfall: Shimmer Control für Image
                SfShimmer shimmerEffect = new SfShimmer();
                // The shimmer's custom view is a single star-sized cell filled by a box, so the
                // shimmer covers the whole image area.
                Grid contentView = new Grid()
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition() { Width = GridLength.Star },
                    },
                    RowDefinitions =
                    {
                        new RowDefinition(){ Height = GridLength.Star },
                    },
                };
                BoxView bvShimmerBackground = new BoxView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
                // Binding to the ThemeColor instance keeps the placeholder colour in step with
                // theme changes.
                bvShimmerBackground.SetBinding(BoxView.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorBackgroundEven)));
                contentView.Children.Add(bvShimmerBackground, 0, 0);

                shimmerEffect.CustomView = contentView;
                // The size is copied once from the image's requested size, so a later change to
                // the image size is not followed.
                shimmerEffect.WidthRequest = imgStart.WidthRequest;
                shimmerEffect.HeightRequest = imgStart.HeightRequest;
                shimmerEffect.SetBinding(SfShimmer.WaveColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorWhite)));
                shimmerEffect.SetBinding(SfShimmer.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorBackgroundEven)));

                AbsoluteLayout.SetLayoutBounds(shimmerEffect, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(shimmerEffect, AbsoluteLayoutFlags.SizeProportional);
                // Inserting at index 1 places the shimmer just above the child at index 0 and
                // below every child after it.
                alStart.Children.Insert(1, shimmerEffect);

                imgStart.AfterLoading += (object sender, EventArgs ev) =>
                       {
                           // The UI change is sent to the main thread, because the handler may be
                           // raised off it.
                           Device.BeginInvokeOnMainThread(() =>
                           {
                               // Stopping the animation as well as hiding the shimmer keeps the
                               // finished tile from animating unseen.
                               shimmerEffect.IsActive = false;
                               shimmerEffect.IsVisible = false;
                           });
                       };

                itemRow.Children.Add(new TorreviaPancake { 
                    Border = new TorreviaBorder { Thickness = 0, Color = Color.Transparent }, 
                    CornerRadius = 10 * LayoutSettings.reduzeFaktor,
                    Padding = 0,
                    Content = alStart,
                    HasShadow = false,
                    IsClippedToBounds = true,
                }, 
                0, 0);

                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                // The tap carries the item's Item property as its command parameter; the handler
                // passes the sender and event on to DoSwitchContent.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Item");
                tapGestureRecognizer.Tapped += (sender, ev) => DoSwitchContent(sender, ev);
                itemRow.GestureRecognizers.Add(tapGestureRecognizer);

                // This handler is attached before the Title binding is set, so the first bound
                // text already updates the accessibility name.
                lblTitle.PropertyChanged += (object sender, PropertyChangedEventArgs ev) =>
                {
                    if (ev.PropertyName == Label.TextProperty.PropertyName)
                    {
                        // On other platforms the whole row becomes the named element; on iOS the
                        // name goes on the image instead.
                        if (Device.RuntimePlatform != Device.iOS)
                        {
                            AutomationProperties.SetIsInAccessibleTree(itemRow, true);
                            itemRow.SetValue(AutomationProperties.NameProperty, lblTitle.Text);
                        }
                        else
                        {
                            AutomationProperties.SetIsInAccessibleTree(imgStart, true);
                            imgStart.SetValue(AutomationProperties.NameProperty, lblTitle.Text);
                        }


                    }

                };

                lblTitle.SetBinding(Label.TextProperty, new Binding("Title"));
                // isvc is passed as the binding's value converter, so the item's Image value
                // passes through it before it reaches the cache URL property.
                imgStart.SetBinding(CachedImageFF.CacheUrlSource, new Binding("Image", BindingMode.OneWay, isvc));

                // On other platforms the row is marked accessible at once, even before any title
                // text has arrived.
                if (Device.RuntimePlatform != Device.iOS)
                {
                    AutomationProperties.SetIsInAccessibleTree(itemRow, true);
                }

                return itemRow;
            });

            return itemTemplate;

        }
    }
}
