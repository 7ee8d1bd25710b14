using Xamarin.Forms;

namespace Gem2Go.Shared
{
    public partial class VideoViewRenderer
    {
        /// <summary>
        /// Back from landscape: the element leaves the root layout and goes back, at its place,
        /// into the layout it was first shown in, at the app's width. layoutChanged keeps the
        /// player through the surface change; OnPrepared sizes the view again.
        /// </summary>
        private void AddSmallView()
        {
            layoutChanged = true;
            RemoveFullScreenView();
            if (_wsInsideView is Layout<View> inside)
            {
                int index = inside.Children.IndexOf(_ws);
                if (index >= 0)
                {
                    inside.Children.RemoveAt(index);
                }
                else
                {
                    index = inside.Children.Count;
                }
                inside.Children.Insert(index, _ws);
            }
            _ws.WidthRequest = LayoutSettings.appContainerWidth;
        }
    }
}
