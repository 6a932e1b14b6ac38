/*
 * Registers Java package-to-type lookups with TypeManager; both arrays are empty, so none are
 * added. Lookup returns null when a name has no mapping.
 */
using System;
using Android.Runtime;

namespace Java.Interop {
	internal class __TypeRegistrations {
		public static void RegisterPackages ()
		{
			global::Java.Interop.TypeManager.RegisterPackages (
				new string[] {
				},
				new global::System.Converter<string, global::System.Type> [] {
				}
			);
		}

		static Type Lookup (string[] mappings, string javaType)
		{
			string t = global::Java.Interop.TypeManager.LookupTypeMapping (mappings, javaType);
			return t == null ? null : Type.GetType (t);
		}
	}
}
