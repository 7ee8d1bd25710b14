/*
 * Fetches one glossary entry for the requested detail and builds its page on the main thread. The
 * network call blocks on Result before any UI work is queued, and only the first returned entry is
 * used. On the page, a web action appears when the entry has a link, then the start elements with
 * image and title, the action grid, and the entry's HTML text in a full-width web view.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using zentero.data;
using zentero.data.json;
using zentero.data.sql;

using static zentero.data.Gem2GoHttpConnection;


using FFImageLoading.Forms;

namespace Gem2Go.views
{
    public class glossarDetailView : MasterDetailView
    {

        #region Property
        glossarItem itemData
        {
            get;
            set;
        }
        #endregion

        #region Constructor
        public glossarDetailView() : base()
        {
        }
        #endregion

        #region Methode
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {

            // Blocks until the request finishes. The "onrgnr" value comes from the start parameter
            // only when the source item is an App.AppStartParameter; otherwise an empty string is
            // sent.
            List <jsonGlossar> glossarlist = connection.getDataList<jsonGlossar>(
                data.Funktion.ToString(),
                new[]
                {
                    new KeyValuePair<string,string>("detailonr", data.DetailOnr.ToString()),
                    new KeyValuePair<string,string>("onrgnr", data.SourceItem != null && data.SourceItem is App.AppStartParameter ? ((App.AppStartParameter)data.SourceItem).OnrGnr.ToString() : ""),
                    new KeyValuePair<string,string>("providerId", data.ProviderId.ToString())
                }).Result;

            // A null or empty result leaves the page without content.
            if (glossarlist != null)
            {

                if (glossarlist.Count > 0)
                {

                    Device.BeginInvokeOnMainThread(new Action(() =>
                    {
                        // The flag starts false and is only set after the text block, so the text
                        // is added without a preceding separator line.
                        bool separatorSet = false;

                        itemData = new glossarItem();
                        itemData.loadFromJson(connection.Gnr,false,glossarlist[0]);

                        // The web action must be added before LoadStartElements, because the next
                        // call passes !hasActionBarItems(). That argument is therefore true only
                        // when the entry has no link.
                        if (!String.IsNullOrEmpty(itemData.Link))
                            addActionBarItem(ActionType.Web, itemData.Link);

                        LoadStartElements(itemData.Image, itemData.Title, null, !hasActionBarItems(), false, true, false);

                        addActionsGrid(false);

                        if (!String.IsNullOrEmpty(itemData.Text))
                        {

                            if (separatorSet)
                                addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                            separatorSet = true;

                            // The entry text is HTML, so it is placed in a web view rather than a
                            // label.
                            WebViewRender webRender = new WebViewRender(false, false, true);
                            webRender.HtmlBodyContent = itemData.Text;
                            addContainer(ContainerType.FullWidth, webRender);
                        }

                    }));
                }
            }
        }
        #endregion
    }
}
