/*
 * Builds the bonus-area start screen from two horizontal carousels: a top highlight slider and a
 * titled rewards carousel below it. InitTopSlider has to run before LoadTopSliderData, because the
 * loader writes a placeholder item into carouselTop. LoadTopSliderData then fetches slideshow news
 * in the background, preferring the user's favourites and otherwise the newest items. If no news
 * qualifies, it falls back to FAQ entries, and it converts the results into a de-duplicated
 * highlightItemsTop list. ShowSlider places the rewards carousel and its title into row 1 of
 * alStartImage, and OnMenuItemClicked forwards selections to MenuItemClicked subscribers.
 */
namespace Gem2Go.views
{
    using FFImageLoading.Forms;
    using zentero.data;
    using zentero.data.json;
    using zentero.data.sql;
    using Gem2Go.Contracts.Models;
    using Gem2Go.Contracts.Views;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Xamarin.Forms;

    /// <summary>
    /// Ansicht Bonuswelt Startseite
    /// </summary>
    /// <seealso cref="Gem2Go.views.ViewContainer" />
    /// <seealso cref="Gem2Go.Contracts.Views.IGemeindeStartView" />
    public partial class BonusweltStartView : ViewContainer, IGemeindeStartView
    {
        #region methods

        /// <summary>
        /// Laden der Daten für den TopSlider
        /// </summary>
        /// <param name="maxWidth">Maximale Breite</param>
        private void LoadTopSliderData(double maxWidth)
        {
            // The preferred image size is set before loading: the width is maxWidth truncated to
            // int, and the height is 36% of innerHeight, so an innerHeight of 800 gives 288.
            isvc.PreferedWidth = (int)maxWidth;
            int height = (int)(this.innerHeight * 0.36);
            isvc.PreferedHeight = height;

            // One empty highlightItem is shown as a placeholder card while the data loads; the
            // ItemsSource change is posted to the main thread because it touches the UI.
            Device.BeginInvokeOnMainThread(() =>
            {
                var user = new List<highlightItem>();
                var u = new highlightItem();

                user.Add(u);
                this.carouselTop.ItemsSource = user;
            });

            // Nothing awaits this task, so LoadTopSliderData returns before any request finishes,
            // and exceptions thrown inside never reach the caller.
            Task.Factory.StartNew(async () =>
            {
                var highlightList = new List<jsonHighlight>();
                var param = new List<KeyValuePair<string, string>>();
                // The isslideshow=true parameter is reused for both the news request and the FAQ
                // request.
                param.Add(new KeyValuePair<string, string>("isslideshow", "true"));

                #region getNews
                var jsonList = await this.connection.getDataList<jsonNewsListItem>(Gem2GoHttpConnection.Gem2GoFunktion.news.ToString(), param.ToArray());

                // A null or empty news response leaves highlightList empty, which leads to the FAQ
                // branch further down.
                if (jsonList != null && jsonList.Any())
                {
                    // Favourite ranking applies only when UserOnr is positive; the favourites for
                    // the current Gnr are read from the local SQL database.
                    if (this.connection.UserOnr > 0)
                    {

                        var favObj = SqlDatabase.favoritObjektGetList(this.connection.Gnr);
                        // Items need a real date and a photo, since icon is always null here;
                        // favourites sort first, then newest first, and at most 10 are kept. For
                        // example, 12 qualifying items with 2 favourites give those 2 followed by
                        // the 8 newest others.
                        highlightList.AddRange(jsonList.Select(s => new jsonHighlight()
                        {
                            onr = s.onr,
                            onrgnr = s.onrgnr,
                            bez = s.bez,
                            datum = s.datum.ToLocalTime(),
                            externallink = null,
                            foto = s.foto,
                            icon = null,
                            isrss = s.isrss,
                            objektlink = s.objektlink,
                            objekttyp = s.objekttyp,
                            KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.newslist,
                            isFavorit = favObj != null && favObj.Any(f => f.onrAsInt == s.gsonr && f.onrGnrAsInt == s.onrGnrAsInt)
                        }).Where(w => (w.datum != System.DateTime.MinValue) && (!string.IsNullOrEmpty(w.foto) || !string.IsNullOrEmpty(w.icon)))
                        .OrderByDescending(o => o.isFavorit).ThenByDescending(o => o.datum).Take(10));
                    }

                    // Runs when there is no logged-in user or the favourite pass added nothing,
                    // and applies the same date and photo filter sorted purely by date.
                    if (!highlightList.Any())
                    {
                        highlightList.AddRange(jsonList.Select(s => new jsonHighlight()
                        {
                            onr = s.onr,
                            onrgnr = s.onrgnr,
                            bez = s.bez,
                            datum = s.datum.ToLocalTime(),
                            externallink = null,
                            foto = s.foto,
                            icon = null,
                            isrss = s.isrss,
                            objektlink = s.objektlink,
                            objekttyp = s.objekttyp,
                            KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.newslist
                        }).Where(w => (w.datum != System.DateTime.MinValue) && (!string.IsNullOrEmpty(w.foto) || !string.IsNullOrEmpty(w.icon)))
                        .OrderByDescending(o => o.datum).Take(10));
                    }
                }
                #endregion getNews

                // FAQ entries are used only when no news item qualified.
                if (!highlightList.Any())
                {

                    #region getFaq
                    var jsonLa = await this.connection.getDataList<jsonFaqListItem>(Gem2GoHttpConnection.Gem2GoFunktion.faq.ToString(), param.ToArray());
                    if (jsonLa != null && jsonLa.Any())
                    {
                        if (jsonLa != null && jsonLa.Any())
                        {
                            // FAQ highlights carry no date (showDate false, MinValue) and are not
                            // filtered for photos; all of them are kept, sorted ascending by
                            // onrAsInt.
                            highlightList.AddRange(jsonLa.Select(s => new jsonHighlight()
                            {
                                onr = s.onr,
                                onrgnr = s.onrgnr,
                                bez = s.bez,
                                showDate = false,
                                datum = System.DateTime.MinValue,
                                externallink = null,
                                foto = s.foto,
                                icon = null,
                                isrss = 0,
                                objektlink = s.objektlink,
                                objekttyp = s.objekttyp,
                                KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.faq
                            }).OrderBy(o => o.onrAsInt));
                        }
                    }
                    #endregion getFaq
                }

                // When neither source produced anything, the previous highlightItemsTop is left
                // untouched.
                if (highlightList.Any())
                {
                    // The list is replaced rather than cleared on each load.
                    this.highlightItemsTop = new List<highlightItem>();
                    foreach (var highlight in highlightList)
                    {
                        var highlightItem = new highlightItem();
                        highlightItem.loadFromJson(this.connection.Gnr, true, highlight);

                        // De-duplicates on the onr plus onrgnr pair, and the first occurrence
                        // wins, so with favourite-first ordering the higher-ranked copy stays.
                        if (!this.highlightItemsTop.Any(a => a.onr.Equals(highlight.onr) && a.onrgnr.Equals(highlight.onrgnr)))
                        {

                            // The subtitle format is chosen from KachelFunktion as it stands after
                            // loadFromJson.
                            if (highlightItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.newsDetail)
                            {
                                highlightItem.SubTitleFormat = AppResourceTexts.lblNewsPublished;
                            }

                            this.highlightItemsTop.Add(highlightItem);
                        }

                    }

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.carouselTop.ItemsSource = this.highlightItemsTop;
                    });
                }
            });
        }

        /// <summary>
        /// Anzeigen des Sliders
        /// </summary>
        public void ShowSlider()
        {
            // AbsoluteLayout Container für Karusel
            this.alCarousel = new TorreviaAbsolutelayout();
            // Proportional bounds (0, 0, 1, 1) combined with AbsoluteLayoutFlags.All make the
            // container fill its parent completely.
            AbsoluteLayout.SetLayoutBounds(this.alCarousel, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(this.alCarousel, AbsoluteLayoutFlags.All);

            // MandatorySingle snapping at Start moves exactly one card per swipe and aligns it
            // left, while the peek inset keeps part of the neighbouring card visible.
            this.carousel = new CarouselView
            {
                PeekAreaInsets = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft),
                Position = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal)
                {
                    ItemSpacing = 0,
                    SnapPointsAlignment = SnapPointsAlignment.Start,
                    SnapPointsType = SnapPointsType.MandatorySingle
                },
            };

            // The carousel is hidden from the accessibility tree on iOS only.
            if (Device.RuntimePlatform == "iOS")
            {
                AutomationProperties.SetIsInAccessibleTree(carousel, false);
            }

            // Starts with an empty item list; an empty highlightItem serves as the binding
            // context.
            this.carousel.ItemTemplate = this.getHighLightTemplate();
            this.carousel.BindingContext = new highlightItem();
            this.carousel.ItemsSource = new List<highlightItem>();

            // AbsoluteLayout Position
            this.alCarousel.Children.Add(this.carousel);

            // Überschrift zur Karusell
            this.slTitle = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(5 * LayoutSettings.reduzeFaktor, 0, 5 * LayoutSettings.reduzeFaktor, this.RowSpacing)
            };
            // lblTitle is configured here but not created here, so it must already exist when
            // ShowSlider runs.
            this.lblTitle.LineBreakMode = LineBreakMode.WordWrap;
            this.lblTitle.VerticalTextAlignment = TextAlignment.Center;
            this.lblTitle.HorizontalTextAlignment = TextAlignment.Center;
            this.lblTitle.TextColor = Color.White;
            // This binding to the theme's ColorDetailText takes over the text colour from the
            // White assigned just before.
            this.lblTitle.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
            this.lblTitle.Text = AppResourceTexts.lblBonusAktuellePraemien.ToUpper();
            // Screen readers hear the title followed by the word for heading.
            this.lblTitle.AltText = this.lblTitle.Text + " " + AppResourceTexts.lblUeberschrift;
            // Caps the font size at 2.5% of appContainerHeight; for example, a height of 1000
            // limits it to 25.
            if (this.lblTitle.CustomFontSize > LayoutSettings.appContainerHeight * 0.025) this.lblTitle.CustomFontSize = LayoutSettings.appContainerHeight * 0.025;

            this.slTitle.Children.Add(this.lblTitle);

            // Headerüberschrift und Karusel zusammenfassen
            this.slHeaderAndCarousel = new TorreviaStacklayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The order of these two calls places the title above the carousel.
            this.slHeaderAndCarousel.Children.Add(this.slTitle);
            this.slHeaderAndCarousel.Children.Add(this.alCarousel);

            // The combined block goes into grid column 0, row 1, and then spans two columns.
            this.alStartImage.Children.Add(this.slHeaderAndCarousel, 0, 1);
            Grid.SetColumnSpan(this.slHeaderAndCarousel, 2);
        }

        /// <summary>
        /// Init TopSlider
        /// - ersten Datensatz hinzufügen
        /// - Layout vorbereiten
        /// </summary>
        public void InitTopSlider()
        {
            // Unlike the rewards carousel, this one snaps to Center with Mandatory snapping, so a
            // single swipe may pass several cards.
            this.carouselTop = new CarouselView
            {
                PeekAreaInsets = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft),
                Position = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal)
                {
                    ItemSpacing = 0,
                    SnapPointsAlignment = SnapPointsAlignment.Center,
                    SnapPointsType = SnapPointsType.Mandatory
                },
            };

            if (Device.RuntimePlatform == "iOS")
            {
                AutomationProperties.SetIsInAccessibleTree(carouselTop, false);
            }

            // Uses its own top template, separate from the rewards carousel template.
            this.carouselTop.ItemTemplate = this.getHighLightTemplateTop();
            this.carouselTop.BindingContext = new highlightItem();
            this.carouselTop.ItemsSource = new List<highlightItem>();
        }

        /// <summary>
        /// Verarbeitung der ausgewählten Schlagzeilen
        /// </summary>
        /// <param name="menuItemClickedEventArgs">Eventargs</param>
        public void OnMenuItemClicked(MenuItemClickedEventArgs menuItemClickedEventArgs)
        {
            // With no subscribers, the null-conditional call means a selection does nothing.
            this.MenuItemClicked?.Invoke(this, menuItemClickedEventArgs);
        }

        #endregion methods
    }
}
