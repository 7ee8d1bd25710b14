/*
 * Declares the state one kiosk line carries between steps: whether it is running, how the next
 * timeline item should be loaded, the current page, timeline items and kiosk items, and the
 * layout, tap recognizer and view it uses. The partial kioskView adds only the FotoClicked
 * delegate type.
 */
using System;
using System.Collections.Generic;
using Gem2Go.Contracts;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;
using static zentero.data.Gem2GoHttpConnection;
using static zentero.data.Logger;
using System.Linq.Expressions;

namespace Gem2Go.views
{
    public class KioskLine
    {
        public enum LoadTimelineItem
        {
            Yes=0,
            No=1,
            Skip=2,
            TimeLineModified=3
        }
        public enum Status
        {
            Running = 0,
            Stopped = 1
        }
        /// <summary>
        /// Starts at -1, and loadNextItem starts true.
        /// </summary>
        public int nextTimer = -1;
        public bool loadNextItem = true;
        public int currentPage = 1;
        public jsonKioskTimelineItem currentTimelineItem;
        public List<jsonKioskTimelineItem> currentTimelineItemList;
        public Status eStatus;
        public LoadTimelineItem eLoadTimelineItem;
        public List<kioskItem> KioskItems { get; set; }
        public kioskItem CurrentKioskItem { get; set; }
        public AbsoluteLayout al;
        public TapGestureRecognizer tgr = null;
        public View curView;
        public Gem2GoFunktion funktion;
    }
    public partial class kioskView : ViewContainer
    {
        public delegate void FotoClicked(object sender, EventArgs e);
    }
}
