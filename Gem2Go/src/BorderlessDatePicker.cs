using Xamarin.Forms;

namespace Gem2Go
{
    /// <summary>
    /// A date picker drawn without its frame (the platform renderer takes the border away).
    /// </summary>
    public class BorderlessDatePicker : DatePicker
    {
    }
}
