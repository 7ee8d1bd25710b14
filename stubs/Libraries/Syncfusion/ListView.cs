// Stands in for Syncfusion SfListView (Syncfusion.ListView.XForms): rows made from ItemTemplate for each item of ItemsSource; tapping a row selects it; a row can be swiped aside.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Syncfusion.ListView.XForms.Control.Helpers;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public enum ScrollToPosition
    {
        End = 3
    }

    /// <summary>
    /// Carries no AddedItems or RemovedItems here, while the SfListView selection arguments list
    /// the items added to and removed from the selection.
    /// </summary>
    public class ItemSelectionChangedEventArgs : EventArgs { }

    public class SwipeStartedEventArgs : EventArgs
    {
        public object ItemData { get; set; }
        public bool Cancel { get; set; }
    }

    public class SwipingEventArgs : EventArgs
    {
        public object ItemData { get; set; }
        public double SwipeOffSet { get; set; }
    }

    public class SwipeEndedEventArgs : EventArgs
    {
        public object ItemData { get; set; }
    }

    /// <summary>Holds the view a row shows while it is swiped aside.</summary>
    public class SwipeView : ContentView { }

    public class SfListView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), null, propertyChanged: OnItemsSourceChanged);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), null, propertyChanged: (b, o, n) => ((SfListView)b).BuildRows());
        public static readonly BindableProperty ItemSizeProperty = BindableProperty.Create(nameof(ItemSize), typeof(double), typeof(SfListView), 48.0, propertyChanged: (b, o, n) => ((SfListView)b).BuildRows());
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfListView), null, BindingMode.TwoWay);
        public static readonly BindableProperty AllowSwipingProperty = BindableProperty.Create(nameof(AllowSwiping), typeof(bool), typeof(SfListView), false);
        public static readonly BindableProperty SwipeOffsetProperty = BindableProperty.Create(nameof(SwipeOffset), typeof(double), typeof(SfListView), 100.0);
        public static readonly BindableProperty RightSwipeTemplateProperty = BindableProperty.Create(nameof(RightSwipeTemplate), typeof(DataTemplate), typeof(SfListView), null);

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public double ItemSize { get => (double)GetValue(ItemSizeProperty); set => SetValue(ItemSizeProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public bool AllowSwiping { get => (bool)GetValue(AllowSwipingProperty); set => SetValue(AllowSwipingProperty, value); }
        public double SwipeOffset { get => (double)GetValue(SwipeOffsetProperty); set => SetValue(SwipeOffsetProperty, value); }
        public DataTemplate RightSwipeTemplate { get => (DataTemplate)GetValue(RightSwipeTemplateProperty); set => SetValue(RightSwipeTemplateProperty, value); }

        /// <summary>Raised when a tap selects a row.</summary>
        public event EventHandler<ItemSelectionChangedEventArgs> SelectionChanged;
        public event EventHandler<SwipeStartedEventArgs> SwipeStarted;
        public event EventHandler<SwipingEventArgs> Swiping;
        public event EventHandler<SwipeEndedEventArgs> SwipeEnded;

        readonly StackLayout rows = new StackLayout { Spacing = 0 };
        readonly ScrollView scroller;
        // the view the swiped row shows beside it (RightSwipeTemplate) until the swipe is reset
        SwipeView swiped;

        public SfListView()
        {
            scroller = new ScrollView { Content = rows };
            Content = scroller;
        }

        static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var list = (SfListView)bindable;
            if (oldValue is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= list.OnCollectionChanged;
            if (newValue is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += list.OnCollectionChanged;
            list.BuildRows();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => BuildRows();

        /// <summary>
        /// Every change to the source, the template or ItemSize rebuilds all rows at once, whereas
        /// SfListView updates only the affected items and creates rows as they scroll into view.
        /// </summary>
        void BuildRows()
        {
            rows.Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;
            foreach (object item in ItemsSource.Cast<object>().ToList())
                rows.Children.Add(CreateRow(item));
        }

        View CreateRow(object item)
        {
            DataTemplate template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
            object content = template.CreateContent();
            View row = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
            row.BindingContext = item;
            row.HeightRequest = ItemSize;
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                SelectedItem = item;
                SelectionChanged?.Invoke(this, new ItemSelectionChangedEventArgs());
            };
            row.GestureRecognizers.Add(tap);
            return row;
        }

        public void ScrollTo(object item, ScrollToPosition position, bool animated)
        {
            View row = rows.Children.FirstOrDefault(r => Equals(r.BindingContext, item));
            if (row != null)
                scroller.ScrollToAsync(row, (Xamarin.Forms.ScrollToPosition)position, animated);
        }

        /// <summary>Builds the rows again, so they show the items' current values.</summary>
        public void RefreshListViewItem(int startIndex, int endIndex, bool reloadData) => BuildRows();

        /// <summary>
        /// Only forgets the swipe view, which drops it from GetVisualContainer; rows are never
        /// moved here, whereas the SfListView ResetSwipe slides the swiped row back into place.
        /// </summary>
        public void ResetSwipe() => swiped = null;

        /// <summary>A finger drags the row of the item by offset (negative: to the left) and lets go; false when the list takes no swipes.</summary>
        public bool SwipeRow(object item, double offset)
        {
            if (!AllowSwiping)
                return false;
            var start = new SwipeStartedEventArgs { ItemData = item };
            SwipeStarted?.Invoke(this, start);
            if (start.Cancel)
                return true;
            // No row moves here: the offset only reaches the Swiping handlers and SwipeOffset is
            // never read, while SfListView slides the row and shows the swipe view beside it.
            swiped = new SwipeView { Content = RightSwipeTemplate?.CreateContent() as View };
            Swiping?.Invoke(this, new SwipingEventArgs { ItemData = item, SwipeOffSet = offset });
            SwipeEnded?.Invoke(this, new SwipeEndedEventArgs { ItemData = item });
            return true;
        }

        public VisualContainer GetVisualContainer() => new VisualContainer((swiped != null ? new View[] { swiped } : new View[0]).Concat(rows.Children).ToList());
    }
}

namespace Syncfusion.ListView.XForms.Control.Helpers
{
    /// <summary>The views the list shows: its rows.</summary>
    public class VisualContainer
    {
        internal VisualContainer(IList<View> children) => Children = children;

        public IList<View> Children { get; }
    }
}
