// Stands in for Syncfusion SfRotator (Syncfusion.SfRotator.XForms): shows one templated item of ItemsSource at a time and, with auto play, the next one after each NavigationDelay.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfRotator.XForms
{
    public enum NavigationDirection
    {
        Horizontal
    }

    public enum DotPlacement
    {
        Default
    }

    public class SfRotator : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfRotator), null, propertyChanged: (b, o, n) => ((SfRotator)b).ShowItem(0));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfRotator), null, propertyChanged: (b, o, n) => ((SfRotator)b).ShowItem(0));
        public static readonly BindableProperty EnableAutoPlayProperty = BindableProperty.Create(nameof(EnableAutoPlay), typeof(bool), typeof(SfRotator), false, propertyChanged: (b, o, n) => ((SfRotator)b).RestartAutoPlay());

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public bool EnableAutoPlay { get => (bool)GetValue(EnableAutoPlayProperty); set => SetValue(EnableAutoPlayProperty, value); }
        /// <summary>Milliseconds each item shows during auto play.</summary>
        public int NavigationDelay { get; set; } = 2000;
        public bool EnableLooping { get; set; } = true;
        /// <summary>
        /// EnableSwiping, NavigationDirection and DotPlacement are never read, so no swipe changes
        /// the item and no dots are shown, while SfRotator offers both.
        /// </summary>
        public bool EnableSwiping { get; set; } = true;
        public NavigationDirection NavigationDirection { get; set; }
        public DotPlacement DotPlacement { get; set; }

        int index;
        int autoPlayRun;

        List<object> Items() => ItemsSource?.Cast<object>().ToList() ?? new List<object>();

        void ShowItem(int position)
        {
            List<object> items = Items();
            index = position;
            if (items.Count == 0 || ItemTemplate == null)
            {
                Content = null;
                return;
            }
            object item = items[Math.Min(position, items.Count - 1)];
            DataTemplate template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
            object content = template.CreateContent();
            View view = content as View ?? (content as ViewCell)?.View;
            if (view != null)
                view.BindingContext = item;
            Content = view;
        }

        void RestartAutoPlay()
        {
            int run = ++autoPlayRun;
            if (!EnableAutoPlay)
                return;
            Device.StartTimer(TimeSpan.FromMilliseconds(Math.Max(NavigationDelay, 1)), () =>
            {
                if (run != autoPlayRun || !EnableAutoPlay)
                    return false;
                int count = Items().Count;
                if (count > 1 && (EnableLooping || index + 1 < count))
                    ShowItem((index + 1) % count);
                return true;
            });
        }
    }
}
