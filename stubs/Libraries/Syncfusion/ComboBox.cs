// Stands in for Syncfusion SfComboBox (Syncfusion.XForms.ComboBox): a button showing the selection that opens the list of DataSource items; one or, in a multi-select mode, several can be chosen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace Syncfusion.XForms.ComboBox
{
    public enum MultiSelectMode
    {
        None,
        Delimiter,
        Token
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(object value) => Value = value;

        /// <summary>The new selection: the item, or in a multi-select mode the selected items.</summary>
        public object Value { get; }
    }

    public class SfComboBox : ContentView
    {
        public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

        public static readonly BindableProperty DataSourceProperty = BindableProperty.Create(nameof(DataSource), typeof(IEnumerable), typeof(SfComboBox), null, propertyChanged: (b, o, n) => ((SfComboBox)b).OnDataSourceChanged());
        public static readonly BindableProperty DisplayMemberPathProperty = BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(SfComboBox), null, propertyChanged: (b, o, n) => ((SfComboBox)b).Refresh());
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfComboBox), null, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((SfComboBox)b).OnSelectedItemChanged());
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfComboBox), -1, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((SfComboBox)b).OnSelectedIndexChanged());
        public static readonly BindableProperty MultiSelectModeProperty = BindableProperty.Create(nameof(MultiSelectMode), typeof(MultiSelectMode), typeof(SfComboBox), MultiSelectMode.None, propertyChanged: (b, o, n) => ((SfComboBox)b).Refresh());
        public static readonly BindableProperty IsDropDownOpenProperty = BindableProperty.Create(nameof(IsDropDownOpen), typeof(bool), typeof(SfComboBox), false, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((SfComboBox)b).OnDataSourceChanged());
        public static readonly BindableProperty WatermarkProperty = BindableProperty.Create(nameof(Watermark), typeof(string), typeof(SfComboBox), string.Empty, propertyChanged: (b, o, n) => ((SfComboBox)b).Refresh());
        /// <summary>
        /// ShowBorder and BorderColor are only stored, and no border is drawn, unlike the library.
        /// </summary>
        public static readonly BindableProperty ShowBorderProperty = BindableProperty.Create(nameof(ShowBorder), typeof(bool), typeof(SfComboBox), true);
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(SfComboBox), Color.Default);

        public IEnumerable DataSource { get => (IEnumerable)GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }
        public string DisplayMemberPath { get => (string)GetValue(DisplayMemberPathProperty); set => SetValue(DisplayMemberPathProperty, value); }
        /// <summary>The chosen item; in a multi-select mode an ObservableCollection of the chosen items.</summary>
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        /// <summary>Position of the chosen item in DataSource, -1 for none (single selection).</summary>
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public MultiSelectMode MultiSelectMode { get => (MultiSelectMode)GetValue(MultiSelectModeProperty); set => SetValue(MultiSelectModeProperty, value); }
        public bool IsDropDownOpen { get => (bool)GetValue(IsDropDownOpenProperty); set => SetValue(IsDropDownOpenProperty, value); }
        public string Watermark { get => (string)GetValue(WatermarkProperty); set => SetValue(WatermarkProperty, value); }
        public bool ShowBorder { get => (bool)GetValue(ShowBorderProperty); set => SetValue(ShowBorderProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }

        public event SelectionChangedEventHandler SelectionChanged;

        bool IsMultiSelect => MultiSelectMode != MultiSelectMode.None;
        List<object> items = new List<object>();
        bool syncing;

        readonly Button header = new Button();
        readonly StackLayout dropDown = new StackLayout { Spacing = 0 };

        public SfComboBox()
        {
            header.Clicked += (s, e) => IsDropDownOpen = !IsDropDownOpen;
            // The list opens inside the view's own layout below the header and pushes what follows
            // down. The library opens it as a pop-up over the page.
            Content = new StackLayout { Spacing = 0, Children = { header, dropDown } };
            Refresh();
        }

        IEnumerable<object> Selected()
        {
            if (IsMultiSelect)
                return (SelectedItem as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>();
            return SelectedItem == null ? Enumerable.Empty<object>() : new[] { SelectedItem };
        }

        string DisplayText(object item)
        {
            if (item == null || string.IsNullOrEmpty(DisplayMemberPath))
                return item?.ToString();
            PropertyInfo property = item.GetType().GetRuntimeProperty(DisplayMemberPath);
            return property?.GetValue(item)?.ToString() ?? item.ToString();
        }

        // the items are read again when the list opens: a source list changed in place shows its new items
        void OnDataSourceChanged()
        {
            items = DataSource?.Cast<object>().ToList() ?? new List<object>();
            Refresh();
        }

        void OnSelectedItemChanged()
        {
            if (!syncing)
            {
                syncing = true;
                SelectedIndex = IsMultiSelect ? -1 : items.IndexOf(SelectedItem);
                syncing = false;
            }
            Refresh();
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(SelectedItem));
        }

        void OnSelectedIndexChanged()
        {
            if (syncing || IsMultiSelect)
                return;
            syncing = true;
            SelectedItem = SelectedIndex >= 0 && SelectedIndex < items.Count ? items[SelectedIndex] : null;
            syncing = false;
        }

        void Choose(object item)
        {
            if (IsMultiSelect)
            {
                var chosen = new ObservableCollection<object>(Selected());
                if (!chosen.Remove(item))
                    chosen.Add(item);
                SelectedItem = chosen;
            }
            else
            {
                IsDropDownOpen = false;
                SelectedItem = item;
            }
        }

        void Refresh()
        {
            // Delimiter and Token modes both show the chosen items as one comma-joined text. In
            // Token mode the library shows a separate token for each item.
            string text = string.Join(", ", Selected().Select(DisplayText));
            header.Text = string.IsNullOrEmpty(text) ? Watermark : text;
            dropDown.Children.Clear();
            if (!IsDropDownOpen)
                return;
            List<object> chosen = Selected().ToList();
            foreach (object item in items)
            {
                var choice = new Button { Text = DisplayText(item), FontAttributes = chosen.Contains(item) ? FontAttributes.Bold : FontAttributes.None };
                choice.Clicked += (s, e) => Choose(item);
                dropDown.Children.Add(choice);
            }
        }
    }
}
