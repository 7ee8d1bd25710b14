using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public partial class bonusweltStempelpassDetailView : MasterDetailView
    {
        private App.GpsLocation gpsLocation;
        private List<favoritObjektItem> favObj;
        private bonusStempelpassItem itemData { get; set; }
        private gelbeseiteItem gsItemData { get; set; }
        private busyIndicatorView biv;
        private string userAgent;
        public TextLabel lblStempelpassTime;
        private StackLayout slAnzahlUndDatum;

        public bonusweltStempelpassDetailView(busyIndicatorView biv, string userAgent)
        {
            this.biv = biv;
            this.userAgent = userAgent;
        }

        public override bool CanShare()
        {
            return true;
        }
        public override mapViewData getOnMapClickData()
        {
            if (itemData == null)
            {
                return null;
            }
            mapViewData mapData = new mapViewData();
            mapData.Pins = new List<mapViewDataPin>();
            if (this.gsItemData != null && !double.IsNaN(this.gsItemData.Latitude) && !double.IsNaN(this.gsItemData.Longitude))
            {
                mapData.Pins.Add(new mapViewDataPin()
                {
                    Latitude = this.gsItemData.Latitude,
                    Longitude = this.gsItemData.Longitude,
                    PinTitle = this.itemData.Title,
                    PinFoto = this.itemData.Foto
                });
            }
            return mapData;
        }

        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            //getPermision
            bool hasCameraPermission = false;
            Task.Factory.StartNew(async () =>
            {
#if __ANDROID__
                if (true)
                {
                    hasCameraPermission = await TorreviaExtensionMethods.getPermisionCameraAsync();
                }
#elif __IOS__
                if (true)
                {
                    hasCameraPermission = await TorreviaExtensionMethods.getPermisionCameraAsync();
                }
#endif

                Device.BeginInvokeOnMainThread(() =>
                {
                });
            });

            if (data.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.BonusweltStempelpassDetailScanOrPush && data.SourceItem != null && data.SourceItem.GetType() == typeof(App.AppStartParameter))
            {
                int onr = ((App.AppStartParameter)data.SourceItem).SenderOnr;
                if (onr > 0)
                {
                    _ = this.CollectStempelPass(connection, onr, data.DetailOnrGnr, false, false).Result;
                }
            }
            data.Funktion = Gem2GoHttpConnection.Gem2GoFunktion.bonusweltStempelpassDetail;
            List<jsonBonusStempelpasslist> jsonData =
                connection.getDataList<jsonBonusStempelpasslist>(data.Funktion.ToString(),
                    new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()),
                    new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;
            if (jsonData != null && jsonData.Count > 0)
            {
                favObj = SqlDatabase.favoritObjektGetList(connection.Gnr);
                if (App.KioskGnr == 0) //no gps for kiosk
                    if (App.CheckPermission(new[] {App.AppPermission.Location}, false, null))
                    {
                        gpsLocation = App.GetGpsLocation(false);
                    }

                jsonBonusStempelpasslist bonusStempelpass = jsonData[0];
                if (bonusStempelpass.gslist != null && bonusStempelpass.gslist.Any())
                {
                    string firstItemBezeichng = null;
                    int firstItemOnr = int.MinValue;
                    int firstItemOnrGnr = int.MinValue;
                    if (gpsLocation != null)
                    {
                        double mindist = double.MinValue;
                        foreach (var gelbeseiteItem in bonusStempelpass.gslist)
                        {
                            double dist = gpsTools.Distance2Postition(gpsLocation.lat, gpsLocation.lng, gelbeseiteItem.latitude, gelbeseiteItem.longitude);
                            if (dist != double.MaxValue)
                            {
                                if (mindist == double.MinValue || mindist > dist)
                                {
                                    mindist = dist;
                                    firstItemBezeichng = gelbeseiteItem.bez;
                                    firstItemOnr = gelbeseiteItem.onrAsInt;
                                    firstItemOnrGnr = gelbeseiteItem.onrGnrAsInt;
                                }
                            }
                        }
                        if (mindist != double.MinValue)
                        {
                            bonusStempelpass.GelbeseiteName = firstItemBezeichng;
                            bonusStempelpass.GelbeseiteOnr = firstItemOnr;
                            bonusStempelpass.GelbeseiteOnrGnr = firstItemOnrGnr;
                            bonusStempelpass.Distance = string.Format(AppResourceTexts.lblDistance + " ~{0:F1}km", mindist);
                        }
                    }
                    if (firstItemBezeichng == null)
                    {
                        bonusStempelpass.GelbeseiteName = bonusStempelpass.gslist.FirstOrDefault().bez;
                    }
                    if (firstItemOnr == int.MinValue)
                    {
                        bonusStempelpass.GelbeseiteOnr = bonusStempelpass.gslist.FirstOrDefault().onrAsInt;
                    }
                    if (firstItemOnrGnr == int.MinValue)
                    {
                        bonusStempelpass.GelbeseiteOnrGnr = bonusStempelpass.gslist.FirstOrDefault().onrGnrAsInt;
                    }
                    bonusStempelpass.gslist = bonusStempelpass.gslist.Where(x => x.bez == bonusStempelpass.GelbeseiteName).ToList();

                    List<KeyValuePair<string, string>> keyValue = new List<KeyValuePair<string, string>>()
                        {new KeyValuePair<string, string>("detailonr", bonusStempelpass.gslist.FirstOrDefault().onrAsInt.ToString() ),
                        new KeyValuePair<string, string>("onrgnr", bonusStempelpass.gslist.FirstOrDefault().onrGnrAsInt.ToString()),
                        new KeyValuePair<string, string>("isBonus", "true")};

                    List<jsonGelbeSeiteListItem> jsonGetItem = connection.getDataList<jsonGelbeSeiteListItem>(Gem2GoHttpConnection.Gem2GoFunktion.gelbeseiteDetail.ToString(), keyValue.ToArray()).Result;

                    if (jsonGetItem != null && jsonGetItem.Any())
                    {
                        bonusStempelpass.gslist = jsonGetItem;
                    }
                }

                bonusStempelpass.IsFavorit = this.favObj != null && this.favObj.Any(x => x.onr == bonusStempelpass.onr && x.onrgnr == bonusStempelpass.onrgnr);
                var ticket = SqlDatabase.ticketEingeloestGet(connection.Gnr);
                bonusStempelpass.IsStempelAktiv = ticket != null && ticket.onrAsInt == bonusStempelpass.onrAsInt && ticket.onrGnrAsInt == bonusStempelpass.onrGnrAsInt;
                bonusStempelpass.IsGelbeseiteFavorit = this.favObj != null && this.favObj.Any(x => x.onr == bonusStempelpass.gslist?.FirstOrDefault()?.onr && x.onrgnr == bonusStempelpass.gslist?.FirstOrDefault()?.onrgnr);

                bool isFavorit = SqlDatabase.favoritObjektGet(data.DetailOnr.ToString(), data.DetailOnrGnr.ToString(), connection.Gnr) != null;

                // The business is read (and fetched when the device lacks it) on this loader
                // thread; waiting for the request on the main thread would block it. A pass
                // without a business has none to fetch.
                string gsOnr = ((jsonGelbeSeiteListItem)(bonusStempelpass.gslist?.FirstOrDefault()))?.onr;
                string gsOnrGnr = ((jsonGelbeSeiteListItem)(bonusStempelpass.gslist?.FirstOrDefault()))?.onrgnr;
                gsItemData = SqlDatabase.gelbeseiteGet(gsOnr, gsOnrGnr, connection.Gnr);
                if (gsOnr != null && (gsItemData == null || gsItemData.Onr == 0))
                {
                    List<KeyValuePair<string, string>> keyValue = new List<KeyValuePair<string, string>>()
                    {new KeyValuePair<string, string>("detailonr", gsOnr ),
                    new KeyValuePair<string, string>("onrgnr", gsOnrGnr),
                    new KeyValuePair<string, string>("lockonr", gsOnr ),
                    new KeyValuePair<string, string>("lockonrgnr", gsOnrGnr)};
                    jsonGelbeSeiteListItem jsonGsItem = connection.getData<jsonGelbeSeiteListItem>(Gem2GoHttpConnection.Gem2GoFunktion.gelbeseiteDetail.ToString(), keyValue.ToArray()).Result;

                    if (jsonGsItem != null)
                        SqlDatabase.gelbeseiteWrite(connection.Gnr, jsonGsItem.getSqlItem());
                    this.gsItemData = SqlDatabase.gelbeseiteGet(gsOnr, gsOnrGnr, connection.Gnr);
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    SetPageTitle(bonusStempelpass.GelbeseiteName?.ToUpper());
                    createLayout(data.DetailOnr, data.DetailOnrGnr, isFavorit, bonusStempelpass);
                });
            }
        }

        private void FillStempel()
        {
            slAnzahlUndDatum.Children.Clear();
            TextLabel clockLabel = null;
            if (itemData.GueltigBis != DateTime.MinValue)
            {
                clockLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold, null, false);
                clockLabel.Text = AppResourceTexts.lblBonusGueltigBis+" "+itemData.GueltigBis.ToLocalTime().ToString("dd.MM.yyyy")+" "+itemData.GueltigBis.ToLocalTime().ToString("HH:mm")+AppResourceTexts.lblClock;
                clockLabel.HorizontalTextAlignment = TextAlignment.Start;
                slAnzahlUndDatum.Children.Add(clockLabel);
            }

            Grid grdStempel = new Grid()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                    {
                        new ColumnDefinition{Width=new GridLength(0.2, GridUnitType.Star) },
                        new ColumnDefinition{Width=new GridLength(0.2, GridUnitType.Star) },
                        new ColumnDefinition{Width=new GridLength(0.2, GridUnitType.Star) },
                        new ColumnDefinition{Width=new GridLength(0.2, GridUnitType.Star) },
                        new ColumnDefinition{Width=new GridLength(0.2, GridUnitType.Star) }
                    }
            };

            int cnt = this.itemData.AnzahlStempel/5;
            if (this.itemData.AnzahlStempel % 5 != 0)
            {
                cnt=cnt+1;
            }
            int i = 1;
            int aI = 1;
            for (int row = 0; row < cnt; row++)
            {
                grdStempel.RowDefinitions.Add(new RowDefinition
                {
                    Height = GridLength.Auto
                });
                for (int col = 0; col < 5; col++)
                {
                    if (aI > itemData.AnzahlStempel)
                        break;
                    FontAwesomeIconTextLabel txtStempel = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                    txtStempel.VerticalTextAlignment = TextAlignment.Center;
                    txtStempel.HorizontalTextAlignment = TextAlignment.Center;
                    txtStempel.CustomFontSize =LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation) / 2;
                    if (itemData.AnzahlGesammelt > 0 && itemData.AnzahlGesammelt >= i)
                    {
                        txtStempel.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBonusWeltMainDetailTextColor)));
                    }
                    else
                    {
                        txtStempel.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorDeactivated)));
                    }
                    txtStempel.Text = FontAwesome.FAStamp;

                    

                    ExtendedFrame ef=new ExtendedFrame()
                    {
                        Content = txtStempel,
                        BorderWidth = 1,
                        BorderRadius = 5,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        Padding = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft)/2,
                        BackgroundColor = Color.Transparent
                    };
                    ExtendedFrame exFrStempel =ef;
                    exFrStempel.SetBinding(ExtendedFrame.OutlineColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorDetailText)));
                    
                    AutomationProperties.SetIsInAccessibleTree(txtStempel, false);
                    AutomationProperties.SetIsInAccessibleTree(exFrStempel, false);
                    grdStempel.Children.Add(exFrStempel, col, row);
                    
                    i++;
                    aI++;
                }
            }
            if (cnt > 0)
            {
                if (clockLabel != null)
                {
                    clockLabel.Padding = new Thickness(0, 0, 0, LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot) / 2);
                }

                slAnzahlUndDatum.Children.Add(grdStempel);
            }

        }

        private void AddAnsprechpersonen()
        {
            if (gsItemData.TypId != "2")
            {
                StackLayout istVorstand = string.IsNullOrEmpty(gsItemData.VorVorname) && string.IsNullOrEmpty(gsItemData.VorNachname) ? null : addContactBlockBonus(null,
                    new ContactBlockData
                    {
                        Vorname = gsItemData.VorVorname,
                        Nachname = gsItemData.VorNachname,
                        TitelVorangestellt = gsItemData.VorTitel,
                        TitelNachgestellt = gsItemData.VorHTitel,
                        Plz = gsItemData.VorPlz,
                        Ort = gsItemData.VorOrt,
                        Hausnummer = gsItemData.VorHNr,
                        Strasse = gsItemData.VorStrasse,
                        EMail = gsItemData.VorEmail,
                        Telefon1 = gsItemData.VorTel1
                    }, ContactBlockVerwendung.Vorstand);

                if (istVorstand != null)
                {
                    var lblHVorstand = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderSubTitleBonus);
                    lblHVorstand.LineBreakMode = LineBreakMode.WordWrap;
                    lblHVorstand.VerticalTextAlignment = TextAlignment.Center;
                    lblHVorstand.HorizontalTextAlignment = TextAlignment.Center;
                    lblHVorstand.Text = !string.IsNullOrEmpty(gsItemData.VorFunktion) ? gsItemData.VorFunktion.ToUpper() : AppResourceTexts.lblVorstand.ToUpper();
                    addContainer(ContainerType.Content, lblHVorstand);
                    addContainer(ContainerType.Content, istVorstand, true, true, true);
                }

                StackLayout ansprechperson1 = string.IsNullOrEmpty(gsItemData.KonVorname) && string.IsNullOrEmpty(gsItemData.KonNachname) ? null : addContactBlockBonus(null,
                    new ContactBlockData
                    {
                        Vorname = gsItemData.KonVorname,
                        Nachname = gsItemData.KonNachname,
                        TitelVorangestellt = gsItemData.KonTitel,
                        TitelNachgestellt = gsItemData.KonHTitel,
                        Plz = gsItemData.KonPlz,
                        Ort = gsItemData.KonOrt,
                        Hausnummer = gsItemData.KonHNr,
                        Strasse = gsItemData.KonStrasse,
                        EMail = gsItemData.KonEmail,
                        Telefon1 = gsItemData.KonTel1
                    }, ContactBlockVerwendung.Ansprechperson);

                if (ansprechperson1 != null)
                {
                    var lblHAnsprechperson1 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderSubTitleBonus);
                    lblHAnsprechperson1.LineBreakMode = LineBreakMode.WordWrap;
                    lblHAnsprechperson1.VerticalTextAlignment = TextAlignment.Center;
                    lblHAnsprechperson1.HorizontalTextAlignment = TextAlignment.Center;
                    lblHAnsprechperson1.Text = !string.IsNullOrEmpty(gsItemData.KonFunktion) ? gsItemData.KonFunktion.ToUpper() : AppResourceTexts.lblAnsprechperson.ToUpper();
                    addContainer(ContainerType.Content, lblHAnsprechperson1);
                    addContainer(ContainerType.Content, ansprechperson1, true, true, true);
                }

                StackLayout ansprechperson2 = string.IsNullOrEmpty(gsItemData.KonVorname2) && string.IsNullOrEmpty(gsItemData.KonNachname2) ? null : addContactBlockBonus(null,
                    new ContactBlockData
                    {
                        Vorname = gsItemData.KonVorname2,
                        Nachname = gsItemData.KonNachname2,
                        TitelVorangestellt = gsItemData.KonTitel2,
                        TitelNachgestellt = gsItemData.KonHTitel2,
                        Plz = gsItemData.KonPlz2,
                        Ort = gsItemData.KonOrt2,
                        Hausnummer = gsItemData.KonHNr2,
                        Strasse = gsItemData.KonStrasse2,
                        EMail = gsItemData.KonEmail2,
                        Telefon1 = gsItemData.KonTel2
                    }, ContactBlockVerwendung.Ansprechperson);

                if (ansprechperson2 != null)
                {
                    var lblHAnsprechperson2 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderSubTitleBonus);
                    lblHAnsprechperson2.LineBreakMode = LineBreakMode.WordWrap;
                    lblHAnsprechperson2.VerticalTextAlignment = TextAlignment.Center;
                    lblHAnsprechperson2.HorizontalTextAlignment = TextAlignment.Center;
                    lblHAnsprechperson2.Text = !string.IsNullOrEmpty(gsItemData.KonFunktion2) ? gsItemData.KonFunktion2.ToUpper() : AppResourceTexts.lblAnsprechperson.ToUpper();
                    addContainer(ContainerType.Content, lblHAnsprechperson2);
                    addContainer(ContainerType.Content, ansprechperson2, true, true, true);
                }
            }
        }

        private Grid GetUnternehmen(gelbeseiteItem gsItemData)
        {

            Grid grdUnternehmen = new Grid()
            {
                Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0),
            };
            var showImage = !string.IsNullOrEmpty(gsItemData.Foto);
            grdUnternehmen.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundOdd)));

            grdUnternehmen.ColumnDefinitions = new ColumnDefinitionCollection()
                    {
                        new ColumnDefinition()
            {
                            Width =showImage
                                ?
                                (LayoutSettings
                                    .getLayoutWidth(LayoutSettings.LayoutWidth.ListImageWithSpaceing))
                                :
                                (0)
            },
                        new ColumnDefinition{Width=GridLength.Star }
                    };
            grdUnternehmen.RowDefinitions = new RowDefinitionCollection() { new RowDefinition() { Height = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) } };

            TextLabel lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItemWorlds);

            View image = null;
            if (showImage)
            {
                var img = new CachedImageFF(useRounded: true) { Aspect = Aspect.AspectFill };

                //We maust not use Aspect.fit ... this causes distortion error on Ios
                LayoutSettings.setLayoutImage(img, LayoutSettings.LayoutImage.ListImageWithCorners);

                img.HeightRequest -= 1;

                var shimmer = new Syncfusion.XForms.Shimmer.SfShimmer();
                Grid grd = new Grid
                {
                    ColumnDefinitions = new ColumnDefinitionCollection() { new ColumnDefinition { Width = GridLength.Star } },
                    RowDefinitions = new RowDefinitionCollection() { new RowDefinition { Height = GridLength.Star } }
                };
                var innerBox = new BoxView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };

                innerBox.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundOdd)));
                grd.Children.Add(innerBox, 0, 0);
                shimmer.CustomView = grd;

                shimmer.SetBinding(Syncfusion.XForms.Shimmer.SfShimmer.WaveColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));
                shimmer.SetBinding(Syncfusion.XForms.Shimmer.SfShimmer.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundOdd)));

                shimmer.WidthRequest = img.WidthRequest;
                shimmer.HeightRequest = img.HeightRequest;

                var abs = new AbsoluteLayout();
                abs.Children.Add(shimmer);
                abs.Children.Add(img);

                lblTitle.PropertyChanged += (sender, ev) =>
                {
                    if (ev.PropertyName == Label.TextProperty.PropertyName)
                    {
                        img.AltText = (Device.RuntimePlatform != Device.iOS ? AppResourceTexts.sprbildfor + " " : "") + " " + lblTitle.Text;
                    }
                };

                img.AfterLoading += (sender, ev) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        shimmer.IsActive = false;
                        shimmer.IsVisible = false;
                    });
                };

                shimmer.IsActive = shimmer.IsVisible = showImage;
                img.UrlSource = fvl.getResizedImageUrl(gsItemData.Foto,
                    fvl.PreferedWidth, fvl.PreferedHeight, true, true);
                img.IsVisible = showImage;

                var p = new TorreviaPancake()
                {
                    Border = new TorreviaBorder() { Thickness = 0, Color = Color.Transparent },
                    CornerRadius = (float)(5 * LayoutSettings.reduzeFaktor),
                    Padding = 0,
                    Content = abs,
                    HasShadow = false,
                    IsClippedToBounds = true
                };
                image = p;
            }
            if (image != null)
            {
                AbsoluteLayout.SetLayoutBounds(image, new Rectangle(0, .5, -1, -1));
                AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.YProportional);
                grdUnternehmen.Children.Add(new AbsoluteLayout()
                {
                    Children =
                    {
                        image
                    }
                }
                    , 0, 0);
            }

            var grdLabels = new StackLayout()
            {
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            lblTitle.Text = gsItemData.Title;
            grdLabels.Children.Add(lblTitle);

            grdUnternehmen.Children.Add(grdLabels, 1, 0);
            AddArrowToList(grdUnternehmen);

            return grdUnternehmen;
        }
    }
}
