/*
 * Builds a fixed notice page on the main thread from the app's resource texts: a yes/cancel action
 * bar, a full-width image, a hidden info container, and a centred header and text. No data is
 * fetched, and the connection and loading data are not read.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using ZXing.Mobile;
using Plugin.Geolocator;
using Syncfusion.SfImageEditor.XForms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Maps;
using Syncfusion.XForms.MultiSelectComboBox;
using Syncfusion.XForms.ComboBox;

namespace Gem2Go.views
{
    public class notavailableDetailView : MasterDetailView
    {
        static List<int> notificationSent = new List<int>();

        /// <summary>
        /// Supplied by the caller through the constructor and kept for the lifetime of the view.
        /// </summary>
        busyIndicatorView busyIndicator = null;
        notAvailable itemData { get; set; }

        public notavailableDetailView(busyIndicatorView busyIndicator)
        {
            this.busyIndicator = busyIndicator;
        }
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            Device.BeginInvokeOnMainThread(() => {

                addActionBarItem(ActionType.NotAvaliableYes, null, AppResourceTexts.btnYes);
                addActionBarItem(ActionType.NotAvaliableNo, null, AppResourceTexts.btnCancel);
                addActionsGrid();

                var notAvailable = new TaggedImage() { Source = ImageSource.FromFile(DeviceExtensions.OnPlatform("iTorreVia_mehr.png", "iTorreVia_mehr.png", "Assets/iTorreVia_mehr.png")) };
                addContainer(ContainerType.FullWidth, notAvailable);

                // Added while invisible, so the info container holds its slot without showing
                // anything.
                var msg = new StackLayout {  IsVisible = false};
                addContainer(ContainerType.Info, msg);

                var view = new StackLayout();
                // Outside iOS the alt text starts with the image label text; on iOS only the
                // notice text is used.
                notAvailable.AltText= (Device.RuntimePlatform != Device.iOS ? AppResourceTexts.sprbildfor + " " : "") + AppResourceTexts.lblNotAvailableTextTxt;



                TextLabel hdrText = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderTitle);
                // Bound rather than set, so the header colour follows the theme's action colour
                // when that changes.
                hdrText.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorAction)));
                hdrText.Text = AppResourceTexts.lblNotAvailableTextHdr;
                TextLabel txt = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                txt.HorizontalTextAlignment = TextAlignment.Center;
                txt.Text = AppResourceTexts.lblNotAvailableTextTxt;
                view.Children.Add(hdrText);
                view.Children.Add(txt);


                addContainer(ContainerType.Content, view);

            });
        }
    }
}
