/*
 * Builds the contact card shown on bonus pages and keeps reminder push switches in step.
 * addContactBlockBonus puts the header, an optional image, the name, the street and the town into
 * one rounded card that opens a contact action when tapped. Phone 1, phone 2, e-mail, private
 * e-mail, PEC and web each then get a separate rounded card below it, and a tap on each raises
 * OnSwitchContent with an ActionLoadEventArgs built in advance. UpdatePushes, started from the
 * PushPicker selection handler, refreshes every switched-on PushSwitch whose relative push date,
 * as computed by GetPushDate, equals that of the first one. getReminderPushSettings builds nothing
 * and returns an empty layout.
 */
using zentero.data;
using zentero.data.sql;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Text;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace Gem2Go.views
{
    public abstract partial class MasterDetailView : ViewContainer
    {
        /// <summary>
        /// data must not be null, because its fields are read without a check. Each part appears
        /// only when its field is non-empty. The method returns the root layout with its cards, or
        /// null when no card was built.
        /// </summary>
        protected StackLayout addContactBlockBonus(String Header, ContactBlockData data, ContactBlockVerwendung verwendung, string image = null, string altText = null)
        {
            StackLayout rootContact = new StackLayout() { Spacing = (double)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop) };
            rootContact.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundEven)));
            // This first label exists only so that Header can be tested through its Text. When the
            // header is present, a fresh label replaces it.
            TextLabel label = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
            StackLayout contentContact = new StackLayout()
            {
                Padding = new Thickness(
                    LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft),
                    (double)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop),
                    LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight),
                    (double)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot))
            };
            contentContact.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundOdd)));

            label.Text = Header;
            if (!String.IsNullOrEmpty(label.Text))
            {
                label = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                label.Text = Header;
                // The alt text appends the heading resource text, so screen readers announce the
                // label as a heading.
                label.AltText = label.Text + " " + AppResourceTexts.lblUeberschrift;
                contentContact.Children.Add(label);
            }

            if (!String.IsNullOrEmpty(image))
            {
                // The image fills the width with AspectFill. A tap opens the fullscreen photo view
                // with img.UrlSource, which is read at the moment of the tap.
                var img = new CachedImageFF();
                LayoutSettings.setLayoutImage(img, LayoutSettings.LayoutImage.SubListImage);
                img.WidthRequest = -1;
                img.HorizontalOptions = LayoutOptions.FillAndExpand;
                img.UrlSource = image;
                img.Aspect = Aspect.AspectFill;
                if (!string.IsNullOrEmpty(altText))
                {
                    // The alt text is set only when one is given, and it gets the click-to-open
                    // hint appended.
                    img.AltText = altText + ". " + AppResourceTexts.sprclicktoopen;
                }

                var tgrFotoOpen = new TapGestureRecognizer();
                tgrFotoOpen.Tapped += (sender, e) =>
                {
                    OnSwitchContent(sender, new LoadContentEventArgs(LoadContentEventArgs.SwitchTarget.FullscreenFotoView, new fotogalerieItem() { Foto = img.UrlSource }));
                };

                img.GestureRecognizers.Add(tgrFotoOpen);

                contentContact.Children.Add(img);
            }

            if (!String.IsNullOrEmpty(data.Bezeichnung))
            {
                // Bezeichnung uses the board style when there is no header, and the name style
                // below a header.
                label = LayoutSettings.getLayoutLabel((String.IsNullOrEmpty(Header) ? LayoutSettings.LabelLayout.LabelDetailViewBoard : LayoutSettings.LabelLayout.LabelDetailViewName));
                label.Text = data.Bezeichnung;
                contentContact.Children.Add(label);
            }

            // Name parts are joined with single spaces, and the trailing title is joined with a
            // comma. For example, "Dr.", "X", "Y" and "MSc" give "Dr. X Y, MSc". With only a
            // trailing title, the text begins with the comma, because Trim removes whitespace
            // only.
            StringBuilder name = new StringBuilder();
            if (!String.IsNullOrEmpty(data.TitelVorangestellt))
            {
                name.AppendFormat("{0}{1}", name.Length > 0 ? " " : "", data.TitelVorangestellt);
            }
            if (!String.IsNullOrEmpty(data.Vorname))
            {
                name.AppendFormat("{0}{1}", name.Length > 0 ? " " : "", data.Vorname);
            }
            if (!String.IsNullOrEmpty(data.Nachname))
            {
                name.AppendFormat("{0}{1}", name.Length > 0 ? " " : "", data.Nachname);
            }
            if (!String.IsNullOrEmpty(data.TitelNachgestellt))
            {
                name.AppendFormat(", {0}", data.TitelNachgestellt);
            }
            if (name.Length > 0)
            {
                label = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);

                label.Text = name.ToString().Trim();
                contentContact.Children.Add(label);
            }

            // Each street part is written with a trailing space, and the result is trimmed. "Main
            // St" and "5" give "Main St 5", and a house number alone gives just the number.
            StringBuilder strasse = new StringBuilder();
            if (!String.IsNullOrEmpty(data.Strasse))
            {
                strasse.AppendFormat("{0} ", data.Strasse);
            }
            if (!String.IsNullOrEmpty(data.Hausnummer))
            {
                strasse.AppendFormat("{0} ", data.Hausnummer);
            }
            if (strasse.Length > 0)
            {
                label = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                label.Text = strasse.ToString().Trim();
                contentContact.Children.Add(label);
            }

            // The postcode and town are joined the same way, so "1234" and "Town" give "1234
            // Town".
            StringBuilder ort = new StringBuilder();
            if (!String.IsNullOrEmpty(data.Plz))
            {
                ort.AppendFormat("{0} ", data.Plz);
            }
            if (!String.IsNullOrEmpty(data.Ort))
            {
                ort.AppendFormat("{0} ", data.Ort);
            }
            if (ort.Length > 0)
            {
                label = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                label.Text = ort.ToString().Trim();
                contentContact.Children.Add(label);
            }

            // The card and its tap exist only if the header, image, name or address added
            // something to it. Which contact data the tap carries depends on verwendung.
            if (contentContact.Children.Count > 0)
            {
                ContactData cont = null;
                switch (verwendung)
                {
                    case ContactBlockVerwendung.Kontakt:
                        // For Kontakt, Nachname falls back to Bezeichnung, then to _trackingTitle,
                        // then to null. The second phone is mapped to Mobile, and the web address
                        // is included. First name and titles are not passed.
                        cont = new ContactData()
                        {
                            Nachname = !String.IsNullOrEmpty(data.Nachname) ? data.Nachname : (!String.IsNullOrEmpty(data.Bezeichnung) ? data.Bezeichnung : (!String.IsNullOrEmpty(_trackingTitle) ? _trackingTitle : null)),
                            Telefon1 = data.Telefon1,
                            Mobile = data.Telefon2,
                            Strasse = data.Strasse,
                            Hausnummer = data.Hausnummer,
                            Plz = data.Plz,
                            Ort = data.Ort,
                            EMail = data.EMail,
                            Web = data.Web
                        };
                        break;

                    // Vorstand and Ansprechperson build the same data: name parts with titles, the
                    // first phone, the address and EMail, without the second phone or web. Any
                    // other verwendung leaves cont null, so the card gets no tap.
                    case ContactBlockVerwendung.Vorstand:
                        cont = new ContactData()
                        {
                            Vorname = data.Vorname,
                            Nachname = data.Nachname,
                            TitelVorangestellt = data.TitelVorangestellt,
                            TitelNachgestellt = data.TitelNachgestellt,
                            Telefon1 = data.Telefon1,
                            Strasse = data.Strasse,
                            Hausnummer = data.Hausnummer,
                            Plz = data.Plz,
                            Ort = data.Ort,
                            EMail = data.EMail
                        };
                        break;

                    case ContactBlockVerwendung.Ansprechperson:
                        cont = new ContactData()
                        {
                            Vorname = data.Vorname,
                            Nachname = data.Nachname,
                            TitelVorangestellt = data.TitelVorangestellt,
                            TitelNachgestellt = data.TitelNachgestellt,
                            Telefon1 = data.Telefon1,
                            Strasse = data.Strasse,
                            Hausnummer = data.Hausnummer,
                            Plz = data.Plz,
                            Ort = data.Ort,
                            EMail = data.EMail
                        };
                        break;
                }

                // The card is tappable only outside kiosk mode, when KioskGnr is 0. The prepared
                // arguments are stored in CommandParameter and read back by the handler when the
                // card is tapped.
                if (cont != null && App.KioskGnr == 0)// Kioskmodus: Ist hier noch nicht vorgesehen
                {
                    TapGestureRecognizer tgrOpenContact = new TapGestureRecognizer();
                    tgrOpenContact.CommandParameter = new ActionLoadEventArgs() { TypeOfAction = ActionType.Contact, ActionValue = cont };
                    tgrOpenContact.Tapped += (sender, e) =>
                    {
                        OnSwitchContent(sender, (EventArgs)tgrOpenContact.CommandParameter);
                    };

                    contentContact.GestureRecognizers.Add(tgrOpenContact);
                }

                // Every card uses the same borderless, shadowless rounded frame. Its corner radius
                // scales with reduzeFaktor, and it clips its content to the corners.
                var frame = new
                    TorreviaPancake()
                    { Border = new TorreviaBorder() { Thickness = 0, Color = Color.Transparent,},
                        CornerRadius = 10d * LayoutSettings.reduzeFaktor,
                        Padding = new Thickness { Bottom = 0, Left = 0, Right = 0, Top = 0 },
                        Content = contentContact,
                        HasShadow = false,
                        IsClippedToBounds = true
                    };
                rootContact.Children.Add(frame);
            }

            // The channel cards follow the main card in a fixed order: phone 1, phone 2, e-mail,
            // private e-mail, PEC, web. Phone cards are tappable only on the Phone idiom outside
            // kiosk mode.
            if (!String.IsNullOrEmpty(data.Telefon1))
            {
                label = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                label.Text = data.Telefon1;
                StackLayout tel1 = new StackLayout()
                {
                    Padding = new Thickness(
                        LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft),
                        (double)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop),
                        LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight),
                        (double)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot))
                };
                tel1.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundOdd)));
                tel1.Children.Add(label);
                if (Device.Idiom == TargetIdiom.Phone && App.KioskGnr == 0)// Kioskmodus: Ist hier noch nicht vorgesehen
                {
                    TapGestureRecognizer tgrTel1 = new TapGestureRecognizer();
                    tgrTel1.Tapped += (sender, e) =>
                    {
                        OnSwitchContent(sender, (ActionLoadEventArgs)tgrTel1.CommandParameter);
                    };
                    // The parameter is assigned after the handler is subscribed. That order is
                    // harmless, because the handler reads the parameter only when the card is
                    // tapped.
                    tgrTel1.CommandParameter = new ActionLoadEventArgs()
                    {
                        TypeOfAction = ActionType.Telefon,
                        ActionValue = new ContactData()
                        {
                            Telefon1 = data.Telefon1,
                            TitelVorangestellt = data.TitelVorangestellt,
                            TitelNachgestellt = data.TitelNachgestellt,
                            Vorname = data.Vorname,
                            Nachname = data.Nachname
                        }
                    };
                    tel1.GestureRecognizers.Add(tgrTel1);
                }

                var frame = new	TorreviaPancake() { Border = new TorreviaBorder() { Thickness = 0, Color = Color.Transparent, },
                    CornerRadius = 10d * LayoutSettings.reduzeFaktor,
                    Padding = new Thickness { Bottom = 0, Left = 0, Right = 0, Top = 0 },
                    Content = tel1,
                    HasShadow = false,
                    IsClippedToBounds = true
                };

                rootContact.Children.Add(frame);
            }

            if (!String.IsNullOrEmpty(data.Telefon2))
            {
                label = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                label.Text = data.Telefon2;
                StackLayout tel2 = new StackLayout()
                {
                    Padding = new Thickness(
                        LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft),
                        (double)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop),
                        LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight),
                        (double)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot))
                };
                tel2.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundOdd)));
                tel2.Children.Add(label);
                if (Device.Idiom == TargetIdiom.Phone && App.KioskGnr == 0)// Kioskmodus: Ist hier noch nicht vorgesehen
                {
                    TapGestureRecognizer tgrTel2 = new TapGestureRecognizer();
                    // The second number is passed in the Telefon1 field, so the Telefon action
                    // always reads its number from the same field whichever phone was tapped.
                    tgrTel2.CommandParameter = new ActionLoadEventArgs()
                    {
                        TypeOfAction = ActionType.Telefon,
                        ActionValue = new ContactData()
                        {
                            Telefon1 = data.Telefon2,
                            TitelVorangestellt = data.TitelVorangestellt,
                            TitelNachgestellt = data.TitelNachgestellt,
                            Vorname = data.Vorname,
                            Nachname = data.Nachname
                        }
                    };
                    tgrTel2.Tapped += (sender, e) =>
                    {
                        OnSwitchContent(sender, (ActionLoadEventArgs)tgrTel2.CommandParameter);
                    };

                    tel2.GestureRecognizers.Add(tgrTel2);
                }
                var frame = new TorreviaPancake() { Border = new TorreviaBorder() { Thickness = 0, Color = Color.Transparent, },
                    CornerRadius = 10d * LayoutSettings.reduzeFaktor,
                    Padding = new Thickness { Bottom = 0, Left = 0, Right = 0, Top = 0 },
                    Content = tel2,
                    HasShadow = false,
                    IsClippedToBounds = true
                };
                rootContact.Children.Add(frame);
            }

            if (!String.IsNullOrEmpty(data.EMail))
            {
                label = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                label.Text = data.EMail;

                StackLayout mail = new StackLayout()
                {
                    Padding = new Thickness(
                        LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft),
                        (double)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop),
                        LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight),
                        (double)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot))
                };
                mail.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundOdd)));
                mail.Children.Add(label);
                // Mail cards are tappable outside kiosk mode on every idiom, unlike the phone
                // cards.
                if (App.KioskGnr == 0)// Kioskmodus: Ist hier noch nicht vorgesehen
                {
                    TapGestureRecognizer tgrMailto = new TapGestureRecognizer();
                    tgrMailto.Tapped += (sender, e) =>
                    {
                        OnSwitchContent(sender, (ActionLoadEventArgs)tgrMailto.CommandParameter);
                    };
                    tgrMailto.CommandParameter = new ActionLoadEventArgs()
                    {
                        TypeOfAction = ActionType.Mail,
                        ActionValue = new ContactData()
                        {
                            EMail = data.EMail,
                            TitelVorangestellt = data.TitelVorangestellt,
                            TitelNachgestellt = data.TitelNachgestellt,
                            Vorname = data.Vorname,
                            Nachname = data.Nachname
                        }
                    };
                    mail.GestureRecognizers.Add(tgrMailto);
                }
                var frame = new TorreviaPancake()
                {
                    Border = new TorreviaBorder() { Thickness = 0, Color = Color.Transparent, },
                    CornerRadius = 10d * LayoutSettings.reduzeFaktor,
                    Padding = new Thickness { Bottom = 0, Left = 0, Right = 0, Top = 0 },
                    Content = mail,
                    HasShadow = false,
                    IsClippedToBounds = true
                };
                rootContact.Children.Add(frame);
            }

            if (!String.IsNullOrEmpty(data.EMailPrivat))
            {
                label = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                label.Text = data.EMailPrivat;

                StackLayout mail = new StackLayout()
                {
                    Padding = new Thickness(
                        LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft),
                        (double)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop),
                        LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight),
                        (double)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot))
                };
                mail.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundOdd)));
                mail.Children.Add(label);
                if (App.KioskGnr == 0)// Kioskmodus: Ist hier noch nicht vorgesehen
                {
                    TapGestureRecognizer tgrMailto = new TapGestureRecognizer();
                    tgrMailto.Tapped += (sender, e) =>
                    {
                        OnSwitchContent(sender, (ActionLoadEventArgs)tgrMailto.CommandParameter);
                    };
                    // The private address is sent in the EMail field, so the Mail action handles
                    // it like the main address.
                    tgrMailto.CommandParameter = new ActionLoadEventArgs()
                    {
                        TypeOfAction = ActionType.Mail,
                        ActionValue = new ContactData()
                        {
                            EMail = data.EMailPrivat,
                            TitelVorangestellt = data.TitelVorangestellt,
                            TitelNachgestellt = data.TitelNachgestellt,
                            Vorname = data.Vorname,
                            Nachname = data.Nachname
                        }
                    };
                    mail.GestureRecognizers.Add(tgrMailto);
                }

                var frame = new TorreviaPancake()
                {
                    Border = new TorreviaBorder() { Thickness = 0, Color = Color.Transparent, },
                    CornerRadius = 10d * LayoutSettings.reduzeFaktor,
                    Padding = new Thickness { Bottom = 0, Left = 0, Right = 0, Top = 0 },
                    Content = mail,
                    HasShadow = false,
                    IsClippedToBounds = true
                };
                rootContact.Children.Add(frame);
            }

            if (!String.IsNullOrEmpty(data.PEC))
            {
                label = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                label.Text = data.PEC;

                StackLayout mail = new StackLayout()
                {
                    Padding = new Thickness(
                        LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft),
                        (double)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop),
                        LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight),
                        (double)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot))
                };
                mail.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundOdd)));
                mail.Children.Add(label);
                if (App.KioskGnr == 0)// Kioskmodus: Ist hier noch nicht vorgesehen
                {
                    TapGestureRecognizer tgrMailto = new TapGestureRecognizer();
                    tgrMailto.Tapped += (sender, e) =>
                    {
                        OnSwitchContent(sender, (ActionLoadEventArgs)tgrMailto.CommandParameter);
                    };
                    // The PEC address is also sent as EMail and opens the same Mail action.
                    tgrMailto.CommandParameter = new ActionLoadEventArgs()
                    {
                        TypeOfAction = ActionType.Mail,
                        ActionValue = new ContactData()
                        {
                            EMail = data.PEC,
                            TitelVorangestellt = data.TitelVorangestellt,
                            TitelNachgestellt = data.TitelNachgestellt,
                            Vorname = data.Vorname,
                            Nachname = data.Nachname
                        }
                    };
                    mail.GestureRecognizers.Add(tgrMailto);
                }
                var frame = new TorreviaPancake() { Border = new TorreviaBorder() { Thickness = 0, Color = Color.Transparent, },
                    CornerRadius = 10d * LayoutSettings.reduzeFaktor,
                    Padding = new Thickness { Bottom = 0, Left = 0, Right = 0, Top = 0 },
                    Content = mail,
                    HasShadow = false,
                    IsClippedToBounds = true
                };
                rootContact.Children.Add(frame);
            }

            // The label shows WebBez when it is set and otherwise the raw address. The tap is
            // always attached to the web card, in kiosk mode and on every idiom.
            if (!String.IsNullOrEmpty(data.Web))
            {
                label = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                label.Text = (!String.IsNullOrEmpty(data.WebBez) ? data.WebBez : data.Web);
                StackLayout web = new StackLayout()
                {
                    Padding = new Thickness(
                        LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft),
                        (double)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop),
                        LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight),
                        (double)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot))
                };
                web.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundOdd)));
                web.Children.Add(label);

                TapGestureRecognizer tgrWeb = new TapGestureRecognizer();
                tgrWeb.Tapped += (sender, e) =>
                {
                    OnSwitchContent(sender, (ActionLoadEventArgs)tgrWeb.CommandParameter);
                };
                tgrWeb.CommandParameter = new ActionLoadEventArgs()
                {
                    TypeOfAction = ActionType.Web,
                    ActionValue = data.Web
                };
                web.GestureRecognizers.Add(tgrWeb);

                var frame = new TorreviaPancake() { Border = new TorreviaBorder() { Thickness = 0, Color = Color.Transparent, },
                    CornerRadius = 10d * LayoutSettings.reduzeFaktor,
                    Padding = new Thickness { Bottom = 0, Left = 0, Right = 0, Top = 0 },
                    Content = web,
                    HasShadow = false,
                    IsClippedToBounds = true
                };
                rootContact.Children.Add(frame);
            }
            // Returns null only when no card was added. A header or image alone still yields the
            // main card, because that card depends only on the children of contentContact.
            if (rootContact.Children.Count > 0)
                return rootContact;
            else
                return null;
        }

        /// <summary>
        /// showPush is ignored, and a new empty AbsoluteLayout is returned on every call.
        /// </summary>
        protected AbsoluteLayout getReminderPushSettings(Boolean showPush)
        {
            return new AbsoluteLayout();
        }

        /// <summary>
        /// Where and ToList never return null, so the list is always walked. The first switched-on
        /// item sets the reference date, and each switch whose date equals it, including the first,
        /// is queued for UpdatePush on the main thread. If a date comes out as DateTime.MinValue,
        /// the next item sets the reference again. Errors are logged and swallowed, but errors
        /// inside the queued UpdatePush calls happen later, outside this try block.
        /// </summary>
        private void UpdatePushes()
        {
            try
            {
                var switchesOn = pushSwitchesList.Where(w => w.IsSwitchOn == zentero.data.sql.itemBase.SwitchStatus.On).ToList();
                if (switchesOn != null)
                {
                    DateTime firstPushDate = DateTime.MinValue;
                    foreach (PushSwitch pwItem in switchesOn)
                    {
                        if (firstPushDate == DateTime.MinValue)
                        {
                            firstPushDate = GetPushDate(pwItem);
                        }

                        if (firstPushDate == GetPushDate(pwItem))
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                pwItem.UpdatePush();
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log("failed to update pushes: " + ex.ToString());
            }
        }

        /// <summary>
        /// The Tag must be a pushTags object, and a cast failure surfaces in the try block of
        /// UpdatePushes.
        /// </summary>
        private DateTime GetPushDate(PushSwitch pwItem)
        {
            var tag = (pushTags)pwItem.Tag;
            DateTime result = tag.PushDate;

            // Push dates after the year 2000 are reduced to a relative form: the push's local hour
            // and minute on a base day, moved by the whole days between the push day and the
            // action day. For example, a push at 08:30 two days before its action becomes 08:30
            // two days before the base day. Seconds are dropped, so pushes with the same offset
            // and time compare equal whatever their real dates are.
            if (result.Year > 2000)
            {
                result = tag.PushDate.ToLocalTime();
                DateTime time = new DateTime(2000, 1, 1, result.Hour, result.Minute, 0, DateTimeKind.Local);
                DateTime d1 = tag.PushDate.ToLocalTime();
                d1 = new DateTime(d1.Year, d1.Month, d1.Day);
                DateTime d2 = tag.ObjektAktionsDatum.ToLocalTime();
                d2 = new DateTime(d2.Year, d2.Month, d2.Day);
                // Both dates are cut to midnight first, so Days counts whole calendar days and is
                // negative when the push comes before the action.
                result = time.AddDays(Convert.ToDouble(d1.Subtract(d2).Days));
            }
            else
            {
                // Dates in or before the year 2000 are only converted to local time and are not
                // reduced to the relative form.
                result = result.ToLocalTime();
            }
            return result;
        }
    }
}
