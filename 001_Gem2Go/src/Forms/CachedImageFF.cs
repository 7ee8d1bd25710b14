namespace Gem2Go.Forms
{

    using Xamarin.Forms;

    public class CachedImageFF : global::FFImageLoading.Forms.CachedImage
    {

    }
}
