/*
 * Fetches the video list for a tile, sending the tile GUID, tile id and type, and on the main
 * thread turns each JSON entry into a videoItem row. Rows show a subtitle, and tapping one opens
 * the video detail function. A null result leaves the list empty.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class videoListView : MasterListView
    {
        public videoListView() : base(true,true)
        {
            
        }

        protected override bool ListHasSubtitle()
        {
            return true;
        }

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoHttpConnection.Gem2GoFunktion.videoListDetail;
        }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            //Get Data First
            List<jsonVideoItem> videolist = connection.getDataList<jsonVideoItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()), new KeyValuePair<string, string>("kachelid", data.KachelId.ToString()), new KeyValuePair<string, string>("typ", data.TypoId.ToString())).Result;

            if(videolist != null)
            {
                //Hier sollen die Fenster erstellt werden
                Device.BeginInvokeOnMainThread(() =>
                {
                    foreach (jsonVideoItem video in videolist)
                    {
                        videoItem newVideo = new videoItem();
                        newVideo.loadFromJson(connection.Gnr, true, video);
                        this.Items.Add(newVideo);
                    }
                });
            }
        }
    }
}
