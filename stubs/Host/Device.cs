// Stands in for the Android device: it starts MainActivity as the launcher does, runs the main looper on its own thread and takes commands (the user's touches and the device's sensors, radios, camera, pushes).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.Metrics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Android.Content;
using Android.OS;
using Environment = System.Environment;
using Phone = Android.Host.Phone;

namespace Gem2Go.Host
{
	public sealed class Device : IDisposable
	{
		// a command is done when nothing has run, no request has been open and no pool work has been
		// queued for this long (GEM2GO_QUIET_MS, else 750 ms); a command that keeps the device busy longer ends after MaxBusy
		static readonly TimeSpan Quiet = TimeSpan.FromMilliseconds (int.TryParse (Environment.GetEnvironmentVariable ("GEM2GO_QUIET_MS"), out int quiet) ? quiet : 750);
		static readonly TimeSpan MaxBusy = TimeSpan.FromSeconds (20);

		readonly BlockingCollection<(string Line, ManualResetEventSlim Done, StringBuilder Output)> commands = new BlockingCollection<(string, ManualResetEventSlim, StringBuilder)> ();
		readonly Thread main;
		readonly ManualResetEventSlim started = new ManualResetEventSlim ();
		Exception startError;
		Gem2Go.Droid.MainActivity activity;
		Screen screen;
		int shownSeen, requestsSeen;
		// what the app did wrong between commands, told with the next command
		readonly StringBuilder between = new StringBuilder ();
		static long openRequests;
		static MeterListener requestMeter;

		public Device ()
		{
			PrepareDeviceFolder ();
			WatchRequests ();
			main = new Thread (MainThread) { Name = "main", IsBackground = true };
		}

		public bool Closed { get; private set; }

		// the app's own folder is the device folder (GEM2GO_DEVICE_DIR, else one under the temp path): its
		// documents, settings and cache go there, as into an Android app's data folder
		static void PrepareDeviceFolder ()
		{
			string dir = Environment.GetEnvironmentVariable ("GEM2GO_DEVICE_DIR");
			if (string.IsNullOrEmpty (dir))
				dir = Path.Combine (Path.GetTempPath (), "gem2go-device");
			dir = Path.GetFullPath (dir);
			Directory.CreateDirectory (dir);
			Environment.SetEnvironmentVariable ("GEM2GO_DEVICE_DIR", dir);
			Environment.SetEnvironmentVariable ("HOME", dir);
			foreach (string xdg in new [] { "XDG_CONFIG_HOME", "XDG_DATA_HOME", "XDG_CACHE_HOME", "XDG_DOCUMENTS_DIR" })
				Environment.SetEnvironmentVariable (xdg, null);
			// the folders the app's documents and data go to (a folder that is missing reads as none)
			foreach (var folder in new [] { Environment.SpecialFolder.MyDocuments, Environment.SpecialFolder.ApplicationData, Environment.SpecialFolder.LocalApplicationData })
				Directory.CreateDirectory (Environment.GetFolderPath (folder, Environment.SpecialFolderOption.DoNotVerify));
		}

