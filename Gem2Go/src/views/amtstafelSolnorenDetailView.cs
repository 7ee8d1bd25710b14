/*
 * Fetches the full record of one notice and builds its detail page from it. loadDetailData asks
 * the server for the record by the type id given to the constructor and the document id of the
 * tapped item. It builds anything only when exactly one record comes back. All view changes then
 * run on the main thread in a fixed order: the file action, the header, the actions grid, and then
 * labelled blocks for number, date, posting period, department and attachments. Only blocks with
 * data are added. Tapping an attachment row raises OnSwitchContent with a file action.
 */
using System;
using System.Collections.Generic;
using Gem2Go.Api.TalberexMobileApi;
using Gem2Go.Contracts;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Syncfusion.SfRotator.XForms;
using Xamarin.Forms;
using static Gem2Go.LayoutSettings;
using static Gem2Go.views.MasterListView;

namespace Gem2Go.views
{
    class amtstafelSolnorenDetailView : MasterDetailView
    {
        /// <summary>
        /// Sent to the server as the "typeIds" parameter of the detail request.
        /// </summary>
        private string TypeId;
        private AmtstafelSolnorenItem itemData;
        /// <summary>
        /// Holds one row per attachment and is added to the page as a single container. Rows are
        /// appended on each load and never removed.
        /// </summary>
        private StackLayout slAnhaenge = new StackLayout();

        public amtstafelSolnorenDetailView(string typeId)
        {
            TypeId = typeId;
        }

        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            bool hasContent;

            // Blocks on .Result until the request finishes. The source item must be an
            // AmtstafelSolnorenItem, because its DokumentId picks the notice; any other item type makes
            // the cast throw.
            List<jsonAmtstafelSolnorenItem> amtstafelItem = connection.getDataList<jsonAmtstafelSolnorenItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("typeIds", TypeId), new KeyValuePair<string, string>("documentId", ((AmtstafelSolnorenItem)data.SourceItem).DokumentId)).Result;

