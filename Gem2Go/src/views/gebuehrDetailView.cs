/*
 * Loads one fee entry from the server and builds its detail page: a header with image and title,
 * an optional file action, and then sections for the net amount, the gross amount, the description
 * and a tappable list of persons. The request blocks until its result arrives, and the whole page
 * build is then posted to the main thread. There the local hasContainerYet flag places a separator
 * line only between sections that are actually shown. Tapping a person goes through
 * DoSwitchContent, which asks the surrounding view to open that person's detail.
 */
using System;
using Xamarin.Forms;
using zentero.data;
using zentero.data.sql;
using zentero.data.json;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Gem2Go.views
{
    public class gebuehrDetailView : MasterDetailView
    {
        /// <summary>
        /// Header label shared by the amount sections; each section assigns a new label, so earlier
        /// sections keep their own instance.
        /// </summary>
        TextLabel lbl;

        /// <summary>
        /// Entry built from the first record of the latest load; it is set on the main thread
        /// before any page element is added.
        /// </summary>
        private gebuehrItem itemData { get; set; }
        public gebuehrDetailView() : base()
        {

        }


        /// <summary>
        /// Sharing is always offered for this page.
        /// </summary>
        public override bool CanShare()
        {
            return true;
        }
        /// <summary>
        /// Opens a generic view for a tapped list row with the given function as target. Events
        /// other than ItemTappedEventArgs are ignored, and a tapped item that is not an itemBase
        /// makes the cast throw.
        /// </summary>
        protected virtual void DoSwitchContent(object sender, EventArgs e, zentero.data.Gem2GoHttpConnection.Gem2GoFunktion fnkt)
        {
            if (e is ItemTappedEventArgs)
            {
                OnSwitchContent(sender, new LoadContentEventArgs()
                {
                    Target = LoadContentEventArgs.SwitchTarget.GenericView,
                    TargetFunktion = fnkt,
                    SourceItemData = (itemBase)((ItemTappedEventArgs)e).Item
                });
            }
        }

        /// <summary>
        /// Requests the entry by its detail number and group number, waiting on the calling thread
        /// for the result. Only the first record is used, and a null or empty result leaves the
        /// page unchanged.
        /// </summary>
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            List<jsonGebuehrListItem> branchenlist =
                        connection.getDataList<jsonGebuehrListItem>(
                            data.Funktion.ToString(),
                            new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()),
                            new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;


            if (branchenlist != null)
            {
                if (branchenlist.Count > 0)
                {
                    // Controls are created and added only on the main thread, so the entire page
                    // build is posted there as one block.
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        // Turns true once a section is shown; every later section first adds a
                        // separator line, so the page never starts with one.
                        bool hasContainerYet = false;

                        itemData = new gebuehrItem();
                        // Passes false where the list view passes true for the same record type.
                        itemData.loadFromJson(connection.Gnr, false, branchenlist[0]);
                        // The file action must be added before LoadStartElements, whose Time
                        // argument is the negation of hasActionBarItems(); when a file is
                        // attached, Time becomes false.
                        if (!String.IsNullOrEmpty(itemData.datei))
                        {
                            addActionBarItem(ActionType.File,
                                    new FileData()
                                    {
                                        FileUrl = itemData.datei,
                                        FileSize = itemData.dateisize,
                                        FileBez = itemData.dateibez,
                                        FileExtension = itemData.dateiExtension
                                    },
                                    AppResourceTexts.lblFile);
                        }


                        LoadStartElements(headerImage: itemData.Image,
                                            headerTitle: itemData.Title,
                                            headerSubTitle: null,
                                            coloredBackground: !hasActionBarItems(),
                                            headerSubTitleLineWrap: false,
                                            ShowHeader: true,
                                            addTitle: false);

                        addActionsGrid(false);

                        //Detail Data

                        if (!string.IsNullOrEmpty(itemData.euroexclusive))
                        {
                            if (hasContainerYet)
                            {
                                addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                            }
                            hasContainerYet = true;

                            string _text = "";
                            // With shownachkomma set, a value without a comma gets ",00" appended:
                            // "15" becomes "15,00 €", while "15,5" stays "15,5 €". Without the
                            // flag, "15" is shown as "15 €".
                            if (itemData.shownachkomma)
                            {
                                if (itemData.euroexclusive.Split(',').Length == 1)
                                    _text = _text + itemData.euroexclusive + ",00 €";
                                else
                                    _text = _text + itemData.euroexclusive + " €";
                            }
                            else
                                _text = _text + itemData.euroexclusive + " €";

                            // A non-empty zusatzeuroexcl is appended after one space, so the
                            // amount and its note share one block.
                            if (itemData.zusatzeuroexcl != "")
                                _text = _text + " " + itemData.zusatzeuroexcl;


                            lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);

                            lbl.Text = itemData.euroexclusiveText;
                            // Accessibility text is the label text followed by the heading
                            // resource text.
                            lbl.AltText = lbl.Text + " " + AppResourceTexts.lblUeberschrift;

                            // The amount is rendered as HTML body content, with its height
                            // adjusted to the content and no scrollbar.
                            WebViewRender wvEuroExclusive = new WebViewRender(center: true, useCookies: false,  usePadding: true);
                            wvEuroExclusive.HtmlBodyContent = _text;

                            addContainer(type: ContainerType.FullWidth, layout: wvEuroExclusive, layoutHeader: lbl);

                        }

                        // Built like the euroexclusive block above, but from the euroinclusive
                        // fields and their label text.
                        if (!string.IsNullOrEmpty(itemData.euroinclusive))
                        {
                            if (hasContainerYet)
                            {
                                addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                            }
                            hasContainerYet = true;

                            string _text = "";

                            if (itemData.shownachkomma)
                            {
                                if (itemData.euroinclusive.Split(',').Length == 1)
                                    _text = _text + itemData.euroinclusive + ",00 €";
                                else
                                    _text = _text + itemData.euroinclusive + " €";
                            }
                            else
                                _text = _text + itemData.euroinclusive + " €";

                            if (itemData.zusatzeuroincl != "")
                                _text = _text + " " + itemData.zusatzeuroincl;

                            lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);

                            lbl.Text = itemData.euroinclusiveText;
                            lbl.AltText = lbl.Text + " " + AppResourceTexts.lblUeberschrift;

                            WebViewRender wvEuroExclusive = new WebViewRender(center: true, useCookies: false,  usePadding: true);
                            wvEuroExclusive.HtmlBodyContent = _text;

                            addContainer(type: ContainerType.FullWidth, layout: wvEuroExclusive, layoutHeader: lbl);
                        }

                        if (!string.IsNullOrEmpty(itemData.text))
                        {
                            if (hasContainerYet)
                            {
                                addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                            }
                            hasContainerYet = true;

                            // The description is passed on as HTML body content as it stands.
                            WebViewRender wvDescription = new WebViewRender(false);
                            wvDescription.HtmlBodyContent = itemData.text;
                            addContainer(type: ContainerType.FullWidth, layout: wvDescription, layoutHeader: null);
                        }

                        if (itemData.personen.Count > 0)
                        {
                            TorreviaListView lvPersons = new TorreviaListView(false);
                            // The list sits in a ListOnDetail container of the detail page, so its
                            // own scrolling is turned off and each row gets the fixed list item
                            // height.
                            lvPersons.CanScroll = false;

                            lvPersons.ItemTapped += (object sender, ItemTappedEventArgs e) =>
                            {
                                DoSwitchContent(sender, e, zentero.data.Gem2GoHttpConnection.Gem2GoFunktion.personDetail);
                                // Resets the selection after each tap, so no row stays selected.
                                lvPersons.SelectedItem = null;
                            };

                            lvPersons.RowHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem);



                            // Even and odd rows get separate templates; the trailing element is
                            // left out when the app runs as Gem2GoSOLNOREN.
                            AlternateColorDataTemplateSelector alternatingSelector = new AlternateColorDataTemplateSelector
                            {
                                EvenTemplate = getPersonItemTemplateItem(even: true, showPartei: false, showImage: (App.ApplicationRunAs != App.AppRunAs.Gem2GoSOLNOREN)),
                                OddTemplate = getPersonItemTemplateItem(even: false, showPartei: false, showImage: (App.ApplicationRunAs != App.AppRunAs.Gem2GoSOLNOREN))
                            };


                            lvPersons.ItemTemplate = alternatingSelector;

                            // The persons are copied into a new ObservableCollection, so later
                            // changes to itemData.personen do not reach this list.
                            lvPersons.ItemsSource = new ObservableCollection<itemBase>(itemData.personen);




                            // The separator is added before the list container, so it appears
                            // above the persons.
                            if (hasContainerYet)
                            {
                                addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                            }
                            hasContainerYet = true;

                            addContainer(type: ContainerType.ListOnDetail, layout: lvPersons);

                        }


                    });
                }
            }

        }

       
    }
}
