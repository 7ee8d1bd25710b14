/*
 * Image that carries a free Tag object and an AltText property whose setter ties the image's
 * accessible name to that text.
 */
using Xamarin.Forms;

namespace Gem2Go
{
    public class TaggedImage : Image
    {
        public object Tag { get; set; }

        public static readonly BindableProperty AltTextProperty = BindableProperty.Create(
          propertyName: "AltText",
          returnType: typeof(string),
          declaringType: typeof(TaggedImage),
          defaultValue: null,
          defaultBindingMode: BindingMode.OneWay,
          validateValue: null,
          propertyChanged: null);


        public string AltText
        {
            get { return (string)GetValue(AltTextProperty); }
            set
            {
                // A null value takes the image out of the accessibility tree. Any other value,
                // even an empty one, keeps it in the tree under that name.
                if (value == null)
                {
                    AutomationProperties.SetIsInAccessibleTree(this, false);
                }
                else
                {
                    AutomationProperties.SetIsInAccessibleTree(this, true);
                }
                AutomationProperties.SetName(this, value);
                SetValue(AltTextProperty, value);

            }
        }
    }
}
