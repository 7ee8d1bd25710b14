// Stands in for Xamarin.Essentials.Clipboard: the copied text is recorded in DeviceRequests.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Clipboard
    {
        public static Task SetTextAsync(string text)
        {
            DeviceRequests.Add("clipboard " + text);
            return Task.CompletedTask;
        }
    }
}