            // A null list, an empty list or more than one record leaves the page without content.
            if (amtstafelItem != null && amtstafelItem.Count == 1)
            {
                // Lets a separator line go only between two blocks, never before the first. For
                // example, with Nr 0 and both SubTitle and Abteilung set, the date block comes
                // first with no line, then a line, then the department.
                hasContent = false;
                itemData = new AmtstafelSolnorenItem();
                itemData.loadFromJson(connection.Gnr, false, amtstafelItem[0]);

                Device.BeginInvokeOnMainThread(() =>
                {
                    if (!string.IsNullOrEmpty(itemData.Datei))
                    {
                        // The file name is the text after the last '/'. For ".../a/b.pdf" that
                        // gives "b.pdf"; a path with no '/' gives -1 + 1 = 0, so the whole string
                        // is used.
                        addActionBarItem(ActionType.File, new FileData { FileBez = itemData.Datei.Substring(itemData.Datei.LastIndexOf("/") + 1), FileUrl = itemData.Datei, FileSize = "unknown", FileExtension = itemData.DateiTyp }, null, null, null, false);
                    }
                    // Must run after the file action is added, because hasActionBarItems() decides
                    // the fourth argument. The subtitle is shown as "Datum: " plus SubTitle, or
                    // left out when SubTitle is null.
                    LoadStartElements(null, itemData.Bezeichnung, itemData.SubTitle != null ? AppResourceTexts.lblDatum + ": " + itemData.SubTitle : null, !hasActionBarItems(), false, true);
                    addActionsGrid(false);

                    // A number of 0 counts as no number, so the block is skipped.
                    if (itemData.Nr != 0)
                    {
                        if (hasContent) addContainer(ContainerType.Line, LayoutSettings.getLayoutLine(), null, null, null);
                        hasContent = true;
                        TextLabel lbl1 = LayoutSettings.getLayoutLabel(LabelLayout.LabelDetailHeaderBlock, null, false);
                        lbl1.Text = AppResourceTexts.lblNummer;
                        lbl1.AltText = lbl1.Text + " " + AppResourceTexts.lblUeberschrift;
                        TextLabel txt1 = LayoutSettings.getLayoutLabel(LabelLayout.LabelDetailViewText, null, false);
                        txt1.Text = itemData.Nr.ToString();
                        addContainer(ContainerType.Content, txt1, lbl1, null, null);
                    }

                    if (itemData.SubTitle != null)
                    {
                        if (hasContent) addContainer(ContainerType.Line, LayoutSettings.getLayoutLine(), null, null, null);
                        hasContent = true;
                        TextLabel lbl2 = LayoutSettings.getLayoutLabel(LabelLayout.LabelDetailHeaderBlock, null, false);
                        lbl2.Text = AppResourceTexts.lblDatum;
                        lbl2.AltText = lbl2.Text + " " + AppResourceTexts.lblUeberschrift;
                        TextLabel txt2 = LayoutSettings.getLayoutLabel(LabelLayout.LabelDetailViewText, null, false);
                        txt2.Text = itemData.SubTitle;
                        addContainer(ContainerType.Content, txt2, lbl2, null, null);
                    }

                    // The period is shown only when both ends are non-empty. For example, DatumVon
                    // "A" and DatumBis "B" give "A - B".
                    if (!string.IsNullOrEmpty(itemData.DatumVon) && !string.IsNullOrEmpty(itemData.DatumBis))
                    {
                        if (hasContent) addContainer(ContainerType.Line, LayoutSettings.getLayoutLine(), null, null, null);
                        hasContent = true;
                        TextLabel lbl3 = LayoutSettings.getLayoutLabel(LabelLayout.LabelDetailHeaderBlock, null, false);
                        lbl3.Text = AppResourceTexts.lblAushaengedatum;
                        lbl3.AltText = lbl3.Text + " " + AppResourceTexts.lblUeberschrift;
                        TextLabel txt3 = LayoutSettings.getLayoutLabel(LabelLayout.LabelDetailViewText, null, false);
                        txt3.Text = itemData.DatumVon + " - " + itemData.DatumBis;
                        addContainer(ContainerType.Content, txt3, lbl3, null, null);
                    }

                    if (!string.IsNullOrEmpty(itemData.Abteilung))
                    {
                        if (hasContent) addContainer(ContainerType.Line, LayoutSettings.getLayoutLine(), null, null, null);
                        hasContent = true;
                        TextLabel lbl4 = LayoutSettings.getLayoutLabel(LabelLayout.LabelDetailHeaderBlock, null, false);
                        // The department block uses the lblKommision text as its heading.
                        lbl4.Text = AppResourceTexts.lblKommision;
                        lbl4.AltText = lbl4.Text + " " + AppResourceTexts.lblUeberschrift;
                        TextLabel txt4 = LayoutSettings.getLayoutLabel(LabelLayout.LabelDetailViewText, null, false);
                        txt4.Text = itemData.Abteilung;
                        addContainer(ContainerType.Content, txt4, lbl4, null, null);
                    }

                    if (itemData.Anhaenge != null && itemData.Anhaenge.Count > 0)
                    {
                        if (hasContent) addContainer(ContainerType.Line, LayoutSettings.getLayoutLine(), null, null, null);
                        hasContent = true;
                        TextLabel lbl5 = LayoutSettings.getLayoutLabel(LabelLayout.LabelDetailHeaderBlock, null, false);
                        lbl5.Text = AppResourceTexts.lblAnlagen;
                        lbl5.AltText = lbl5.Text + " " + AppResourceTexts.lblUeberschrift;

                        // Each row is a grid: an auto-width column for the icon and a column for
                        // the name. A second row of DetailSpacingBot height gives the gap below.
                        foreach (SolnorenAnhaenge anhang in itemData.Anhaenge)
                        {
                            Grid attItem = new Grid { ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = GridLength. Auto }, new ColumnDefinition() }, RowDefinitions = new RowDefinitionCollection { new RowDefinition(), new RowDefinition { Height = (GridLength)LayoutSettings.getLayoutHeight(LayoutHeight.DetailSpacingBot) } } };

                            TextLabel lbl = LayoutSettings.getLayoutLabel(LabelLayout.LabelDetailViewText, null, false);
                            lbl.Text = anhang.Bezeichnung;
                            lbl.VerticalTextAlignment = TextAlignment.Center;

                            var tapGestureRecognizer = new TapGestureRecognizer();
                            // C# gives each foreach pass its own anhang, so every row opens its
                            // own attachment. The tap builds the file data the same way as the
                            // main document, but reports the size with the localized lblUnknown
                            // text.
                            tapGestureRecognizer.Tapped += (s, e) =>
                            {
                                OnSwitchContent(this, new ActionLoadEventArgs { TypeOfAction = ActionType.File, ActionValue = (new FileData {FileBez = anhang.Datei.Substring(anhang.Datei.LastIndexOf("/") + 1), FileUrl = anhang.Datei, FileSize = AppResourceTexts.lblUnknown, FileExtension = anhang.DateiTyp } )});
                            };
                            // The name goes into column 1, row 0.
                            attItem.Children.Add(lbl, 1, 0);

                            AbsoluteLayout attAL = new AbsoluteLayout();
                            CircledImage attImg = new CircledImage { AltText = AppResourceTexts.spriconfor + " " + lbl.Text };
                            LayoutSettings.setLayoutImage(attImg, LayoutImage.ListImage);
                            attImg.BorderColor = LayoutSettings.getLayoutColor(LayoutColor.ColorAction);
                            AbsoluteLayout.SetLayoutBounds(attImg, new Rectangle(.5, .5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                            AbsoluteLayout.SetLayoutFlags(attImg, Xamarin.Forms.AbsoluteLayoutFlags.PositionProportional);
                            FontAwesomeIconTextLabel attLbl = LayoutSettings.getFontAwesomeIconsLabel(IconTextLabelLayout.IconTextLabelFontAwesomeLightBigIcon, null);
                            attLbl.Text = FontAwesome.FAFileDownload;
                            // The glyph is 60% of the image width that setLayoutImage set. For
                            // example, a width of 40 gives a font size of 24.
                            attLbl.CustomFontSize = attImg.WidthRequest * 0.6;
                            AbsoluteLayout.SetLayoutBounds(attLbl, new Rectangle(.5, .5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                            AbsoluteLayout.SetLayoutFlags(attLbl, Xamarin.Forms.AbsoluteLayoutFlags.PositionProportional);
                            attAL.Children.Add(attImg);
                            attAL.Children.Add(attLbl);
                            StackLayout attStL = new StackLayout() { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start };
                            attStL.Children.Add(attAL);
                            // Added without a position, so it lands in column 0, row 0, beside the
                            // name.
                            attItem.Children.Add(attStL);
                            // The recognizer sits on the whole grid, so a tap on the icon, on the
                            // name or on the spacing row opens the file.
                            attItem.GestureRecognizers.Add(tapGestureRecognizer);

                            slAnhaenge.Children.Add(attItem);
                        }

                        // All attachment rows appear as one content block under the lblAnlagen
                        // heading.
                        addContainer(ContainerType.Content, slAnhaenge, lbl5, null, null);
                    }
                });

                return;
            }
        }
    }
}
