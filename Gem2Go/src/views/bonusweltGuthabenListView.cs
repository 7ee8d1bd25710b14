/*
 * Loads the user's wallet, uses only its first entry, and prepares the coupons before any view is
 * built. Each coupon gets the user's points from the local database and a colour that encodes its
 * state. On the main thread it adds a header, the action bar and a handler that swaps Items
 * between receipts and coupons, then shows receipts first. The colour set here is read again on
 * tap, where it decides whether a coupon's detail may open.
 */
using System;
using System.Linq;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class bonusweltGuthabenListView : MasterListView
    {
        /// <summary>
        /// Points of the stored bonus user; keeps its earlier value, initially 0, when no user is
        /// stored.
        /// </summary>
        int userPunkte;

        public bonusweltGuthabenListView() : base(true, false) { }

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoHttpConnection.Gem2GoFunktion.undefined;
        }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            data.Capiton = "Wallet";
            // Blocks on the request; a null or empty result builds nothing.
            var bonusWalletList = connection.getDataList<jsonBonusWallet>(data.Funktion.ToString()).Result;

            if (bonusWalletList != null && bonusWalletList.Any())
            {

                userBonus user = SqlDatabase.userBonusGet(connection.Gnr, connection.UserOnr);
                if (user != null)
                {
                    userPunkte = (int)user.Punkte;
                }

                // The locally stored redeemed ticket, which can mark at most the coupons matching
                // it as active.
                bonusTicketEingeloestItem ticket = SqlDatabase.ticketEingeloestGet(connection.Gnr);


                if (bonusWalletList[0].walletCoupon != null)
                {
                    foreach (var coupon in bonusWalletList[0].walletCoupon)
                    {
                        // Set before the colour is chosen, so the coupon carries the current
                        // points when Progress is read below.
                        coupon.UserPunkte = userPunkte;
                        // Active only when both the object number and the municipality number
                        // equal those of the stored ticket; with no ticket no coupon is active.
                        coupon.IsCouponAktiv = ticket != null && ticket.onrAsInt == coupon.onrAsInt && ticket.onrGnrAsInt.Equals(coupon.onrGnrAsInt);

                        // An active coupon takes precedence over every other state. Next, a coupon
                        // counts as used up when its redeemed count reaches the per-user limit,
                        // e.g. 3 of 3, or when it has a set expiry (not DateTime.MinValue) earlier
                        // than the local time. Otherwise it is redeemable only at Progress exactly
                        // 1, and any lower progress shares the used colour.
                        if (coupon.IsCouponAktiv)
                        {
                            coupon.BonusAreaColor = ThemeColor.Instance.ColorBonusWeltCouponAktiv;
                        }
                        else if (coupon.anzahleingeloest >= coupon.anzahlprobenutzer || (coupon.gueltigBis != DateTime.MinValue && coupon.gueltigBis.ToLocalTime() < DateTime.Now))
                        {
                            coupon.BonusAreaColor = ThemeColor.Instance.ColorBonusWeltCouponEingeloest;
                        }
                        else
                        {
                            if (coupon.Progress == 1)
                            {
                                coupon.BonusAreaColor = ThemeColor.Instance.ColorBonusWeltCouponEinloesbar;
                            }
                            else
                            {
                                coupon.BonusAreaColor = ThemeColor.Instance.ColorBonusWeltCouponEingeloest;
                            }
                        }
                    }
                }


                Device.BeginInvokeOnMainThread(delegate
                {

                    var stackLayout = new StackLayout { Spacing = 0, Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot)) };

                    TextLabel lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListHeaderTitleBonus, null);
                    lblTitle.Text = AppResourceTexts.lblBonusWalletRechnungenHeader;
                    stackLayout.Children.Add(lblTitle);



                    // The header sits above the list; the switch handler keeps retitling this same
                    // lblTitle.
                    addViewBeforeList(stackLayout);

                    // The receipt and coupon switch buttons are offered only when receipts exist,
                    // which the BelegList branch below relies on when it iterates walletbeleg.
                    if (bonusWalletList[0].walletbeleg != null)
                    {
                        addActionBarItem(ActionType.BonusWalletBelegList, null, null, null);
                        addActionBarItem(ActionType.BonusWalletCouponList, null, null, null);

                    }

                    addActionBarItem(ActionType.GutscheinScannen, null, null, null);
                    addActionBarItem(ActionType.BonusWeltInfo, null, null, null);
                    addActionBarItem(ActionType.BonusAbo, null, null, null);

                    addActionsGrid(false);

                    // Each switch clears Items, retitles the header, rebuilds rows from the
                    // already loaded wallet and rebinds the list, so switching makes no new
                    // request.
                    SwitchList += delegate (object s, ListSwitchEventArgs e)
                    {
                        if (e.eListType == ListSwitchEventArgs.ListType.CouponList)
                        {
                            Items.Clear();
                            lblTitle.Text = AppResourceTexts.lblBonusWalletCouponsHeader;

                            if (bonusWalletList[0].walletCoupon != null)
                            {
                                foreach (var bonusCoupon in bonusWalletList[0].walletCoupon)
                                {
                                    bonusWalletCouponItem item = new bonusWalletCouponItem();
                                    item.loadFromJson(connection.Gnr, true, bonusCoupon);
                                    Items.Add(item);
                                }
                            }
                            RebindListSource();
                        }
                        else if (e.eListType == ListSwitchEventArgs.ListType.RechnungList)
                        {
                            Items.Clear();

                            lblTitle.Text = AppResourceTexts.lblBonusWalletRechnungenHeader;

                            foreach (var bonusBeleg in bonusWalletList[0].walletbeleg)
                            {
                                bonusWalletBelegItem item = new bonusWalletBelegItem();
                                item.loadFromJson(connection.Gnr, true, bonusBeleg);
                                // Appends the singular label for exactly 1 coin and the plural for
                                // every other count, 0 included.
                                item.PunkteString += " " + (item.Punkte == 1 ? AppResourceTexts.lblBonusWalletCoinGesammelt : AppResourceTexts.lblBonusWalletCoinsGesammelt);
                                Items.Add(item);
                            }
                            RebindListSource();

                        }
                    };

                    // Receipts are the initial content, matching the receipts header set above.
                    if (bonusWalletList[0].walletbeleg != null)
                    {
                        foreach (var bonusBeleg in bonusWalletList[0].walletbeleg)
                        {
                            bonusWalletBelegItem item = new bonusWalletBelegItem();
                            item.loadFromJson(connection.Gnr, true, bonusBeleg);
                            item.PunkteString += " " + (item.Punkte == 1 ? AppResourceTexts.lblBonusWalletCoinGesammelt : AppResourceTexts.lblBonusWalletCoinsGesammelt);
                            Items.Add(item);
                        }
                    }



                });



            }
        }

        /// <summary>
        /// Opens detail pages for tapped wallet rows; other event args and item types do nothing.
        /// </summary>
        protected override void DoSwitchContent(object sender, EventArgs e)
        {

            if (e is Xamarin.Forms.ItemTappedEventArgs)
            {

                if (((Xamarin.Forms.ItemTappedEventArgs)e).Item is bonusWalletCouponItem)
                {
                    var walletCoupon = (bonusWalletCouponItem)((Xamarin.Forms.ItemTappedEventArgs)e).Item;


                    // Coupons in the used colour, meaning used up, expired or not yet fully
                    // progressed, and coupons without a positive object number do not open.
                    if (walletCoupon.onrAsInt > 0 && walletCoupon.BonusAreaColor != ThemeColor.Instance.ColorBonusWeltCouponEingeloest)
                    {

                        var args = new LoadContentEventArgs
                        {
                            Target = LoadContentEventArgs.SwitchTarget.GenericView,
                            TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.BonusCouponDetail,
                            SourceItemData = walletCoupon                     

                        };
                        OnSwitchContent(sender, args);
                    }

                }
                else if (((Xamarin.Forms.ItemTappedEventArgs)e).Item is bonusWalletBelegItem)
                {
                    var belegItem = (bonusWalletBelegItem)((Xamarin.Forms.ItemTappedEventArgs)e).Item;

                    // Receipts open only when they have a positive object number.
                    if (belegItem.onrAsInt > 0)
                    {

                        var args = new LoadContentEventArgs
                        {
                            Target = LoadContentEventArgs.SwitchTarget.GenericView,
                            TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.BonusBelegDetail,
                            SourceItemData = belegItem

                        };
                        OnSwitchContent(sender, args);
                    }
                }

            }


        }
    }
}
