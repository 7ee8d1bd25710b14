namespace Gem2Go.Forms
{
    using Gem2Go.Api.Mobile.Services;

    using Xamarin.Forms;

    public class CachedImageFF : global::FFImageLoading.Forms.CachedImage
    {

    }
}
