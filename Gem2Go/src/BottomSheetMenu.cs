/*
 * Turns a LoadBottomInfoSheetEventArgs into the content of the inherited sheet, stacking an
 * optional message row above any supplied view. It then sizes the sheet to that content, puts it
 * below the screen and starts the inherited OpenSheet slide-up. GetStatusColor maps the item's
 * status to the name of a ThemeColor property for the icon's colour binding.
 */
using System.Collections.Generic;
using Gem2Go.views;
using Xamarin.Forms;

namespace Gem2Go
{
    /// <summary>
    /// The page's bottom info sheet: a message (text and icon in the colour of its status) or a
    /// given content slides up from the bottom; with AutoHide it closes by itself after a few
    /// seconds. While it is open the views below are left out of the accessibility tree.
    /// </summary>
    public class BottomSheetMenu : BottomSheetMenuWorld
    {
        /// <summary>
        /// viewContainers are the page's views to mark RemoveAccessibility; null skips that step.
        /// </summary>
        public void ShowBottomInfoSheet(LoadBottomInfoSheetEventArgs sheetItem, List<MainPageViewContainer> viewContainers)
        {
            var slSheet = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0,
                                        LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot))
            };

            // A null or empty Meldung leaves out the message row, so a sheet can carry only
            // Content.
            if (!string.IsNullOrEmpty(sheetItem.Meldung))
            {
                var gMeldung = new Grid
                {
                    ColumnSpacing = 10 * LayoutSettings.reduzeFaktor,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star }
                    }
                };

                var imgStatus = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                imgStatus.Text = sheetItem.FAMeldungIcon;
                imgStatus.VerticalOptions = LayoutOptions.Center;
                imgStatus.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(GetStatusColor(sheetItem.EStatus)));
                AutomationProperties.SetIsInAccessibleTree(imgStatus, false);
                gMeldung.Children.Add(imgStatus, 0, 0);

                var lblMeldung = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelActionInfoSheetMeldung);
                lblMeldung.Text = sheetItem.Meldung;
                lblMeldung.VerticalOptions = LayoutOptions.Center;
                // Screen readers get the message from AltText, since the icon beside it is hidden.
                lblMeldung.AltText = sheetItem.Meldung;
                gMeldung.Children.Add(lblMeldung, 1, 0);

                slSheet.Children.Add(gMeldung);
            }

            if (sheetItem.Content != null)
            {
                slSheet.Children.Add(sheetItem.Content);
            }

            if (viewContainers != null)
            {
                foreach (var viewContainer in viewContainers)
                {
                    viewContainer.RemoveAccessibility = true;
                }
            }

            SheetContent = slSheet;
            // Measured at the current app width with unbounded height to get its natural height;
            // sheet padding and bar height are then added, e.g. 120 + 20 + 30 gives 170.
            var size = slSheet.Measure(LayoutSettings.appContainerWidthCurrent, double.PositiveInfinity, MeasureFlags.IncludeMargins);
            SheetHeight = size.Request.Height + sheet.Padding.VerticalThickness + LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.BottomSheetBar);
            // Starting 60 past its own height puts the sheet fully out of view, so it slides up
            // from there.
            sheet.TranslationY = SheetHeight + 60;
            // The task is discarded, so this returns without waiting for the animation or
            // auto-hide.
            _ = OpenSheet(sheetItem.AutoHide);
        }

        /// <summary>
        /// Returns a property name rather than a Color because the caller binds to it; pairs of
        /// statuses share green or red.
        /// </summary>
        private static string GetStatusColor(LoadBottomInfoSheetEventArgs.Status status)
        {
            switch (status)
            {
                case LoadBottomInfoSheetEventArgs.Status.Green:
                case LoadBottomInfoSheetEventArgs.Status.Success:
                    return nameof(ThemeColor.ColorBonusActionGreen);
                case LoadBottomInfoSheetEventArgs.Status.Red:
                case LoadBottomInfoSheetEventArgs.Status.Error:
                    return nameof(ThemeColor.ColorRed);
                case LoadBottomInfoSheetEventArgs.Status.Grey:
                    return nameof(ThemeColor.ColorNavBarInaktiv);
                // Any other status value falls back to the action colour.
                default:
                    return nameof(ThemeColor.ColorAction);
            }
        }
    }
}
