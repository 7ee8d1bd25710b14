/*
 * Builds a full-screen rating dialog over a dimmed backdrop and stores the user's answer as
 * settings for user 0 before telling the subscriber. The constructor stacks a half-transparent
 * backdrop and a centred, themed card holding a header with a close icon, a text and three choice
 * buttons. One tap recognizer serves both the backdrop and the close icon. Each button runs its
 * choice through CreateButton, which then raises CloseOverlay, so the setting is saved and the
 * event logged before the subscriber reacts.
 */
using System;
using System.Collections.Generic;
using zentero.data;
using zentero.data.sql;
using Xamarin.Forms;

namespace Gem2Go
{
    /// <summary>
    /// The overlay that asks the user to rate the app: rate now (opens the store and asks no
    /// more), later (asks again in a week) or never; the close icon and a tap on the backdrop ask
    /// again the next day. Each raises CloseOverlay; removing the overlay is left to the subscriber.
    /// </summary>
    public class OverlayRating : AbsoluteLayout
    {
        public delegate void CloseOverlayDelegate();
        public event CloseOverlayDelegate CloseOverlay;

        public OverlayRating()
        {
            // Bounds (0,0,1,1) with flags All make the overlay fill its parent, but only when that
            // parent is an AbsoluteLayout.
            AbsoluteLayout.SetLayoutBounds(this, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(this, AbsoluteLayoutFlags.All);

            // This one recognizer goes on both the backdrop and the close icon, so both log the
            // same event and set the same next-day reminder.
            var closeTapGesture = new TapGestureRecognizer();
            // closed without a choice, it asks again the next day, as when closed with the back key
            closeTapGesture.Tapped += (s, e) =>
            {
                App.LogEvent("rateApp", new Dictionary<string, string> { { "closeDialog", "1" } });
                SqlDatabase.setSetting<DateTime>(0, userSetting.SettingType.RatingNextRemindDate, DateTime.Now.AddDays(1));
                OnCloseOverlay();
            };

            // The backdrop is added before the card, so the card lies above it.
            var alBg = new AbsoluteLayout { BackgroundColor = Color.Black, Opacity = 0.5 };
            AbsoluteLayout.SetLayoutBounds(alBg, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(alBg, AbsoluteLayoutFlags.All);
            alBg.GestureRecognizers.Add(closeTapGesture);
            Children.Add(alBg);

            var slContainer = new StackLayout { VerticalOptions = LayoutOptions.Center, Spacing = 0 };
            slContainer.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));
            // X and Y of 0.5 with PositionProportional centre the card. The width is absolute, for
            // example 360 when the container width is 400, and the height follows the content.
            AbsoluteLayout.SetLayoutBounds(slContainer, new Rectangle(0.5, 0.5, LayoutSettings.appContainerWidthWithoutFaktor * 0.9, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(slContainer, AbsoluteLayoutFlags.PositionProportional);

            var spacing = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop),
                                        LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot));

            // The star column lets the title take the remaining width, and the auto column fits
            // the close icon.
            var layoutHead = new Grid { Padding = spacing };
            layoutHead.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            layoutHead.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            layoutHead.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorActionBar)));

            var lblHeadline = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderTitle);
            lblHeadline.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorActionBarText)));
            lblHeadline.VerticalOptions = LayoutOptions.Center;
            lblHeadline.Text = AppResourceTexts.lblRatingHeader;
            layoutHead.Children.Add(lblHeadline, 0, 0);

            var imgClose = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightActionClose);
            imgClose.Text = FontAwesome.FATimes;
            imgClose.AltText = AppResourceTexts.sprclosewindow;
            imgClose.VerticalOptions = LayoutOptions.Center;
            imgClose.GestureRecognizers.Add(closeTapGesture);
            layoutHead.Children.Add(imgClose, 1, 0);
            slContainer.Children.Add(layoutHead);

            var slContent = new StackLayout { Padding = spacing };
            var lblText = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
            lblText.Text = AppResourceTexts.lblRatingText;
            slContent.Children.Add(lblText);

            slContent.Children.Add(CreateButton(AppResourceTexts.lblRatingBewerten, () =>
            {
                // Setting ShowRating to false stops later prompts. If App.RateApp is null, no
                // store opens, but the setting and the log entry are still written.
                SqlDatabase.setSetting(0, userSetting.SettingType.ShowRating, false);
                App.LogEvent("rateApp", new Dictionary<string, string> { { "redirectToStore", "1" } });
                App.RateApp?.Invoke();
            }));
            slContent.Children.Add(CreateButton(AppResourceTexts.lblRatingLater, () =>
            {
                // The reminder is seven days from now to the minute, for example Monday 10:00
                // becomes the next Monday 10:00.
                SqlDatabase.setSetting<DateTime>(0, userSetting.SettingType.RatingNextRemindDate, DateTime.Now.AddDays(7));
                App.LogEvent("rateApp", new Dictionary<string, string> { { "remindLater", "1" } });
            }));
            slContent.Children.Add(CreateButton(AppResourceTexts.lblRatingDenied, () =>
            {
                SqlDatabase.setSetting(0, userSetting.SettingType.ShowRating, false);
                App.LogEvent("rateApp", new Dictionary<string, string> { { "denied", "1" } });
            }));
            slContainer.Children.Add(slContent);

            Children.Add(slContainer);
        }

        /// <summary>
        /// The choice runs before CloseOverlay. If the choice throws, the event is not raised and
        /// the overlay stays.
        /// </summary>
        private Button CreateButton(string text, Action choice)
        {
            var button = LayoutSettings.getLayoutButton();
            button.Text = text;
            button.Clicked += (s, e) =>
            {
                choice();
                OnCloseOverlay();
            };
            return button;
        }

        /// <summary>
        /// With no subscriber nothing happens and the overlay stays on screen, because removing it
        /// is the subscriber's job.
        /// </summary>
        protected void OnCloseOverlay()
        {
            CloseOverlay?.Invoke();
        }
    }
}
