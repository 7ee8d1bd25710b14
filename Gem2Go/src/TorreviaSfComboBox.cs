using Syncfusion.XForms.ComboBox;

namespace Gem2Go
{
    /// <summary>
    /// The combo box of a FilterCombo; Center asks the renderer to center the shown text.
    /// </summary>
    public class TorreviaSfComboBox : SfComboBox
    {
        public bool Center { get; set; }
    }
}
