using Xamarin.Forms;

namespace Gem2Go
{
    /// <summary>
    /// The part of a bottom sheet that follows the finger (the pan gesture is attached to it).
    /// </summary>
    public class PanContainer : ContentView
    {
    }
}
