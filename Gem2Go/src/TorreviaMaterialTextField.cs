/*
 * A Material text field that can wrap itself in a rounded panel, with an optional required-field
 * asterisk. It flags bad input by recoloring itself, its parent and that asterisk. GetFormInput
 * places the field in column 0 of a new grid, adds the asterisk in column 1 when the field is
 * required, and wraps the grid in a TorreviaPancake. isInputInvalid trims the text, matches it
 * against a pattern and picks colors. SetInputBackgroundColor and SetInputPlaceholderColor apply
 * those colors by rebinding to ThemeColor properties named by string, so every color argument must
 * be such a property name.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using XF.Material.Forms.UI;
using Device = Xamarin.Forms.Device;

namespace Gem2Go
{
    public class TorreviaMaterialTextField : MaterialTextField
    {
        #region CTOR

        public TorreviaMaterialTextField()
        {
            this.ShouldAnimateUnderline = false;
            this.IsTabStop = true;
            // Binds the default palette now, and ResetColors is called again later to restore it
            // after an error state.
            this.ResetColors();
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// Placeholder, floating placeholder and tint use detail text, and typed text uses black.
        /// SetInputPlaceholderColor falls back to this when no color is given.
        /// </summary>
        public void ResetColors()
        {
            this.SetBinding(MaterialTextField.PlaceholderColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorDetailText)));
            this.SetBinding(MaterialTextField.FloatingPlaceholderColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorDetailText)));
            this.SetBinding(MaterialTextField.TintColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorDetailText)));
            this.SetBinding(MaterialTextField.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorBlack)));
        }

        #region Helper for FormInput
        public TorreviaPancake GetFormInput(bool isRequired = false, bool validateInputChange = true, bool useLeftPadding = true)
        {
            // Column 0 (star) holds the field, and column 1 (auto) holds the asterisk. The left
            // padding is half the content spacing unless turned off, and the right padding is
            // always half. Top and bottom padding are 0 on every platform, because both branches
            // of each conditional yield 0.
            Grid formInput = new Grid()
            {
                ColumnDefinitions = new ColumnDefinitionCollection()
                {
                    new ColumnDefinition {Width = GridLength.Star},
                    new ColumnDefinition {Width = GridLength.Auto}
                },
                Padding =
                    new Thickness(
                        useLeftPadding ? LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 2 : 0,
                        Device.RuntimePlatform == Device.iOS ? 0 : 0,
                        LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) / 2,
                        Device.RuntimePlatform == Device.iOS ? 0 : 0)
            };

            Padding = Padding;
            Margin = Margin;

            // The field and its grid share ColorBackgroundOdd, the same color that isInputInvalid
            // restores on valid input.
            SetBinding(Grid.BackgroundColorProperty,
                ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorBackgroundOdd)));
            formInput.SetBinding(Grid.BackgroundColorProperty,
                ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorBackgroundOdd)));

            // Adds this field as a child of the new grid, so the method is meant to be called once
            // per field.
            formInput.Children.Add(this, 0, 0);

            if (isRequired)
            {
                if (validateInputChange)
                {
                    // Revalidates on every text change with \w+. Trimmed text that is empty or has
                    // no word character, such as "--", turns the field red. IsMatch finds a match
                    // anywhere, so "a-" passes. Each call to GetFormInput adds another handler.
                    this.TextChanged += (s, e) =>
                    {
                        isInputInvalid("\\w+", out string _);
                    };
                }

                // SetInputPlaceholderColor recolors this marker only while it is the grid's last
                // child and its runtime type is exactly TextLabel.
                var requiredState = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFormInputLabel);
                requiredState.Text = "*";
                requiredState.VerticalTextAlignment = TextAlignment.Center;

                formInput.Children.Add(requiredState, 1, 0);
            }
            else
            {
                // Without the asterisk, the field spans both columns.
                Grid.SetColumnSpan(this, 2);
            }

            // The radius scales with reduzeFaktor, so a factor of 0.8 gives 8. Clipping keeps the
            // grid's background inside the panel's bounds.
            TorreviaPancake inputBackground = new TorreviaPancake
            {
                Border = new TorreviaBorder {Thickness = 0, Color = Color.Transparent},
                CornerRadius = 10 * (float)LayoutSettings.reduzeFaktor,
                Padding = 0,
                Content = formInput,
                HasShadow = false,
                IsClippedToBounds = true
            };

            return inputBackground;
        }
        #endregion

        /// <summary>
        /// Returns true when the input is invalid. Value is the trimmed text, or null when Text is
        /// null or empty. Whitespace-only text trims to "" and counts as invalid. The method also
        /// recolors the field as a side effect.
        /// </summary>
        public bool isInputInvalid(string validationExpression, out string Value)
        {
            // Evtl. am Anfang und Ende leerzeichen entfernen
            Value = null;
            if (!string.IsNullOrEmpty(Text))
            {
                Value = Text.Trim();
            }

            // make sure Value is not null or empty
            if (string.IsNullOrEmpty(Value) ||
                // check if Value matches validationExpression
                !Regex.IsMatch(Value, validationExpression))
            {
                // "ColorRed" and "White" are binding paths into ThemeColor, so they must match its
                // property names.
                SetInputBackgroundColor("ColorRed", "White");
                return true;
            }

            // Passing no placeholder color makes SetInputPlaceholderColor restore the default
            // palette.
            SetInputBackgroundColor("ColorBackgroundOdd");

            return false;
        }

        #region Helper

        /// <summary>
        /// Rebinds the field's background and its direct parent's background. With GetFormInput,
        /// that parent is the inner grid. The text colors are then updated.
        /// </summary>
        public void SetInputBackgroundColor(string color, string placeHolderColor = null)
        {
            SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(color));
            if (Parent != null)
            {
                Parent.SetBinding(VisualElement.BackgroundColorProperty,
                    ThemeColor.Instance.GetBinding<ThemeColor>(color));
            }
            SetInputPlaceholderColor(placeHolderColor);
        }

        public void SetInputPlaceholderColor(string color = null)
        {
            // A null or empty color means reset to the defaults instead of applying a single
            // color.
            if (!string.IsNullOrEmpty(color))
            {
                SetBinding(MaterialTextField.TintColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(color));
                SetBinding(MaterialTextField.PlaceholderColorProperty,
                    ThemeColor.Instance.GetBinding<ThemeColor>(color));
                SetBinding(MaterialTextField.FloatingPlaceholderColorProperty,
                    ThemeColor.Instance.GetBinding<ThemeColor>(color));
                SetBinding(MaterialTextField.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(color));
            }
            else
            {
                ResetColors();
            }
         

            // This is an exact type check, so a Grid subclass as parent is skipped. Count > 1
            // requires the field plus another child, which happens only when the field is
            // required.
            if (Parent != null && Parent.GetType() == typeof(Grid))
            {
                var grid = (Grid) Parent;
                // The asterisk follows the given color, or detail text when none is given, to
                // match the restored palette.
                if (grid.Children != null && grid.Children.Count > 1 && grid.Children.LastOrDefault().GetType() == typeof(TextLabel))
                {
                    ((TextLabel) grid.Children.LastOrDefault()).SetBinding(Label.TextColorProperty,
                        ThemeColor.Instance.GetBinding<ThemeColor>(
                            !string.IsNullOrEmpty(color) ? color : nameof(ThemeColor.Instance.ColorDetailText)));
                }
            }
        }

        #endregion

        #endregion

    }
}
