/*
 * Fills a list of notice-board entries and sends taps on to the next view. loadListData works in
 * one of two ways. When the loader brings ready AmtstafelSolnorenItem entries for amtstafelSolnorenListItem,
 * it shows them with subtitles. Otherwise it downloads category entries from the server. Tapping a
 * category opens another list of its own type; tapping any other entry opens the detail view with
 * this list's typId.
 */
using Gem2Go.Api.TalberexMobileApi;
using Gem2Go.Contracts;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class amtstafelSolnorenListView : MasterListView
    {

        /// <summary>
        /// Set to true only in the branch that shows ready items, and reported through
        /// ListHasSubtitle.
        /// </summary>
        private bool hasSubTitle;
        /// <summary>
        /// Passed on as TypeIds when a tapped entry is not a category.
        /// </summary>
        private string typId = "";

        public amtstafelSolnorenListView(bool setRowHeight, string typId) : base(setRowHeight, true)
        {
            this.typId = typId;
        }

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoHttpConnection.Gem2GoFunktion.amtstafelSolnorenDetail;
        }

        protected override bool ListHasSubtitle()
        {
            return hasSubTitle;
        }

        protected override void DoSwitchContent(object sender, System.EventArgs e)
        {
            var actionItemType = ItemTappedFunction();
            var action_typId = typId;

            // A category entry switches the target to a list and passes its own TypId instead of
            // the list's.
            if (((Xamarin.Forms.ItemTappedEventArgs)e).Item is AmtstafelSolnorenListItem)
            {
                actionItemType = Gem2GoHttpConnection.Gem2GoFunktion.amtstafelSolnorenListItem;
                action_typId = ((AmtstafelSolnorenListItem)((Xamarin.Forms.ItemTappedEventArgs)e).Item).TypId;
            }

            if (e is ItemTappedEventArgs)
            {
                // The tapped item goes along as SourceItemData, which is where the detail view
                // reads the DokumentId.
                OnSwitchContent(sender, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = actionItemType, KachelId = _loaderData.KachelId, SourceItemData = (itemBase)((ItemTappedEventArgs)e).Item, TypeIds = action_typId });
            }
        }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            if (data.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.amtstafelSolnorenListItem && data.ListItems != null)
            {
                hasSubTitle = true;
                // The ready items must be a List<AmtstafelSolnorenItem>, or the cast throws.
                var amtstafeln = (System.Collections.Generic.List<AmtstafelSolnorenItem>)data.ListItems;
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (amtstafeln != null)
                    {
                        foreach (var item in amtstafeln)
                        {
                            this.Items.Add(item);
                        }
                    }
                });
            }
            else
            {
                // Blocks until the download of the category entries finishes; no query parameters
                // are sent.
                System.Collections.Generic.List<jsonAmtstafelSolnorenListItem> amtstafelList = connection.getDataList<jsonAmtstafelSolnorenListItem>(data.Funktion.ToString(), null).Result;

                Device.BeginInvokeOnMainThread(() =>
                {
                    // A null result leaves the list empty.
                    if (amtstafelList != null)
                    {
                        AmtstafelSolnorenListItem tempItem;
                        foreach (jsonAmtstafelSolnorenListItem aitem in amtstafelList)
                        {
                            tempItem = new AmtstafelSolnorenListItem();
                            tempItem.loadFromJson(connection.Gnr, false, aitem);
                            this.Items.Add(tempItem);
                        }
                    }
                });
            }
        }
    }
}
