/*
 * Loads one committee record and builds its detail page. The page shows the photo and title, the
 * HTML text, and an unheaded list of chair, deputy and secretary. It can add sections for members,
 * substitutes and advisory members, each enabled by a flag on the record. Each of those sections
 * makes its own blocking request for leadership persons of a type id taken from the record, then
 * queues its list to the main thread. Sections therefore appear in the order their main-thread
 * actions are queued. getPersonal renders each person list as a non-scrolling list sized to its
 * rows, and forwards taps through DoSwitchContent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Newtonsoft.Json;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

using zentero.data;
using zentero.data.json;
using zentero.data.sql;

using static zentero.data.Gem2GoHttpConnection;

namespace Gem2Go.views
{
    public class gremiumDetailView : MasterDetailView
    {

        #region Variables
        /// <summary>
        /// Set on the loading thread before any UI action is queued; the queued lambdas read it
        /// later.
        /// </summary>
        gremiumItem itemData { get; set; }
        #endregion

        #region Constructor
        public gremiumDetailView() : base()
        {
        }
        #endregion

        #region Methode

        /// <summary>
        /// Sharing is enabled for committee details.
        /// </summary>
        public override bool CanShare()
        {
            return true;
        }

        /// <summary>
        /// Only item taps are forwarded; other event args are ignored. The tapped row's item
        /// becomes the source item of a generic-view switch, together with the current tile
        /// position from _loaderData.
        /// </summary>
        protected virtual void DoSwitchContent(object sender, EventArgs e, Gem2GoFunktion fnkt)
        {

            if (e is ItemTappedEventArgs)
            {
                OnSwitchContent(sender, new LoadContentEventArgs()
                {
                    Target = LoadContentEventArgs.SwitchTarget.GenericView,
                    TargetFunktion = fnkt,
                    KachelPosition = _loaderData.KachelPosition,
                    SourceItemData = (itemBase)((ItemTappedEventArgs)e).Item
                });
            }
        }

        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {

            // Blocks until the committee record arrives; it is requested by detail onr and
            // DetailOnrGnr.
            List<jsonGremiumItem> gremiumlist = connection.getDataList<jsonGremiumItem>(
                    data.Funktion.ToString(),
                    new[]
                    {
                        new KeyValuePair<string,string>("detailonr", data.DetailOnr.ToString()),
                        new KeyValuePair<string,string>("onrgnr", data.DetailOnrGnr.ToString())
                    }).Result;


            if (gremiumlist != null)
            {

                if (gremiumlist.Count > 0)
                {
                    // The record is converted here, before queuing, so the member sections below
                    // can read its flags and labels on this thread.
                    itemData = new gremiumItem();
                    itemData.loadFromJson(connection.Gnr, false, gremiumlist[0]);

                    Device.BeginInvokeOnMainThread(new Action(() =>
                    {
                        LoadStartElements(itemData.foto, itemData.Title, null, true, false, true, false);

                        if (!String.IsNullOrEmpty(itemData.text))
                        {
                            WebViewRender webRender = new WebViewRender(false, false, true);
                            webRender.HtmlBodyContent = itemData.text;
                            addContainer(ContainerType.FullWidth, webRender);
                        }

                        // Only the first entry of each role is listed, in the order chair, deputy,
                        // secretary. The list is passed with a null header, so it has no heading.
                        ObservableCollection<itemBase> personSqlList = new ObservableCollection<itemBase>();

                        if (itemData.obmann != null && itemData.obmann.Count > 0)
                            personSqlList.Add(itemData.obmann[0]);
                        if (itemData.obmannStv != null && itemData.obmannStv.Count > 0)
                            personSqlList.Add(itemData.obmannStv[0]);
                        if (itemData.schriftfuehrer != null && itemData.schriftfuehrer.Count > 0)
                            personSqlList.Add(itemData.schriftfuehrer[0]);

                        // If none of the three roles is filled, no leadership list is added.
                        if (personSqlList.Count > 0)
                            getPersonal(null, personSqlList);
                    }));

                    // Members are requested with the record's onr and its mitgliedertypid as
                    // "typ". The request blocks before the section is queued.
                    if (itemData.showMitglieder)
                    {
                        List<jsonFuehrungsPersonListItem> persons1 = connection.getDataList<jsonFuehrungsPersonListItem>(
                                Gem2GoFunktion.GetFuehrungsPerson.ToString(),
                                new[]
                                {
                                    new KeyValuePair<string,string>("detailonr", ((jsonDataItem)gremiumlist[0]).onrAsInt.ToString()),
                                    new KeyValuePair<string,string>("typ", gremiumlist[0].mitgliedertypid.ToString()),
                                    new KeyValuePair<string,string>("onrgnr", data.DetailOnrGnr.ToString())
                                }).Result;

                        ObservableCollection<itemBase> mitgliederSqlList = new ObservableCollection<itemBase>();

                        // Each result becomes a fuehrungspersonItem; only its first Person is
                        // listed, and results without persons are dropped.
                        foreach (jsonFuehrungsPersonListItem item in persons1 ?? Enumerable.Empty<jsonFuehrungsPersonListItem>())
                        {
                            fuehrungspersonItem PersonItem = new fuehrungspersonItem();
                            PersonItem.loadFromJson(connection.Gnr, true, item);
                            if (PersonItem.Person != null && PersonItem.Person.Count> 0)
                                mitgliederSqlList.Add(PersonItem.Person[0]);
                        }

                        if (mitgliederSqlList != null)
                        {
                            Device.BeginInvokeOnMainThread(new Action(() =>
                            {
                                // The ?? fallback replaces only a null label. An empty label
                                // reaches getPersonal, which then adds the list without a header.
                                getPersonal(itemData.mitgliederbez ?? AppResourceTexts.lblMitglieder, mitgliederSqlList);
                            }));
                        }
                    }

                    // Substitutes follow the same steps, with ersatzmitgliedertypid as the
                    // requested type.
                    if (itemData.showMitgliederErsatz)
                    {
                        List<jsonFuehrungsPersonListItem> persons2 = connection.getDataList<jsonFuehrungsPersonListItem>(
                            Gem2GoFunktion.GetFuehrungsPerson.ToString(),
                            new[]
                            {
                                new KeyValuePair<string,string>("detailonr", ((jsonDataItem)gremiumlist[0]).onrAsInt.ToString()),
                                new KeyValuePair<string,string>("typ", gremiumlist[0].ersatzmitgliedertypid.ToString()),
                                new KeyValuePair<string,string>("onrgnr", data.DetailOnrGnr.ToString())
                            }).Result;

                        ObservableCollection<itemBase> ersatzmitgliederSqlList = new ObservableCollection<itemBase>();

                        foreach (jsonFuehrungsPersonListItem item in persons2 ?? Enumerable.Empty<jsonFuehrungsPersonListItem>())
                        {
                            fuehrungspersonItem PersonItem = new fuehrungspersonItem();
                            PersonItem.loadFromJson(connection.Gnr, true, item);
                            if (PersonItem.Person != null && PersonItem.Person.Count > 0)
                                ersatzmitgliederSqlList.Add(PersonItem.Person[0]);
                        }

                        // An empty list is still queued; getPersonal adds nothing for it.
                        if (ersatzmitgliederSqlList != null)
                        {
                            Device.BeginInvokeOnMainThread(new Action(() =>
                            {
                                getPersonal(itemData.mitgliederErsatzbez ?? AppResourceTexts.lblErsatzmitglieder, ersatzmitgliederSqlList);
                            }));
                        }
                    }

                    // Advisory members follow the same steps, with beratendemitgliedertypid as the
                    // requested type.
                    if (itemData.showMitgliederBeratung)
                    {
                        List<jsonFuehrungsPersonListItem> persons3 = connection.getDataList<jsonFuehrungsPersonListItem>(
                                Gem2GoFunktion.GetFuehrungsPerson.ToString(),
                                new[]
                                {
                                    new KeyValuePair<string,string>("detailonr", ((jsonDataItem)gremiumlist[0]).onrAsInt.ToString()),
                                    new KeyValuePair<string,string>("typ", gremiumlist[0].beratendemitgliedertypid.ToString()),
                                    new KeyValuePair<string,string>("onrgnr", data.DetailOnrGnr.ToString())
                                }).Result;

                        ObservableCollection<itemBase> beratendeMitgliederSqlList = new ObservableCollection<itemBase>();

                        foreach (jsonFuehrungsPersonListItem item in persons3 ?? Enumerable.Empty<jsonFuehrungsPersonListItem>())
                        {
                            fuehrungspersonItem PersonItem = new fuehrungspersonItem();
                            PersonItem.loadFromJson(connection.Gnr, true, item);
                            if (PersonItem.Person != null && PersonItem.Person.Count > 0)
                                beratendeMitgliederSqlList.Add(PersonItem.Person[0]);
                        }

                        if (beratendeMitgliederSqlList != null)
                        {
                            Device.BeginInvokeOnMainThread(new Action(() =>
                            {
                                getPersonal(itemData.beratendemitgliederbez ?? AppResourceTexts.lblBeratendeMitglieder, beratendeMitgliederSqlList);
                            }));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one person section: a separator line, an optional header label, and a fixed-height
        /// list of the given persons. A null or empty list adds nothing at all, not even the line.
        /// </summary>
        private void getPersonal(string header, ObservableCollection<itemBase> personlist)
        {
            if (personlist != null && personlist.Count > 0)
            {
                addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());

                TextLabel personalHeader = null;

                if (!String.IsNullOrEmpty (header))
                {
                    personalHeader = LayoutSettings.getLayoutLabel( LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                    personalHeader.Text = header;
                    // The alternative text appends a heading marker to the header text for
                    // accessibility readers.
                    personalHeader.AltText = personalHeader.Text + " " + AppResourceTexts.lblUeberschrift;
                }
                
                var lvPersons = new TorreviaListView(false);
                lvPersons.CanScroll = false;
                // Taps open the personDetail function for the tapped person. The selection is
                // then cleared so the row does not stay highlighted.
                lvPersons.ItemTapped += (sender, e) => {
                    DoSwitchContent(sender, e, Gem2GoFunktion.personDetail);
                    lvPersons.SelectedItem = null;
                };

                lvPersons.RowHeight = (int)LayoutSettings.getLayoutHeight( LayoutSettings.LayoutHeight.ListItem);
                // Scrolling is off, so the list is sized to show every row: 10 × reduzeFaktor plus
                // one row height per person. Example: with a row height of 50, reduzeFaktor 1 and
                // 3 persons, the height is 10 + 150 = 160.
                lvPersons.HeightRequest = 10 * LayoutSettings.reduzeFaktor + (LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) * personlist.Count);

                var dataTemplateSelector = new AlternateColorDataTemplateSelector();
                // Even and odd rows use alternating templates. The third argument is false only
                // when the app runs as Gem2GoSOLNOREN.
                dataTemplateSelector.EvenTemplate = getPersonItemTemplateItem(true, true, App.ApplicationRunAs != App.AppRunAs.Gem2GoSOLNOREN);
                dataTemplateSelector.OddTemplate = getPersonItemTemplateItem(false, true, App.ApplicationRunAs != App.AppRunAs.Gem2GoSOLNOREN);

                lvPersons.ItemTemplate = dataTemplateSelector;
                lvPersons.ItemsSource = personlist;

                addContainer(ContainerType.ListOnDetail, lvPersons, personalHeader);
            }
        }

        #endregion
    }
}
