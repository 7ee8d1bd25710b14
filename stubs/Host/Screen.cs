// Stands in for the device's display and touch screen: what the shown page holds, read off its element tree, and the touches that reach its views.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AActivity = Android.App.Activity;

namespace Gem2Go.Host
{
	sealed class Screen
	{
		// one thing the screen shows: its element, how it shows, its text and the list row it belongs to
		sealed class Node
		{
			public Element Element;
			public string Kind;
			public string Text;
			public Row Row;
			public string[] Names;
		}

		// a row of a list: a tap on it selects the row as the list does
		sealed class Row
		{
			public Action Select;
		}

		sealed class Realized
		{
			public object Source;
			public List<(object Item, View View)> Items = new List<(object, View)> ();
		}

		static readonly MethodInfo sendTapped = typeof (TapGestureRecognizer).GetMethod ("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
		static readonly MethodInfo cellTapped = typeof (Cell).GetMethod ("OnTapped", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
		static readonly MethodInfo sendClicked = typeof (ClickGestureRecognizer).GetMethod ("SendClicked", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

		readonly AActivity activity;
		readonly ConditionalWeakTable<ItemsView, Realized> realized = new ConditionalWeakTable<ItemsView, Realized> ();
		readonly Dictionary<Element, Row> rows = new Dictionary<Element, Row> ();
		readonly List<(VisualElement Element, IVisualElementRenderer Renderer)> renderers = new List<(VisualElement, IVisualElementRenderer)> ();
		readonly HashSet<VisualElement> tried = new HashSet<VisualElement> ();

		public Screen (AActivity activity)
		{
			this.activity = activity;
		}

		// the renderers made for the elements shown so far: element type and renderer type
		public IReadOnlyList<(Type Element, Type Renderer)> Renderers => renderers.Select (r => (r.Element.GetType (), r.Renderer.GetType ())).ToList ();

		// what the user sees: the top modal page, else the main page, down to the page it currently shows
		static Page ShownPage ()
		{
			Page page = Application.Current?.MainPage;
			if (page == null)
				return null;
			var modal = page.Navigation.ModalStack;
			if (modal.Count > 0)
				page = modal [modal.Count - 1];
			while (true) {
				switch (page) {
				case NavigationPage navigation when navigation.CurrentPage != null:
					page = navigation.CurrentPage;
					continue;
				case FlyoutPage flyout:
					page = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
					continue;
				case MultiPage<Page> multi when multi.CurrentPage != null:
					page = multi.CurrentPage;
					continue;
				}
				return page;
			}
		}

		List<Node> Read ()
		{
			var nodes = new List<Node> ();
			rows.Clear ();
			Page page = ShownPage ();
			if (page == null)
				return nodes;
			foreach (ToolbarItem item in page.ToolbarItems)
				Add (nodes, item, "button", item.Text, null);
			Walk (page, null, nodes);
			return nodes;
		}

		public static Rectangle Display {
			get {
				var metrics = Android.Content.Res.Resources.System.DisplayMetrics;
				return new Rectangle (0, 0, metrics.WidthPixels / metrics.Density, metrics.HeightPixels / metrics.Density);
			}
		}

		// the platform gives the shown pages the display's size; answers whether one got a new size
		public static bool LayoutPages ()
		{
			Page main = Application.Current?.MainPage;
			if (main == null)
				return false;
			bool changed = false;
			foreach (Page page in new [] { main }.Concat (main.Navigation.ModalStack)) {
				if (page.Bounds != Display) {
					page.Layout (Display);
					changed = true;
				}
			}
			return changed;
		}

		// a focused date picker shows as its open date dialog, also when the picker itself is hidden
		static bool Shown (Element element) => !(element is VisualElement v) || (v.IsVisible && v.Opacity > 0 && OnScreen (v) && !Covered (v)) || (element is DatePicker d && d.IsFocused);

		// where a view is on the display, from its place in its parents (moved views included); none
		// before it has been laid out
		static Rectangle? Place (VisualElement view)
		{
			if (view.Width < 0 || view.Height < 0)
				return null;
			double x = view.X + view.TranslationX, y = view.Y + view.TranslationY;
			for (Element e = view.Parent; e is VisualElement parent && !(e is Page); e = e.Parent) {
				x += parent.X + parent.TranslationX - ((parent as ScrollView)?.ScrollX ?? 0);
				y += parent.Y + parent.TranslationY - ((parent as ScrollView)?.ScrollY ?? 0);
			}
			return new Rectangle (x, y, view.Width, view.Height);
		}

		static bool Scrolled (Element view)
		{
			for (Element e = view.Parent; e != null; e = e.Parent)
				if (e is ScrollView || e is ItemsView || e is ListView)
					return true;
			return false;
		}

		// a view moved or laid out beside the display is not seen; what a scroll view holds is (it can be
		// scrolled to), as long as it is not moved a display's size away
		static bool OnScreen (VisualElement view)
		{
			Rectangle display = Display;
			Rectangle? place = Place (view);
			if (place == null || Scrolled (view)) {
				double x = 0, y = 0;
				for (Element e = view; e != null; e = e.Parent)
					if (e is VisualElement v) {
						x += v.TranslationX;
						y += v.TranslationY;
					}
				return Math.Abs (x) < display.Width && Math.Abs (y) < display.Height;
			}
			return place.Value.Width <= 0 && place.Value.Height <= 0 ? display.Contains (place.Value.Location)
				: place.Value.IntersectsWith (display) && !(place.Value.Right <= 0 || place.Value.Bottom <= 0);
		}

		// a view lying under an opaque view drawn after it (a later child of a layout it is in) is not seen;
		// one moved off the display covers nothing
		static bool Covered (VisualElement view)
		{
			Rectangle? place = Place (view);
			if (place == null || place.Value.Width <= 0 || place.Value.Height <= 0)
				return false;
			Element child = view;
			for (Element parent = view.Parent; parent != null && !(parent is Page); child = parent, parent = parent.Parent) {
				if (!(parent is Layout))
					continue;
				var siblings = ((IElementController) parent).LogicalChildren;
				for (int i = siblings.IndexOf (child) + 1; i > 0 && i < siblings.Count; i++) {
					if (!(siblings [i] is VisualElement above) || !above.IsVisible || above.Opacity < 1 || !Opaque (above) || !OnScreen (above))
						continue;
					Rectangle? over = Place (above);
					if (over != null && over.Value.Contains (place.Value))
						return true;
				}
			}
			return false;
		}

		static bool Opaque (VisualElement view)
		{
			Color color = view is BoxView box && !box.Color.IsDefault ? box.Color : view.BackgroundColor;
			return !color.IsDefault && color.A >= 1;
		}

		void Walk (Element element, Row row, List<Node> nodes)
		{
			if (element == null || !Shown (element))
				return;
			if (rows.TryGetValue (element, out Row own))
				row = own;
			if (Describe (element, row, nodes))
				return;
			// a touchable icon (no text of its own) is shown by its accessible name
			if (element is View touchable && !string.IsNullOrEmpty (AutomationProperties.GetName (touchable))
				&& touchable.GestureRecognizers.Any (g => g is TapGestureRecognizer)
				&& !touchable.Descendants ().OfType<Label> ().Any (l => Clean (l.Text ?? l.FormattedText?.ToString ()).Length > 0))
				Add (nodes, element, "icon", AutomationProperties.GetName (touchable), row);
			switch (element) {
			case ListView list:
				WalkList (list, nodes);
				return;
			case ItemsView items:
				WalkItems (items, nodes);
				return;
			case TableView table:
				foreach (TableSection section in table.Root)
					foreach (Cell cell in section)
						WalkCell (cell, new Row { Select = () => cellTapped.Invoke (cell, null) }, nodes);
				return;
			case IndicatorView dots:
				Add (nodes, dots, "label", "(dots " + (dots.Position + 1) + " of " + dots.Count + ")", row);
				return;
			case Syncfusion.ListView.XForms.SfListView rowList:
				// the library's list: each of its row views is a row (a tap on it selects it)
				foreach (View rowView in rowList.GetVisualContainer ().Children)
					Walk (rowView, new Row (), nodes);
				return;
			}
			foreach (Element child in ((IElementController) element).LogicalChildren.ToList ())
				Walk (child, row, nodes);
		}

		void WalkList (ListView list, List<Node> nodes)
		{
			if (list.HeaderElement != null)
				Walk (list.HeaderElement, null, nodes);
			var templated = ((ITemplatedItemsView<Cell>) list).TemplatedItems;
			if (list.IsGroupingEnabled) {
				for (int g = 0; g < templated.Count; g++) {
					var group = templated.GetGroup (g);
					int groupIndex = g;
					if (group.HeaderContent != null)
						WalkCell (group.HeaderContent, null, nodes);
					for (int i = 0; i < group.Count; i++) {
						Cell cell = group [i];
						int index = i;
						WalkCell (cell, new Row { Select = () => list.NotifyRowTapped (groupIndex, index, cell) }, nodes);
					}
				}
			} else {
				for (int i = 0; i < templated.Count; i++) {
					Cell cell = templated [i];
					int index = i;
					WalkCell (cell, new Row { Select = () => list.NotifyRowTapped (index, cell) }, nodes);
				}
			}
			if (list.FooterElement != null)
				Walk (list.FooterElement, null, nodes);
		}

		void WalkCell (Cell cell, Row row, List<Node> nodes)
		{
			if (row != null)
				rows [cell] = row;
			switch (cell) {
			case ViewCell view:
				if (view.View != null) {
					rows [view.View] = row ?? new Row ();
					Walk (view.View, row, nodes);
				}
				break;
			case TextCell text:
				Add (nodes, cell, "label", Join (text.Text, text.Detail), row);
				break;
			case SwitchCell toggle:
				Add (nodes, cell, "switch", toggle.Text + (toggle.On ? " (on)" : " (off)"), row);
				break;
			case EntryCell entry:
				Add (nodes, cell, "field", "<" + Join (entry.Label, entry.Placeholder) + "> " + entry.Text, row, entry.Label, entry.Placeholder);
				break;
			}
		}

		// the items of a collection or carousel view, each from its template; a carousel shows its current item
		void WalkItems (ItemsView view, List<Node> nodes)
		{
			var structured = view as StructuredItemsView;
			if (structured?.Header is View header)
				Walk (header, null, nodes);
			var items = Realize (view);
			if (items.Count == 0) {
				if (view.EmptyView is View empty)
					Walk (empty, null, nodes);
				else if (view.EmptyView != null)
					Add (nodes, view, "label", view.EmptyView.ToString (), null);
			}
			if (view is CarouselView carousel && items.Count > 0)
				items = new List<(object, View)> { items [Math.Max (0, Math.Min (items.Count - 1, carousel.Position))] };
			foreach (var (item, itemView) in items) {
				object chosen = item;
				var row = new Row { Select = () => Choose (view, chosen) };
				rows [itemView] = row;
				Walk (itemView, row, nodes);
			}
			if (structured?.Footer is View footer)
				Walk (footer, null, nodes);
		}

		List<(object Item, View View)> Realize (ItemsView view)
		{
			var known = realized.GetOrCreateValue (view);
			var items = view.ItemsSource?.Cast<object> ().ToList () ?? new List<object> ();
			bool same = ReferenceEquals (known.Source, view.ItemsSource) && known.Items.Count == items.Count
				&& known.Items.Select (i => i.Item).Zip (items, ReferenceEquals).All (x => x);
			if (!same) {
				known.Source = view.ItemsSource;
				known.Items = new List<(object, View)> ();
				foreach (object item in items) {
					DataTemplate template = view.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate (item, view) : view.ItemTemplate;
					object content = template?.CreateContent ();
					View itemView = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString () };
					itemView.BindingContext = item;
					itemView.Parent = view;
					known.Items.Add ((item, itemView));
				}
			}
			return known.Items;
		}

		static void Choose (ItemsView view, object item)
		{
			if (view is CarouselView carousel) {
				carousel.CurrentItem = item;
				return;
			}
			if (view is SelectableItemsView selectable) {
				if (selectable.SelectionMode == SelectionMode.Multiple) {
					if (!selectable.SelectedItems.Remove (item))
						selectable.SelectedItems.Add (item);
				} else if (selectable.SelectionMode == SelectionMode.Single)
					selectable.SelectedItem = item;
			}
		}

		// adds what the element shows; true when its children are part of it (not walked on their own)
		bool Describe (Element element, Row row, List<Node> nodes)
		{
			switch (element) {
			case Label label:
				string text = Clean (label.Text ?? label.FormattedText?.ToString ());
				string alt = element.GetType ().GetProperty ("AltText")?.GetValue (element) as string;
				if (text.Length == 0 && !string.IsNullOrEmpty (alt))
					Add (nodes, element, "icon", alt, row);
				else
					Add (nodes, element, "label", text, row);
				return true;
			case Button button:
				Add (nodes, element, "button", button.Text, row);
				return true;
			case ImageButton imageButton:
				Add (nodes, element, "button", "image " + Source (imageButton.Source), row);
				return true;
			case SearchBar search:
				Add (nodes, element, "field", "<" + search.Placeholder + "> " + search.Text, row, search.Placeholder);
				return true;
			case InputView input:
				string placeholder = (input as Entry)?.Placeholder ?? (input as Editor)?.Placeholder;
				if (string.IsNullOrEmpty (placeholder) && input.Parent is Layout<View> form && form.Children.IndexOf (input) > 0)
					placeholder = (form.Children [form.Children.IndexOf (input) - 1] as Label)?.Text;
				Add (nodes, element, "field", "<" + placeholder + "> " + TextOf (input), row, placeholder);
				return true;
			case Picker picker:
				Add (nodes, element, "field", "<" + picker.Title + "> " + (picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items [picker.SelectedIndex] : ""), row, picker.Title);
				return true;
			case DatePicker date:
				Add (nodes, element, "field", "<date> " + date.Date.ToString (string.IsNullOrEmpty (date.Format) ? "d" : date.Format, CultureInfo.CurrentCulture), row);
				return true;
			case TimePicker time:
				Add (nodes, element, "field", "<time> " + time.Time, row);
				return true;
			case Slider slider:
				Add (nodes, element, "field", "<" + AutomationProperties.GetName (slider) + "> " + slider.Value, row);
				return true;
			case Switch toggle:
				Add (nodes, element, "switch", toggle.IsToggled ? "on" : "off", row);
				return true;
			case CheckBox check:
				Add (nodes, element, "switch", check.IsChecked ? "checked" : "unchecked", row);
				return true;
			case Image image:
				if (image.Source != null)
					Add (nodes, element, "image", Source (image.Source), row);
				return true;
			case MediaElement media:
				if (media.Source != null)
					Add (nodes, element, "video", media.Source + " " + media.CurrentState, row);
				return true;
			case WebView web:
				string html = Html (web);
				Add (nodes, element, "web", WebText (html != null ? new HtmlWebViewSource { Html = html } : web.Source), row);
				return true;
			case ActivityIndicator busy:
				if (busy.IsRunning)
					Add (nodes, element, "busy", "", row);
				return true;
			case Xamarin.Forms.Maps.Map map:
				// the map: its type, the place it shows, its pins (a tap on one touches it) and the lines drawn
				var lines = (map as MapViewRender)?.routesData?.Where (r => r.Count > 0).ToList ();
				Add (nodes, element, "label", "(map " + map.MapType + (map.VisibleRegion == null ? "" : " at " + map.VisibleRegion.Center) + (lines == null || lines.Count == 0 ? "" : ", route of " + lines.Sum (r => r.Count) + " points") + ")", row);
				foreach (Xamarin.Forms.Maps.Pin pin in map.Pins.ToList ())
					Add (nodes, pin, "pin", pin.Label, row);
				return true;
			}
			// the augmented-reality view its renderer made: the world loaded, the points handed to it and the position it was given
			if (Ar (element) is var ar && ar != null) {
				var points = Points (ar);
				Add (nodes, element, "label", "(ar " + ar.World + ", " + points.Count + " points" + (points.Count == 0 ? "" : ": " + string.Join (", ", points))
					+ (ar.Location == null ? "" : ", at " + ar.Location [0].ToString (CultureInfo.InvariantCulture) + ", " + ar.Location [1].ToString (CultureInfo.InvariantCulture)) + ")", row);
				return true;
			}
			// a text field of a library (a layout holding its own entry): shown and typed into as one field
			if (!element.GetType ().Namespace.StartsWith ("Xamarin.Forms", StringComparison.Ordinal)
				&& element.GetType ().GetProperty ("Placeholder")?.PropertyType == typeof (string)
				&& element.GetType ().GetProperty ("Text")?.PropertyType == typeof (string)) {
				string placeholder = (string) element.GetType ().GetProperty ("Placeholder").GetValue (element);
				Add (nodes, element, "field", "<" + placeholder + "> " + (string) element.GetType ().GetProperty ("Text").GetValue (element), row, placeholder);
				return true;
			}
			return false;
		}

		static string TextOf (InputView input) => input is Entry entry && entry.IsPassword && !string.IsNullOrEmpty (entry.Text) ? new string ('*', entry.Text.Length) : input.Text;

		static void Add (List<Node> nodes, Element element, string kind, string text, Row row, params string[] names)
		{
			text = Clean (text);
			if (kind == "label" && string.IsNullOrEmpty (text))
				return;
			string alt = element.GetType ().GetProperty ("AltText")?.GetValue (element) as string;
			var all = new List<string> { text, alt, AutomationProperties.GetName (element), element.AutomationId };
			all.AddRange (names);
			nodes.Add (new Node { Element = element, Kind = kind, Text = text, Row = row, Names = all.Select (Clean).Where (n => !string.IsNullOrEmpty (n)).ToArray () });
		}

		// icon glyphs (private use characters) are no text; lines and runs of spaces become one space
		static string Clean (string text)
		{
			if (text == null)
				return "";
			text = new string (text.Where (c => c < '\uE000' || c > '\uF8FF').ToArray ());
			return Regex.Replace (text, @"\s+", " ").Trim ();
		}

		static string Join (params string[] parts) => string.Join (" ", parts.Where (p => !string.IsNullOrEmpty (p)));

		static string Source (ImageSource source)
		{
			switch (source) {
			case null:
				return "";
			case FileImageSource file:
				return file.File;
			case UriImageSource uri:
				return uri.Uri?.ToString ();
			case StreamImageSource _:
				return "(stream)";
			case FontImageSource font:
				return "(icon)";
			}
			// a library's source wraps another (an SVG of a file)
			if (source.GetType ().GetProperty ("ImageSource")?.GetValue (source) is ImageSource inner)
				return Source (inner);
			return "(" + source.GetType ().Name + ")";
		}

		// the html of a page the app made itself: the app's web views may hold it as html of their own; null for a page loaded from a URL
		static string Html (WebView web) => web.Source == null ? web.GetType ().GetProperty ("HtmlBodyContent")?.GetValue (web) as string : (web.Source as HtmlWebViewSource)?.Html;

		static string WebText (WebViewSource source)
		{
			switch (source) {
			case UrlWebViewSource url:
				return url.Url;
			case HtmlWebViewSource html:
				string text = Regex.Replace (html.Html ?? "", @"<(script|style)[^>]*>.*?</\1>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
				text = System.Net.WebUtility.HtmlDecode (Regex.Replace (text, "<[^>]+>", " "));
				text = Clean (text);
				return text.Length > 400 ? text.Substring (0, 400) + " …" : text;
			}
			return "";
		}

		public void Tree (StringBuilder output)
		{
			void dump (Element e, int depth)
			{
				var v = e as VisualElement;
				string text = (e as Label)?.Text ?? (e as Button)?.Text ?? "";
				if (e is ItemsView iv) output.AppendLine (new string (' ', depth) + "items: " + (iv.ItemsSource == null ? "null" : iv.ItemsSource.Cast<object> ().Count ().ToString ()) + " template " + iv.ItemTemplate?.GetType ().Name + " empty " + iv.EmptyView);
				output.AppendLine (new string (' ', depth) + e.GetType ().Name + (v == null ? "" : $" vis={v.IsVisible} op={v.Opacity} b={v.Bounds} t=({v.TranslationX},{v.TranslationY}) bg={v.BackgroundColor.A} place={Place (v)} on={OnScreen (v)} cov={Covered (v)}") + " " + Clean (text) + (e is Label ? " ctx=" + e.BindingContext?.GetType ().Name : ""));
				foreach (Element c in ((IElementController) e).LogicalChildren)
					dump (c, depth + 1);
				if (e is ItemsView items)
					foreach (var (_, view) in Realize (items))
						dump (view, depth + 1);
			}
			dump (ShownPage (), 0);
		}

		public void Print (StringBuilder output)
		{
			Page page = ShownPage ();
			output.AppendLine ("== " + (page == null ? "(no page)" : page.GetType ().Name + (string.IsNullOrEmpty (page.Title) ? "" : " \"" + page.Title + "\"")));
			Row current = null;
			var line = new List<string> ();
			void flush ()
			{
				if (line.Count > 0)
					output.AppendLine ("- " + string.Join (" | ", line));
				line.Clear ();
			}
			foreach (Node node in Read ()) {
				string shown = node.Kind switch {
					"button" => "[" + node.Text + "]",
					"image" => "(image " + node.Text + ")",
					"icon" => "(icon " + node.Text + ")",
					"web" => "(web " + node.Text + ")",
					"video" => "(video " + node.Text + ")",
					"switch" => "(" + node.Text + ")",
					"busy" => "(busy)",
					"pin" => "(pin " + node.Text + ")",
					_ => node.Text
				};
				if (node.Row != current)
					flush ();
				current = node.Row;
				if (node.Row != null)
					line.Add (shown);
				else
					output.AppendLine (shown);
			}
			flush ();
			List<Android.Host.Phone.Dialog> dialogs;
			lock (Android.Host.Phone.Dialogs)
				dialogs = Android.Host.Phone.Dialogs.ToList ();
			foreach (var dialog in dialogs)
				output.AppendLine ("dialog: " + dialog);
		}

		// the shown element whose text (or label, placeholder, alternative text) is the given text, else
		// the one that contains it; the later in the page, the nearer the top
		Node Find (string text, Func<Node, bool> which)
		{
			string wanted = Clean (text);
			var nodes = Read ().Where (which).ToList ();
			return nodes.LastOrDefault (n => n.Names.Any (s => string.Equals (s, wanted, StringComparison.OrdinalIgnoreCase)))
				?? nodes.LastOrDefault (n => n.Names.Any (s => s.Contains (wanted, StringComparison.OrdinalIgnoreCase)));
		}

		// an element with the text that takes no touch (a page title) leaves it to the next one with the text
		public bool Tap (string text)
		{
			// "TEXT #N": the N-th shown element with the text, counted from the top of the screen
			var nth = System.Text.RegularExpressions.Regex.Match (text, @"^(.*\S)\s+#(\d+)$");
			if (nth.Success) {
				string name = Clean (nth.Groups [1].Value);
				var shown = Read ().ToList ();
				var same = shown.Where (n => n.Names.Any (s => string.Equals (s, name, StringComparison.OrdinalIgnoreCase))).ToList ();
				if (same.Count == 0)
					same = shown.Where (n => n.Names.Any (s => s.Contains (name, StringComparison.OrdinalIgnoreCase))).ToList ();
				int index = int.Parse (nth.Groups [2].Value) - 1;
				return index >= 0 && index < same.Count && Tap (same [index]);
			}
			string wanted = Clean (text);
			var nodes = Read ().ToList ();
			nodes.Reverse ();
			return nodes.Where (n => n.Names.Any (s => string.Equals (s, wanted, StringComparison.OrdinalIgnoreCase))).Any (Tap) || Marker (nodes, wanted)
				|| nodes.Where (n => n.Names.Any (s => s.Contains (wanted, StringComparison.OrdinalIgnoreCase))).Any (Tap) || Link (text);
		}

		// the augmented-reality view a renderer made for the element, and the points handed to it, in order
		static Com.Wikitude.Architect.ArchitectView Ar (Element element) => element is VisualElement visual && Platform.GetRenderer (visual)?.View is Android.Views.ViewGroup native
			? Enumerable.Range (0, native.ChildCount).Select (native.GetChildAt).OfType<Com.Wikitude.Architect.ArchitectView> ().FirstOrDefault () : null;

		static List<string> Points (Com.Wikitude.Architect.ArchitectView ar) => ar.Scripts.Select (js => Regex.Match (js, @"^assignPins\((.*)\);$", RegexOptions.Singleline)).Where (m => m.Success)
			.SelectMany (m => m.Groups [1].Value.Length == 0 ? Enumerable.Empty<string> () : Regex.Matches (m.Groups [1].Value, "\"PinTitle\": \"([^\"]*)\"").Select (t => t.Groups [1].Value)).ToList ();

		// a point of the shown augmented-reality view touched: its marker is selected
		static bool Marker (List<Node> nodes, string text)
		{
			foreach (var ar in nodes.Select (n => Ar (n.Element)).Where (v => v != null)) {
				int index = Points (ar).FindIndex (p => string.Equals (Clean (p), text, StringComparison.OrdinalIgnoreCase));
				if (index >= 0) {
					ar.SelectMarker (index);
					return true;
				}
			}
			return false;
		}

		// a link touched in the shown web view: the app's web view checks it as its Android renderer
		// does, a plain one raises Navigating and goes there unless that cancels
		bool Link (string url)
		{
			var web = Read ().Select (n => n.Element).OfType<WebView> ().LastOrDefault ();
			if (web == null || !Uri.TryCreate (url, UriKind.Absolute, out Uri to))
				return false;
			// a page of the app's own html can only be left by a link it holds
			string html = Html (web);
			if (html != null && !System.Net.WebUtility.HtmlDecode (html).Contains (url))
				return false;
			var check = web.GetType ().GetMethod ("CheckNavigation", new [] { typeof (Uri) });
			if (check != null) {
				check.Invoke (web, new object [] { to });
				return true;
			}
			var args = new WebNavigatingEventArgs (WebNavigationEvent.NewPage, web.Source, url);
			((IWebViewController) web).SendNavigating (args);
			if (!args.Cancel)
				web.Source = url;
			return true;
		}

		bool Tap (Node node)
		{
			if (node.Element is ToolbarItem item) {
				((IMenuItemController) item).Activate ();
				return true;
			}
			// a library's text field (a layout holding its entry) takes the focus as a whole
			if (node.Kind == "field" && node.Element is Layout field) {
				field.Focus ();
				return true;
			}
			if (node.Element is Xamarin.Forms.Maps.Pin pin) {
				(pin.Parent as MapViewRender)?.SendPinClicked (pin);
				return true;
			}
			// a touch on the map itself, at the place it shows
			if (node.Element is MapViewRender map) {
				map.SendMapClicked (map.VisibleRegion?.Center ?? new Xamarin.Forms.Maps.Position ());
				return true;
			}
			for (Element e = node.Element; e != null && !(e is Page); e = e.Parent) {
				if (e is VisualElement v && !v.IsEnabled)
					return true;
				switch (e) {
				case Button button:
					button.SendClicked ();
					return true;
				case ImageButton imageButton:
					((IButtonController) imageButton).SendClicked ();
					return true;
				case Switch toggle:
					toggle.IsToggled = !toggle.IsToggled;
					return true;
				case CheckBox check:
					check.IsChecked = !check.IsChecked;
					return true;
				case RadioButton radio:
					radio.IsChecked = true;
					return true;
				case InputView _:
				case Picker _:
					((VisualElement) e).Focus ();
					return true;
				}
				if (e is View view) {
					var taps = view.GestureRecognizers.OfType<TapGestureRecognizer> ().ToList ();
					var clicks = view.GestureRecognizers.OfType<ClickGestureRecognizer> ().ToList ();
					if (Environment.GetEnvironmentVariable ("H8DEBUG") != null) Console.Error.WriteLine ("tap: " + node.Element.GetType ().Name + " via " + view.GetType ().Name + " taps " + taps.Count + " param " + taps.FirstOrDefault ()?.CommandParameter);
					if (taps.Count > 0 || clicks.Count > 0) {
						foreach (var tap in taps)
							sendTapped.Invoke (tap, new object [] { view });
						foreach (var click in clicks)
							sendClicked.Invoke (click, new object [] { view, ButtonsMask.Primary });
						return true;
					}
				}
				if (rows.TryGetValue (e, out Row row) && row.Select != null) {
					row.Select ();
					return true;
				}
			}
			if (node.Row?.Select != null) {
				node.Row.Select ();
				return true;
			}
			return false;
		}

		// types into the field whose placeholder, title or label is the given name; a text ending in a
		// line break completes the field (the keyboard's return key)
		public bool Type (string field, string text, bool complete)
		{
			Node node = Find (field, n => n.Kind == "field");
			if (node == null)
				return false;
			switch (node.Element) {
			case Picker picker:
				int index = picker.Items.ToList ().FindIndex (i => string.Equals (i, text, StringComparison.OrdinalIgnoreCase));
				if (index < 0)
					index = picker.Items.ToList ().FindIndex (i => i.Contains (text, StringComparison.OrdinalIgnoreCase));
				if (index < 0)
					return false;
				picker.SelectedIndex = index;
				return true;
			case Slider slider:
				// the thumb dragged to the value
				if (!double.TryParse (text, NumberStyles.Float, CultureInfo.InvariantCulture, out double to))
					return false;
				((ISliderController) slider).SendDragStarted ();
				slider.Value = to;
				((ISliderController) slider).SendDragCompleted ();
				return true;
			case DatePicker date:
				if (!DateTime.TryParse (text, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime day)
					&& !DateTime.TryParse (text, CultureInfo.InvariantCulture, DateTimeStyles.None, out day))
					return false;
				date.Date = day;
				// the date is taken: its dialog closes
				if (date.IsFocused)
					date.Unfocus ();
				return true;
			case EntryCell cell:
				cell.Text = text;
				if (complete)
					cell.SendCompleted ();
				return true;
			case SearchBar search:
				search.Text = text;
				if (complete)
					((ISearchBarController) search).OnSearchButtonPressed ();
				return true;
			case InputView input:
				input.Text = text;
				if (complete)
					Complete (input);
				return true;
			}
			node.Element.GetType ().GetProperty ("Text").SetValue (node.Element, text);
			if (complete) {
				var inner = ((Element) node.Element).Descendants ().OfType<InputView> ().FirstOrDefault ();
				if (inner != null)
					Complete (inner);
			}
			return true;
		}

		static void Complete (InputView input)
		{
			if (input is Entry entry)
				entry.SendCompleted ();
			else if (input is Editor editor)
				editor.SendCompleted ();
		}

		// a swipe over the shown page: the views that take swipes in that direction get it, else a
		// carousel moves on (left: the next item, right: the previous one) and raises its Scrolled with that item centred
		public bool Swipe (string what)
		{
			// "swipe TEXT left": the list row that shows TEXT is dragged aside
			int space = what.LastIndexOf (' ');
			if (space > 0 && Enum.TryParse (what.Substring (space + 1), true, out SwipeDirection rowWay)) {
				Node node = Find (what.Substring (0, space), n => true);
				for (Element e = node?.Element; e != null && !(e is Page); e = e.Parent)
					if (e.Parent?.Parent?.Parent is Syncfusion.ListView.XForms.SfListView list)
						return list.SwipeRow (e.BindingContext, (rowWay == SwipeDirection.Left ? -1 : 1) * list.Width);
				return false;
			}
			string direction = what;
			if (!Enum.TryParse (direction, true, out SwipeDirection wanted))
				return false;
			var nodes = new List<Element> ();
			Collect (ShownPage (), nodes);
			bool done = false;
			foreach (View view in nodes.OfType<View> ())
				foreach (var swipe in view.GestureRecognizers.OfType<SwipeGestureRecognizer> ().Where (s => s.Direction.HasFlag (wanted)).ToList ()) {
					swipe.SendSwiped (view, wanted);
					done = true;
				}
			if (done)
				return true;
			var carousel = nodes.OfType<CarouselView> ().FirstOrDefault ();
			if (carousel == null || (wanted != SwipeDirection.Left && wanted != SwipeDirection.Right))
				return false;
			int count = carousel.ItemsSource?.Cast<object> ().Count () ?? 0;
			int position = carousel.Position + (wanted == SwipeDirection.Left ? 1 : -1);
			if (position < 0 || position >= count)
				return true;
			carousel.Position = position;
			carousel.SendScrolled (new ItemsViewScrolledEventArgs { FirstVisibleItemIndex = position, CenterItemIndex = position, LastVisibleItemIndex = position });
			return true;
		}

		// every shown element of the page, list items included
		void Collect (Element element, List<Element> all)
		{
			if (element == null || !Shown (element))
				return;
			all.Add (element);
			if (element is ItemsView items) {
				var realizedItems = Realize (items);
				if (items is CarouselView carousel && realizedItems.Count > 0)
					realizedItems = new List<(object, View)> { realizedItems [Math.Max (0, Math.Min (realizedItems.Count - 1, carousel.Position))] };
				foreach (var (_, view) in realizedItems)
					Collect (view, all);
				return;
			}
			if (element is ListView list) {
				foreach (var cell in list.TemplatedItems.OfType<ViewCell> ())
					Collect (cell.View, all);
				return;
			}
			foreach (Element child in ((IElementController) element).LogicalChildren.ToList ())
				Collect (child, all);
		}

		// the camera read a code: the scanners on the device (the platform's scan views, the library's
		// scanner views, the app's own camera views) get it
		public bool Scan (string text)
		{
			bool platform = ZXing.Mobile.ZXingSurfaceView.Deliver (text);
			bool forms = ZXing.Net.Mobile.Forms.ZXingScannerView.DeliverScan (text) > 0;
			var all = new List<Element> ();
			Collect (ShownPage (), all);
			var cameras = all.OfType<TorreviaCameraView> ().ToList ();
			foreach (var camera in cameras)
				camera.SendDetected (text);
			return platform || forms || cameras.Count > 0;
		}

		// the platform makes a renderer for each element it shows that has one registered, and lets it go
		// when the element leaves the app
		public void AttachRenderers ()
		{
			var all = new List<Element> ();
			Collect (ShownPage (), all);
			if (ShownPage () is Page page) {
				for (Element e = page; e != null; e = e.Parent)
					if (!all.Contains (e))
						all.Add (e);
			}
			foreach (var element in all.OfType<VisualElement> ()) {
				if (!tried.Add (element))
					continue;
				Type type = Registrar.Registered.GetHandlerType (element.GetType ());
				if (type == null || !typeof (IVisualElementRenderer).IsAssignableFrom (type))
					type = typeof (Platform.DefaultRenderer);
				try {
					var renderer = (IVisualElementRenderer) Activator.CreateInstance (type, activity);
					renderer.SetElement (element);
					renderers.Add ((element, renderer));
					Platform.SetRenderer (element, renderer);
				} catch (Exception e) {
					while (e is TargetInvocationException && e.InnerException != null)
						e = e.InnerException;
					Console.Error.WriteLine ("! " + type.Name + " for " + element.GetType ().Name + ": " + e.GetType ().Name + ": " + e.Message);
				}
			}
			foreach (var gone in renderers.Where (r => !InApp (r.Element)).ToList ()) {
				renderers.Remove (gone);
				tried.Remove (gone.Element);
				try {
					Platform.SetRenderer (gone.Element, null);
					((IDisposable) gone.Renderer).Dispose ();
				} catch (Exception) {
				}
			}
		}

		static bool InApp (Element element)
		{
			while (element.Parent != null)
				element = element.Parent;
			return element is Application;
		}
	}
}
