/*
 * Wraps a PushSwitch beside a caption and passes on the switch's status changes with the
 * FilterCheckbox as sender. The status the switch starts with is kept as the off state.
 * ClearFilter sets that state back and raises the event itself, with NewState false, only when the
 * switch was not already off.
 */
using Gem2Go.views;
using Xamarin.Forms;

namespace Gem2Go
{
    /// <summary>
    /// A filter that is on or off: a caption with a check box (PushSwitch). ClearFilter turns it
    /// off again and reports the change.
    /// </summary>
    public class FilterCheckbox : ContentView
    {
        public event PushSwitch.SwitchStatusChanged OnSwitchStatusChanged;

        private readonly PushSwitch pushSwitch;
        private readonly zentero.data.sql.itemBase.SwitchStatus offStatus;

        public FilterCheckbox(string text)
        {
            var lblText = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFilterActionLarger);
            lblText.Text = text;
            lblText.VerticalOptions = LayoutOptions.Center;
            lblText.HorizontalOptions = LayoutOptions.StartAndExpand;

            pushSwitch = new PushSwitch(text);
            // Whatever status a new PushSwitch starts with is taken as the off state for
            // ClearFilter.
            offStatus = pushSwitch.IsSwitchOn;
            pushSwitch.OnSwitchStatusChanged += (s, e) => OnSwitchStatusChanged?.Invoke(this, e);

            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { lblText, pushSwitch }
            };
        }

        public zentero.data.sql.itemBase.SwitchStatus IsSwitchOn => pushSwitch.IsSwitchOn;

        public void ClearFilter()
        {
            // When the filter is already off, nothing is set and no event is raised.
            if (!pushSwitch.IsSwitchOn.Equals(offStatus))
            {
                pushSwitch.IsSwitchOn = offStatus;
                OnSwitchStatusChanged?.Invoke(this, new PushSwitchSwitchedEventArgs { NewState = false });
            }
        }
    }
}
