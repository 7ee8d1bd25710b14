using System;
using Xamarin.Forms;

namespace Gem2Go
{
    public class TorreviaDragThumbEventArgs : EventArgs
    {
        public int Value { get; set; }
    }

    /// <summary>
    /// The radius filter of lists: a slider from 1 to 100 (km around the own position; 100, the
    /// start value, counts as no filter and is reported as -1, the lists' "no radius").
    /// SelectionChanged reports the start radius to a new handler,
    /// then the chosen radius once the thumb is let go, or at once when the value is set from code.
    /// </summary>
    public class FilterUmkreisSlider : ContentView
    {
        public delegate void SelectionChangedEventHandler(object sender, TorreviaDragThumbEventArgs e);
        private SelectionChangedEventHandler selectionChanged;

        /// <summary>
        /// The lists leave their first fill to the filters' events: a handler attached here gets
        /// the start radius once, after the block that attached it.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged
        {
            add
            {
                selectionChanged += value;
                Device.BeginInvokeOnMainThread(() => value(this, new TorreviaDragThumbEventArgs { Value = Radius }));
            }
            remove { selectionChanged -= value; }
        }

        private readonly Slider slider;
        private readonly TextLabel lblValue;
        private bool dragging;

        public FilterUmkreisSlider(string title)
        {
            var lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFilterActionLarger);
            lblTitle.Text = title;
            lblTitle.VerticalOptions = LayoutOptions.Center;

            lblValue = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFilterActionLarger);
            lblValue.VerticalOptions = LayoutOptions.Center;
            lblValue.HorizontalOptions = LayoutOptions.End;

            slider = new Slider(1, 100, 100) { HorizontalOptions = LayoutOptions.FillAndExpand };
            slider.SetBinding(Slider.MinimumTrackColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorAction)));
            slider.SetBinding(Slider.ThumbColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorAction)));
            slider.DragStarted += (s, e) => dragging = true;
            slider.DragCompleted += (s, e) =>
            {
                dragging = false;
                OnSelectionChanged();
            };
            slider.ValueChanged += (s, e) =>
            {
                lblValue.Text = Value.ToString();
                if (!dragging)
                {
                    OnSelectionChanged();
                }
            };
            lblValue.Text = Value.ToString();
            AutomationProperties.SetName(slider, title);

            var grid = new Grid
            {
                ColumnSpacing = 5 * LayoutSettings.reduzeFaktor,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            grid.Children.Add(lblTitle, 0, 0);
            grid.Children.Add(lblValue, 1, 0);
            grid.Children.Add(slider, 0, 1);
            Grid.SetColumnSpan(slider, 2);
            Content = grid;
        }

        public double Value
        {
            get => Math.Round(slider.Value);
            set => slider.Value = value;
        }

        private int Radius => Value < 100 ? (int)Value : -1;

        private void OnSelectionChanged()
        {
            selectionChanged?.Invoke(this, new TorreviaDragThumbEventArgs { Value = Radius });
        }
    }
}
