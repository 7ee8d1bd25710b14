/*
 * Appends a trailing column to a list row's grid and fills it with either a plain chevron or, for
 * coupon and Praemien lists and lists whose first item is a bonusWalletCouponItem, a coloured
 * bonus block. The block shows the item's points text and a coins icon beside a white chevron,
 * optionally topped by a progress strip. BonusTemplate calls this after building its two columns,
 * so the new Auto column is always the last one when children are placed. Colours, texts and
 * visibility are bound to properties of each row's item, so one template serves every row.
 */
using System;
using System.Linq;
using zentero.data.sql;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public abstract partial class MasterListView : ViewContainer
    {
        protected void AddArrowToList(Grid itemRow)
        {
            // Auto width lets this column shrink to the arrow alone or widen to the bonus block.
            itemRow.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            var arrow = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularListIconLarge);

            arrow.Text = FontAwesome.FAChevronRight;
            arrow.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorListArrow)));
            arrow.VerticalOptions = LayoutOptions.Center;
            arrow.HorizontalOptions = LayoutOptions.Center;
            arrow.VerticalTextAlignment = TextAlignment.Center;
            // Left padding is 5 × reduzeFaktor, for example 5 when reduzeFaktor is 1, so the
            // chevron keeps a gap from the text block.
            arrow.Padding = new Thickness(1 * 5 * LayoutSettings.reduzeFaktor, 0, 0, 0);
            AutomationProperties.SetIsInAccessibleTree(arrow, false);

            // Type checks use the exact runtime type of the first entry only, so derived item
            // types or mixed lists do not count; with null or empty Items, only the two list types
            // select the bonus block.
            if (this is bonusweltCouponListView || this is bonusweltPraemienListView ||
                    (Items != null && Items.Any() && Items[0].GetType() == typeof(bonusWalletCouponItem)))
            {
                var slBonusArea = new StackLayout
                {
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                slBonusArea.SetBinding(VisualElement.BackgroundColorProperty, "BonusAreaColor");

                // The right padding of ContentSpacingRight restores the spacing that BonusTemplate
                // removes from the row for these same lists, keeping the block clear of the screen
                // edge.
                var grid = new Grid()
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto},
                        new RowDefinition { Height = GridLength.Auto},
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto},
                        new ColumnDefinition { Width = GridLength.Auto},
                    },
                    ColumnSpacing = 6 * LayoutSettings.reduzeFaktor,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 6 * LayoutSettings.reduzeFaktor,
                    Padding = new Thickness(5, 5, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 5),
                    Children =
                    {
                    }
                };

                // The progress strip exists only for these two list types, not for lists picked by
                // the item-type test alone.
                if (this is bonusweltCouponListView || this is bonusweltPraemienListView)
                {
                    StackLayout slProgress = new StackLayout
                    {
                        Padding = new Thickness(1 * LayoutSettings.reduzeFaktor, 1 * LayoutSettings.reduzeFaktor, 0, 0)
                    };

                    // Transparent text colours and a zero font size keep the bar free of any
                    // percentage text.
                    var bar = new GradientProgressBar
                    {
                        BarBackgroundColor = Color.Transparent,
                        CornerRadius = 0,
                        HeightRequest = LayoutSettings.reduzeFaktor * 4,
                        TextColor = Color.Transparent,
                        AlternativeTextColor = Color.Transparent,
                        FontSize = 0,
                        VerticalOptions = LayoutOptions.Center
                    };
                    bar.SetBinding(GradientProgressBar.PercentageProperty, "Progress");
                    // Start and end colours share one binding, so the gradient renders as a single
                    // solid colour.
                    bar.SetBinding(GradientProgressBar.GradientStartColorProperty, "BonusAreaProgressColor");
                    bar.SetBinding(GradientProgressBar.GradientEndColorProperty, "BonusAreaProgressColor");

                    // Only the top-left corner is rounded, matching the outer container's top-left
                    // rounding so the strip follows its curve.
                    var pancake = new TorreviaPancake
                    {
                        Border = new TorreviaBorder { Thickness = 0, Color = Color.Transparent },
                        CornerRadius = new CornerRadius(Convert.ToSingle(5 * LayoutSettings.reduzeFaktor), 0, 0, 0),
                        Padding = 0,
                        Content = bar,
                        HasShadow = false,
                        IsClippedToBounds = true,
                    };

                    slProgress.Children.Add(pancake);

                    slBonusArea.Children.Add(slProgress);
                 
                    slProgress.SetBinding(StackLayout.IsVisibleProperty, nameof(bonusWalletCouponItem.IsProgressVisible));
                }

                var lblCoins = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListCoins);

                lblCoins.VerticalOptions = LayoutOptions.Center;
                lblCoins.HorizontalOptions = LayoutOptions.Center;
                lblCoins.VerticalTextAlignment = TextAlignment.Center;
                lblCoins.SetBinding(TextLabel.TextProperty, nameof(bonusWalletCouponItem.PunkteString));
                AutomationProperties.SetIsInAccessibleTree(lblCoins, false);
                grid.Children.Add(lblCoins, 0, 0);

                var lblCoinsGem = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListCoins);

                lblCoinsGem.VerticalOptions = LayoutOptions.Center;
                lblCoinsGem.HorizontalOptions = LayoutOptions.Center;
                lblCoinsGem.VerticalTextAlignment = TextAlignment.Center;
                lblCoinsGem.CustomFont = TextLabel.FontStyle.FontAwesomeRegular;
                lblCoinsGem.Text = FontAwesome.FACoins;
                lblCoinsGem.AltText = AppResourceTexts.lblPunkte;
                AutomationProperties.SetIsInAccessibleTree(lblCoinsGem, false);
                grid.Children.Add(lblCoinsGem, 0, 1);

                arrow.CustomFont = TextLabel.FontStyle.FontAwesomeSolid;
                // This binding replaces the ColorListArrow binding made above, so the chevron is
                // white against the bonus area background.
                arrow.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.White)));
                // Spanning both rows centres the chevron beside the points text and the coins
                // icon.
                Grid.SetRowSpan(arrow, 2);
                grid.Children.Add(arrow, 1, 0);

                slBonusArea.Children.Add(grid);

                slBonusArea.PropertyChanged += (s, ev) =>
                {
                    if (ev.PropertyName == nameof(Width))
                    {
                        var width = slBonusArea.Width;
                    }
                };

                // CornerRadius runs top-left, top-right, bottom-left, bottom-right, so only the
                // left corners are rounded and the block meets the row's right edge square.
                var rightPancake = new TorreviaPancake
                {
                    Border = new TorreviaBorder { Thickness = 0, Color = Color.Transparent },
                    CornerRadius = new CornerRadius(Convert.ToSingle(5 * LayoutSettings.reduzeFaktor), 0, Convert.ToSingle(5 * LayoutSettings.reduzeFaktor), 0),
                    Padding = 0,
                    Content = slBonusArea,
                    HasShadow = false,
                    IsClippedToBounds = true,
                };

                // Five units of vertical padding keep the block from touching the row's top and
                // bottom.
                var slBonus = new StackLayout { Spacing = 0, Padding = new Thickness(0, 5, 0, 5), VerticalOptions = LayoutOptions.CenterAndExpand };

                if (this is bonusweltPraemienListView)
                {
                    // Praemien rows can hide the whole block per item.
                    slBonus.SetBinding(StackLayout.IsVisibleProperty, nameof(bonusPraemienItem.BonusAreaProgressColorIsVisible));
                }

                slBonus.Children.Add(rightPancake);

                // Count - 1 is the column added at the start of this method; after BonusTemplate's
                // two columns, that is column 2.
                itemRow.Children.Add(slBonus, itemRow.ColumnDefinitions.Count - 1, 0);
            }
            else
            {
                itemRow.Children.Add(arrow, itemRow.ColumnDefinitions.Count - 1, 0);
            }
        }
    }
}
