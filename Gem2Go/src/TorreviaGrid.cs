/*
 * A Grid that hides IsVisible and TranslationX with new members. Each setter updates the bindable
 * RemoveAccessibility flag before passing the value to the base property. These members act only
 * when called through a TorreviaGrid reference. Setting the base properties directly, or through
 * their bindable properties, leaves the flag unchanged.
 */
using Xamarin.Forms;

namespace Gem2Go
{
    public class TorreviaGrid : Grid
    {
        public TorreviaGrid()
        {

        }

        public new bool IsVisible
        {
            get => base.IsVisible;
            set
            {
                // Across the three branches, the flag ends false only when the grid will be
                // visible at X ≥ 0. For example, visible at X = -300 gives true, and hidden at X =
                // 0 also gives true.
                if (value && this.TranslationX < 0)
                {
                    this.RemoveAccessibility = true;                
                }
                else if (!value && this.TranslationX >= 0)
                {
                    this.RemoveAccessibility = true;
                }
                else
                {
                    this.RemoveAccessibility = !value;
                }

                base.IsVisible = value;
            }
        }

        public new double TranslationX
        {
            get => base.TranslationX;
            set
            {
                // Applies the same rule with the current visibility and the incoming offset.
                // Showing the grid at X = 0 clears the flag, and sliding it to any negative X sets
                // it.
                if (this.IsVisible && value < 0)
                {
                    this.RemoveAccessibility = true;
                }
                else if (!this.IsVisible && value >= 0)
                {
                    this.RemoveAccessibility = true;
                }
                else
                {
                    this.RemoveAccessibility = value < 0;
                }

                base.TranslationX = value;
            }
        }

        /// <summary>
        /// Defaults to false until one of the two setters runs.
        /// </summary>
        public static readonly BindableProperty RemoveAccessibilityProperty = BindableProperty.Create(nameof(RemoveAccessibility), typeof(bool), typeof(TorreviaGrid), false, BindingMode.OneWay);
        public bool RemoveAccessibility
        {
            get => (bool)GetValue(RemoveAccessibilityProperty);
            set => SetValue(RemoveAccessibilityProperty, value);
        }
    }
}
