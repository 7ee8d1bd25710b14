// Stands in for the display's frame clock: animations get their frames from the host's settle loop and run to their end at once.
using Xamarin.Forms.Internals;

namespace Gem2Go.Host
{
	static class Animations
	{
		sealed class FrameClock : Ticker
		{
			public bool Running { get; private set; }
			protected override void EnableTimer () => Running = true;
			protected override void DisableTimer () => Running = false;
			// one frame as long as a second: an animation shorter than that ends with it
			public bool Frame ()
			{
				if (!Running)
					return false;
				SendSignals (1000);
				return true;
			}
		}

		static FrameClock clock;

		public static void Install ()
		{
			clock = new FrameClock ();
			Ticker.SetDefault (clock);
		}

		// gives running animations a frame; answers whether one ran
		public static bool Step () => clock != null && clock.Frame ();
	}
}
