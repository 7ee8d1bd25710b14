/*
 * Centers the text of a TorreviaSfComboBox's editable field on Android when its Center flag is
 * set. Other combo boxes, and boxes with Center off, keep the gravity set by the base renderer.
 */
using Android.Content;
using Android.Text.Util;
using Android.Widget;
using Syncfusion.XForms.Android.ComboBox;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Gem2Go.TorreviaSfComboBox), typeof(Gem2Go.Shared.FilterComboRenderer))]
namespace Gem2Go.Shared
{
    class FilterComboRenderer : SfComboBoxRenderer
    {
        public FilterComboRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<SfComboBox> e)
        {
            base.OnElementChanged(e);

            // The exact type test excludes plain SfComboBox elements and subclasses before the
            // cast, so the Center flag is read only from a TorreviaSfComboBox.
            if (Control != null && e.NewElement != null && e.NewElement.GetType() == typeof(TorreviaSfComboBox)
                && ((TorreviaSfComboBox)e.NewElement).Center)
            {
                Control.GetAutoEditText().Gravity = Android.Views.GravityFlags.Center;
            }
        }

    }
}
