/*
 * Builds the detail page for one area-of-responsibility entry: loadDetailData fetches it by its
 * detail numbers, turns the single result into a zustaendigkeitItem and, on the main thread, adds
 * an optional file action, the start elements, then text, subsidies, staff, further information
 * and form groups as stacked containers. A shared flag puts a separator line only between sections
 * that actually appear. Taps either go through DoSwitchContent to another view or raise a web or
 * file action via OnSwitchContent, and selections are cleared so an entry can be tapped again.
 * getListItemTemplate supplies the alternating-colour rows for two of the lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Essentials;
using Xamarin.Forms;
using LineBreakMode = Xamarin.Forms.LineBreakMode;

namespace Gem2Go.views
{
    public class zustaendigkeitDetailView : MasterDetailView
    {
        /// <summary>
        /// Entry currently shown; replaced by a new instance each time a load returns exactly one
        /// entry.
        /// </summary>
        private zustaendigkeitItem itemData { get; set; }

        public zustaendigkeitDetailView() : base()
        {
        }

        /// <summary>
        /// Sharing is offered for every page of this type.
        /// </summary>
        public override bool CanShare() { return true; }

        /// <summary>
        /// Opens a tapped list entry in a generic view with the given function, keeping the current
        /// tile position. Event args other than ItemTappedEventArgs are ignored, and the tapped
        /// Item must be an itemBase or the cast throws.
        /// </summary>
        protected virtual void DoSwitchContent(object sender, EventArgs e, zentero.data.Gem2GoHttpConnection.Gem2GoFunktion fnkt)
        {
            if (e is ItemTappedEventArgs)
            {
                OnSwitchContent(sender, new LoadContentEventArgs()
                {
                    Target = LoadContentEventArgs.SwitchTarget.GenericView,
                    TargetFunktion = fnkt,
                    KachelPosition = _loaderData.KachelPosition,
                    SourceItemData = (itemBase)(e as ItemTappedEventArgs).Item
                });
            }
        }

        /// <summary>
        /// Waits synchronously on the request, passing the detail number and its group number as
        /// "detailonr" and "onrgnr". Only a result with exactly one entry builds the page; null,
        /// empty or several entries leave it unchanged. All controls are created inside
        /// BeginInvokeOnMainThread because they join the visible layout.
        /// </summary>
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            List<jsonZustaendigkeitListItem> zustaendigkeitlist = connection.getDataList<jsonZustaendigkeitListItem>(data.Funktion.ToString(),
                new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()),
                new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;

            if (zustaendigkeitlist != null)
            {
                if (zustaendigkeitlist.Count == 1)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Set after each section is added, so a line goes above every later
                        // section but never above the first one shown.
                        bool separatorLineNeeded = false;

                        itemData = new zustaendigkeitItem();
                        itemData.loadFromJson(connection.Gnr, false, zustaendigkeitlist[0]);

                        if (!string.IsNullOrEmpty(itemData.Datei))
                        {
                            addActionBarItem(ActionType.File, new FileData()
                            {
                                FileUrl = itemData.Datei,
                                FileSize = itemData.DateiSize,
                                FileBez = itemData.DateiBez,
                                FileExtension = itemData.DateiExtension
                            }, AppResourceTexts.lblFile);
                        }

                        // Runs after the optional file action so hasActionBarItems() already
                        // counts it; with no file, the negated value passed here is true.
                        LoadStartElements(itemData.Image, itemData.Title, null, !hasActionBarItems(), false, true);
                        addActionsGrid();

                        if (!string.IsNullOrEmpty(itemData.Text))
                        {
                            if (separatorLineNeeded)
                            {
                                addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                            }
                            separatorLineNeeded = true;
                            // The entry text is treated as HTML and rendered as the body of a
                            // full-width web view.
                            WebViewRender webView = new WebViewRender(false, false, true) { HtmlBodyContent = itemData.Text };
                            addContainer(ContainerType.FullWidth, webView);
                        }

                        if (itemData.Foerderungen != null && itemData.Foerderungen.Count > 0)
                        {
                            if (separatorLineNeeded)
                            {
                                addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                            }
                            separatorLineNeeded = true;

                            TextLabel label = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                            label.Text = AppResourceTexts.lblFoerderungen;
                            label.AltText = label.Text + " " + AppResourceTexts.lblUeberschrift;

                            TorreviaColletionView lvPersons = new TorreviaColletionView();
                            lvPersons.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
                            lvPersons.HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
                            // Selection drives navigation here, so the selection is wrapped in
                            // ItemTappedEventArgs because DoSwitchContent acts only on that type.
                            // Setting SelectedItem back to null fires SelectionChanged again,
                            // which the null check turns into a no-op, and lets the same subsidy
                            // be picked again.
                            lvPersons.SelectionChanged += (object sender, SelectionChangedEventArgs e) =>
                            {
                                if (lvPersons.SelectedItem != null)
                                {
                                    ItemTappedEventArgs ie = new ItemTappedEventArgs(lvPersons.SelectedItem, lvPersons.SelectedItem, 0);
                                    DoSwitchContent(sender, ie, Gem2GoHttpConnection.Gem2GoFunktion.Zustaendigkeit_Detail);
                                    lvPersons.SelectedItem = null;
                                }
                            };
                            var alternateTemplateSelector = new AlternateColorDataTemplateSelector();
                            alternateTemplateSelector.EvenTemplate = getListItemTemplate(true);
                            alternateTemplateSelector.OddTemplate = getListItemTemplate(false);
                            lvPersons.ItemTemplate = alternateTemplateSelector;
                            lvPersons.ItemsSource = new ObservableCollection<itemBase>(itemData.Foerderungen);
                            // Scroll bars are hidden and the height is sized to hold every row at
                            // once: 10 scaled by reduzeFaktor plus one list-item height per entry.
                            // For example, with a factor of 1 and a row height of 50, three
                            // subsidies request 10 + 150 = 160.
                            lvPersons.HeightRequest = 10 * LayoutSettings.reduzeFaktor + LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) * (itemData.Foerderungen.Count);

                            addContainer(ContainerType.ListOnDetail, lvPersons, label);
                        }

                        if (itemData.Personen != null && itemData.Personen.Count > 0)
                        {
                            if (separatorLineNeeded)
                            {
                                addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                            }
                            separatorLineNeeded = true;

                            TextLabel label = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                            label.Text = AppResourceTexts.lblMitarbeiter;
                            label.AltText = label.Text + " " + AppResourceTexts.lblUeberschrift;

                            // Staff use a non-scrolling list with a fixed row height equal to the
                            // list-item height, so the same height formula gives each person
                            // exactly one row.
                            TorreviaListView lvPersons = new TorreviaListView(false);
                            lvPersons.CanScroll = false;
                            lvPersons.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
                            lvPersons.HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
                            // ItemTapped already supplies ItemTappedEventArgs, so it goes straight
                            // to DoSwitchContent to open the person's detail; clearing
                            // SelectedItem afterwards lets the same person be tapped again.
                            lvPersons.ItemTapped += (object sender, ItemTappedEventArgs e) =>
                            {
                                DoSwitchContent(sender, e, Gem2GoHttpConnection.Gem2GoFunktion.personDetail);
                                lvPersons.SelectedItem = null;
                            };
                            lvPersons.RowHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem);
                            var alternateTemplateSelector = new AlternateColorDataTemplateSelector();
                            // The third template argument is false only when the app runs as
                            // Gem2GoSOLNOREN; even and odd templates differ only in their first
                            // argument.
                            alternateTemplateSelector.EvenTemplate = getPersonItemTemplateItem(true, false, !(App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNOREN));
                            alternateTemplateSelector.OddTemplate = getPersonItemTemplateItem(false, false, !(App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNOREN));
                            lvPersons.ItemTemplate = alternateTemplateSelector;
                            lvPersons.ItemsSource = new ObservableCollection<itemBase>(itemData.Personen);
                            lvPersons.HeightRequest = 10 * LayoutSettings.reduzeFaktor + LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) * (itemData.Personen.Count);

                            addContainer(ContainerType.ListOnDetail, lvPersons, label);
                        }

                        if (itemData.Objekts != null && itemData.Objekts.Count > 0)
                        {
                            if (separatorLineNeeded)
                            {
                                addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                            }
                            separatorLineNeeded = true;

                            TextLabel label = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                            label.Text = AppResourceTexts.lblWeitereInformationen;
                            label.AltText = label.Text + " " + AppResourceTexts.lblUeberschrift;

                            TorreviaColletionView lvPersons = new TorreviaColletionView(true);
                            lvPersons.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
                            lvPersons.HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
                            // An item whose ObjektTyp starts with "http" opens as a web page; any
                            // other non-empty value opens a generic view with
                            // Zustaendigkeit_Detail; null or empty does nothing. The selection is
                            // cleared in every case.
                            lvPersons.SelectionChanged += (object sender, SelectionChangedEventArgs e) =>
                            {
                                if (lvPersons.SelectedItem != null)
                                {
                                    ItemTappedEventArgs ie = new ItemTappedEventArgs(lvPersons.SelectedItem, lvPersons.SelectedItem, 0);
                                    // The cast requires every entry of Objekts to be a
                                    // zustaendigkeitObjectItem.
                                    string uri = ((zustaendigkeitObjectItem)ie.Item).ObjektTyp;
                                    if (!string.IsNullOrEmpty(uri))
                                    {
                                        // The prefix check is case-sensitive, so only a lower-case
                                        // "http" start counts, which also covers "https".
                                        if (uri.StartsWith("http"))
                                        {
                                            OnSwitchContent(this, new ActionLoadEventArgs()
                                            {
                                                TypeOfAction = ActionType.Web,
                                                ActionValue = uri
                                            });
                                        }
                                        else
                                        {
                                            DoSwitchContent(sender, ie, Gem2GoHttpConnection.Gem2GoFunktion.Zustaendigkeit_Detail);
                                        }
                                    }
                                    lvPersons.SelectedItem = null;
                                }
                            };

                            var alternateTemplateSelector = new AlternateColorDataTemplateSelector();
                            alternateTemplateSelector.EvenTemplate = getListItemTemplate(true);
                            alternateTemplateSelector.OddTemplate = getListItemTemplate(false);
                            lvPersons.ItemTemplate = alternateTemplateSelector;
                            lvPersons.ItemsSource = new ObservableCollection<itemBase>(itemData.Objekts);
                            lvPersons.HeightRequest = 10 * LayoutSettings.reduzeFaktor + LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) * (itemData.Objekts.Count);

                            addContainer(ContainerType.ListOnDetail, lvPersons, label);
                        }

                        // Forms are not a bound list: a section heading comes first, then one
                        // labelled block per group, each holding one tappable label per form.
                        if (itemData.Formulare != null && itemData.Formulare.Count > 0)
                        {
                            if (separatorLineNeeded)
                            {
                                addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                            }
                            separatorLineNeeded = true;

                            TextLabel label = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                            label.Text = AppResourceTexts.lblFormulare;
                            label.AltText = label.Text + " " + AppResourceTexts.lblUeberschrift;

                            addContainer(ContainerType.Content, label);

                            // Groups whose form list is null are skipped without a heading; a
                            // group with an empty list still gets its heading above an empty
                            // block.
                            foreach (var formOverallItem in itemData.Formulare)
                            {
                                if (formOverallItem.formulare != null)
                                {
                                    TextLabel grLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                                    grLabel.Text = formOverallItem.Bezeichnung;

                                    StackLayout grForms = new StackLayout();
                                    foreach (var formular in formOverallItem.formulare)
                                    {
                                        TextLabel label2 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem);
                                        label2.Text = formular.Bezeichnung;
                                        label2.LineBreakMode = LineBreakMode.WordWrap;

                                        // The form is stored as CommandParameter and read back
                                        // from TappedEventArgs.Parameter, so each handler finds
                                        // its own form without relying on the loop variable.
                                        TapGestureRecognizer tgr = new TapGestureRecognizer();
                                        tgr.CommandParameter = formular;
                                        tgr.Tapped += (object sender, EventArgs e) =>
                                        {
                                            if ((e as TappedEventArgs).Parameter is formularItem)
                                            {
                                                string url = ((e as TappedEventArgs).Parameter as formularItem).Url;

                                                if (url != null)
                                                {
                                                    // The URL is lower-cased first, so getdocument.ashx
                                                    // in any casing opens as a file carrying the form's
                                                    // name, size and extension. Every other URL opens as
                                                    // a web page, and a null URL does nothing.
                                                    if (url.ToLower().Contains("getdocument.ashx"))
                                                    { // File
                                                        OnSwitchContent(this, new ActionLoadEventArgs()
                                                        {
                                                            TypeOfAction = ActionType.File,
                                                            ActionValue = new FileData()
                                                            {
                                                                FileBez = ((e as TappedEventArgs).Parameter as formularItem).Bezeichnung,
                                                                FileUrl = url,
                                                                FileSize = ((e as TappedEventArgs).Parameter as formularItem).Dateisize,
                                                                FileExtension = ((e as TappedEventArgs).Parameter as formularItem).Dateiextension
                                                            }
                                                        });
                                                    }
                                                    else
                                                    { // Web
                                                        OnSwitchContent(this, new ActionLoadEventArgs()
                                                        {
                                                            TypeOfAction = ActionType.Web,
                                                            ActionValue = url
                                                        });
                                                    }
                                                }

                                            }
                                        };
                                        label2.GestureRecognizers.Add(tgr);
                                        grForms.Children.Add(label2);
                                    }
                                    // Each group's forms sit beneath the group name as one
                                    // ListOnDetail container.
                                    addContainer(ContainerType.ListOnDetail, grForms, grLabel);
                                }
                            }
                        }
                    });

                }
            }
        }

        /// <summary>
        /// Builds the row template for the subsidy and further-information lists. It is a
        /// one-column grid whose single row is one list-item height tall and padded by the content
        /// spacing, holding a word-wrapped label bound to Bezeichnung and a trailing arrow.
        /// </summary>
        protected DataTemplate getListItemTemplate(bool even)
        {
            return (new DataTemplate(() =>
            {
                Grid grid = new Grid()
                {
                    Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0), // Margin-Left & Right
                    ColumnDefinitions =
                    {
                        new ColumnDefinition(),
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) },
                    }
                };
                // Binds the background to the theme's ColorBackgroundEven or ColorBackgroundOdd
                // value, and AlternateColorDataTemplateSelector decides which of the two templates
                // each row gets.
                grid.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));

                StackLayout stktext = new StackLayout()
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                };

                // The label wraps inside the fixed-height row and is centred vertically by its
                // stack.
                TextLabel lblBezeichnung = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem);
                lblBezeichnung.LineBreakMode = LineBreakMode.WordWrap;
                lblBezeichnung.SetBinding(TextLabel.TextProperty, "Bezeichnung");
                stktext.Children.Add(lblBezeichnung);
                grid.Children.Add(stktext, 0, 0);

                AddArrowToList(grid);

                return grid;
            }));
        }
    }
}
