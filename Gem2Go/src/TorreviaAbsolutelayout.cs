/*
 * Keeps the bindable RemoveAccessibility flag true unless the layout is both visible and not
 * shifted left, recomputing it whenever IsVisible or TranslationX is set through this type.
 */
using Xamarin.Forms;

namespace Gem2Go
{
    public class TorreviaAbsolutelayout : AbsoluteLayout
    {
        public static readonly BindableProperty RemoveAccessibilityProperty = BindableProperty.Create(nameof(RemoveAccessibility), typeof(bool), typeof(TorreviaAbsolutelayout), false, BindingMode.TwoWay, null, null, null, null, null);

        public bool RemoveAccessibility
        {
            set { SetValue(RemoveAccessibilityProperty, value); }
            get { return (bool)GetValue(RemoveAccessibilityProperty); }
        }

        /// <summary>
        /// Hides the base property with new, so the flag updates only when the setter is reached
        /// through a TorreviaAbsolutelayout reference.
        /// </summary>
        public new bool IsVisible
        {
            get
            {
                return base.IsVisible;
            }
            set
            {
                // The three branches reduce to RemoveAccessibility = !(value && TranslationX >=
                // 0): visible at offset 0 gives false, while visible at -300 or hidden at any
                // offset gives true.
                if (value == true && TranslationX < 0)
                {
                    RemoveAccessibility = true;
                } else if(value == false && TranslationX >= 0) 
                {
                    RemoveAccessibility = true;
                } else
                {
                    RemoveAccessibility = !value;
                }
                base.IsVisible = value;
            }
        }

        public new double TranslationX
        {
            get
            {
                return base.TranslationX;
            }
            set
            {
                // Same rule using the incoming offset: a visible layout moved to -300 gives true,
                // and moving it back to 0 gives false.
                if (IsVisible == true && value < 0)
                {
                    RemoveAccessibility = true;
                }
                else if (IsVisible == false && value >= 0)
                {
                    RemoveAccessibility = true;
                }
                else
                {
                    RemoveAccessibility = (value < 0);
                }
                base.TranslationX = value;
            }
        }
    }
}