		// a kiosk terminal: ANDROID_KIOSK_GNR names the municipality it is set up for, kept in the
		// setting MainActivity reads at its start and as the town whose kiosk configuration it plays
		static void ProvisionKiosk ()
		{
			if (!int.TryParse (Environment.GetEnvironmentVariable ("ANDROID_KIOSK_GNR"), out int gnr))
				return;
			string db = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.MyDocuments), "sqlite.db");
			zentero.data.SqlDatabase.openDatabase (db, !File.Exists (db));
			zentero.data.SqlDatabase.setSetting (0, zentero.data.sql.userSetting.SettingType.ANDROID_KIOSK_GNR, gnr);
			zentero.data.SqlDatabase.setSetting (0, zentero.data.sql.userSetting.SettingType.KioskDetailOnr, gnr);
		}

		// counts the HTTP requests in flight, so that a command waits for the answers it caused
		static void WatchRequests ()
		{
			if (requestMeter != null)
				return;
			requestMeter = new MeterListener ();
			requestMeter.InstrumentPublished = (instrument, listener) => {
				if (instrument.Meter.Name == "System.Net.Http" && instrument.Name == "http.client.active_requests")
					listener.EnableMeasurementEvents (instrument);
			};
			requestMeter.SetMeasurementEventCallback<long> ((instrument, value, tags, state) => Interlocked.Add (ref openRequests, value));
			requestMeter.Start ();
		}

		// starts the app as the launcher does and waits until its start has settled
		public string Start (Intent intent = null)
		{
			var output = new StringBuilder ();
			main.Start ((intent, output));
			started.Wait ();
			if (startError != null)
				throw new InvalidOperationException ("the app did not start", startError);
			return output.ToString ();
		}

		// runs one command on the main thread; answers what it printed
		public string Execute (string line)
		{
			if (Closed && !line.Trim ().StartsWith ("open ", StringComparison.Ordinal))
				return "(the app is closed)\n";
			var done = new ManualResetEventSlim ();
			var output = new StringBuilder ();
			commands.Add ((line, done, output));
			done.Wait ();
			return output.ToString ();
		}

		void MainThread (object state)
		{
			var (intent, output) = ((Intent, StringBuilder)) state;
			try {
				Looper.PrepareMainLooper ();
				Layouts.Load (typeof (Gem2Go.Droid.Resource));
				ProvisionKiosk ();
				activity = Phone.Launch<Gem2Go.Droid.MainActivity> (intent);
				Animations.Install ();
				if (Environment.GetEnvironmentVariable ("H8DEBUG") != null) zentero.data.Logger.Log = m => Console.Error.WriteLine ("log: " + m);
				screen = new Screen (activity);
				Settle (output);
				shownSeen = Phone.Shown.Count;
				requestsSeen = Xamarin.Essentials.DeviceRequests.All.Count;
			} catch (Exception e) {
				startError = e;
			}
			started.Set ();
			if (startError != null)
				return;
			while (true) {
				RunPending (null);
				if (!commands.TryTake (out var command, 10))
					continue;
				command.Output.Append (between);
				between.Clear ();
				try {
					Run (command.Line, command.Output);
					Settle (command.Output);
				} catch (Exception e) {
					command.Output.AppendLine ("! " + Describe (e));
				}
				command.Done.Set ();
			}
		}

		int RunPending (StringBuilder output)
		{
			try {
				return Looper.MainLooper.RunPending ();
			} catch (Exception e) {
				// the app failed on the main thread; the device says so and goes on with the next work
				(output ?? between).AppendLine ("! " + Describe (e));
				if (Environment.GetEnvironmentVariable ("H8DEBUG") != null) Console.Error.WriteLine (e);
				return 1;
			}
		}

		static string Describe (Exception e)
		{
			while (e is System.Reflection.TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			string at = e.StackTrace?.Split ('\n').FirstOrDefault ()?.Trim ();
			return e.GetType ().Name + ": " + e.Message + (at != null ? " (" + at + ")" : "");
		}

		// runs the main looper until the app is quiet: nothing posted is due, no request is open and the
		// thread pool has had nothing new; animations run to their end at once
		void Settle (StringBuilder output)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew ();
			TimeSpan lastBusy = TimeSpan.Zero;
			long completed = ThreadPool.CompletedWorkItemCount;
			while (clock.Elapsed - lastBusy < Quiet && clock.Elapsed < MaxBusy) {
				Animations.Step ();
				bool busy = RunPending (output) > 0;
				busy |= Screen.LayoutPages ();
				busy |= Interlocked.Read (ref openRequests) > 0;
				long nowCompleted = ThreadPool.CompletedWorkItemCount;
				busy |= ThreadPool.PendingWorkItemCount > 0 || nowCompleted != completed;
				completed = nowCompleted;
				if (busy)
					lastBusy = clock.Elapsed;
				else
					Thread.Sleep (5);
			}
			screen?.AttachRenderers ();
			RunPending (output);
		}

		void RunFor (int milliseconds, StringBuilder output)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew ();
			while (clock.ElapsedMilliseconds < milliseconds) {
				Animations.Step ();
				if (RunPending (output) == 0)
					Thread.Sleep (5);
			}
		}

		void Run (string line, StringBuilder output)
		{
			line = line.Trim ();
			if (line.Length == 0 || line.StartsWith ("#", StringComparison.Ordinal))
				return;
			int space = line.IndexOf (' ');
			string verb = space < 0 ? line : line.Substring (0, space);
			string rest = space < 0 ? "" : line.Substring (space + 1).Trim ();
			switch (verb) {
			case "screen":
				screen.Print (output);
				PrintEvents (output);
				break;
			case "tree":
				screen.Tree (output);
				break;
			case "tap":
				if (!screen.Tap (rest) && !Phone.TapNotification (rest))
					output.AppendLine ("? nothing to tap: " + rest);
				break;
			case "type": {
					var (field, text) = SplitFirst (rest);
					bool complete = text.EndsWith ("\\n", StringComparison.Ordinal);
					if (complete)
						text = text.Substring (0, text.Length - 2);
					if (!screen.Type (field, text, complete))
						output.AppendLine ("? no field: " + field);
					break;
				}
			case "back":
				activity.OnBackPressed ();
				if (activity.IsFinishing)
					Close ();
				break;
			case "swipe":
				if (!screen.Swipe (rest))
					output.AppendLine ("? nothing to swipe " + rest);
				break;
			case "answer":
				if (!Phone.Answer (rest))
					output.AppendLine ("? no dialog with the button: " + rest);
				break;
			case "gps": {
					var parts = rest.Split (' ', StringSplitOptions.RemoveEmptyEntries);
					if (parts.Length < 2 || !double.TryParse (parts [0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double lat)
						|| !double.TryParse (parts [1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double lng)) {
						output.AppendLine ("? gps LAT LNG");
						break;
					}
					Phone.SetLocation (lat, lng);
					break;
				}
			case "scan":
				// a code's line breaks are written \n on the command line
				if (!screen.Scan (rest.Replace ("\\n", "\n")))
					output.AppendLine ("? no camera is scanning");
				break;
			case "nfc":
				if (!Plugin.NFC.CrossNFC.DeliverTag (rest))
					output.AppendLine ("? nothing listens for NFC tags");
				break;
			case "photo":
				if (!File.Exists (rest))
					output.AppendLine ("? no such file: " + rest);
				else if (!Phone.AnswerPhoto (rest))
					output.AppendLine ("? no photo was asked for");
				break;
			case "open":
				if (Closed) {
					activity = Phone.Launch<Gem2Go.Droid.MainActivity> (new Intent (Intent.ActionView, Android.Net.Uri.Parse (rest)));
					screen = new Screen (activity);
					Closed = false;
				} else
					Phone.Open (rest);
				break;
			case "push": {
					// a push message arrives: its text and, when given, the link its tap opens
					var (text, link) = SplitLast (rest);
					var data = new Dictionary<string, string> { ["alert"] = text };
					if (!string.IsNullOrEmpty (link))
						data ["link"] = link;
					Phone.Push (data);
					break;
				}
			case "beacon": {
					// an Eddystone beacon is in reach: its instance id (12 hex digits) and signal strength
					var parts = rest.Split (' ', StringSplitOptions.RemoveEmptyEntries);
					if (parts.Length < 1 || parts [0].Length != 12 || !parts [0].All (Uri.IsHexDigit)) {
						output.AppendLine ("? beacon INSTANCE(12 hex digits) [RSSI]");
						break;
					}
					int rssi = parts.Length > 1 && int.TryParse (parts [1], out int r) ? r : -60;
					var frame = new byte [20];
					frame [1] = unchecked ((byte) -59);
					for (int i = 0; i < 6; i++)
						frame [12 + i] = Convert.ToByte (parts [0].Substring (2 * i, 2), 16);
					Phone.ReportBeacon ("BE:AC:" + string.Join (":", Enumerable.Range (2, 4).Select (i => parts [0].Substring (2 * i, 2))), rssi, frame);
					break;
				}
			case "wait":
				if (!int.TryParse (rest, out int ms) || ms < 0)
					output.AppendLine ("? wait MS");
				else
					RunFor (ms, output);
				break;
			case "quit":
				break;
			default:
				output.AppendLine ("? unknown command: " + verb);
				break;
			}
		}

		void Close ()
		{
			activity.PerformPause ();
			activity.PerformStop ();
			activity.PerformDestroy ();
			Closed = true;
		}

		// toasts, notifications, intents and requests to other apps since the last screen
		void PrintEvents (StringBuilder output)
		{
			List<(string Kind, string Text)> shown;
			lock (Phone.Shown)
				shown = Phone.Shown.Skip (shownSeen).ToList ();
			shownSeen += shown.Count;
			foreach (var (kind, text) in shown.Where (s => s.Kind != "dialog"))
				output.AppendLine (kind + ": " + text);
			var requests = Xamarin.Essentials.DeviceRequests.All;
			foreach (string request in requests.Skip (requestsSeen))
				output.AppendLine ("request: " + request);
			requestsSeen = requests.Count;
		}

		// "a b c" → (a, "b c"); a quoted first part may hold spaces
		static (string, string) SplitFirst (string s)
		{
			if (s.StartsWith ("\"", StringComparison.Ordinal)) {
				int end = s.IndexOf ('"', 1);
				if (end > 0)
					return (s.Substring (1, end - 1), s.Substring (end + 1).TrimStart ());
			}
			int space = s.IndexOf (' ');
			return space < 0 ? (s, "") : (s.Substring (0, space), s.Substring (space + 1));
		}

		// "some text gem2go://x" → ("some text", "gem2go://x"): the last part when it is a link
		static (string, string) SplitLast (string s)
		{
			int space = s.LastIndexOf (' ');
			if (space > 0 && s.IndexOf ("://", space, StringComparison.Ordinal) > 0)
				return (s.Substring (0, space), s.Substring (space + 1));
			return (s, null);
		}

		public void Dispose ()
		{
			commands.CompleteAdding ();
		}
	}
}
