// Stands in for Syncfusion SfPicker (Syncfusion.SfPicker.XForms): while open, one column of item buttons per collection in ItemsSource, with OK and Cancel.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Resources;
using Xamarin.Forms;

namespace Syncfusion.SfPicker.XForms
{
    public enum PickerMode
    {
        Dialog
    }

    public static class PickerResourceManager
    {
        /// <summary>The app's texts for the pickers.</summary>
        public static ResourceManager Manager { get; set; }
    }

    /// <summary>
    /// Carries no values here, while the SfPicker selection arguments give the old and new
    /// selection.
    /// </summary>
    public class SelectionChangedEventArgs : EventArgs { }

    public class SfPicker : Syncfusion.XForms.Pickers.PickerBase
    {
        public delegate void SelectionChangedChangedEventhandler(object sender, SelectionChangedEventArgs e);

        public static readonly BindableProperty UnSelectedItemTextColorProperty = NewColorProperty("UnSelectedItemTextColor");

        /// <summary>The columns: a collection of collections (or one collection for a single column).</summary>
        public object ItemsSource { get; set; }
        /// <summary>Per column the item property shown (or one name for all columns).</summary>
        public object DisplayMemberPath { get; set; }
        /// <summary>The chosen position in each column, as an ObservableCollection&lt;int&gt; (an int for a single column).</summary>
        public object SelectedIndex { get; set; }
        public object ColumnHeaderText { get; set; }
        public new PickerMode PickerMode { get; set; }
        public double SelectedItemFontSize { get; set; } = 16;

        public event SelectionChangedChangedEventhandler OkButtonClicked;
        public event SelectionChangedChangedEventhandler CancelButtonClicked;

        List<IList> Columns()
        {
            if (!(ItemsSource is IEnumerable source))
                return new List<IList>();
            List<object> entries = source.Cast<object>().ToList();
            if (entries.Count > 0 && entries.All(e => e is IList && !(e is string)))
                return entries.Cast<IList>().ToList();
            return new List<IList> { entries };
        }

        static object At(object list, int index) => list is IList items && index < items.Count ? items[index] : list is string ? list : null;

        int SelectedIn(int column) => SelectedIndex is IList indices ? (column < indices.Count ? Convert.ToInt32(indices[column]) : -1) : SelectedIndex is int index && column == 0 ? index : -1;

        /// <summary>
        /// A tap only sets SelectedIndex and redraws; no SelectionChanged event exists here and
        /// there is no SelectedItem to update, unlike SfPicker.
        /// </summary>
        void Select(int column, int index, int columnCount)
        {
            if (columnCount == 1 && !(SelectedIndex is IList))
            {
                SelectedIndex = index;
            }
            else
            {
                var indices = new ObservableCollection<int>(Enumerable.Range(0, columnCount).Select(c => Math.Max(SelectedIn(c), 0)));
                indices[column] = index;
                SelectedIndex = indices;
            }
            ShowDialog();
        }

        protected override View CreateBody()
        {
            var columns = new Grid { ColumnSpacing = 0 };
            List<IList> lists = Columns();
            for (int c = 0; c < lists.Count; c++)
            {
                var column = new StackLayout { Spacing = 0 };
                if (ShowColumnHeader && At(ColumnHeaderText, c) is object header)
                    column.Children.Add(new Label { Text = header.ToString() });
                string member = At(DisplayMemberPath, c) as string;
                for (int i = 0; i < lists[c].Count; i++)
                {
                    object item = lists[c][i];
                    PropertyInfo property = member == null ? null : item?.GetType().GetRuntimeProperty(member);
                    var choice = new Button { Text = (property?.GetValue(item) ?? item)?.ToString() };
                    if (SelectedIn(c) == i)
                    {
                        choice.FontAttributes = FontAttributes.Bold;
                        choice.FontSize = SelectedItemFontSize;
                    }
                    int col = c, index = i, count = lists.Count;
                    choice.Clicked += (s, e) => Select(col, index, count);
                    column.Children.Add(choice);
                }
                columns.Children.Add(column, c, 0);
            }
            return columns;
        }

        protected override void OnOk() => OkButtonClicked?.Invoke(this, new SelectionChangedEventArgs());

        protected override void OnCancel() => CancelButtonClicked?.Invoke(this, new SelectionChangedEventArgs());
    }
}
