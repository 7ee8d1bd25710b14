// Stands in for Syncfusion SfRating (Syncfusion.SfRating.XForms): a row of ItemCount star buttons; tapping the n-th sets Value to n.
using System;
using Xamarin.Forms;

namespace Syncfusion.SfRating.XForms
{
    public enum Precision
    {
        Standard
    }

    public class SfRatingSettings
    {
        public Color RatedFill { get; set; }
        public Color UnRatedFill { get; set; }
        public Color RatedStroke { get; set; }
        public Color UnRatedStroke { get; set; }
    }

    public class ValueEventArgs : EventArgs
    {
        internal ValueEventArgs(double value) => Value = value;

        public double Value { get; }
    }

    public class SfRating : ContentView
    {
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(double), typeof(SfRating), 0.0, BindingMode.TwoWay, propertyChanged: OnValueChanged);
        public static readonly BindableProperty ItemCountProperty = BindableProperty.Create(nameof(ItemCount), typeof(int), typeof(SfRating), 5, propertyChanged: (b, o, n) => ((SfRating)b).Show());

        public double Value { get => (double)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public int ItemCount { get => (int)GetValue(ItemCountProperty); set => SetValue(ItemCountProperty, value); }
        /// <summary>
        /// ItemSize, Precision and the stroke colours are never read, so the stars are plain
        /// buttons at their default size, while SfRating draws each item at ItemSize.
        /// </summary>
        public double ItemSize { get; set; } = 50;
        public Precision Precision { get; set; }
        public SfRatingSettings RatingSettings { get; set; } = new SfRatingSettings();

        public event EventHandler<ValueEventArgs> ValueChanged;

        public SfRating() => Show();

        static void OnValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var rating = (SfRating)bindable;
            rating.Show();
            rating.ValueChanged?.Invoke(rating, new ValueEventArgs((double)newValue));
        }

        // Each star reads "★n" when rated and "☆n" when not, so a tap can name the one it means.
        void Show()
        {
            var stars = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
            for (int n = 1; n <= ItemCount; n++)
            {
                int value = n;
                var star = new Button { Text = (n <= Value ? "★" : "☆") + n, BackgroundColor = n <= Value ? RatingSettings?.RatedFill ?? Color.Default : RatingSettings?.UnRatedFill ?? Color.Default };
                star.Clicked += (s, e) => Value = value;
                stars.Children.Add(star);
            }
            Content = stars;
        }
    }
}
