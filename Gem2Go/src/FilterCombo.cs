using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ListBoxHelper;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using SelectionChangedEventArgs = Syncfusion.XForms.ComboBox.SelectionChangedEventArgs;

namespace Gem2Go
{
    /// <summary>
    /// A filter drop-down: a TorreviaSfComboBox over a list of ListBoxEntry, with its caption in
    /// lbl (placed by the caller, e.g. in the filter grid's label column). Single-select combos
    /// hold one entry (SelectedItem, SelectedIndex); multiselect combos hold several
    /// (SelectedItems are their values, SelectedIndices their positions). Every change of the
    /// selection, by the user or by setting SelectedIndex/SelectedIndices, raises SelectionChanged.
    /// </summary>
    public class FilterCombo : ContentView
    {
        public event SfComboBox.SelectionChangedEventHandler SelectionChanged;

        public TorreviaSfComboBox comboBox;
        public TextLabel lbl;

        /// <summary>
        /// With a help text the caller shows its own caption beside the combo.
        /// </summary>
        public bool HasHelp { get; }
        public bool IsMultiselect { get; }

        private List<ListBoxEntry> comboBoxSource = new List<ListBoxEntry>();
        private List<int> selectedIndices = new List<int>();
        private bool updating;

        public FilterCombo(string title, bool hasHelp = false, bool isMultiselect = false, string comboTextNoSelection = null,
                           TextLabel lbl = null, bool suppress0entries = false, bool isPicker = true, bool applyFilterText = false)
        {
            HasHelp = hasHelp;
            IsMultiselect = isMultiselect;

            if (lbl == null)
            {
                lbl = LayoutSettings.getLayoutLabel(applyFilterText ? LayoutSettings.LabelLayout.LabelFormInputLabel : LayoutSettings.LabelLayout.LabelFilterActionLarger);
                lbl.Text = title;
                lbl.VerticalOptions = LayoutOptions.Center;
            }
            this.lbl = lbl;

            comboBox = new TorreviaSfComboBox
            {
                DisplayMemberPath = nameof(ListBoxEntry.Text),
                MultiSelectMode = isMultiselect ? MultiSelectMode.Token : MultiSelectMode.None,
                Watermark = comboTextNoSelection ?? title,
                ShowBorder = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            comboBox.SelectionChanged += ComboBox_SelectionChanged;

            HorizontalOptions = LayoutOptions.FillAndExpand;
            Content = comboBox;
        }

        /// <summary>
        /// The entries offered; assigning a new list clears the selection.
        /// </summary>
        public List<ListBoxEntry> ComboBoxSource
        {
            get => comboBoxSource;
            set
            {
                comboBoxSource = value ?? new List<ListBoxEntry>();
                selectedIndices = new List<int>();
                updating = true;
                try
                {
                    comboBox.DataSource = comboBoxSource;
                    comboBox.SelectedItem = null;
                }
                finally
                {
                    updating = false;
                }
            }
        }

        /// <summary>
        /// The first selected entry, or null when nothing is selected.
        /// </summary>
        public ListBoxEntry SelectedItem
        {
            get
            {
                var index = selectedIndices.FirstOrDefault(i => i >= 0 && i < comboBoxSource.Count, -1);
                return index >= 0 ? comboBoxSource[index] : null;
            }
        }

        public object SelectedValue => SelectedItem?.Value;

        public int SelectedIndex
        {
            get => SelectedItem != null ? comboBoxSource.IndexOf(SelectedItem) : -1;
            set => SetSelection(value >= 0 && value < comboBoxSource.Count ? new List<int> { value } : null);
        }

        /// <summary>
        /// The positions of the selected entries; null clears the selection.
        /// </summary>
        public List<int> SelectedIndices
        {
            get => new List<int>(selectedIndices);
            set => SetSelection(value);
        }

        /// <summary>
        /// The int values of the selected entries, or null when nothing is selected.
        /// </summary>
        public List<int> SelectedItems
        {
            get
            {
                var values = selectedIndices.Where(i => i >= 0 && i < comboBoxSource.Count)
                                            .Select(i => comboBoxSource[i].Value)
                                            .Select(v => v is int iv ? iv : int.TryParse(v?.ToString(), out var pv) ? pv : 0)
                                            .ToList();
                return values.Any() ? values : null;
            }
        }

        public bool IsDropDownOpen
        {
            get => comboBox.IsDropDownOpen;
            set => comboBox.IsDropDownOpen = value;
        }

        /// <summary>
        /// Raises SelectionChanged for the current selection.
        /// </summary>
        public void OnSelectionChange(object sender, SelectionChangedEventArgs e)
        {
            SelectionChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Hands the current list and selection to the combo box again (after the platform list
        /// was rebuilt).
        /// </summary>
        public void ReloadValues()
        {
            var indices = selectedIndices;
            updating = true;
            try
            {
                comboBox.DataSource = null;
                comboBox.DataSource = comboBoxSource;
                ShowSelection(indices);
            }
            finally
            {
                updating = false;
            }
        }

        private void SetSelection(IEnumerable<int> indices)
        {
            var valid = (indices ?? Enumerable.Empty<int>()).Where(i => i >= 0 && i < comboBoxSource.Count).Distinct().ToList();
            if (!IsMultiselect && valid.Count > 1)
            {
                valid = valid.Take(1).ToList();
            }
            bool changed = !valid.SequenceEqual(selectedIndices);
            selectedIndices = valid;
            updating = true;
            try
            {
                ShowSelection(valid);
            }
            finally
            {
                updating = false;
            }
            if (changed)
            {
                OnSelectionChange(this, null);
            }
        }

        private void ShowSelection(List<int> indices)
        {
            if (IsMultiselect)
            {
                comboBox.SelectedItem = indices.Any() ? new ObservableCollection<object>(indices.Select(i => (object)comboBoxSource[i])) : null;
            }
            else
            {
                comboBox.SelectedIndex = indices.Any() ? indices[0] : -1;
            }
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (updating)
            {
                return;
            }

            if (IsMultiselect)
            {
                var chosen = comboBox.SelectedItem as IEnumerable;
                selectedIndices = chosen == null ? new List<int>()
                    : chosen.OfType<ListBoxEntry>().Select(entry => comboBoxSource.IndexOf(entry)).Where(i => i >= 0).ToList();
            }
            else
            {
                var index = comboBoxSource.IndexOf(comboBox.SelectedItem as ListBoxEntry);
                selectedIndices = index >= 0 ? new List<int> { index } : new List<int>();
            }
            OnSelectionChange(this, e);
        }
    }
}
