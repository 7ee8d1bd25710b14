/*
 * Builds the item template for Bonuswelt highlight entries and forwards taps on highlights, tiles,
 * the coupon list button and the intro close button to content switching or intro removal. Each
 * template is a padded grid holding a rounded pane around a darkened image layout, which stacks
 * the image, a shimmer placeholder shown until the image loads, and a tinted title band at the
 * bottom. The title and image come from the "Title" and "Image" bindings, and the tap passes the
 * bound "Item" as command parameter. The accessible name follows the title text.
 */
using zentero.data;
using zentero.data.json;
using System;
using Gem2Go.Contracts.Views;
using Syncfusion.XForms.Shimmer;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public partial class BonusweltStartView : ViewContainer, IGemeindeStartView
    {        
        /// <summary>
        /// Highlight and tile taps take the same path: both hand sender and arguments unchanged to
        /// DoSwitchContent.
        /// </summary>
        private void OnHighlightTapped(object sender, EventArgs ev)
        {
            DoSwitchContent(sender, ev);
        }        

        private object CreateHighlightTemplate()
        {
            // Horizontal padding is a quarter of the content spacing, so a left spacing of 20
            // gives a left padding of 5.
            var itemRow = new Grid { ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = GridLength.Star } }, RowDefinitions = new RowDefinitionCollection { new RowDefinition() } }; itemRow.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 4, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) / 4, 0);
            // The image size comes from isvc's preferred size, and AspectFill crops rather than
            // letterboxes. It stays out of the accessibility tree until a title arrives.
            var imgStart = new CachedImageFF { HeightRequest = isvc.PreferedHeight, WidthRequest = isvc.PreferedWidth, Aspect = Aspect.AspectFill, VerticalOptions = LayoutOptions.Start };
            AutomationProperties.SetIsInAccessibleTree(imgStart, false);
            // Bounds (0,0,1,1) with SizeProportional make the image fill its parent from the
            // top-left corner.
            AbsoluteLayout.SetLayoutBounds(imgStart, new Rectangle(0, 0, 1, 1)); AbsoluteLayout.SetLayoutFlags(imgStart, AbsoluteLayoutFlags.SizeProportional);
            var imageLayout = getDarkedImage(imgStart);
            AbsoluteLayout.SetLayoutBounds(imageLayout, new Rectangle(0, 0, 1, 1)); AbsoluteLayout.SetLayoutFlags(imageLayout, AbsoluteLayoutFlags.SizeProportional);
            var titleLayout = new AbsoluteLayout { VerticalOptions = LayoutOptions.End, HorizontalOptions = LayoutOptions.FillAndExpand };
            // The band is 65% opaque in the Bonuswelt main color, so the white title stays
            // readable over any image.
            var shadow = new BoxView { Color = ThemeColor.Instance.ColorBonusWeltMainColor, Opacity = .65 };
            AbsoluteLayout.SetLayoutBounds(shadow, new Rectangle(0, 0, 1, 1)); AbsoluteLayout.SetLayoutFlags(shadow, AbsoluteLayoutFlags.SizeProportional);
            // Only the bottom corners are rounded, by the same 10 * reduzeFaktor as the outer
            // pane, so the band follows the clipped corners of the tile.
            var pane = new TorreviaPancake { Border = new TorreviaBorder { Thickness = 0, Color = Color.Transparent }, CornerRadius = new CornerRadius(0, 0, 10 * LayoutSettings.reduzeFaktor, 10 * LayoutSettings.reduzeFaktor), Padding = 0, Content = shadow, HasShadow = false, IsClippedToBounds = true };
            AbsoluteLayout.SetLayoutBounds(pane, new Rectangle(0, 0, 1, 1)); AbsoluteLayout.SetLayoutFlags(pane, AbsoluteLayoutFlags.SizeProportional);
            titleLayout.Children.Add(pane);
            var lblLayoutBubble = new StackLayout { HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 5 * LayoutSettings.reduzeFaktor, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 5 * LayoutSettings.reduzeFaktor) };
            var lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelHighlightHeaderTitle);
            lblTitle.LineBreakMode = LineBreakMode.TailTruncation; lblTitle.VerticalTextAlignment = TextAlignment.Center; lblTitle.HorizontalTextAlignment = TextAlignment.Center; lblTitle.TextColor = Color.White;
            lblLayoutBubble.Children.Add(lblTitle);
            titleLayout.Children.Add(lblLayoutBubble);
            AbsoluteLayout.SetLayoutBounds(lblLayoutBubble, new Rectangle(0, 1, 1, 1)); AbsoluteLayout.SetLayoutFlags(lblLayoutBubble, AbsoluteLayoutFlags.SizeProportional);
            // With y = 1 proportional and height -1, the band is pinned to the bottom at full
            // width and sizes itself. Its height request is twice the title font size.
            AbsoluteLayout.SetLayoutBounds(titleLayout, new Rectangle(0, 1, 1, -1)); AbsoluteLayout.SetLayoutFlags(titleLayout, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional); titleLayout.HeightRequest = lblTitle.CustomFontSize * 2;
            imageLayout.Children.Add(titleLayout);

            #region Shimmer
            var shimmer = new SfShimmer { };
            var grid = new Grid { ColumnDefinitions = new ColumnDefinitionCollection() { new ColumnDefinition { Width = GridLength.Star } }, RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = GridLength.Star } } };
            var shimmerBox = new BoxView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
            shimmerBox.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundEven)));
            grid.Children.Add(shimmerBox, 0, 0);
            shimmer.CustomView = grid;
            shimmer.WidthRequest = imgStart.WidthRequest;
            shimmer.HeightRequest = imgStart.HeightRequest;
            shimmer.SetBinding(SfShimmer.WaveColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));
            shimmer.SetBinding(SfShimmer.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundEven)));
            AbsoluteLayout.SetLayoutBounds(shimmer, new Rectangle(0, 0, 1, 1)); AbsoluteLayout.SetLayoutFlags(shimmer, AbsoluteLayoutFlags.SizeProportional);
            // Inserting at index 1 rather than appending places the shimmer ahead of every later
            // child, including the title band added just above, so the title is drawn over the
            // placeholder.
            imageLayout.Children.Insert(1, shimmer);
            #endregion

            // UI changes must run on the main thread, so hiding the shimmer is dispatched there.
            // Deactivating it also stops the wave animation.
            imgStart.AfterLoading += (sender, ev) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    shimmer.IsActive = false;
                    shimmer.IsVisible = false;
                });
            };

            // This handler is attached before the Title binding is set, so the first bound text
            // already sets the accessible name.
            lblTitle.PropertyChanged += (sender, ev) =>
            {
                if (ev.PropertyName == Label.TextProperty.PropertyName)
                {
                    // On platforms other than iOS the whole row is the accessible element. On iOS
                    // the image carries the name instead.
                    if (Device.RuntimePlatform != Device.iOS)
                    {
                        AutomationProperties.SetIsInAccessibleTree(itemRow, true);
                        AutomationProperties.SetName(itemRow, lblTitle.Text);
                    }
                    else
                    {
                        AutomationProperties.SetIsInAccessibleTree(imgStart, true);
                        AutomationProperties.SetName(imgStart, lblTitle.Text);
                    }
                }
            };

            lblTitle.SetBinding(Label.TextProperty, "Title");
            // isvc is passed as the binding's value converter for the "Image" value.
            imgStart.SetBinding(CachedImageFF.CacheUrlSource, "Image", BindingMode.OneWay, isvc);
            // The outer pane, rounded on all corners, clips the image, shimmer and title band
            // together.
            itemRow.Children.Add(new TorreviaPancake { Border = new TorreviaBorder { Thickness = 0, Color = Color.Transparent }, CornerRadius = 10 * LayoutSettings.reduzeFaktor, Padding = 0, Content = imageLayout, HasShadow = false, IsClippedToBounds = true }, 0, 0);
            var imgStartTapGestureRecognizer = new TapGestureRecognizer();
            // The tap passes the bound "Item" as command parameter and forwards to
            // DoSwitchContent.
            imgStartTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Item"); imgStartTapGestureRecognizer.Tapped += (sender, ev) => { DoSwitchContent(sender, ev); }; itemRow.GestureRecognizers.Add(imgStartTapGestureRecognizer);
            // On platforms other than iOS the row is accessible from the start, before any title
            // is bound.
            if (Device.RuntimePlatform != Device.iOS)
            {
                AutomationProperties.SetIsInAccessibleTree(itemRow, true);
            }

            return itemRow;
        }

        private void OnTileTapped(object sender, EventArgs ev)
        {
            DoSwitchContent(sender, ev);
        }

        private void OnCouponListClicked(Object s, EventArgs e)
        {
            // Opens the generic view with the highlight coupon list function and an empty menuItem
            // as source data.
            OnSwitchContent(this, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.getHighlightCouponList, SourceItemData = new zentero.data.sql.menuItem { } });
        }

        private void OnIntroCloseClicked(Object s, EventArgs e)
        {
            RemoveBonusweltIntro();
        }
    }
}
