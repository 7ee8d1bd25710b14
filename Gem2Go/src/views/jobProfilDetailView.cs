/*
 * Loads one job posting from the server and builds a detail page from it: action bar buttons for
 * the employer and the web link, a header, a description, and labeled sections for category,
 * location and employer. The request runs synchronously on the calling thread; all view changes
 * are posted to the main thread. Each section is added only when its text is present, with a
 * separator line before every section after the first.
 */
using System.Collections.Generic;

using zentero.data;
using zentero.data.json;
using zentero.data.sql;

using Xamarin.Forms;
using Xamarin.Essentials;

namespace Gem2Go.views
{
    public class jobProfilDetailView : MasterDetailView
    {
        private jobListItem itemData { get; set; }

        public jobProfilDetailView(string typId = null)
        {
        }

        /// <summary>
        /// This detail view returns false, so it reports that it offers no sharing.
        /// </summary>
        public override bool CanShare()
        {
            return false;
        }

        protected override void loadDetailData(Gem2GoHttpConnection connection, MasterDetailView.DetailLoadingData data)
        {
            // Blocks on Result until the request returns; the function name and both IDs come from
            // the loading data, and only the first returned element is used.
            var tempData = connection.getDataList<jsonJobProfil>(data.Funktion.ToString(), new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()), new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;
            // With a null or empty result nothing is added to the view.
            if (tempData != null && tempData.Count > 0)
            {
                var itemData = new jobprofilItem();
                itemData.SubTitleFormat = AppResourceTexts.lblListBisDatum;
                itemData.loadFromJson(connection.Gnr, false, tempData[0]);
                
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Starts false, so the first section shown gets no separator above it. Every
                    // later section sets a separator first. For example, with no description but a
                    // category and an employer, the order is category, line, employer.
                    bool lineNeeded = false;

                    // The employer action is added only for a positive employer ID and carries
                    // that ID together with its group number.
                    if (itemData.GsOnr > 0)
                    {
                        addActionBarItem(ActionType.Firma, new gelbeseiteItem() { onr = itemData.GsOnr.ToString(), Gnr = connection.Gnr, onrgnr = itemData.GsGnr.ToString() });
                    }
                    if (!string.IsNullOrEmpty(itemData.Link))
                    {
                        addActionBarItem(ActionType.Web, itemData.Link);
                    }

                    // The last argument is true only when neither action bar item was added above.
                    LoadStartElements(itemData.Foto, itemData.Title, itemData.SubTitle, !hasActionBarItems());

                    addActionsGrid(false);

                    if (!string.IsNullOrEmpty(itemData.Text))
                    {
                        if (lineNeeded)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());

                        }
                        lineNeeded = true;

                        var wvDescription = new WebViewRender(false, false, true);

                        wvDescription.HtmlBodyContent = itemData.Text;
                        addContainer(ContainerType.FullWidth, wvDescription);
                    }
                    else if (!string.IsNullOrEmpty(itemData.VorschauText))
                    {
                        if (lineNeeded)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());

                        }
                        lineNeeded = true;

                        var wvDescription = new WebViewRender(false, false, true);

                        wvDescription.HtmlBodyContent = itemData.VorschauText;
                        addContainer(ContainerType.FullWidth, wvDescription);
                    }


                    if (!string.IsNullOrEmpty(itemData.TypBez))
                    {
                        if (lineNeeded)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());

                        }
                        lineNeeded = true;

                        var label1 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
                        label1.Text = AppResourceTexts.lblKategorie;

                        StackLayout sl = new StackLayout();

                        var label3 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                        label3.Text = itemData.TypBez;
                        sl.Children.Add(label3);

                        addContainer(ContainerType.Content, sl, label1);
                    }
                    // The location section puts the bold heading and the value label directly into
                    // the container, without the StackLayout used for the category section.
                    if (!string.IsNullOrEmpty(itemData.Ortname))
                    {
                        if (lineNeeded)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());

                        }
                        lineNeeded = true;

                        var label6 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
                        label6.Text = AppResourceTexts.lblDienstort;

                        var label6entry = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                        label6entry.Text = itemData.Ortname;

                        addContainer(ContainerType.Content, label6entry, label6);
                    }
                    if (!string.IsNullOrEmpty(itemData.Firma))
                    {
                        if (lineNeeded)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());

                        }
                        lineNeeded = true;

                        var label5 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
                        label5.Text = AppResourceTexts.lblFirma;

                        var label5entry = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                        label5entry.Text = itemData.Firma;

                        addContainer(ContainerType.Content, label5entry, label5);
                    }
                });
            }
        }

    }
}
