/*
 * Shows one prize draw of the bonus world and lets a signed-in user join or leave it. loadDetailData
 * fetches the draw, marks it as favourite and builds the page on the main thread: a third-level bar
 * that joins or leaves, the favourite and info actions, the header with photos, validity, the
 * collected lots and the points for the next lot, the text and the disclaimer. Joining and leaving
 * are sent to the server; the page is then reloaded so it shows the new state.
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
    public class bonusweltGewinnspielDetailView : MasterDetailView
    {
        private bonusGewinnspielItem itemData { get; set; }
        private busyIndicatorView biv;
        private string userAgent;

        public bonusweltGewinnspielDetailView(busyIndicatorView biv, string userAgent)
        {
            this.biv = biv;
            this.userAgent = userAgent;
        }

        public override bool CanShare()
        {
            return true;
        }

        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            List<jsonBonusGewinnspiellist> jsonData = connection.getDataList<jsonBonusGewinnspiellist>(data.Funktion.ToString(),
                new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()),
                new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;
            if (jsonData != null && jsonData.Count > 0)
            {
                jsonBonusGewinnspiellist bonusGewinnspiel = jsonData[0];
                List<favoritObjektItem> favObj = SqlDatabase.favoritObjektGetList(connection.Gnr);
                bonusGewinnspiel.IsFavorit = favObj != null && favObj.Any(f => f.onrAsInt == bonusGewinnspiel.onrAsInt && f.onrGnrAsInt == bonusGewinnspiel.onrGnrAsInt);

                Device.BeginInvokeOnMainThread(() =>
                {
                    itemData = new bonusGewinnspielItem();
                    itemData.loadFromJson(connection.Gnr, false, bonusGewinnspiel);

                    AddTeilnahmeBar(connection);

                    addActionBarItem(ActionType.BonusFavoriten, itemData, itemData.Bezeichnung, null, null, itemData.IsFavorit);
                    addActionBarItem(ActionType.BonusWeltInfo, null);

                    LoadStartElements(itemData.Foto, itemData.Title, null, !hasActionBarItems(), false, true, false, itemData.Fotos);
                    addActionsGrid();

                    List<View> lose = new List<View>();
                    if (itemData.Angemeldet)
                    {
                        lose.Add(getBonusDetailLabel(AppResourceTexts.lblBonusGewinnspielLoseSammeln + ": " + itemData.Anzahllosegesammelt.ToString()));

                        GradientProgressBar progress = new GradientProgressBar
                        {
                            BarBackgroundColor = Color.Transparent,
                            CornerRadius = 0,
                            HeightRequest = LayoutSettings.reduzeFaktor * 4,
                            TextColor = Color.Transparent,
                            AlternativeTextColor = Color.Transparent,
                            FontSize = 0,
                            VerticalOptions = LayoutOptions.Center
                        };
                        progress.SetValue(GradientProgressBar.PercentageProperty, itemData.Progress);
                        progress.SetBinding(GradientProgressBar.GradientStartColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBonusWeltMainDetailTextColor)));
                        progress.SetBinding(GradientProgressBar.GradientEndColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBonusWeltMainDetailTextColor)));
                        lose.Add(progress);
                    }
                    addBonusInfoContainer(itemData.GueltigBis, itemData.Punkte, lose.ToArray());

                    addHtmlBlocks(itemData.Text, itemData.Disclaimer);
                });
            }
        }

        /// <summary>
        /// Adds the third-level bar: a signed-in user joins a valid draw or stops collecting lots
        /// of a joined one; otherwise the bar only names that the draw is not open.
        /// </summary>
        private void AddTeilnahmeBar(Gem2GoHttpConnection connection)
        {
            if (connection.UserOnr <= 0 || !isBonusGueltig(itemData.GueltigAb, itemData.GueltigBis))
            {
                addBonusThirdLevelBar(AppResourceTexts.lblBonusNichtEinloesbar, null);
            }
            else if (itemData.Angemeldet)
            {
                addBonusThirdLevelBar(AppResourceTexts.lblBonusGewinnspielSammelnBeenden, (s, e) => confirmAction(AppResourceTexts.lblBonusGewinnspielStopCollect, () => Teilnahme(connection, true)));
            }
            else
            {
                addBonusThirdLevelBar(AppResourceTexts.lblBonusGewinnspielJetztTeilnehmen, (s, e) => Teilnahme(connection, false));
            }
        }

        /// <summary>
        /// Joins (abmelden false) or leaves the draw. The result is shown in the bottom sheet; on
        /// success the page is loaded again.
        /// </summary>
        private void Teilnahme(Gem2GoHttpConnection connection, bool abmelden)
        {
            biv.setLoading(true);
            Task.Factory.StartNew(async () =>
            {
                jsonStatusResponse statusResponse = await connection.setGewinnspiel(itemData.onrAsInt, itemData.onrGnrAsInt, userAgent, abmelden);

                Device.BeginInvokeOnMainThread(() =>
                {
                    bool success = statusResponse != null && statusResponse.success;
                    string meldung = success
                        ? (abmelden ? AppResourceTexts.lblBonusGewinnspielAbgemeldet : AppResourceTexts.lblBonusGewinnspielAngemeldet)
                        : (statusResponse != null && !string.IsNullOrEmpty(statusResponse.response) ? statusResponse.response : AppResourceTexts.dlgErrCouldNotLoadData);

                    OnSwitchContent(this, new LoadBottomInfoSheetEventArgs
                    {
                        Meldung = meldung.ToUpper(),
                        FAMeldungIcon = success ? FontAwesome.FACheckCircle : FontAwesome.FAExclamationCircle,
                        AutoHide = true,
                        EStatus = success ? LoadBottomInfoSheetEventArgs.Status.Green : LoadBottomInfoSheetEventArgs.Status.Red
                    });

                    biv.setLoading(false);

                    if (success)
                    {
                        removeBonusThirdLevelBar();
                        _loaderData.PageReload = true;
                        LoadDetailData(connection, _loaderData, true);
                    }
                });
            });
        }
    }
}
