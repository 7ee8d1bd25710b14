/*
 * Lets the user search for a street by name and pick one from a list, which then opens a follow-up
 * view to save that street. loadDetailData is the entry point: it keeps the connection and builds
 * the layout. That layout is a search bar from getSearchBar above a hint label and a list whose
 * rows come from getDataTemplate. Each text change of two or more characters runs a server query
 * in the background, and searchRequestCounter ensures only the newest reply fills the list.
 * Tapping a row raises OnSwitchContent with the chosen street's bez and onr.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Linq;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using XF.Material.Forms.UI.Dialogs;
using Sharpnado.Shades;



namespace Gem2Go.views
{
    class strassenSearchView : MasterDetailView
    {
        /// <summary>
        /// Created in getSearchBar, so it stays null until loadDetailData has run;
        /// EntryRender_TextChanged reads its Text.
        /// </summary>
        EntryRender entrySearch = null;
        /// <summary>
        /// Result list; its ItemsSource is replaced on each accepted search reply.
        /// </summary>
        TorreviaListView lvStrassen = null;
        /// <summary>
        /// Set in loadDetailData before the search bar exists, so any text change already has a
        /// connection to query.
        /// </summary>
        Gem2GoHttpConnection conn;
        /// <summary>
        /// Last accepted search reply; only its first element's strassen list is shown, and only
        /// when the reply holds exactly one element.
        /// </summary>
        List<jsonPushStrassen> StrassenItem = null;
        /// <summary>
        /// Hint shown until the first accepted search reply hides it; it is never shown again
        /// afterwards.
        /// </summary>
        TextLabel lblStrassenPushHeader = null;
		/// <summary>
		/// Shared busy indicator passed in by the caller; switched on when a query starts and off
		/// when the newest reply is applied.
		/// </summary>
		busyIndicatorView busyView;
        /// <summary>
        /// Increases by one per started query, so a reply can tell whether a newer query was
        /// started after it.
        /// </summary>
        int searchRequestCounter = 0;
        /// <summary>
        /// Keeps only the busy indicator; all views and the connection are set up later in
        /// loadDetailData.
        /// </summary>
        public strassenSearchView(busyIndicatorView view)
        {
			busyView = view;
        }

        /// <summary>
        /// Starts a street query for the current text and applies the reply on the main thread,
        /// dropping replies that a newer query has superseded.
        /// </summary>
        private void EntryRender_TextChanged(object sender, TextChangedEventArgs e)
        {
            // One character or an empty field starts no query and leaves the list as it is,
            // including the empty field after the reset icon is tapped.
            if (entrySearch.Text.Length >= 2)
            {
                // Capturing the id and text now, on the UI thread, keeps them fixed even if the
                // user keeps typing while the query runs.
                int requestId = ++searchRequestCounter;
                string searchText = entrySearch.Text;
                // The query blocks on .Result, so it runs off the UI thread to keep typing
                // responsive.
                Task.Factory.StartNew(() =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
						busyView.setLoading(true);
                    });

                    // Waits synchronously for the server list of jsonPushStrassen matching
                    // searchText, sent as the "search" parameter.
                    var result = conn.getDataList<zentero.data.json.jsonPushStrassen>(Gem2GoHttpConnection.Gem2GoFunktion.Fnktn_get_strassen.ToString(), new KeyValuePair<string, string>("search", searchText)).Result;

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Example: typing "Ha" starts id 1 and "Hau" starts id 2; if reply 1
                        // arrives after that, 1 differs from 2 and it is dropped, leaving the busy
                        // indicator for reply 2 to turn off.
                        if (requestId != searchRequestCounter)
                            return;

                        StrassenItem = result;
                        lblStrassenPushHeader.IsVisible = false;

                        // Exactly one element is expected; a null reply, an empty one or more than
                        // one element clears the list.
                        if (StrassenItem != null && StrassenItem.Count == 1)
                            lvStrassen.ItemsSource = new ObservableCollection<jsonDataItem>(StrassenItem[0].strassen.ToList());
                        else
                            lvStrassen.ItemsSource = null;

						// Turned off only for the newest query, so it stays on while any later
						// query is still pending.
						busyView.setLoading(false);
                    });

                });
            }
        }

        /// <summary>
        /// Builds the whole view: search bar in an auto-height row, hint and list in the remaining
        /// row, then attaches it on the main thread.
        /// </summary>
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            conn = connection;

            // Created before getSearchBar so the list exists before a text change can fill it.
            lvStrassen = new TorreviaListView();

            Grid gBody = new Grid
            {
                RowSpacing = 0,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Star }
                }
            };
            // Makes the grid fill the whole root layout, which is an AbsoluteLayout.
            AbsoluteLayout.SetLayoutBounds(gBody, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(gBody, AbsoluteLayoutFlags.All);

            // Also creates entrySearch and wires its TextChanged handler, so the search works only
            // after this call.
            StackLayout slSearchbar = getSearchBar();
            slSearchbar.Padding = new Thickness(0, 0, 0, 0);
            gBody.Children.Add(slSearchbar, 0, 0);


            lvStrassen.HorizontalOptions = LayoutOptions.Center;

            StackLayout slContent = new StackLayout();
            slContent.VerticalOptions = LayoutOptions.FillAndExpand;
            slContent.Padding = new Thickness(0, 0, 0, 0);
            lblStrassenPushHeader = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
            lblStrassenPushHeader.Text = AppResourceTexts.lblStrassenSucheHinweis;
            slContent.Children.Add(lblStrassenPushHeader);
            slContent.Children.Add(lvStrassen);

            gBody.Children.Add(slContent, 0, 1);

            // Alternates row background colours; the even template passes true to getDataTemplate,
            // the odd one false.
            var template = new AlternateColorDataTemplateSelector();

            template.EvenTemplate = getDataTemplate(true);
            template.OddTemplate = getDataTemplate(false);

            lvStrassen.ItemTemplate = template;
            lvStrassen.BackgroundColor = Color.Transparent;
            // Chooses the save function from how the view was opened: the street registration
            // search leads to saving a push street, any other function to saving a waste-calendar
            // street.
            lvStrassen.ItemTapped += (s, e) =>
            {
                OnSwitchContent(this, new LoadContentEventArgs
                {
                    Target = LoadContentEventArgs.SwitchTarget.GenericView,
                    TargetFunktion = data.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.Fnktn_search_strasse_erfassung ?
                     Gem2GoHttpConnection.Gem2GoFunktion.Fnktn_save_strasse_push : Gem2GoHttpConnection.Gem2GoFunktion.Fnktn_save_strasse_muellkalender,
                    SourceItemData = new pushStrassenSaveItem
                    {
                        Gnr = conn.Gnr,
                        StrBezeichnung = ((jsonMuellkalenderStrassen)lvStrassen.SelectedItem).bez,
                        onr = ((jsonMuellkalenderStrassen)lvStrassen.SelectedItem).onr
                    }
                });

                // Clearing the selection lets the same row be tapped again and fire ItemTapped
                // once more.
                lvStrassen.SelectedItem = null;

            };
            // Changes to the visible tree are posted to the main thread, because this method can
            // be called from another thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                LoadStartElements(null, AppResourceTexts.lblStrasseWaehlen);

                this.alRootLayout.Children.Add(gBody);
            });

        }


        /// <summary>
        /// Builds a list row: the street text in a star column and a plus icon in a fixed-width
        /// column, on a themed background chosen by even.
        /// </summary>
        protected DataTemplate getDataTemplate(bool even)
        {
            return new DataTemplate(() =>
            {
                Grid gItem = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition(),
                        new ColumnDefinition
                        {
                            Width = (int)LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListWidthIcons)
                        }
                    },
                    RowDefinitions = new RowDefinitionCollection { new RowDefinition() },
                    Padding = new Thickness(
                        LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0,
                        LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0)
                };

                // Background is a theme binding, so rows follow theme colour changes instead of
                // keeping a fixed colour.
                gItem.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));


                StackLayout slLabelLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                TextLabel lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem);

                // Binds to bezWithFraktion of each row item rather than to bez.
                lblTitle.SetBinding(Label.TextProperty, "bezWithFraktion");

                slLabelLayout.Children.Add(lblTitle);

                gItem.Children.Add(slLabelLayout, 0, 0);


                FontAwesomeIconTextLabel plusImage = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightListIcon);
                plusImage.Text = FontAwesome.FAPlusCircle;

                // Screen-reader texts depend on the bound text, so they are rebuilt whenever that
                // text changes, including when a cell is reused for another item.
                lblTitle.PropertyChanged += (sender, ev) =>
                {
                    if (ev.PropertyName == Label.TextProperty.PropertyName)
                    {
						lblTitle.AltText = lblTitle.Text + " " + AppResourceTexts.spradd;
                        plusImage.AltText = AppResourceTexts.spriconfor + " " + lblTitle.AltText;
                    }
                };

                var PlusImageLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Padding = new Thickness(0, 0, 0, 0)
                };

                AbsoluteLayout.SetLayoutBounds(PlusImageLayout, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(PlusImageLayout, AbsoluteLayoutFlags.SizeProportional);

                AbsoluteLayout.SetLayoutBounds(plusImage, new Rectangle(0, 0, 1, 1));
				AbsoluteLayout.SetLayoutFlags(plusImage, AbsoluteLayoutFlags.SizeProportional);

				PlusImageLayout.Children.Add(plusImage);

                gItem.Children.Add(PlusImageLayout, 1, 0);

                // Each call of the template's factory creates a new cell, so every row gets its
                // own labels and handler.
                var viewCell = new ViewCell { View = gItem };

                return viewCell;
            });
        }


        /// <summary>
        /// Builds the search field with a reset icon inside a bordered, shadowed frame, and assigns
        /// entrySearch as a side effect.
        /// </summary>
        protected StackLayout getSearchBar()
        {
            Grid gResultGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                ColumnDefinitions = new ColumnDefinitionCollection
                 {
                    new ColumnDefinition { Width = GridLength.Star }
                 },
                Padding = new Thickness(
                     LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 5,
                     LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 5)
            };

            // A single soft black shadow with no offset, so it spreads evenly around the frame.
            var shadows = new Shadows
            {
                Shades = new List<Shade>
                    {
                        new Shade
                        {
                            Color = Color.Black,
                            Opacity = 0.2,
                            Offset = new Point(0,0)
                        }
                    }
            };

            // The shadow corner radius differs by platform: 1 on iOS, 10 elsewhere.
            if (Device.RuntimePlatform == Device.iOS)
            {
                shadows.CornerRadius = 1;
            }
            else
            {
                shadows.CornerRadius = 10;
            }


            TorreviaBorder FrameBorder = new TorreviaBorder
            {
                Thickness = 1
            };
            FrameBorder.SetBinding(Xamarin.Forms.PancakeView.Border.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));

            // Square corners on the frame itself; only the shadow gets rounded corners.
            TorreviaPancake FrameLayout = new TorreviaPancake
            {
                Border = FrameBorder,
                Padding = new Thickness(5, 5, 5, 5),
                CornerRadius = (CornerRadius)(0),
            };

            FrameLayout.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));

            shadows.Content = FrameLayout;

            StackLayout slSearchItem = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            entrySearch = new EntryRender();

            entrySearch.ShowBorder = false;

            entrySearch.SetBinding(Entry.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBlack"));
            // Hooks up the search; each edit to the text, including clearing it, calls
            // EntryRender_TextChanged.
            entrySearch.TextChanged += EntryRender_TextChanged;
            entrySearch.Placeholder = AppResourceTexts.searchInList;
            entrySearch.VerticalOptions = LayoutOptions.CenterAndExpand;
            entrySearch.HorizontalOptions = LayoutOptions.FillAndExpand;

            slSearchItem.Children.Add(entrySearch);

            FontAwesomeIconTextLabel imgReset = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightListIconLarge);
            imgReset.Text = FontAwesome.FATimes;
            imgReset.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
            imgReset.WidthRequest = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListWidthIcons);
            imgReset.VerticalTextAlignment = TextAlignment.Center;
            imgReset.HorizontalTextAlignment = TextAlignment.Center;
            // Screen-reader label built from the placeholder text without its periods, followed by
            // the clear-field text.
            imgReset.AltText = AppResourceTexts.searchInList.Replace(".", "") + " " + AppResourceTexts.sprcleartextfield;

            slSearchItem.Children.Add(imgReset);

            FrameLayout.Content = slSearchItem;

            gResultGrid.Children.Add(shadows, 0, 0);

            TapGestureRecognizer FormTap = new TapGestureRecognizer();
            FormTap.Tapped += (s, e) =>
            {
                // Clearing raises TextChanged with an empty text, which starts no query, so the
                // previous results stay listed.
                entrySearch.Text = "";
                // Focus is posted to run after the text change has been handled, putting the
                // cursor back in the field.
                Device.BeginInvokeOnMainThread(() =>
                {
                    entrySearch.Focus();
                });
            };

            imgReset.GestureRecognizers.Add(FormTap);

            var results = new StackLayout
            {
                Spacing = 0
            };
            results.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundEven"));
            results.Children.Add(gResultGrid);
            // Minimum height comes from the shared layout settings so the bar keeps its size even
            // with small content.
            gResultGrid.MinimumHeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.SearchStack);

            return results;
        }
    }
}
