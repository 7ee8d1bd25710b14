/*
 * Subclass of the ZXing.Net.Mobile Forms scanner view that adds no behaviour.
 */
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;

namespace Gem2Go
{
    public class TorreviaZXingScannerView : ZXingScannerView
    {
        public TorreviaZXingScannerView()
        {
        }

    }
}
