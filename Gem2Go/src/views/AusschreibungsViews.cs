/*
 * Shows Ausschreibung entries from the server as a shareable detail page or as a list without
 * subtitles. The detail view first requests the entry and builds the header, file action, actions
 * grid and HTML body on the main thread. Within the same main-thread callback it creates a hidden
 * container holding an empty form list. It then makes a second request for the forms attached to
 * that entry. When forms arrive, a second main-thread callback fills the list, adds a header label
 * and makes the container visible. Local variables captured by both callbacks carry the controls
 * from the first step to the second.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using zentero.data;
using zentero.data.sql;

using Xamarin.Forms;
using zentero.data.json;

namespace Gem2Go.views
{
    public class ausschreibungDetailView : MasterDetailView
    {
        /// <summary>
        /// Holds the item built from the first record of the latest detail load.
        /// </summary>
        ausschreibungItem itemData { get; set; }

        public ausschreibungDetailView()
            : base()
        {
        }
        /// <summary>
        /// Sharing is allowed for every detail of this kind.
        /// </summary>
        public override bool CanShare()
        {
            return true;
        }
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            // .Result waits for the entry response; a null or empty result skips both the page
            // build and the form request.
            List<jsonAusschreibungListItem> ausschreibunglist = connection.getDataList<jsonAusschreibungListItem>(data.Funktion.ToString(),
                new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()),
                new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;

            if (ausschreibunglist != null && ausschreibunglist.Count > 0)
            {
                 // These locals are captured by both main-thread callbacks below: the first one
                 // creates the controls, the second one fills them after the form list has
                 // arrived.
                 TorreviaListView lvFormular = null;
                BoxView formularLine = null;
                StackLayout slFormular = null;
                TextLabel lblFormular = null;
              
                Device.BeginInvokeOnMainThread(() =>
                {
                    bool addedView = false;
                    itemData = new ausschreibungItem();
                    itemData.loadFromJson(connection.Gnr, false, ausschreibunglist[0]);
                    if (!string.IsNullOrEmpty(itemData.datei))
                    {
                        this.addActionBarItem(ActionType.File, actionData: new FileData {  FileUrl = itemData.datei, FileSize = itemData.dateisize, FileBez = itemData.dateibez, FileExtension = itemData.dateiExtension }, sText: AppResourceTexts.lblFile);
                    }
                    // Unlike the archive detail, an empty SubTitle also drops the date line, since
                    // IsNullOrEmpty is checked here.
                    LoadStartElements(itemData.Image, itemData.Title, !string.IsNullOrEmpty(itemData.SubTitle) ? AppResourceTexts.lblDatum + ": " + itemData.SubTitle : null, !this.hasActionBarItems(), false, ShowHeader: true);
                    addActionsGrid(false);

                    if (!string.IsNullOrEmpty(itemData.text)) {
                        if (addedView) {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        addedView = true;
                        WebViewRender wRender = new WebViewRender(false);
                        wRender.HtmlBodyContent = itemData.text ;
                        addContainer(ContainerType.FullWidth, wRender);
                    }

                    //----------------- Formulare -------------------------
                    slFormular = new StackLayout() ;
                    // The forms container starts hidden and becomes visible only when at least one
                    // form is loaded, so a detail without forms shows no empty section.
                    slFormular.IsVisible = false;

                    lvFormular = new TorreviaListView(false);
                    lvFormular.CanScroll = false;
                    // Each tap on a form row opens that form's Url through OnSwitchContent, as a
                    // file or as a web page.
                    lvFormular.ItemTapped += (sender, e) =>
                    {
                        formularItem itemValue = (formularItem) e.Item;
                        // A row without a Url does nothing except clear its selection.
                        if (itemValue.Url != null)
                        {
                            // The match ignores letter case, so a Url containing GetDocument.ashx
                            // opens as a File action with the row's name, size and extension; any
                            // other Url opens as a Web action.
                            if (itemValue.Url.ToLower().Contains("getdocument.ashx"))
                            {
                                OnSwitchContent(this, new ActionLoadEventArgs { TypeOfAction = ActionType.File, ActionValue = new FileData { FileBez = itemValue.Bezeichnung, FileUrl = itemValue.Url, FileSize = itemValue.Dateisize, FileExtension = itemValue.Dateiextension } });
                            }
                            else
                            {
                                OnSwitchContent(this, new ActionLoadEventArgs { TypeOfAction = ActionType.Web, ActionValue = itemValue.Url });
                            }
                        }
                        //Deselect Item
                        lvFormular.SelectedItem = null;

                    };
                    // All rows share the list item height from the layout settings, cast to int.
                    lvFormular.RowHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem);
                    // Even rows use the template built with true and odd rows the one built with
                    // false, so row appearance alternates.
                    AlternateColorDataTemplateSelector ri = new AlternateColorDataTemplateSelector();
                    ri.EvenTemplate = getSimpleItemTemplate(true);
                    ri.OddTemplate = getSimpleItemTemplate(false);
                    lvFormular.ItemTemplate = ri;

                    // The container is added now, after the body and still empty and hidden; its
                    // label and list are inserted later.
                    addContainer(ContainerType.ListOnDetail, slFormular, true, true, true);

                });

                // Forms are requested with onrAsInt from the loaded record instead of the incoming
                // DetailOnr, plus the same onrgnr; this request starts without waiting for the
                // callback posted above to run.
                List<jsonFormularListItem> formularlist = connection.getDataList<jsonFormularListItem>(Gem2GoHttpConnection.Gem2GoFunktion.GM2GO_AUSSCHREIBUNG_FORMULAR_LIST.ToString(),
                    new KeyValuePair<string, string>("detailonr", ausschreibunglist[0].onrAsInt.ToString()),
                new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;

                // A null or empty form list leaves the forms container hidden.
                if (formularlist != null && formularlist.Count > 0)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ObservableCollection<zentero.data.sql.itemBase> formular = new ObservableCollection<zentero.data.sql.itemBase>();
                        foreach (jsonFormularListItem item in formularlist)
                        {
                            formularItem helpItem = new formularItem();
                            helpItem.loadFromJson(connection.Gnr, false, item);
                            formular.Add(helpItem);
                        }

                        // If the first callback has not created the list view yet, the forms are
                        // not shown.
                        if (lvFormular != null)
                        {
                            lvFormular.ItemsSource = formular;

                            // The header label is created only here, so it appears only when forms
                            // exist; its AltText joins the header text and the lblUeberschrift
                            // text.
                            lblFormular = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                            lblFormular.Text = AppResourceTexts.lblFormulare;
                            lblFormular.AltText = lblFormular.Text + " " + AppResourceTexts.lblUeberschrift;
                            slFormular.Children.Add(lblFormular);
                            slFormular.Children.Add(lvFormular);

                            slFormular.IsVisible = true;
                        }
                        if (formularLine != null)
                        {
                            formularLine.IsVisible = formular.Count > 0;
                        }
                    });

                }

            }
        }
    }

    public class ausschreibungListView : MasterListView
    {

        public ausschreibungListView()
            : base(true,true)
        {

        }

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoHttpConnection.Gem2GoFunktion.GM2GO_AUSSCHREIBUNG_DETAIL;
        }
        /// <summary>
        /// Rows in this list are shown without a subtitle.
        /// </summary>
        protected override bool ListHasSubtitle()
        {
            return false;
        }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            // Requested by kachelgid and typ; a null response adds nothing.
            List<jsonAusschreibungListItem> ausschreibunglist = connection.getDataList<jsonAusschreibungListItem>(data.Funktion.ToString(),
                new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()),
                new KeyValuePair<string, string>("typ", data.TypoId.ToString())).Result;

            if (ausschreibunglist != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    foreach (jsonAusschreibungListItem item in ausschreibunglist)
                    {
                        ausschreibungItem news = new ausschreibungItem();
                        // Each record becomes one ausschreibungItem appended to Items, loaded with
                        // true as in the archive list.
                        news.loadFromJson(connection.Gnr, true, item);
                        this.Items.Add(news);
                    }
                });

            }
        }
    }

}
