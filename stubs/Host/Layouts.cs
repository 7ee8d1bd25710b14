// Stands in for the platform's layout inflater: the app's layouts (008's res/layout) become views, each under the id its Resource class gives it.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Gem2Go.Host
{
	static class Layouts
	{
		static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

		public static void Load (Type resource)
		{
			string folder = Path.Combine (AppContext.BaseDirectory, "res", "layout");
			if (!Directory.Exists (folder))
				return;
			Type layout = resource.GetNestedType ("Layout");
			Type id = resource.GetNestedType ("Id");
			foreach (string file in Directory.GetFiles (folder, "*.xml")) {
				var field = layout?.GetField (Path.GetFileNameWithoutExtension (file));
				if (field == null)
					continue;
				XElement root = XDocument.Load (file).Root;
				LayoutInflater.Layouts [(int) field.GetValue (null)] = context => Make (root, context, id);
			}
		}

		static View Make (XElement element, Context context, Type ids)
		{
			Type type = ViewType (element.Name.LocalName);
			var view = (View) Activator.CreateInstance (type, context);
			string name = (string) element.Attribute (android + "id");
			if (name != null && name.Contains ('/')) {
				var field = ids?.GetField (name.Substring (name.IndexOf ('/') + 1));
				if (field != null)
					view.Id = (int) field.GetValue (null);
			}
			if (view is ViewGroup group)
				foreach (XElement child in element.Elements ())
					group.AddView (Make (child, context, ids));
			return view;
		}

		// a platform widget by its short name, an app or library view by its Java name
		static Type ViewType (string name)
		{
			if (!name.Contains ('.'))
				return typeof (View).Assembly.GetType ("Android.Widget." + name) ?? typeof (View).Assembly.GetType ("Android.Views." + name) ?? typeof (Android.Widget.FrameLayout);
			string java = name.Replace ('.', '/');
			// the libraries the app references count too, also those not loaded yet
			foreach (AssemblyName reference in AppDomain.CurrentDomain.GetAssemblies ().SelectMany (a => a.GetReferencedAssemblies ()).ToList ()) {
				try {
					Assembly.Load (reference);
				} catch (Exception) {
				}
			}
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies ()) {
				Type[] types;
				try {
					types = assembly.GetTypes ();
				} catch (ReflectionTypeLoadException e) {
					types = e.Types.Where (t => t != null).ToArray ();
				}
				Type found = types.FirstOrDefault (t => typeof (View).IsAssignableFrom (t) && t.GetCustomAttribute<RegisterAttribute> (false)?.Name == java);
				if (found != null)
					return found;
			}
			return typeof (Android.Widget.FrameLayout);
		}
	}
}
