/*
 * Fetches one council resolution by its document id and builds its detail page: a header, an
 * optional file action, then sections for number, date, posting period, committee and attachments.
 * The network call and JSON conversion run in loadDetailData, and all view changes are then queued
 * onto the main thread in one lambda. Sections are added in a fixed order, and the shared
 * hasContent flag puts a separator line between them but never before the first. Each attachment
 * becomes a tappable row that raises OnSwitchContent with a file action.
 */
using Gem2Go;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System;
using System.Collections.Generic;
using System.Dynamic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Gem2Go.views
{
    // ********************************************************************************
    // SOLNOREN Beschluss Element: Einzelansicht 
    // ********************************************************************************
    internal class beschluesseSolnorenDetailView : MasterDetailView
    {
        /// <summary>
        /// Built from the single JSON result and read by the UI-thread lambda.
        /// </summary>
        private BeschluesseSolnorenItem itemData;
        /// <summary>
        /// Collects one grid row per attachment and is handed as a whole to one content container.
        /// </summary>
        StackLayout slAnhaenge = new StackLayout();
        public beschluesseSolnorenDetailView()
        {
        }

        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            // The request is keyed by the DokumentId of the tapped list item, and .Result blocks
            // until the call completes; a source item of any other type makes the cast throw.
            List<jsonBeschluesseSolnorenItem> Items = connection.getDataList<jsonBeschluesseSolnorenItem>(data.Funktion.ToString() , new KeyValuePair<string, string>("documentId", ((BeschluesseSolnorenItem)data.SourceItem).DokumentId)).Result;
            // Exactly one result is expected; null, empty or multiple results leave the page
            // without content.
            if (Items == null || Items.Count != 1)
                return;

            //im UiThread ausfuehren
            bool hasContent = false;
            itemData = new BeschluesseSolnorenItem();
            itemData.loadFromJson(connection.Gnr, false, Items[0]);


            Device.BeginInvokeOnMainThread(() =>
            {
                if (!string.IsNullOrEmpty(itemData.Datei))
                {
                    // The file name is the text after the last '/', so "a/b/x.pdf" gives "x.pdf";
                    // with no slash LastIndexOf returns -1, +1 makes 0 and the whole string is
                    // used.
                    addActionBarItem(ActionType.File, new FileData { FileBez = itemData.Datei.Substring(itemData.Datei.LastIndexOf("/") + 1), FileUrl = itemData.Datei, FileSize = "unknown", FileExtension = itemData.DateiTyp }, null, null, null, false);
                }
                // hasActionBarItems() is evaluated after the optional file action, so that
                // argument depends on whether the resolution has a main file.
                LoadStartElements(null, itemData.Bezeichnung, (itemData.SubTitle != null ? AppResourceTexts.lblDatum + ": " + itemData.SubTitle : null), !hasActionBarItems(), false, true, false, null);
                // Called after the action items are registered so the grid is built from them.
                addActionsGrid(false);

                //Beschlussnummer
                if (itemData.Nr != 0)
                {
                    if (hasContent) addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                    hasContent = true;
                    TextLabel titleLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                    titleLabel.Text = AppResourceTexts.lblNummer;
                    titleLabel.AltText = titleLabel.Text + " " + AppResourceTexts.lblUeberschrift;
                    TextLabel textLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                    textLabel.Text = itemData.Nr.ToString();
                    addContainer(ContainerType.Content, textLabel, titleLabel, null, null);
                }

                //Beschlussdatum
                if (itemData.SubTitle != null)
                {
                    if (hasContent) addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                    hasContent = true;
                    TextLabel titleLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                    titleLabel.Text = AppResourceTexts.lblDatum;
                    titleLabel.AltText = titleLabel.Text + " " + AppResourceTexts.lblUeberschrift;
                    TextLabel textLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                    textLabel.Text = itemData.SubTitle;
                    addContainer(ContainerType.Content, textLabel, titleLabel, null, null);
                }

                //Aushaeng Datum
                if (!string.IsNullOrEmpty(itemData.DatumVon) && !string.IsNullOrEmpty(itemData.DatumBis))
                {
                    if (hasContent) addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                    hasContent = true;
                    TextLabel titleLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                    titleLabel.Text = AppResourceTexts.lblAushaengedatum;
                    titleLabel.AltText = titleLabel.Text + " " + AppResourceTexts.lblUeberschrift;
                    TextLabel textLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                    textLabel.Text = itemData.DatumVon +" - "+itemData.DatumBis;
                    addContainer(ContainerType.Content, textLabel, titleLabel, null, null);
                }


                //Kommision
                if (!string.IsNullOrEmpty(itemData.Abteilung))
                {
                    if (hasContent) addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                    hasContent = true;
                    TextLabel titleLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                    titleLabel.Text = AppResourceTexts.lblKommision;
                    titleLabel.AltText = titleLabel.Text + " " + AppResourceTexts.lblUeberschrift;
                    TextLabel textLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                    textLabel.Text = itemData.Abteilung;
                    addContainer(ContainerType.Content, textLabel, titleLabel, null, null);
                }

                //Anhänge
                if (itemData.Anhaenge!=null && itemData.Anhaenge.Count>0)
                {
                    if (hasContent) addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                    hasContent = true;
                    TextLabel titleLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                    titleLabel.Text = AppResourceTexts.lblAnlagen;
                    titleLabel.AltText = titleLabel.Text + " " + AppResourceTexts.lblUeberschrift;

                    // Each row is a two-column grid: an auto-width icon column and a label column,
                    // with a second row whose height gives the spacing below.
                    foreach (SolnorenAnhaenge anhang in itemData.Anhaenge)
                    {
                        Grid gItem = new Grid
                        {
                            ColumnDefinitions = new ColumnDefinitionCollection
                                    {
                                        new ColumnDefinition { Width = GridLength.Auto},
                                        new ColumnDefinition { },
                                    },
                            RowDefinitions = new RowDefinitionCollection
                                    {
                                             new RowDefinition { },
                                             new RowDefinition { Height = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot) },
                                    }
                        };
                        TextLabel label1 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                        label1.Text = anhang.Bezeichnung;
                        label1.VerticalTextAlignment = TextAlignment.Center;

                        var downloadTapped = new TapGestureRecognizer();
                        // The lambda captures the foreach variable, which C# makes fresh for each
                        // iteration, so every row opens its own attachment.
                        downloadTapped.Tapped += (s, e) =>
                        {
                            // The name is derived the same way as the header file, but the size
                            // uses the localized unknown text.
                            OnSwitchContent(this, new ActionLoadEventArgs { TypeOfAction = ActionType.File, ActionValue = new FileData { FileBez = anhang.Datei.Substring(anhang.Datei.LastIndexOf("/") + 1), 
                                FileUrl = anhang.Datei, FileSize = AppResourceTexts.lblUnknown, FileExtension = anhang.DateiTyp } });
                        };
                        gItem.Children.Add(label1, 1, 0);

                        AbsoluteLayout circleIcon = new AbsoluteLayout();
                        CircledImage circledImage1 = new CircledImage
                        {
                            AltText = AppResourceTexts.spriconfor + " " + label1.Text
                        };
                        LayoutSettings.setLayoutImage(circledImage1, LayoutSettings.LayoutImage.ListImage);
                        circledImage1.BorderColor = LayoutSettings.getLayoutColor(LayoutSettings.LayoutColor.ColorAction);

                        // Proportional position (.5, .5) with auto size centres the element in the
                        // absolute layout.
                        AbsoluteLayout.SetLayoutBounds(circledImage1, new Rectangle(.5, .5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                        AbsoluteLayout.SetLayoutFlags(circledImage1, AbsoluteLayoutFlags.PositionProportional);
                        circleIcon.Children.Add(circledImage1);

                        FontAwesomeIconTextLabel iconDownload = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightBigIcon);
                        iconDownload.Text = FontAwesome.FAFileDownload;
                        // The icon font is 60% of the circle's width request; e.g. a width of 40
                        // gives a size of 24.
                        iconDownload.CustomFontSize = circledImage1.WidthRequest * 0.6;

                        AbsoluteLayout.SetLayoutBounds(iconDownload, new Rectangle(.5, .5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                        AbsoluteLayout.SetLayoutFlags(iconDownload, AbsoluteLayoutFlags.PositionProportional);
                        circleIcon.Children.Add(iconDownload);

                        StackLayout ggReturnIcon = new StackLayout {
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.Start,
                            Children =
                            {
                                circleIcon
                            }
                        };
                        gItem.Children.Add(circleIcon, 0, 0);
                        // The recognizer sits on the whole grid, so a tap on the label or on the
                        // icon starts the download.
                        gItem.GestureRecognizers.Add(downloadTapped);
                        slAnhaenge.Children.Add(gItem);
                    }
                    // All rows go into a single content container under the attachments heading.
                    addContainer(ContainerType.Content, slAnhaenge, titleLabel, null, null);
                }
            });
        }
    }
}
