/*
 * StackLayout that adds only a public Execute flag and a plain CommandParameter object.
 */
using Xamarin.Forms;

namespace Gem2Go
{
    public class TorreviaSwipeItem : StackLayout
    {
        public bool Execute = false;

        #region fields

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TorreviaSwipeItem), null);

        #endregion fields

        #region properties

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        #endregion properties
    }
}
