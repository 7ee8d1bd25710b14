/*
 * Fetches a single video by detail number and builds its detail page. The page has a header from
 * the video's image and title, a full-width player when a video URL is present, and an HTML body
 * when description text is present. Any result other than exactly one item leaves the page
 * unbuilt. The player is kept in a field so the back button can release it, and the page's scroll
 * events are forwarded to it.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class videoDetailView : MasterDetailView
    {
        private VideoViewRender video;
        public videoDetailView()
        {
        }
        public override bool CanShare()
        {
            return true;
        }

        public override bool OnBackButtonPressed()
        {
            // video stays null when the item had no URL or loading has not yet run, so the release
            // is guarded before navigating back.
            if (video!=null)
            {
                video.ReleaseVideoPlayer();
            }
            return base.OnBackButtonPressed();
        }
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            List<jsonVideoItem> videolist = connection.getDataList<jsonVideoItem>(data.Funktion.ToString(), 
                new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()), 
                new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;
            // Zero results and several results are treated alike: nothing is shown.
            if (videolist != null && videolist.Count == 1) {
                Device.BeginInvokeOnMainThread(() =>
                {
                    bool spacer = false;
                    videoItem newVideo = new videoItem();
                    newVideo.loadFromJson(connection.Gnr, false, videolist[0]);
                    LoadStartElements(newVideo.Image, newVideo.Title, null, !hasActionBarItems(),false,true);
                    addActionsGrid(false);
                    if (!String.IsNullOrEmpty(newVideo.videourl))
                    {
                        if (spacer)
                        {
                            addContainer(MasterDetailView.ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        spacer = true;

                        video = new VideoViewRender();
                        // Every scroll of the page is reported to the player through IsScrolling,
                        // letting it react while it moves inside the scroll view.
                        scrollView.Scrolled += (s, e) =>
                        {
                            video.IsScrolling();
                        };
                        video.HeightRequest = 400;
                        video.VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
                        video.HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
                        video.WidthRequest = LayoutSettings.appContainerWidth;
                        video.FileSource = newVideo.videourl;
                        addContainer(MasterDetailView.ContainerType.FullWidth, video);
                    }
                    //Internetseite load
                    if (!String.IsNullOrEmpty(newVideo.text))
                    {
                        // The description is HTML, so it is rendered in a web view placed below
                        // the player.
                        WebViewRender browser = new WebViewRender(false, false, true);
                        browser.HtmlBodyContent = newVideo.text;
                        addContainer(MasterDetailView.ContainerType.FullWidth, browser);
                    }

                });
            }
        }
    }
}
