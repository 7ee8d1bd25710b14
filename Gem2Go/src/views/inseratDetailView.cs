/*
 * Loads one classified ad and builds its detail page on the main thread. The request result is
 * waited for synchronously. The first returned item is turned into an inseratItem and kept in
 * itemData. Action bar items for the file, mail and link are added before the start elements,
 * because the start elements are told whether any action bar items exist. The text, the contact
 * and the contact block follow in that order, and each gets a separator line unless it is the
 * first one shown.
 */
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;

namespace Gem2Go.views
{
    public class inseratDetailView : MasterDetailView
    {
        private inseratItem itemData { set; get; }

        public inseratDetailView() : base()
        {
        }

        /// <summary>
        /// Sharing is always offered for this page, whatever the loaded data.
        /// </summary>
        public override bool CanShare()
        {
            return true;
        }

        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            // Result blocks the calling thread until the request is done. The function name and
            // both detail numbers go into the request as key/value pairs.
            var inseratlist = connection.getDataList<jsonInseratListItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()), new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;

            // If the list is null or empty, nothing is added and the page stays without content.
            if (inseratlist != null && inseratlist.Count > 0)
            {
                // All view building runs inside this main-thread callback, because it creates and
                // adds Xamarin.Forms views.
                Device.BeginInvokeOnMainThread(() =>                
                {
                    // The flag turns true once a block is added, and later blocks then get a
                    // separator line first. For example, with both text and contact, the text gets
                    // no line and the contact gets one.
                    bool firstElement = false;
                    itemData = new inseratItem();
                    // Only the first list entry is used; any further entries are ignored.
                    itemData.loadFromJson(connection.Gnr, false, inseratlist[0]);

                    //ActionBar-Elemente hinzufügen
                    if (!String.IsNullOrEmpty(itemData.Datei))
                    {
                        // The file button carries the file's URL, size, name and extension.
                        addActionBarItem(ActionType.File, new FileData {FileUrl=itemData.Datei,FileSize=itemData.DateiSize,FileBez=itemData.DateiBez, FileExtension=itemData.DateiExtension }, AppResourceTexts.lblFile);
                    }
                    if (!String.IsNullOrEmpty(itemData.Email))
                    {
                        addActionBarItem(ActionType.Mail, (object)(new ContactData { EMail = itemData.Email }), null);
                    }
                    if (!String.IsNullOrEmpty(itemData.Link)) 
                    {
                        addActionBarItem(ActionType.Web, itemData.Link, null);
                    }
                    
                    //Start-Elemente laden
                    LoadStartElements(itemData.Image, itemData.Title, itemData.SubTitle != null ? AppResourceTexts.lblDatum + ": " + itemData.SubTitle : null, !hasActionBarItems());                    
                    //ActionGrid hinzufügen
                    addActionsGrid();

                    //Detail-Text hinzufügen
                    if (!String.IsNullOrEmpty(itemData.Text))
                    {
                        if (firstElement)
                        {
                            addContainer(ContainerType.Line,LayoutSettings.getLayoutLine());
                        }
                        firstElement = true;
                        WebViewRender text = new WebViewRender(false, false, true);
                        text.HtmlBodyContent = itemData.Text;
                        addContainer(ContainerType.FullWidth, text);
                    }
                    //Kontakt hinzufügen
                    if (!String.IsNullOrEmpty(itemData.Kontakt))
                    {
                        if (firstElement)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        firstElement = true;
                        //Kontakt-Überschrift hinzufügen
                        TextLabel label = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        // The heading text is the contact label resource, and the alternative text
                        // adds the heading word to it.
                        label.Text = AppResourceTexts.lblKontakt;
                        label.AltText = label.Text + " " + AppResourceTexts.lblUeberschrift;
                        //Kontakt-HTML-Text hinzufügen
                        WebViewRender text = new WebViewRender(true, false, true);
                        text.HtmlBodyContent = itemData.Kontakt;
                        addContainer(ContainerType.FullWidth, text, label);
                    }

                    ContactBlockData contact = new ContactBlockData()
                    {
                        EMail = itemData.Email,
                        Web = itemData.Link,
                        WebBez = itemData.LinkBez,
                    };
                    StackLayout contactLayout = addContactBlock(AppResourceTexts.contactAdress,contact, ContactBlockVerwendung.Kontakt);
                    // A null layout means no contact block is added and no separator line is
                    // placed.
                    if (contactLayout != null)
                    {
                        if (firstElement)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        firstElement = true;
                        addContainer(ContainerType.Content, contactLayout, true, true, true);                        
                    }                    
                });
            }
        }
    }
}
