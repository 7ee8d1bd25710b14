/*
 * Builds a full-screen overlay that offers one link in two ways: as a QR code image, and as an
 * e-mail form that sends the link to the server through the given connection. The constructor
 * builds a dimmed backdrop and a centered card with a header and scrollable content. The QR code
 * and the e-mail block start shifted off-screen to opposite sides, so a caller must invoke
 * AnimateEmailAndQrCode after showing the overlay to bring them into view. Tapping the backdrop or
 * the close icon raises CloseOverlay, and removing the overlay is left to the subscriber.
 */
using zentero.data;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Gem2Go
{
    public class OverlayKioskLinker : AbsoluteLayout
    {
        /// <summary>
        /// Kept as fields because AnimateEmailAndQrCode must reset the off-screen offsets that the
        /// constructor sets on these two views.
        /// </summary>
        private StackLayout slEntryEmail;
        private ZXing.Net.Mobile.Forms.ZXingBarcodeImageView qrCode;

        public delegate void CloseOverlayDelegate();
        /// <summary>
        /// Raised only through OnCloseOverlay; with no subscriber a close tap does nothing and the
        /// overlay stays visible.
        /// </summary>
        public event CloseOverlayDelegate CloseOverlay;

        /// <summary>
        /// Link is both the QR code value and the text sent by e-mail; instanceHttpConnection is
        /// used only when the send button is clicked.
        /// </summary>
        public OverlayKioskLinker(string HeaderText, string Link, Gem2GoHttpConnection instanceHttpConnection)
        {
            // These flags are replaced at the end of the constructor by SizeProportional; with
            // bounds (0,0,1,1) both settings fill the parent from its top-left corner.
            AbsoluteLayout.SetLayoutBounds(this, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(this, AbsoluteLayoutFlags.All);

            //Close with TapGesture
            var closeTapGesture = new TapGestureRecognizer();
            FontAwesomeIconTextLabel imgClose = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightActionClose);
            imgClose.Text = FontAwesome.FATimes;
            imgClose.AltText = AppResourceTexts.sprclosewindow;
            imgClose.CustomFontSize = LayoutSettings.appContainerHeightWithoutFaktor * 0.041;
            // One recognizer instance is attached to both the backdrop and the close icon further
            // down, so a single handler serves both close paths.
            closeTapGesture.Tapped += (s, e) => { OnCloseOverlay(); };

            AbsoluteLayout alBg = new AbsoluteLayout();
            alBg.BackgroundColor = Color.Black;
            AbsoluteLayout.SetLayoutBounds(alBg, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(alBg, AbsoluteLayoutFlags.All);
            // The half-transparent backdrop is a sibling of the card, not its parent, so the card
            // itself is not dimmed.
            alBg.Opacity = 0.5;

            StackLayout slContainer = new StackLayout();
            slContainer.VerticalOptions = LayoutOptions.Center;
            slContainer.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));
            // The position is proportional, so (0.5,0.5) centers the card. The width is absolute
            // at 90% of the container width, and the height follows the content.
            AbsoluteLayout.SetLayoutBounds(slContainer, new Rectangle(0.5, 0.5, LayoutSettings.appContainerWidthWithoutFaktor * 0.9, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(slContainer, AbsoluteLayoutFlags.PositionProportional);

            //Header
            var layoutHead = new Grid
            {
                HeightRequest = LayoutSettings.appContainerHeightWithoutFaktor * 0.052,
                Padding = new Thickness(
                    LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft),
                    LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop),
                    LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight),
                    LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot))
            };
            // The headline takes an auto-sized first column, and the close icon fills the
            // star-sized second column with End alignment, which pins it to the right edge.
            layoutHead.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            layoutHead.ColumnDefinitions.Add(new ColumnDefinition());
            layoutHead.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorActionBar)));

            TextLabel lblLabelHeadline = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderTitle);
            lblLabelHeadline.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorActionBarText)));
            lblLabelHeadline.VerticalOptions = LayoutOptions.Center;
            lblLabelHeadline.HorizontalOptions = LayoutOptions.Start;
            lblLabelHeadline.Text = HeaderText;
            layoutHead.Children.Add(lblLabelHeadline, 0, 0);

            alBg.GestureRecognizers.Add(closeTapGesture);
            imgClose.GestureRecognizers.Add(closeTapGesture);
            imgClose.AltText = AppResourceTexts.sprclosewindow;
            AbsoluteLayout.SetLayoutBounds(imgClose, new Rectangle(1, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(imgClose, AbsoluteLayoutFlags.PositionProportional);
            imgClose.VerticalOptions = LayoutOptions.Center;
            imgClose.HorizontalOptions = LayoutOptions.End;
            layoutHead.Children.Add(imgClose, 1, 0);

            //Content
            StackLayout slContent = new StackLayout();
            slContent.Padding = new Thickness(
                    LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft),
                    LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop),
                    LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight),
                    LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot));

            slContent.Orientation = StackOrientation.Vertical;
            slContent.WidthRequest = LayoutSettings.appContainerWidthWithoutFaktor * 0.9;

            // Usable content width after both side spacings; for example, a container width of
            // 1000 gives a request of 900, and with spacings of 20 each, realWidth is 860.
            var realWidth = slContent.WidthRequest - LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) - LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight);


            TextLabel lblDetailContent = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBoldLinkerPopup);
            lblDetailContent.Text = AppResourceTexts.lblOpenKisokLinkIntro;
            lblDetailContent.HorizontalOptions = LayoutOptions.Center;

            //QrCode
            int qrCodeSize = (int)(realWidth * 0.3);
            // The encoder size matches the view size set just below, so the bitmap is drawn at the
            // size it is shown; with realWidth 860, qrCodeSize is (int)258.0 = 258.
            qrCode = new ZXing.Net.Mobile.Forms.ZXingBarcodeImageView()
            {
                BarcodeFormat = ZXing.BarcodeFormat.QR_CODE,
                BarcodeOptions = new ZXing.QrCode.QrCodeEncodingOptions { Height = qrCodeSize, Width = qrCodeSize },
                BarcodeValue = Link,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            qrCode.WidthRequest = qrCodeSize;
            qrCode.HeightRequest = qrCodeSize;
            qrCode.HorizontalOptions = LayoutOptions.Center;
            // Parked one full container width to the left; the e-mail block is parked to the
            // right, and AnimateEmailAndQrCode slides both back to zero.
            qrCode.TranslationX = -LayoutSettings.appContainerWidth;

            int qrCodeIncreaseMarginTop = 0;
            // Only iOS gets extra top padding on the e-mail block, equal to DetailSpacingTop;
            // other platforms use 0.
            if (Device.RuntimePlatform == Device.iOS)
            {
                qrCodeIncreaseMarginTop = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop);
            }
            slEntryEmail = new StackLayout();
            slEntryEmail.Padding = new Thickness(
                    LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft),
                    qrCodeIncreaseMarginTop,
                    LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight),
                    (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot));

            slEntryEmail.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundOdd)));
            slEntryEmail.VerticalOptions = LayoutOptions.Center;
            // The block takes 70% of realWidth minus both side spacings; with realWidth 860 and
            // spacings of 20, that is 602 - 40 = 562.
            slEntryEmail.WidthRequest = (int)(realWidth * 0.7) - LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) - LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight);


            TextLabel lblEmail = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFormInputLabel);
            lblEmail.HorizontalTextAlignment = TextAlignment.Center;
            lblEmail.Text = AppResourceTexts.frmEMail + "*";

            EntryRender entryEMail = new EntryRender()
            {
                ShowBorder = false,
                HorizontalTextAlignment = TextAlignment.Center,
                Placeholder = "name@mail.example",
                Keyboard = Keyboard.Email
            };

            // The entry is added before its label, so the label appears under the input field and
            // the send button follows below both.
            slEntryEmail.Children.Add(entryEMail);
            slEntryEmail.Children.Add(lblEmail);
            slEntryEmail.TranslationX = LayoutSettings.appContainerWidth;

            var btnDetailSend = LayoutSettings.getLayoutButton();
            btnDetailSend.Text = AppResourceTexts.frmSend;
            btnDetailSend.Clicked += async (s, e) =>
            {
                String mail;
                // If the entry text fails ContactData.emailValidationRegex, the handler stops here
                // without sending; otherwise mail holds the value to send.
                if (Tools.IsInputInvalid(entryEMail, ContactData.emailValidationRegex, out mail))
                    return;

                // The field is cleared before the request is awaited, so the visitor's address is
                // gone whether or not the sending succeeds.
                entryEMail.Text = "";
                // Only a positive result counts as sent; zero or a negative value shows the error
                // dialog. An exception from setSendLink is not caught in this handler.
                if (await instanceHttpConnection.setSendLink(Link, mail) > 0)
                {
                    // The dialog is posted to the main thread because the code after the await may
                    // not resume on the UI thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        App.GetMessageBoxDialog.Invoke(AppResourceTexts.dlgTitleNote, AppResourceTexts.lblKioskLinkEmailSent, App.MessageBoxButtons.Ok, null);
                    });
                }

                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        App.GetMessageBoxDialog.Invoke(AppResourceTexts.dlgTitleError, AppResourceTexts.lblKioskLinkEmailNotSent, App.MessageBoxButtons.Ok, null);
                    });
                }
            };

            slEntryEmail.Children.Add(btnDetailSend);

            // A horizontal row: the intro text on the left, and on the right a vertical column
            // with the QR code above the e-mail block.
            var bottomAdditional = new StackLayout()
            {
                WidthRequest = realWidth,
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };

            var extendedEmailLayout = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            bottomAdditional.Children.Add(lblDetailContent);
            extendedEmailLayout.Children.Add(qrCode);
            extendedEmailLayout.Children.Add(slEntryEmail);

            bottomAdditional.Children.Add(extendedEmailLayout);
            slContent.Children.Add(bottomAdditional);


            //Build the Overlay
            Children.Add(alBg);

            slContainer.Children.Add(layoutHead);
            // Only the content scrolls; the header stays fixed above it inside the card.
            ScrollView all = new ScrollView
            {
                Content = slContent
            };

            slContainer.Children.Add(all);
            // The card is added after the backdrop, so it is drawn on top and taps inside it do
            // not reach the backdrop's close gesture.
            Children.Add(slContainer);

            AbsoluteLayout.SetLayoutBounds(this, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(this, AbsoluteLayoutFlags.SizeProportional);
        }

        /// <summary>
        /// Both slides start together and run for 250 ms without being awaited. When animations are
        /// disabled, the views jump straight to their final position.
        /// </summary>
        public void AnimateEmailAndQrCode()
        {
            if(!App.IsAnimationEnabled())
            {
                slEntryEmail.TranslationX = 0;
                qrCode.TranslationX = 0;
                return;
            }

            slEntryEmail.TranslateTo(0, 0, 250);
            qrCode.TranslateTo(0, 0, 250);
        }

        /// <summary>
        /// Public, so other code can also close the overlay without a tap; it only raises
        /// CloseOverlay and does not remove any views itself.
        /// </summary>
        public void OnCloseOverlay()
        {
            CloseOverlay?.Invoke();
        }
    }
}
