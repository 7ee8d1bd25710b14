/*
 * The row switch of calendar lists: each row's PushSwitch reports here, and the reminder for that
 * row's item is added or removed like any other push switch of the list.
 */
namespace Gem2Go.views
{
    public abstract partial class MasterListView : ViewContainer
    {
        void SwitchStatusChange(object sender, PushSwitchSwitchedEventArgs e)
        {
            Sw_OnSwitchStatusChanged(sender, e);
        }
    }
}
