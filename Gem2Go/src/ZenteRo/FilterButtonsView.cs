/*
 * Arranges filter buttons in a wrapping left-to-right FlexLayout, with a vertical stack of spacer
 * views beneath it, both inside one StackLayout. AddButton and AddSpacer also keep each added view
 * in a public list so callers can reach them later.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Gem2Go
{
    public class FilterButtonsView : ContentView
    {

		private StackLayout slFilter;
        private FlexLayout filterFlexLayout;
        private StackLayout slSpacer;
        /// <summary>
        /// Next FlexLayout order value; it starts at 1 and grows with each button.
        /// </summary>
        private int i;
        public List<TerminFilter.FilterButton> filterButtons;
        public List<View> spacers;
        public FilterButtonsView()
        {
			slFilter = new StackLayout() { Spacing=0};

            filterFlexLayout = new FlexLayout()
            {
                AlignItems = FlexAlignItems.Start,
                AlignContent = FlexAlignContent.Start,
                Direction = FlexDirection.Row,
                FlowDirection = FlowDirection.LeftToRight,
                JustifyContent = FlexJustify.SpaceEvenly,
                Wrap = FlexWrap.Wrap,
                HorizontalOptions=LayoutOptions.StartAndExpand
            };
            slFilter.Children.Add(filterFlexLayout);

            slSpacer = new StackLayout() { Spacing = 0 };
            slFilter.Children.Add(slSpacer);

            i = 1;
            filterButtons = new List<TerminFilter.FilterButton>();
            spacers = new List<View>();
            Content = slFilter;
        }

        public void AddButton(TerminFilter.FilterButton button) {
            filterButtons.Add(button);
            // Rising order values keep buttons in the order they were added.
            FlexLayout.SetOrder(button, i);
            filterFlexLayout.Children.Add(button);
            i++;
        }
        public void AddSpacer(View view)
        {
            spacers.Add(view);
            // Spacers go below the button row, not between the buttons.
            slSpacer.Children.Add(view);
        }
    }
}
