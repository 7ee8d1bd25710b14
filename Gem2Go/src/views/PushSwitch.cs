/*
 * Renders a checkbox-style toggle as a FontAwesome square icon inside an AbsoluteLayout, driven by
 * a three-valued SwitchStatus in which ReadOnly ignores taps. Taps and UpdatePush report states
 * through OnSwitchStatusChanged, and a PropertyChanged handler keeps the icon, theme color binding
 * and accessibility text matched to IsSwitchOn.
 */
using System;
using static zentero.data.sql.itemBase;
using Gem2Go;
using Gem2Go.ViewModels;
using Xamarin.Forms;
namespace Gem2Go.views
{
	public class PushSwitchSwitchedEventArgs
	{
		public bool NewState { get; set; }
	}

    public class PushSwitch : ContentView
    {

        public static readonly BindableProperty IsSwitchOnProperty = BindableProperty.Create(
         "IsSwitchOn", typeof(SwitchStatus), typeof(PushSwitch), SwitchStatus.NotChecked, defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty ItemProperty = BindableProperty.Create(
       "Item", typeof(Object), typeof(PushSwitch), null, defaultBindingMode: BindingMode.OneWay);

        public SwitchStatus IsSwitchOn
        {
            get { return (SwitchStatus)GetValue(IsSwitchOnProperty); }
            set { SetValue(IsSwitchOnProperty, value); }
        }

        public Object Item
        {
            get { return GetValue(ItemProperty); }
            set { SetValue(ItemProperty, value); }
        }

        public Object Tag { get; set; }
        public FontAwesomeIconTextLabel pushImg;
        TaggedImage img;
		public delegate void SwitchStatusChanged(object sender, PushSwitchSwitchedEventArgs e);
		public event SwitchStatusChanged OnSwitchStatusChanged;
		public object Value;
        public bool DisableAltText = false;

        TapGestureRecognizer tgr;
		public void UpdatePush()
        {
			// Nothing is raised while the state is ReadOnly; cb is the inverse of the current
			// Checked state.
			if (IsSwitchOn != SwitchStatus.ReadOnly)
			{
				bool cb = (IsSwitchOn == SwitchStatus.Checked ? false : true);

				if (OnSwitchStatusChanged != null)
				{
					OnSwitchStatusChanged(this, new PushSwitchSwitchedEventArgs { NewState = cb });
					OnSwitchStatusChanged(this, new PushSwitchSwitchedEventArgs { NewState = !cb });
				}
			}
		}

		public PushSwitch(Color TextColor,string AltText = null, string AssociatedLabelText = null, bool DisableAltText = false) 
        {
            if (AltText == null)
                AltText = AppResourceTexts.sprpush;
            this.DisableAltText = DisableAltText;
			tgr = new TapGestureRecognizer();
			tgr.Tapped += (sender, e) =>
			{
				// cb is computed before any toggle, so it is the requested new state: Checked
				// gives false, NotChecked gives true.
				if (IsSwitchOn != SwitchStatus.ReadOnly)
				{
					bool cb = (IsSwitchOn == SwitchStatus.Checked ? false : true);
                    // With Item set, IsSwitchOn is left unchanged here and only the event reports
                    // the requested state.
                    if (Item == null)
					    IsSwitchOn = IsSwitchOn == SwitchStatus.Checked ? SwitchStatus.NotChecked : SwitchStatus.Checked;

					if (OnSwitchStatusChanged != null)
					{
						OnSwitchStatusChanged(this, new PushSwitchSwitchedEventArgs { NewState = cb });
					}
				}
			};
			GestureRecognizers.Add(tgr);
			pushImg = new FontAwesomeIconTextLabel();
            pushImg.CustomFont = TextLabel.FontStyle.FontAwesomeRegular;
            // Icon size scales with the app container height, e.g. 800 gives 0.041 * 800 = 32.8.
            pushImg.CustomFontSize = 0.041 * LayoutSettings.appContainerHeight;
			img = new TaggedImage() { WidthRequest = 30, HeightRequest = 30 };
			// X stays absolute at 0 while Y at 0.5 is proportional, so the icon sits left-aligned
			// and vertically centred at its natural size.
			AbsoluteLayout.SetLayoutBounds(pushImg, new Rectangle(0, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			AbsoluteLayout.SetLayoutFlags(pushImg, AbsoluteLayoutFlags.YProportional);

			AbsoluteLayout a = new AbsoluteLayout();
			a.Children.Add(pushImg);

			this.Content = a;

			PropertyChanged += (s, e) =>
			{
				if (e.PropertyName == IsSwitchOnProperty.PropertyName)
				{
					// ReadOnly shows the checked icon like Checked does; only NotChecked shows the
					// empty square.
					pushImg.Text = IsSwitchOn == SwitchStatus.ReadOnly ? FontAwesome.FACheckSquare : IsSwitchOn == SwitchStatus.NotChecked ? FontAwesome.FASquare : FontAwesome.FACheckSquare;
					// An explicit TextColor is never overridden; only the Transparent default gets
					// a theme binding, black for ReadOnly and the action color otherwise.
					if (TextColor == Color.Transparent)
						pushImg.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(IsSwitchOn == SwitchStatus.ReadOnly ? nameof(ThemeColor.Instance.ColorBlack) : nameof(ThemeColor.Instance.ColorAction)));
                    if (DisableAltText)
                        AutomationProperties.SetIsInAccessibleTree(pushImg, false);
                    else
					    pushImg.AltText = AltText + " " + (IsSwitchOn == SwitchStatus.ReadOnly ? "" : (IsSwitchOn == SwitchStatus.NotChecked ? AppResourceTexts.spraktivieren : AppResourceTexts.sprdeaktivieren)) + (!String.IsNullOrEmpty(AssociatedLabelText) ? AppResourceTexts.lblFuer + " " + AssociatedLabelText : "");
				}
			};

			// Initial visuals are set directly because assigning NotChecked, which is already the
			// default, raises no PropertyChanged.
			pushImg.Text = FontAwesome.FASquare;
			if (TextColor == Color.Transparent)
				pushImg.TextColor = ThemeColor.Instance.ColorAction;
			else 
				pushImg.TextColor = TextColor;
            if (DisableAltText)
                AutomationProperties.SetIsInAccessibleTree(pushImg, false);
            else
			    pushImg.AltText = AltText + " " + AppResourceTexts.spraktivieren + (!String.IsNullOrEmpty(AssociatedLabelText) ? AppResourceTexts.lblFuer + " " + AssociatedLabelText : "");
			IsSwitchOn = SwitchStatus.NotChecked;
		}

		/// <summary>
		/// Color.Transparent selects the theme colors rather than a fixed text color.
		/// </summary>
		public PushSwitch(string AltText = null, string AssociatedLabelText = null, bool DisableAltText = false) : this(Color.Transparent, AltText,AssociatedLabelText,DisableAltText)
        {

        }
	}
}
