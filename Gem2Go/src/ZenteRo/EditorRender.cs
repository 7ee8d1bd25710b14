/*
 * A multi-line Editor with border colour and border-visibility settings, defaulting to black and
 * shown.
 */
using Xamarin.Forms;

namespace Gem2Go
{
    public partial class EditorRender : Editor
    {
        private bool _ShowBorder;
        private Color _BorderColor;

        public EditorRender()
        {
            _BorderColor = Color.Black;
            _ShowBorder = true;
            PlaceholderColor = ThemeColor.Instance.ColorDetailText;
            // The direct assignment gives the initial colour and the binding keeps it following
            // ThemeColor.ColorDetailText.
            SetBinding(PlaceholderColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorDetailText)));
        }

        /// <summary>
        /// A plain property, so changing it raises no property-changed notification; ShowBorder
        /// behaves the same way.
        /// </summary>
        public Color BorderColor
        {
            get
            {
                return _BorderColor;
            }
            set
            {
                _BorderColor = value;
            }
        }

        public bool ShowBorder
        {
            get
            {
                return _ShowBorder;
            }
            set
            {
                _ShowBorder = value;
            }
        }
    }
}
