/*
 * Shows one coupon of the bonus world and lets a signed-in user redeem it. loadDetailData fetches
 * the coupon, marks it as favourite or as the coupon currently being redeemed (the ticket stored on
 * this device), and builds the page on the main thread: a redeem bar, the favourite and info
 * actions, the header with photos, validity and points, the text and the disclaimer. Redeeming
 * sends the coupon to the server; on success a ticket is stored, the status bar counts down and
 * lblCouponTime shows the remaining time. getOnMapClickData places the businesses that accept the
 * coupon on the map.
 */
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
    public class bonusweltCouponDetailView : MasterDetailView
    {
        private bonusCouponItem itemData { get; set; }
        private busyIndicatorView biv;
        private string userAgent;
        /// <summary>
        /// Bound to the status bar's ticket countdown while the coupon is being redeemed; the main
        /// page detaches it when the view is closed.
        /// </summary>
        public TextLabel lblCouponTime;

        public bonusweltCouponDetailView(busyIndicatorView biv, string userAgent)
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
            if (itemData == null || itemData.GelbeSeiteList == null)
            {
                return null;
            }
            mapViewData mapData = new mapViewData();
            mapData.Pins = new List<mapViewDataPin>();
            foreach (gelbeseiteItem gs in itemData.GelbeSeiteList.Where(w => !double.IsNaN(w.Latitude) && !double.IsNaN(w.Longitude)))
            {
                mapData.Pins.Add(new mapViewDataPin()
                {
                    Latitude = gs.Latitude,
                    Longitude = gs.Longitude,
                    PinTitle = gs.Title,
                    PinFoto = gs.Foto
                });
            }
            return mapData;
        }

        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            List<jsonBonusCouponlist> jsonData = connection.getDataList<jsonBonusCouponlist>(data.Funktion.ToString(),
                new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()),
                new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;
            if (jsonData != null && jsonData.Count > 0)
            {
                jsonBonusCouponlist bonusCoupon = jsonData[0];
                List<favoritObjektItem> favObj = SqlDatabase.favoritObjektGetList(connection.Gnr);
                bonusCoupon.IsFavorit = favObj != null && favObj.Any(x => x.onrAsInt == bonusCoupon.onrAsInt && x.onrGnrAsInt == bonusCoupon.onrGnrAsInt);
                bonusTicketEingeloestItem ticket = SqlDatabase.ticketEingeloestGet(connection.Gnr);
                bonusCoupon.IsCouponAktiv = ticket != null && ticket.onrAsInt == bonusCoupon.onrAsInt && ticket.onrGnrAsInt == bonusCoupon.onrGnrAsInt;
                userBonus userBonus = SqlDatabase.userBonusGet(connection.Gnr, connection.UserOnr);
                bonusCoupon.UserPunkte = userBonus != null ? (int)userBonus.Punkte : 0;

                Device.BeginInvokeOnMainThread(() =>
                {
                    itemData = new bonusCouponItem();
                    itemData.loadFromJson(connection.Gnr, false, bonusCoupon);

                    if (itemData.IsCouponAktiv)
                    {
                        ShowCouponEingeloest();
                    }
                    else
                    {
                        AddEinloesenBar(connection);
                    }

                    addActionBarItem(ActionType.BonusFavoriten, itemData, itemData.Bezeichnung, null, null, itemData.IsFavorit);
                    if (itemData.GelbeSeiteList != null && itemData.GelbeSeiteList.Any())
                    {
                        addActionBarItem(ActionType.BonusUnternehmen, itemData.GelbeSeiteList.First());
                    }
                    addActionBarItem(ActionType.BonusWeltInfo, null);

                    LoadStartElements(itemData.Foto, itemData.Title, null, !hasActionBarItems(), false, true, false, itemData.Fotos);
                    addActionsGrid();

                    addBonusInfoContainer(itemData.GueltigBis, itemData.Punkte);
                    addHtmlBlocks(itemData.Text, itemData.Disclaimer);
                });
            }
        }

        /// <summary>
        /// Adds the third-level bar that redeems the coupon. It reacts only when a user is signed
        /// in, the coupon is still valid and not redeemed as often as a user may, and the user has
        /// enough points; otherwise it names the reason.
        /// </summary>
        private void AddEinloesenBar(Gem2GoHttpConnection connection)
        {
            if (connection.UserOnr <= 0 || !isBonusGueltig(itemData.GueltigAb, itemData.GueltigBis) || itemData.AnzahlEingeloest >= itemData.AnzahlProBenutzer)
            {
                addBonusThirdLevelBar(AppResourceTexts.lblBonusNichtEinloesbar, null);
            }
            else if (itemData.UserPunkte < itemData.Punkte)
            {
                addBonusThirdLevelBar(AppResourceTexts.lblBonusNichtGenuegendPunkte, null);
            }
            else
            {
                addBonusThirdLevelBar(AppResourceTexts.lblBonusCouponEinloesen, (s, e) => confirmAction(AppResourceTexts.lblBonusCouponEingeloestDialog, () => CouponEinloesen(connection)));
            }
        }

        /// <summary>
        /// Sends the coupon to the server. On success the ticket is stored for five minutes, the
        /// status bar is reloaded and the countdown is shown; otherwise the server's message (or a
        /// load error) appears in the bottom sheet.
        /// </summary>
        private void CouponEinloesen(Gem2GoHttpConnection connection)
        {
            biv.setLoading(true);
            Task.Factory.StartNew(async () =>
            {
                jsonStatusResponse statusResponse = await connection.setCashCoupon(itemData.onrAsInt, itemData.onrGnrAsInt, userAgent);

                Device.BeginInvokeOnMainThread(() =>
                {
                    LoadBottomInfoSheetEventArgs bisArgs = new LoadBottomInfoSheetEventArgs
                    {
                        Meldung = AppResourceTexts.dlgErrCouldNotLoadData.ToUpper(),
                        FAMeldungIcon = FontAwesome.FAExclamationCircle,
                        AutoHide = true,
                        EStatus = LoadBottomInfoSheetEventArgs.Status.Red
                    };

                    if (statusResponse != null)
                    {
                        if (statusResponse.success)
                        {
                            bisArgs = null;
                            removeBonusThirdLevelBar();

                            SqlDatabase.ticketEingeloestAdd(new bonusTicketEingeloestItem
                            {
                                onr = itemData.onr,
                                Gnr = itemData.Gnr,
                                onrgnr = itemData.onrgnr,
                                Bezeichnung = itemData.Bezeichnung,
                                TimeLeft = 300,
                                RedeemTicks = DateTime.Now.Ticks,
                                KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.bonusweltCouponDetail
                            });
                            itemData.IsCouponAktiv = true;

                            OnSwitchContent(this, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.ReloadStatusBar });
                            ShowCouponEingeloest();
                        }
                        else if (!string.IsNullOrEmpty(statusResponse.response))
                        {
                            bisArgs.Meldung = statusResponse.response.ToUpper();
                        }
                    }

                    if (bisArgs != null)
                    {
                        OnSwitchContent(this, bisArgs);
                    }

                    biv.setLoading(false);
                });
            });
        }

        /// <summary>
        /// Shows the redeemed state: the hint for the shop and the remaining time, bound to the
        /// status bar's ticket.
        /// </summary>
        private void ShowCouponEingeloest()
        {
            StackLayout slEingeloest = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot))
            };
            slEingeloest.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBonusWeltCouponAktiv)));

            TextLabel lblHinweis = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelActionInfoSheetMeldung);
            lblHinweis.Text = AppResourceTexts.lblBonusCouponEinloesenShopHinweis.ToUpper();
            lblHinweis.HorizontalTextAlignment = TextAlignment.Center;
            slEingeloest.Children.Add(lblHinweis);

            TextLabel lblGueltigFuer = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelActionInfoSheetMeldungSmall);
            lblGueltigFuer.Text = AppResourceTexts.lblBonusCouponGueltigFuer.ToUpper();
            lblGueltigFuer.HorizontalTextAlignment = TextAlignment.Center;
            slEingeloest.Children.Add(lblGueltigFuer);

            lblCouponTime = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelActionInfoSheetMeldungBig);
            lblCouponTime.BindingContext = TorreviaStatusBar.bonusTicketItem;
            lblCouponTime.SetBinding(Label.TextProperty, "TimeLeftString");
            lblCouponTime.HorizontalTextAlignment = TextAlignment.Center;
            slEingeloest.Children.Add(lblCouponTime);

            addBonusContainer(ContainerType.Content, slEingeloest);
        }
    }
}
