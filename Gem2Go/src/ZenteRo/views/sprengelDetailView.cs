/*
 * Builds the detail page for one polling district from a single server request. loadDetailData
 * fetches a list of election records, keeps the first one in the itemData field, and then lays out
 * every control inside one main-thread callback. The page has an optional HTML text block, a
 * turnout table and, when results exist, a per-party results table. Each table is split into a
 * fixed left grid (dates or party names) and a horizontally scrolling right grid (the figures),
 * and the two halves are given matching rows so they line up. Rows and columns for the comparison
 * election appear only when itemData.Refwahl has entries, and DoSwitchContent separately turns a
 * list tap into a navigation request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using zentero.data;
using zentero.data.json;
using Newtonsoft.Json;
using zentero.data.sql;

namespace Gem2Go.views
{
    /// <summary>
    /// Detail view for a sprengelItem source. It inherits page building (LoadStartElements,
    /// addContainer, addActionsGrid) and the loading entry point from MasterDetailView.
    /// </summary>
    public class sprengelDetailView : MasterDetailView
    {
        /// <summary>
        /// Election record for the page being shown. It is replaced on the main thread on every
        /// successful load and read by all later layout steps in the same callback.
        /// </summary>
        wahlItem itemData { get; set; }
        public sprengelDetailView()
        {
        }

        /// <summary>
        /// Reacts only to ItemTappedEventArgs and ignores any other event type. The tapped item
        /// must be an itemBase, because the explicit cast throws InvalidCastException for anything
        /// else. fnkt is passed through unchanged as the function the target view should load.
        /// </summary>
        protected virtual void DoSwitchContent(object sender, EventArgs e, Gem2GoHttpConnection.Gem2GoFunktion fnkt)
        {
            if (e is ItemTappedEventArgs)
            {
                // Raises the switch request with the GenericView target, so the tapped item opens
                // in the generic view rather than in another district detail view.
                OnSwitchContent(sender, new LoadContentEventArgs
                {
                    Target = LoadContentEventArgs.SwitchTarget.GenericView,
                    TargetFunktion = fnkt,
                    SourceItemData = (itemBase)((ItemTappedEventArgs)e).Item
                });
            }
        }


        

        /// <summary>
        /// Runs the whole load: one blocking server call, then one queued main-thread callback that
        /// builds the page. Nothing happens when data is null, the source item is not a
        /// sprengelItem, or the server returns no rows.
        /// </summary>
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {

            // The cast to sprengelItem inside the request relies on this type check, because the
            // wahlonr parameter is read from that type only.
            if(data != null && data.SourceItem is sprengelItem)
                {
                    // Sends the function name with three query pairs (detailonr, wahlonr, onrgnr)
                    // and waits on .Result. The calling thread is therefore blocked until the
                    // response arrives, and a faulted task surfaces here as an AggregateException.
                    List<jsonWahlListItem> wahllist = connection.getDataList<jsonWahlListItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()),
                                                                                                                    new KeyValuePair<string, string>("wahlonr", ((sprengelItem)data.SourceItem).WahlOnr.ToString()), 
                                                                                                                    new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;
                    // A null or empty list means no page is built at all: no title, no tables and
                    // no action bar.
                    if (wahllist != null && wahllist.Count > 0)
                    {
                        // Every control below is created and added on the UI thread, because this
                        // method itself may run on a background thread after the blocking request.
                        Device.BeginInvokeOnMainThread(() =>
                        {

                            // Tracks whether a block has already been added, so that a separator
                            // line goes only between blocks.
                            bool isContent = false;

                            // Only the first record of the response is used, and any further
                            // records are ignored. connection.Gnr and false are handed to the
                            // loader along with it.
                            itemData = new wahlItem();
                            itemData.loadFromJson(connection.Gnr, false, wahllist[0]);

                            // The action area is requested only when the view has no action bar
                            // items of its own. Terms and the header are hidden, and links are
                            // shown.
                            LoadStartElements(headerImage: null, headerTitle: itemData.Title, headerSubTitle: null, coloredBackground: (!hasActionBarItems()), headerSubTitleLineWrap: false, ShowHeader: false);
                            addActionsGrid(false);


                            // The HTML block appears only when the record carries text, so an
                            // empty or null Text skips the web view entirely.
                            if (!String.IsNullOrEmpty(itemData.Text))
                            {
                                if (isContent)
                                {
                                    addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                                }
                                isContent = true;

                                // The three flags are passed as given to WebViewRender, and the
                                // record text becomes the body of the rendered HTML.
                                var x = new WebViewRender(false, false, true);
                                x.HtmlBodyContent = itemData.Text;

                                addContainer(ContainerType.FullWidth, x);
                            }

                            //Lable für Tabelle _Beteiligung
                            TextLabel TabBeteiglungLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                            TabBeteiglungLabel.Text = "Wahlbeteiligung";
                            // The accessible text is the visible heading followed by the shared
                            // heading resource text, joined by a space.
                            TabBeteiglungLabel.AltText = TabBeteiglungLabel.Text + " " + AppResourceTexts.lblUeberschrift;
                            addContainer(ContainerType.Content, TabBeteiglungLabel);

                            // Scrolls only sideways, so a turnout table wider than the screen can
                            // be panned without moving the fixed date column.
                            ScrollView sBeteiligungView = new ScrollView
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Orientation = ScrollOrientation.Horizontal
                            };

                            // Two-column frame for the turnout table. The Auto column holds the
                            // date grid at its natural width, and the Star column gives the scroll
                            // view all remaining width.
                            Grid CellGrid = new Grid
                            {
                                ColumnDefinitions = new ColumnDefinitionCollection
                                {
                                    new ColumnDefinition { Width = GridLength.Auto },
                                    new ColumnDefinition { Width = GridLength.Star }
                                },
                                ColumnSpacing = 0
                            };

                            StackLayout abgabeDataLayout = new StackLayout
                            {
                                Padding = new Thickness(0, 0, 0, 0),
                                HorizontalOptions = LayoutOptions.FillAndExpand
                            };

                            StackLayout slDataBeteiligung = new StackLayout
                            {
                                Padding = new Thickness(0, 0, 0, 0),
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Orientation = StackOrientation.Horizontal
                            };



                            // White background behind the date grid, placed inside the fixed left
                            // column.
                            StackLayout borderArea = new StackLayout
                            {
                                HorizontalOptions = LayoutOptions.EndAndExpand,
                                Padding = new Thickness(0, 0, 0, 0)
                            };
                            borderArea.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));


                            // Figures grid with six columns: eligible, cast, valid, invalid, Fremd
                            // Wahlkarten, Wahlkarten. Row 0 holds the headings and row 1 the
                            // current election. The black background shows through the 1-unit
                            // padding and spacing, so the gaps act as cell borders.
                            Grid tabellenGrid = new Grid
                            {
                                Padding = new Thickness(1, 1, 1, 1),
                                ColumnDefinitions = new ColumnDefinitionCollection
                                {
                                    new ColumnDefinition { Width = GridLength.Auto },
                                    new ColumnDefinition { Width = GridLength.Auto },
                                    new ColumnDefinition { Width = GridLength.Auto },
                                    new ColumnDefinition { Width = GridLength.Auto },
                                    new ColumnDefinition { Width = GridLength.Auto },
                                    new ColumnDefinition { Width = GridLength.Auto }
                                },
                                RowDefinitions = new RowDefinitionCollection {
                                    new RowDefinition{ Height = GridLength.Auto },
                                    new RowDefinition{ Height = GridLength.Auto },
                                },
                                ColumnSpacing = 1,
                                RowSpacing = 1
                            };
                            tabellenGrid.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBlack"));
                            // A third row is added for the reference election only when one
                            // exists, matching the same condition used for DataGrid so both halves
                            // keep the same row count.
                            if (itemData.Refwahl != null && itemData.Refwahl.Count > 0)
                                tabellenGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                            // Left-hand date grid with one column and the same padding and spacing
                            // as the figures grid, so its rows line up with the figures row by
                            // row.
                            Grid DataGrid = new Grid
                            {
                                Padding = new Thickness(1, 1, 1, 1),
                                HorizontalOptions = LayoutOptions.CenterAndExpand,
                                ColumnDefinitions = new ColumnDefinitionCollection
                                {
                                    new ColumnDefinition { Width = GridLength.Auto }
                                },
                                RowDefinitions = new RowDefinitionCollection {
                                    new RowDefinition{ Height = GridLength.Auto },
                                    new RowDefinition{ Height = GridLength.Auto },
                                },
                                ColumnSpacing = 1,
                                RowSpacing = 1
                            };
                            DataGrid.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBlack"));
                            // Must stay in step with the row added to tabellenGrid above, or the
                            // reference date would have no row to sit in.
                            if (itemData.Refwahl != null && itemData.Refwahl.Count > 0)
                                DataGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                            //BEschriftungen

                            TextLabel lblDatum = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                            lblDatum.Text = " Datum ";
                            // Header cell of the fixed date column, which sits beside the header
                            // row of the figures.
                            DataGrid.Children.Add(lblDatum, 0, 0);

                            TextLabel lblBerechtigt = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                            lblBerechtigt.Text = " Berechtigt ";
                            tabellenGrid.Children.Add(lblBerechtigt, 0, 0);

                            TextLabel lblAbgegeben = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                            lblAbgegeben.Text = " Abgegeben ";
                            tabellenGrid.Children.Add(lblAbgegeben, 1, 0);

                            TextLabel lblGueltig = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                            lblGueltig.Text = " Gültig ";
                            tabellenGrid.Children.Add(lblGueltig, 2, 0);

                            TextLabel lblUngueltig = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                            lblUngueltig.Text = " Ungültig ";
                            tabellenGrid.Children.Add(lblUngueltig, 3, 0);

                            // Column 4 stays empty when Fremd Wahlkarten are hidden. Being an Auto
                            // column with no children, it takes no width, and only its spacing
                            // remains.
                            if (itemData.ShowFremdWahlkarten)
                            {
                                TextLabel lblFremdWahlkarten = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                                lblFremdWahlkarten.Text = " Fremd Wahlkarten ";
                                tabellenGrid.Children.Add(lblFremdWahlkarten, 4, 0);
                            }

                            TextLabel lblWahlkarten = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                            lblWahlkarten.Text = " Wahlkarten ";
                            tabellenGrid.Children.Add(lblWahlkarten, 5, 0);

                            TextLabel lbllDatum = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                            // DateTime.MinValue and MaxValue both mean "no date" and give an empty
                            // cell. Any other date is converted to local time and written as
                            // day.month.year, so 26 May 2019 becomes " 26.05.2019 ".
                            lbllDatum.Text = itemData.Datum != DateTime.MinValue && itemData.Datum != DateTime.MaxValue ? " " + itemData.Datum.ToLocalTime().ToString("dd.MM.yyyy") + " " : "";
                            DataGrid.Children.Add(lbllDatum, 0, 1);

                            TextLabel lblBerechtigt_var = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                            // Int32.MinValue marks a missing count throughout this view and is
                            // shown as "-". Unlike the other cells, this one has no surrounding
                            // spaces.
                            lblBerechtigt_var.Text = itemData.Berechtigt != Int32.MinValue ? itemData.Berechtigt.ToString() : "-";
                            tabellenGrid.Children.Add(lblBerechtigt_var, 0, 1);

                            TextLabel lblAbgegeben_proz = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                            string sProzent = "-";
                            // A percentage is computed only when the cast count is known and
                            // eligible voters are above zero, so zero or missing eligibility never
                            // reaches the division.
                            if (itemData.Abgegeben != Int32.MinValue && itemData.Berechtigt > 0)
                            {
                                try
                                {
                                    // Uses double division with the "f" format, which gives two
                                    // decimals in the current culture. For example, 1234 cast of
                                    // 2000 eligible gives 61.7, which is written as "61.70%" (or
                                    // "61,70%" with a comma culture).
                                    sProzent = string.Format("{0:f}", (Convert.ToDouble(itemData.Abgegeben) / Convert.ToDouble(itemData.Berechtigt)) * 100.0) + "%";
                                }
                                catch
                                {
                                    // Any failure while formatting falls back to the same "-" used
                                    // for missing data.
                                    sProzent = "-";
                                }
                            }
                            // Combines count and share, so 1234 with 61.70 becomes " 1234 (61.70%)
                            // ". A missing count gives " - (-) " even if a share could have been
                            // computed.
                            lblAbgegeben_proz.Text = itemData.Abgegeben != Int32.MinValue ? " " + itemData.Abgegeben.ToString() + " (" + sProzent + ") " : " - (-) ";
                            tabellenGrid.Children.Add(lblAbgegeben_proz, 1, 1);

                            TextLabel lblGueltig_var = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                            lblGueltig_var.Text = itemData.Gueltig != Int32.MinValue ? " " + itemData.Gueltig.ToString() + " " : " - ";
                            tabellenGrid.Children.Add(lblGueltig_var, 2, 1);

                            TextLabel lblUngueltig_var = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                            lblUngueltig_var.Text = itemData.Ungueltig != Int32.MinValue ? " " + itemData.Ungueltig.ToString() + " " : " - ";
                            tabellenGrid.Children.Add(lblUngueltig_var, 3, 1);

                            if (itemData.ShowFremdWahlkarten)
                            {
                                TextLabel lblFremdWahlkarten_var = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                                lblFremdWahlkarten_var.Text = itemData.FremdWahlkarten != Int32.MinValue ? " " + itemData.FremdWahlkarten.ToString() + " " : " - ";
                                tabellenGrid.Children.Add(lblFremdWahlkarten_var, 4, 1);
                            }

                            TextLabel lblWahlkarten_var = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                            lblWahlkarten_var.Text = itemData.Wahlkarten != Int32.MinValue ? " " + itemData.Wahlkarten.ToString() + " " : " - ";
                            tabellenGrid.Children.Add(lblWahlkarten_var, 5, 1);

                            // Created outside the Refwahl branch because its text is reused later
                            // as the header of the reference-vote column in the results table.
                            // Without a reference election it stays blank and is never placed.
                            TextLabel lblDatum_var2 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                            if (itemData.Refwahl != null && itemData.Refwahl.Count > 0)
                            {
                                // Only the first reference election is shown, filling row 2 of
                                // both turnout grids.
                                wahlItem dItem = itemData.Refwahl[0];
                                lblDatum_var2.Text = dItem.Datum != DateTime.MinValue && dItem.Datum != DateTime.MaxValue ? " " + dItem.Datum.ToLocalTime().ToString("dd.MM.yyyy") + " " : "";
                                DataGrid.Children.Add(lblDatum_var2, 0, 2);

                                TextLabel lblBerechtigt_var2 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                                lblBerechtigt_var2.Text = dItem.Berechtigt != Int32.MinValue ? " " + dItem.Berechtigt.ToString() + " " : " - ";
                                tabellenGrid.Children.Add(lblBerechtigt_var2, 0, 2);

                                TextLabel lblAbgegeben_var2Proz = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                                string sRefProzent = "-";
                                // Same guarded percentage as for the current election, but taken
                                // from the reference record's own cast and eligible counts.
                                if (dItem.Abgegeben != Int32.MinValue && dItem.Berechtigt > 0)
                                {
                                    try
                                    {
                                        sRefProzent = string.Format("{0:f}", (Convert.ToDouble(dItem.Abgegeben) / Convert.ToDouble(dItem.Berechtigt)) * 100.0) + "%";
                                    }
                                    catch
                                    {
                                        sRefProzent = "-";
                                    }
                                }
                                lblAbgegeben_var2Proz.Text = dItem.Abgegeben != Int32.MinValue ? " " + dItem.Abgegeben.ToString() + " (" + sRefProzent + ") " : " - (-) ";
                                tabellenGrid.Children.Add(lblAbgegeben_var2Proz, 1, 2);

                                TextLabel lblGueltig_var2 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                                lblGueltig_var2.Text = dItem.Gueltig != Int32.MinValue ? " " + dItem.Gueltig.ToString() + " " : " - ";
                                tabellenGrid.Children.Add(lblGueltig_var2, 2, 2);

                                TextLabel lblUngueltig_var2 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                                lblUngueltig_var2.Text = dItem.Ungueltig != Int32.MinValue ? " " + dItem.Ungueltig.ToString() + " " : " - ";
                                tabellenGrid.Children.Add(lblUngueltig_var2, 3, 2);

                                // The reference row follows the current record's
                                // ShowFremdWahlkarten flag, not one from the reference record, so
                                // both rows always have the same columns.
                                if (itemData.ShowFremdWahlkarten)
                                {
                                    TextLabel lblFremdWahlkarten_var2 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                                    lblFremdWahlkarten_var2.Text = dItem.FremdWahlkarten != Int32.MinValue ? " " + dItem.FremdWahlkarten.ToString() + " " : " - ";
                                    tabellenGrid.Children.Add(lblFremdWahlkarten_var2, 4, 2);

                                }

                                TextLabel lblWahlkarten_var2 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                                lblWahlkarten_var2.Text = dItem.Wahlkarten != Int32.MinValue ? " " + dItem.Wahlkarten.ToString() + " " : " - ";
                                tabellenGrid.Children.Add(lblWahlkarten_var2, 5, 2);

                            }

                            // Nesting order: DataGrid sits in the white borderArea, which sits in
                            // abgabeDataLayout and ends up in the fixed left column of CellGrid.
                            borderArea.Children.Add(DataGrid);

                            abgabeDataLayout.Children.Add(borderArea);

                            slDataBeteiligung.Children.Add(tabellenGrid);
                            // The scroll view's content is set in a later main-thread pass. The
                            // current callback holds the UI thread, so this assignment runs only
                            // after the whole page, including CellGrid, has been added.
                            Task.Run(() =>
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    sBeteiligungView.Content = slDataBeteiligung;
                                });
                            });

                            CellGrid.Children.Add(abgabeDataLayout, 0, 0);
                            // The date half goes in column 0 and the scrolling figures in column
                            // 1, giving a fixed date column beside sideways-scrolling numbers.
                            CellGrid.Children.Add(sBeteiligungView, 1, 0);

                            addContainer(ContainerType.Content, CellGrid, true, true, true);







                            //Ergebnisse

                            var itemErgebnisse = itemData.Ergebniss;






                            // The results block is added only when the record has at least one
                            // party result. An empty or null list ends the page after the turnout
                            // table.
                            if (itemErgebnisse != null && itemErgebnisse.Count > 0)
                            {

                                TextLabel TabErgLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                                TabErgLabel.Text = "Ergebnis";
                                TabErgLabel.AltText = TabErgLabel.Text + " " + AppResourceTexts.lblUeberschrift;
                                addContainer(ContainerType.Content, TabErgLabel);

                                // Sideways scroller for the results figures. The party names stay
                                // fixed on the left in ergCellGrid column 0.
                                ScrollView sWahlErgView = new ScrollView
                                {
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    Orientation = ScrollOrientation.Horizontal
                                };

                                // Same two-column frame as the turnout table: an Auto column for
                                // party names and a Star column for the scroller.
                                Grid ergCellGrid = new Grid
                                {
                                    ColumnDefinitions = new ColumnDefinitionCollection
                                {
                                    new ColumnDefinition { Width = GridLength.Auto },
                                    new ColumnDefinition { Width = GridLength.Star }
                                },
                                    ColumnSpacing = 0
                                };


                                StackLayout fullArea = new StackLayout
                                {
                                    Padding = new Thickness(0, 0, 0, 0),
                                    HorizontalOptions = LayoutOptions.EndAndExpand
                                };
                                StackLayout slWahlErg = new StackLayout
                                {
                                    Padding = new Thickness(0, 0, 0, 0),
                                    HorizontalOptions = LayoutOptions.StartAndExpand,
                                    Orientation = StackOrientation.Horizontal
                                };


                                // Scrolling results grid. It starts with no columns, because the
                                // column set is picked below according to whether a reference
                                // election and seat counts exist.
                                Grid ErgGrid = new Grid
                                {
                                    ColumnDefinitions = new ColumnDefinitionCollection(),
                                    Padding = new Thickness(1, 1, 1, 1),
                                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                                    RowDefinitions = new RowDefinitionCollection {
                                                new RowDefinition{ Height = GridLength.Auto },
                                                new RowDefinition{ Height = GridLength.Auto },
                                            },
                                    ColumnSpacing = 1,
                                    RowSpacing = 1
                                };
                                ErgGrid.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBlack"));


                                // Fixed party-name grid with one column. Its two header rows
                                // mirror those of ErgGrid, and one row per party is added below.
                                Grid ErgTableGrid = new Grid
                                {
                                    Padding = new Thickness(1, 1, 1, 1),
                                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                                    RowDefinitions = new RowDefinitionCollection {
                                                new RowDefinition{ Height = GridLength.Auto },
                                                new RowDefinition{ Height = GridLength.Auto }
                                            },
                                    ColumnDefinitions = new ColumnDefinitionCollection {
                                        new ColumnDefinition{ Width = GridLength.Auto },
                                    },
                                    ColumnSpacing = 1,
                                    RowSpacing = 1
                                };
                                ErgTableGrid.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBlack"));

                                //Prüfen ob Diff angezeigt wird
                                bool isRefStimmanzeige = false;
                                // Seat columns are shown only if at least one party has one or
                                // more seats. If every Mandate is below 1, including the
                                // Int32.MinValue marker, the column is left out.
                                bool isRefMandat = !itemErgebnisse.All(a => a.Mandate < 1);
                                // Same test for the reference seats, but this column can only
                                // appear together with the reference-vote columns.
                                bool isRefMandat2 = !itemErgebnisse.All(a => a.RefMandate < 1);

                                // With a reference election the grid gets three base columns
                                // (votes, reference votes, difference) plus up to two seat
                                // columns. Without one it gets votes only, plus an optional seat
                                // column.
                                if (itemData.Refwahl != null && itemData.Refwahl.Count > 0)
                                {
                                    ErgGrid.ColumnDefinitions = new ColumnDefinitionCollection {
                                            new ColumnDefinition{ Width = GridLength.Auto },
                                            new ColumnDefinition{ Width = GridLength.Auto },
                                            new ColumnDefinition{ Width = GridLength.Auto },
                                    };

                                    if (isRefMandat)
                                        ErgGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                                    if (isRefMandat2)
                                        ErgGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                                    isRefStimmanzeige = true;
                                }
                                else
                                {
                                    ErgGrid.ColumnDefinitions = new ColumnDefinitionCollection {
                                            new ColumnDefinition{ Width = GridLength.Auto }
                                    };

                                    if (isRefMandat)
                                        ErgGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                                }


                                // Each party adds one row to both grids. Together with the two
                                // header rows, party i always sits at row i + 2 on both sides.
                                foreach (wahlErgebnissItem erg in itemErgebnisse)
                                {
                                    ErgTableGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                                    ErgGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                                }
                                //BEschriftungen

                                TextLabel lblBez = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                                lblBez.Text = " ";
                                // Blank cell so the party column's first row matches the date
                                // header row of ErgGrid.
                                ErgTableGrid.Children.Add(lblBez, 0, 0);

                                TextLabel lblbez = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                                lblbez.Text = " Partei ";
                                ErgTableGrid.Children.Add(lblbez, 0, 1);

                                TextLabel lblaDatum = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                                // Reuses the formatted election date from the turnout table as the
                                // header over the vote column.
                                lblaDatum.Text = lbllDatum.Text;
                                ErgGrid.Children.Add(lblaDatum, 0, 0);


                                // Running column index. Header placement here and cell placement
                                // in the party loop must advance it in the same order, or cells
                                // would land under the wrong heading.
                                int addColums = 0;
                                TextLabel lblaStimmAnz = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                                lblaStimmAnz.Text = " Stimmen ";
                                ErgGrid.Children.Add(lblaStimmAnz, addColums, 1);

                                // Trace with a reference election and both seat columns: votes at
                                // 0, seats at 1, reference votes at 2, reference seats at 3,
                                // difference at 4. Without any seats: votes at 0, reference votes
                                // at 1, difference at 2, which matches the three base columns.
                                if (isRefMandat)
                                {
                                    addColums++;

                                    TextLabel lblaStimmAnz1M = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                                    lblaStimmAnz1M.Text = " ";
                                    // Blank top cell, so the top row has a label in every column
                                    // while the date label stays over the vote column only.
                                    ErgGrid.Children.Add(lblaStimmAnz1M, addColums, 0);

                                    TextLabel lblaStimmAnz2M = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                                    lblaStimmAnz2M.Text = " Mandate ";
                                    ErgGrid.Children.Add(lblaStimmAnz2M, addColums, 1);
                                }
                                addColums++;

                                if (isRefStimmanzeige)
                                {
                                    TextLabel lblaRDatum = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                                    // Header of the reference-vote column, holding the reference
                                    // election's date taken from the turnout table.
                                    lblaRDatum.Text = lblDatum_var2.Text;
                                    ErgGrid.Children.Add(lblaRDatum, addColums, 0);

                                    TextLabel lblaStimmRefAnz = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                                    lblaStimmRefAnz.Text = " Stimmen ";
                                    ErgGrid.Children.Add(lblaStimmRefAnz, addColums, 1);

                                    if (isRefMandat2)
                                    {
                                        addColums++;

                                        TextLabel lblaStimmAnz1V = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                                        lblaStimmAnz1V.Text = " ";
                                        ErgGrid.Children.Add(lblaStimmAnz1V, addColums, 0);

                                        TextLabel lblaStimmAnz2V = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                                        lblaStimmAnz2V.Text = " Mandate ";
                                        ErgGrid.Children.Add(lblaStimmAnz2V, addColums, 1);
                                    }

                                    addColums++;

                                    TextLabel lblaStimmAnz1Diff = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                                    lblaStimmAnz1Diff.Text = " ";
                                    ErgGrid.Children.Add(lblaStimmAnz1Diff, addColums, 0);

                                    TextLabel lblaStimmAnz2Diff = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                                    lblaStimmAnz2Diff.Text = " +/- ";
                                    ErgGrid.Children.Add(lblaStimmAnz2Diff, addColums, 1);
                                }

                                // Walks the same list as itemErgebnisse, so the row index i + 2
                                // matches the rows added earlier.
                                for (int i = 0; i < itemData.Ergebniss.Count; i++)
                                {
                                    // Resets to column 0 for every party and then repeats the
                                    // header's increment sequence.
                                    addColums = 0;

                                    TextLabel lblErgStimmen = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                                    lblErgStimmen.VerticalTextAlignment = TextAlignment.Center;
                                    // The share text comes preformatted from the result item. A
                                    // missing vote count shows " - (-) " regardless of that text.
                                    lblErgStimmen.Text = itemData.Ergebniss[i].Stimmen != Int32.MinValue ? " " + itemData.Ergebniss[i].Stimmen.ToString() + " (" + itemData.Ergebniss[i].sProzent + ") " : " - (-) ";
                                    ErgGrid.Children.Add(lblErgStimmen, addColums, i + 2);

                                    TextLabel lblErgPartei = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                                    lblErgPartei.Text = " " + itemData.Ergebniss[i].Bezeichnung + " ";
                                    lblErgPartei.VerticalTextAlignment = TextAlignment.Center;
                                    // Caps the party name width at 2.5ths of the container width.
                                    // For example, a 400-unit container allows at most 160 units,
                                    // so long names cannot widen the fixed column much.
                                    if (App.CalculateTextWidth(lblErgPartei.Text, lblErgPartei.CustomFontSize, null) > LayoutSettings.appContainerWidth / 2.5)
                                        lblErgPartei.WidthRequest = LayoutSettings.appContainerWidth / 2.5;
                                    // Copies the party label's actual height onto the vote label
                                    // in the other grid whenever it changes, for example when a
                                    // capped name wraps. The Auto row in ErgGrid then grows to
                                    // match, keeping each party's figures level with its name.
                                    lblErgPartei.PropertyChanged += (s, e) =>
                                    {
                                        if (e.PropertyName == HeightProperty.PropertyName)
                                        {
                                            lblErgStimmen.HeightRequest = lblErgPartei.Height;
                                        }
                                    };
                                    ErgTableGrid.Children.Add(lblErgPartei, 0, i + 2);



                                    if (isRefMandat)
                                    {
                                        addColums++;

                                        TextLabel lblErgMandate = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                                        lblErgMandate.VerticalTextAlignment = TextAlignment.Center;
                                        // Int32.MinValue shows "-". Other values, including zero
                                        // for parties without seats, are printed as numbers.
                                        lblErgMandate.Text = itemData.Ergebniss[i].Mandate != Int32.MinValue ? " " + itemData.Ergebniss[i].Mandate.ToString() + " " : " - ";
                                        ErgGrid.Children.Add(lblErgMandate, addColums, i + 2);
                                    }

                                    // Steps past the vote column, or past the seat column when one
                                    // exists, before any reference columns.
                                    addColums++;

                                    if (isRefStimmanzeige)
                                    {

                                        TextLabel lblErgVStimmen = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                                        lblErgVStimmen.VerticalTextAlignment = TextAlignment.Center;
                                        // Reference votes and their preformatted share for the
                                        // same party, in the column under the reference date.
                                        lblErgVStimmen.Text = itemData.Ergebniss[i].RefStimmen != Int32.MinValue ? " " + itemData.Ergebniss[i].RefStimmen.ToString() + " (" + itemData.Ergebniss[i].sRefProzent + ") " : " - (-) ";
                                        ErgGrid.Children.Add(lblErgVStimmen, addColums, i + 2);
                                        if (isRefMandat2)
                                        {
                                            addColums++;

                                            TextLabel lblErgVMandate = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                                            lblErgVMandate.VerticalTextAlignment = TextAlignment.Center;
                                            lblErgVMandate.Text = itemData.Ergebniss[i].RefMandate != Int32.MinValue ? " " + itemData.Ergebniss[i].RefMandate.ToString() + " " : " - ";
                                            ErgGrid.Children.Add(lblErgVMandate, addColums, i + 2);
                                        }

                                        addColums++;

                                        TextLabel lblErgDiffer = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                                        lblErgDiffer.VerticalTextAlignment = TextAlignment.Center;
                                        // The change column shows the item's preformatted
                                        // difference text as is, with no check for missing values.
                                        lblErgDiffer.Text = " " + itemData.Ergebniss[i].sDiffProzent + " ";
                                        ErgGrid.Children.Add(lblErgDiffer, addColums, i + 2);

                                    }
                                }

                                // The party names go into the fixed left column and the figures
                                // into the scrolling row that becomes the ScrollView content.
                                fullArea.Children.Add(ErgTableGrid);
                                slWahlErg.Children.Add(ErgGrid);

                                ergCellGrid.Children.Add(fullArea, 0, 0);
                                ergCellGrid.Children.Add(sWahlErgView, 1, 0);

                                // The frame is added to the page before the scroll view has
                                // content, and the content follows in the queued pass below.
                                addContainer(ContainerType.Content, ergCellGrid, true, true, true);

                                // Same deferred assignment as for the turnout table. It runs after
                                // this whole callback has finished, so both tables are already on
                                // the page when their scroll content is set.
                                Task.Run(() =>
                                {
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        sWahlErgView.Content = slWahlErg;
                                    });
                                });
                            }

                        });
                    }
                }
            
        }



    }
}
