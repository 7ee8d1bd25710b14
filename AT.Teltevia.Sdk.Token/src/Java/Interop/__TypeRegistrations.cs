/*
 * Tells the runtime how to map Java class names in one package to managed types, using a name
 * table that is built on the first lookup.
 */
using System;
using Android.Runtime;

namespace Java.Interop {
	internal class __TypeRegistrations {
		static string[] package_at_teltevia_sdk_token_mappings;
		public static void RegisterPackages ()
		{
			TypeManager.RegisterPackages (
					new string[]{"at/teltevia/sdk/token"},
					new Converter<string, Type>[]{lookup_at_teltevia_sdk_token_package});
		}

		static Type Lookup (string[] mappings, string javaType)
		{
			string t = TypeManager.LookupTypeMapping (mappings, javaType);
			if (t == null)
				return null;
			// Null from the table means there is no managed type for that Java name. Type.GetType
			// also returns null when the named type cannot be loaded.
			return Type.GetType (t);
		}

		static Type lookup_at_teltevia_sdk_token_package (string klass)
		{
			if (package_at_teltevia_sdk_token_mappings == null){
				// Each entry is the Java name, a colon, then the managed name; nested Java classes
				// marked with $ map to flattened managed names.
				package_at_teltevia_sdk_token_mappings = new string[]{
					"at/teltevia/sdk/token/BCTokenManager$Environment:AT.Teltevia.Sdk.Token.BCTokenManagerEnvironment",
					"at/teltevia/sdk/token/BCTokenManager$Instance:AT.Teltevia.Sdk.Token.BCTokenManagerInstance",
					"at/teltevia/sdk/token/BCTokenWebSocketManager$Builder:AT.Teltevia.Sdk.Token.BCTokenWebSocketManagerBuilder",
				};
			}
			return Lookup (package_at_teltevia_sdk_token_mappings, klass);
		}
	}
}
