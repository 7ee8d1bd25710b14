/*
 * Registers an empty list of Java package names and type converters with TypeManager.
 */
using System;
using System.Linq;

namespace Java.Interop {
	internal class __TypeRegistrations {

		public static void RegisterPackages ()
		{
			TypeManager.RegisterPackages (
					new string[]{
					},
					new Converter<string, Type>[] {
					}
			);
		}

		/// <summary>
		/// Returns null when TypeManager finds no mapping for javaType.
		/// </summary>
		static Type Lookup (string[] mappings, string javaType)
		{
			string assemblyQualifiedName = TypeManager.LookupTypeMapping (mappings, javaType);
			if (assemblyQualifiedName == null)
			 return null;
			return Type.GetType (assemblyQualifiedName);
		}

	}
}
