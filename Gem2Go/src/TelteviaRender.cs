using System;
using Xamarin.Forms;

namespace Gem2Go
{
    /// <summary>
    /// The payment SDK's PIN entry, drawn by the platform; SwitchToCardView (called when the PIN
    /// is set) raises OnSwitchCardView, Reset asks the platform view to start the entry again.
    /// </summary>
    public class TelteviaPinRender : View
    {
        public delegate void SwitchCardViewDelegate();
        public event SwitchCardViewDelegate OnSwitchCardView;
        public event EventHandler ResetRequested;

        public void SwitchToCardView()
        {
            OnSwitchCardView?.Invoke();
        }

        public void Reset()
        {
            ResetRequested?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The payment SDK's card screen, drawn by the platform; a back press is first offered to it
    /// (OnBackButton answers whether it used the press).
    /// </summary>
    public class TelteviaCardRender : View
    {
        public delegate bool BackButtonDelegate();
        public event BackButtonDelegate OnBackButton;

        public bool SendBackButton()
        {
            return OnBackButton?.Invoke() ?? false;
        }
    }
}
