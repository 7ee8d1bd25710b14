using Xamarin.Forms;

namespace Gem2Go
{
    /// <summary>
    /// The kiosk's picture area: LayoutPadding is the padding the kiosk view gives itself while
    /// this area is shown.
    /// </summary>
    public class KioskAbsolutelayout : AbsoluteLayout
    {
        public Thickness LayoutPadding { get; set; }
    }
}
