// Stands in for Syncfusion SfChart (Syncfusion.SfChart.XForms): shows the axis titles and, per series, how many points it has and their y range; no curve is drawn.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    public class ChartAxisTitle : BindableObject
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(ChartAxisTitle), null);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(ChartAxisTitle), Color.Default);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double FontSize { get; set; }
    }

    public class ChartAxis
    {
        public ChartAxisTitle Title { get; } = new ChartAxisTitle();
        public bool ShowTrackballInfo { get; set; }
    }

    public class NumericalAxis : ChartAxis
    {
        public double? Minimum { get; set; }
        public double? Maximum { get; set; }
    }

    public class ChartBehavior { }

    public class ChartTrackballBehavior : ChartBehavior
    {
        public bool ShowLabel { get; set; } = true;
    }

    public class ChartSeries
    {
        public IEnumerable ItemsSource { get; set; }
        public string XBindingPath { get; set; }
        public string YBindingPath { get; set; }
        public Color Color { get; set; }
        public double Opacity { get; set; } = 1;
    }

    public class SplineAreaSeries : ChartSeries
    {
        public Color StrokeColor { get; set; }
    }

    public class SfChart : ContentView
    {
        ChartAxis primaryAxis, secondaryAxis;

        public SfChart()
        {
            Series.CollectionChanged += (s, e) => Show();
            Show();
        }

        public ChartAxis PrimaryAxis { get => primaryAxis; set { primaryAxis = value; Show(); } }
        public ChartAxis SecondaryAxis { get => secondaryAxis; set { secondaryAxis = value; Show(); } }
        public ObservableCollection<ChartSeries> Series { get; } = new ObservableCollection<ChartSeries>();
        /// <summary>
        /// ChartBehaviors and ChartPadding are only stored, so no trackball appears and no padding
        /// applies, unlike the library.
        /// </summary>
        public ObservableCollection<ChartBehavior> ChartBehaviors { get; } = new ObservableCollection<ChartBehavior>();
        public Thickness ChartPadding { get; set; }

        void Show()
        {
            var chart = new StackLayout { Spacing = 0 };
            foreach (ChartAxis axis in new[] { SecondaryAxis, PrimaryAxis }.Where(a => a != null))
            {
                var title = new Label();
                title.SetBinding(Label.TextProperty, new Binding(nameof(ChartAxisTitle.Text), source: axis.Title));
                title.SetBinding(Label.TextColorProperty, new Binding(nameof(ChartAxisTitle.TextColor), source: axis.Title));
                chart.Children.Add(title);
            }
            // Each summary is built here only, so a later change to a series' ItemsSource or to
            // its items leaves the text as it was. The library redraws on such changes.
            foreach (ChartSeries series in Series)
                chart.Children.Add(new Label { Text = Summary(series) });
            Content = chart;
        }

        static string Summary(ChartSeries series)
        {
            var values = (series.ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>())
                .Select(item => item?.GetType().GetRuntimeProperty(series.YBindingPath ?? "")?.GetValue(item))
                .Where(v => v != null)
                .Select(v => Convert.ToDouble(v, CultureInfo.InvariantCulture))
                .ToList();
            return values.Count == 0 ? "0 points" : string.Format(CultureInfo.CurrentCulture, "{0} points, {1:0.##} – {2:0.##}", values.Count, values.Min(), values.Max());
        }
    }
}
