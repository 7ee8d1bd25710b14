/*
 * Building blocks shared by the bonus-world detail pages (coupon, prize draw): the third-level bar
 * that carries the page's main action, the validity label, the validity test and the HTML blocks
 * for text and disclaimer.
 */
using System;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public abstract partial class MasterDetailView : ViewContainer
    {
        /// <summary>
        /// Fills and shows the third-level bar with the action text and a gift icon. The tap
        /// handler is attached only when the action is possible (tapped not null).
        /// </summary>
        protected void addBonusThirdLevelBar(string text, EventHandler tapped)
        {
            Grid grid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions = { new RowDefinition { Height = GridLength.Star } },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                Padding = new Thickness(20 * LayoutSettings.reduzeFaktor, 0, 20 * LayoutSettings.reduzeFaktor, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            TextLabel lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartTopUsed);
            lblTitle.LineBreakMode = LineBreakMode.TailTruncation;
            lblTitle.VerticalTextAlignment = TextAlignment.Center;
            lblTitle.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.Instance.ColorActionBarText)));
            lblTitle.Text = text;
            grid.Children.Add(lblTitle, 0, 0);

            FontAwesomeIconTextLabel icon = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightAction, null);
            icon.VerticalTextAlignment = TextAlignment.Center;
            icon.CustomFontSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation) / 2;
            icon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.Instance.ColorActionBarText)));
            icon.Text = FontAwesome.FAGift;
            grid.Children.Add(icon, 1, 0);
            AutomationProperties.SetName(grid, text);

            slThirdLevelBar.Children.Clear();
            slThirdLevelBar.GestureRecognizers.Clear();
            if (tapped != null)
            {
                TapGestureRecognizer tgr = new TapGestureRecognizer();
                tgr.Tapped += tapped;
                slThirdLevelBar.GestureRecognizers.Add(tgr);
            }

            slThirdLevelBar.Children.Add(grid);
            ShowThirdLevelMenu();
        }

        /// <summary>
        /// Empties and hides the third-level bar once its action is done.
        /// </summary>
        protected void removeBonusThirdLevelBar()
        {
            slThirdLevelBar.Children.Clear();
            slThirdLevelBar.GestureRecognizers.Clear();
            HideThirdLevelMenu();
        }

        /// <summary>
        /// True when now lies between the given start and end (DateTime.MinValue means open).
        /// </summary>
        protected static bool isBonusGueltig(DateTime gueltigAb, DateTime gueltigBis)
        {
            return (gueltigBis == DateTime.MinValue || gueltigBis.ToLocalTime() >= DateTime.Now)
                && (gueltigAb == DateTime.MinValue || gueltigAb.ToLocalTime() <= DateTime.Now);
        }

        /// <summary>
        /// Adds the info block of a bonus entry: the "valid until" label (when the entry has an
        /// end), the given views and the points (when there are any). Nothing is added when all are
        /// missing.
        /// </summary>
        protected void addBonusInfoContainer(DateTime gueltigBis, decimal punkte, params View[] views)
        {
            StackLayout slInfo = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            if (gueltigBis != DateTime.MinValue)
            {
                slInfo.Children.Add(getBonusDetailLabel(AppResourceTexts.lblBonusGueltigBis + " " + gueltigBis.ToLocalTime().ToString("dd.MM.yyyy") + " " + gueltigBis.ToLocalTime().ToString("HH:mm") + AppResourceTexts.lblClock));
            }
            foreach (View view in views)
            {
                slInfo.Children.Add(view);
            }
            if (punkte > 0)
            {
                slInfo.Children.Add(getBonusDetailLabel(AppResourceTexts.lblBonusPunkte + ": " + ((int)punkte).ToString()));
            }
            if (slInfo.Children.Count > 0)
            {
                addBonusContainer(ContainerType.Content, slInfo);
            }
        }

        protected static TextLabel getBonusDetailLabel(string text)
        {
            TextLabel label = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
            label.Text = text;
            label.HorizontalTextAlignment = TextAlignment.Start;
            return label;
        }

        /// <summary>
        /// Asks the user to confirm (yes/no, or ok/cancel on the third platform) and runs the action
        /// on yes.
        /// </summary>
        protected static void confirmAction(string text, Action onYes)
        {
            App.GetMessageBoxDialog(AppResourceTexts.dlgTitleNote, text,
                DeviceExtensions.OnPlatform(App.MessageBoxButtons.Yes | App.MessageBoxButtons.No, App.MessageBoxButtons.Yes | App.MessageBoxButtons.No, App.MessageBoxButtons.Ok | App.MessageBoxButtons.Cancel),
                (se, em) =>
                {
                    if (em.ButtonClicked == DeviceExtensions.OnPlatform(App.MessageBoxButtons.Yes, App.MessageBoxButtons.Yes, App.MessageBoxButtons.Ok))
                    {
                        onYes();
                    }
                });
        }

        /// <summary>
        /// Adds one full-width HTML block for each non-empty text (e.g. text and disclaimer).
        /// </summary>
        protected void addHtmlBlocks(params string[] htmlTexts)
        {
            foreach (string html in htmlTexts)
            {
                if (!string.IsNullOrEmpty(html))
                {
                    WebViewRender htmlView = new WebViewRender();
                    htmlView.HtmlBodyContent = html;
                    addContainer(ContainerType.FullWidth, htmlView, null, null, null);
                }
            }
        }
    }
}
