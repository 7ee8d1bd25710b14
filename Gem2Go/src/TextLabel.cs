using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Gem2Go
{
    /// <summary>
    /// The label every screen uses: a font style (the app's text fonts and the Font Awesome styles),
    /// an explicit font size the platform renderer applies, an accessibility text, a line limit,
    /// and optional markdown emphasis and placeholder text.
    /// </summary>
    public class TextLabel : Label
    {
        public enum FontStyle
        {
            Default,
            Regular,
            OpenSansBold,
            OpenSansItalic,
            FontAwesomeSolid,
            FontAwesomeRegular,
            FontAwesomeLight,
            FontAwesomeBrands,
            Campton,
            Campton_Bold,
            Error
        }

        public static readonly BindableProperty CustomFontProperty = BindableProperty.Create(nameof(CustomFont), typeof(FontStyle), typeof(TextLabel), FontStyle.Default,
            propertyChanged: (bindable, oldValue, newValue) => ((TextLabel)bindable).ApplyFontStyle());

        /// <summary>
        /// Font size in the units the layouts use; setting it sets CustomFontSize.
        /// </summary>
        public static readonly BindableProperty TorreviaFontSizeProperty = BindableProperty.Create(nameof(TorreviaFontSize), typeof(double), typeof(TextLabel), 0d,
            propertyChanged: (bindable, oldValue, newValue) => ((TextLabel)bindable).CustomFontSize = (double)newValue);

        /// <summary>
        /// Bound to the item's font size: a change tells the owner to size the label again.
        /// </summary>
        public static readonly BindableProperty DynamicCustomFontSizeProperty = BindableProperty.Create(nameof(DynamicCustomFontSize), typeof(double), typeof(TextLabel), 0d);

        /// <summary>
        /// true shows **bold** and *italic* parts of the text as such.
        /// </summary>
        public static readonly BindableProperty UseMarkdownProperty = BindableProperty.Create(nameof(UseMarkdown), typeof(object), typeof(TextLabel), null,
            propertyChanged: (bindable, oldValue, newValue) => ((TextLabel)bindable).ApplyMarkdown());

        /// <summary>
        /// A text shown while the label has none.
        /// </summary>
        public static readonly BindableProperty PlaceHolderProperty = BindableProperty.Create(nameof(PlaceHolder), typeof(object), typeof(TextLabel), null,
            propertyChanged: (bindable, oldValue, newValue) => ((TextLabel)bindable).ApplyPlaceHolder());

        private double _customFontSize;
        private int _lines;
        private bool _applyingMarkdown;
        private bool _autoSizeLengthDependent;

        public TextLabel()
        {
        }

        public FontStyle CustomFont
        {
            get { return (FontStyle)GetValue(CustomFontProperty); }
            set { SetValue(CustomFontProperty, value); }
        }

        public double CustomFontSize
        {
            get { return _customFontSize; }
            set
            {
                if (_customFontSize == value)
                    return;
                _customFontSize = value;
                if (value > 0)
                    FontSize = value;
                OnPropertyChanged();
                ApplyAutoSize();
            }
        }

        public double TorreviaFontSize
        {
            get { return (double)GetValue(TorreviaFontSizeProperty); }
            set { SetValue(TorreviaFontSizeProperty, value); }
        }

        public double DynamicCustomFontSize
        {
            get { return (double)GetValue(DynamicCustomFontSizeProperty); }
            set { SetValue(DynamicCustomFontSizeProperty, value); }
        }

        public object UseMarkdown
        {
            get { return GetValue(UseMarkdownProperty); }
            set { SetValue(UseMarkdownProperty, value); }
        }

        public object PlaceHolder
        {
            get { return GetValue(PlaceHolderProperty); }
            set { SetValue(PlaceHolderProperty, value); }
        }

        /// <summary>
        /// The text screen readers read for the label.
        /// </summary>
        public string AltText
        {
            get { return AutomationProperties.GetName(this); }
            set { AutomationProperties.SetName(this, value); }
        }

        /// <summary>
        /// Maximum number of lines; 0 leaves the label unlimited.
        /// </summary>
        public int Lines
        {
            get { return _lines; }
            set
            {
                _lines = value;
                MaxLines = value > 0 ? value : -1;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The text can be selected and copied.
        /// </summary>
        public bool Selectable { get; set; }

        /// <summary>
        /// Long texts get a smaller font so that they fit: beyond 20 characters the size falls
        /// with the length, down to 60 percent.
        /// </summary>
        public bool AutoSizeLengthDependent
        {
            get { return _autoSizeLengthDependent; }
            set
            {
                _autoSizeLengthDependent = value;
                ApplyAutoSize();
            }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == TextProperty.PropertyName)
            {
                ApplyMarkdown();
                ApplyPlaceHolder();
                ApplyAutoSize();
            }
        }

        private void ApplyAutoSize()
        {
            if (!_autoSizeLengthDependent || _customFontSize <= 0)
                return;
            int length = Text != null ? Text.Length : 0;
            FontSize = length > 20 ? _customFontSize * Math.Max(0.6, 20.0 / length) : _customFontSize;
        }

        private void ApplyFontStyle()
        {
            switch (CustomFont)
            {
                case FontStyle.OpenSansBold:
                case FontStyle.Campton_Bold:
                    FontAttributes = FontAttributes.Bold;
                    break;
                case FontStyle.OpenSansItalic:
                    FontAttributes = FontAttributes.Italic;
                    break;
                case FontStyle.Regular:
                case FontStyle.Campton:
                    FontAttributes = FontAttributes.None;
                    break;
            }
        }

        private void ApplyMarkdown()
        {
            if (_applyingMarkdown || !(UseMarkdown is bool useMarkdown) || !useMarkdown || string.IsNullOrEmpty(Text) || !Text.Contains("*"))
                return;

            _applyingMarkdown = true;
            FormattedString formatted = new FormattedString();
            foreach (Match part in Regex.Matches(Text, @"\*\*(.+?)\*\*|\*(.+?)\*|[^*]+|\*"))
            {
                if (part.Groups[1].Success)
                    formatted.Spans.Add(new Span { Text = part.Groups[1].Value, FontAttributes = FontAttributes.Bold });
                else if (part.Groups[2].Success)
                    formatted.Spans.Add(new Span { Text = part.Groups[2].Value, FontAttributes = FontAttributes.Italic });
                else
                    formatted.Spans.Add(new Span { Text = part.Value });
            }
            FormattedText = formatted;
            _applyingMarkdown = false;
        }

        private void ApplyPlaceHolder()
        {
            if (string.IsNullOrEmpty(Text) && FormattedText == null && PlaceHolder is string placeHolder && !string.IsNullOrEmpty(placeHolder))
            {
                Text = placeHolder;
            }
        }
    }

    /// <summary>
    /// A label that shows one Font Awesome glyph; its style comes from CustomFont.
    /// </summary>
    public class FontAwesomeIconTextLabel : TextLabel
    {
        /// <summary>
        /// A value the owner keeps with the glyph (e.g. whether a choice is ticked).
        /// </summary>
        public object Tag { get; set; }

        public FontAwesomeIconTextLabel()
        {
            CustomFont = FontStyle.FontAwesomeRegular;
            HorizontalTextAlignment = TextAlignment.Center;
            VerticalTextAlignment = TextAlignment.Center;
        }
    }
}
