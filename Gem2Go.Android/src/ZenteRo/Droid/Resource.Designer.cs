#pragma warning disable 1591

namespace Gem2Go.Droid
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.0.93")]
	public partial class Resource
	{
		public partial class Drawable
		{
			
			// aapt resource value: 0x7f080000
			public const int notification = 2131230720;
			
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable()
			{
			}
		}
		public partial class Id
		{
			
			// aapt resource value: 0x7f0b004f
			public const int numberPad = 2131427407;
			
			// aapt resource value: 0x7f0b012b
			public const int tokenFragmentContainer = 2131427627;
			
			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id()
			{
			}
		}
		public partial class Layout
		{
			
			// aapt resource value: 0x7f0e001c
			public const int teltevia_card_view = 2131623964;
			
			// aapt resource value: 0x7f0e001d
			public const int teltevia_pin_view = 2131623965;
			
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout()
			{
			}
		}
		public class Font
		{
			
			// aapt resource value: 0x7f090000
			public const int niveau_grotesk_bold = 2131296256;
			
			// aapt resource value: 0x7f090001
			public const int niveau_grotesk_extra_light = 2131296257;
			
			// aapt resource value: 0x7f090002
			public const int niveau_grotesk_light = 2131296258;
			
			// aapt resource value: 0x7f090003
			public const int niveau_grotesk_medium = 2131296259;
			
			// aapt resource value: 0x7f090004
			public const int niveau_grotesk_regular = 2131296260;
			
			static Font()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Font()
			{
			}
		}
	}
}
#pragma warning restore 1591
