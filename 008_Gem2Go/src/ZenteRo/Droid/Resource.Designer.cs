#pragma warning disable 1591

namespace ZenteRo.Droid
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.0.93")]
	public partial class Resource
	{
		public partial class Drawable
		{
			
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable()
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
