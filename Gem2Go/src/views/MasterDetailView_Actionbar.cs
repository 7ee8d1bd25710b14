/*
 * Holds the action-bar state of the abstract MasterDetailView as fields only: title strings, lists
 * of action-bar items and push switches, references to a grid, a push picker and two pop-up
 * layouts, and a calendar save button.
 */
using System.Collections.Generic;
using FFImageLoading;
using FFImageLoading.Work;
using zentero.data;
using Newtonsoft.Json;
using Syncfusion.SfPdfViewer.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Color = System.Drawing.Color;

namespace Gem2Go.views {
	public abstract partial class MasterDetailView : ViewContainer {

		#region actionbar

		private string _pageTitle = null;
		private string _trackingTitle = "";
		public string additionalTitle = "";
		List<ActionBarItem> contactActionItemsData = new List<ActionBarItem>();
		List<ActionBarItem> actionItemsData = new List<ActionBarItem>();
		private int actionBarItems = 0;
		List<PushSwitch> pushSwitchesList = new List<PushSwitch>();
		Grid grid;
		PushPicker pushPicker;
		AbsoluteLayout overlayPopUp;
		AbsoluteLayout alProviderPopUp;
		/// <summary>
		/// Each instance gets its own button from LayoutSettings.getLayoutButton(), created during
		/// field initialization before any constructor body runs.
		/// </summary>
		Button btnSaveCalenderOK = LayoutSettings.getLayoutButton();
		protected bool pushTimeSet;

		public EntryRender entrySearch;

		#endregion
	}
}
