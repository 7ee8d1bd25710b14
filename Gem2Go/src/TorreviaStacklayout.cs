/*
 * StackLayout that keeps a RemoveAccessibility flag in step with its visibility and horizontal
 * offset. IsVisible and TranslationX are hidden with new, so only assignments through a
 * TorreviaStacklayout reference update the flag. Bindings and base-type calls do not.
 */
using Xamarin.Forms;

namespace Gem2Go
{
    public class TorreviaStacklayout : StackLayout
    {
        public static readonly BindableProperty RemoveAccessibilityProperty = BindableProperty.Create(
          propertyName: "RemoveAccessibility",
          returnType: typeof(bool),
          declaringType: typeof(TorreviaStacklayout),
          defaultValue: false,
          defaultBindingMode: BindingMode.OneWay);


        public bool RemoveAccessibility
        {
            get { return (bool)GetValue(RemoveAccessibilityProperty); }
            set { SetValue(RemoveAccessibilityProperty, value); }
        }


        /// <summary>
        /// Uses the current TranslationX. Across all four cases the flag ends up false only when
        /// the layout becomes visible with TranslationX at 0 or more. For example, IsVisible = true
        /// with TranslationX = -300 sets it to true.
        /// </summary>
        public new bool IsVisible
        {
            get { return base.IsVisible; }
            set
            {
                if (value && this.TranslationX < 0)                //Control will be enabled
                {
                    RemoveAccessibility = true;
                }
                else if (!value && this.TranslationX >= 0)         //Control will be disabled
                {
                    RemoveAccessibility = true;
                }
                else
                {
                    RemoveAccessibility = !value;
                }

                base.IsVisible = value;
            }
        }


        /// <summary>
        /// Applies the same rule using the current IsVisible: setting 0 on a visible layout clears
        /// the flag, and any negative value sets it.
        /// </summary>
        public new double TranslationX
        {
            get { return base.TranslationX; }
            set
            {
                if (this.IsVisible && value < 0)                //Control is Visible
                {
                    RemoveAccessibility = true;
                }
                else                                             //Control will be disabled
                {
                    if (!this.IsVisible && value >= 0)
                    {
                        RemoveAccessibility = true;
                    }
                    else
                    {
                        RemoveAccessibility = value < 0 ? true : false;
                    }
                }

                base.TranslationX = value;
            }
        }


    }
}
