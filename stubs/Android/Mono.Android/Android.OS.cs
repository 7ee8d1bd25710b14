// Stands in for Mono.Android's Android.OS: the main looper is a queue of actions that the device program runs on its main thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.Runtime;

namespace Android.OS
{
	public sealed class Looper : Java.Lang.Object
	{
		static Looper main;
		[ThreadStatic] static Looper current;
		readonly List<(long due, long seq, Action action)> queue = new List<(long, long, Action)> ();
		readonly AutoResetEvent wake = new AutoResetEvent (false);
		readonly HashSet<Action> ticks = new HashSet<Action> ();
		long seq;
		bool quit;

		public Thread Thread { get; private set; }

		public static Looper MainLooper => main ??= new Looper ();
		public static Looper MyLooper () => current;

		/// <summary>
		/// A second call on the same thread keeps the existing looper here, whereas Android's
		/// Looper.prepare throws.
		/// </summary>
		public static void Prepare () { current ??= new Looper { Thread = Thread.CurrentThread }; }

		// binds the main looper to the calling thread: that thread is the main (UI) thread from now on
		public static void PrepareMainLooper ()
		{
			MainLooper.Thread = Thread.CurrentThread;
			current = main;
			SynchronizationContext.SetSynchronizationContext (new LooperSynchronizationContext (main));
		}

		// awaits on the main thread come back to it through the looper, as on the device
		sealed class LooperSynchronizationContext : SynchronizationContext
		{
			readonly Looper looper;
			public LooperSynchronizationContext (Looper looper) { this.looper = looper; }
			public override void Post (SendOrPostCallback d, object state) => looper.Post (() => d (state), 0);
			public override void Send (SendOrPostCallback d, object state)
			{
				if (looper.IsCurrentThread) {
					d (state);
					return;
				}
				using var done = new ManualResetEventSlim ();
				looper.Post (() => { try { d (state); } finally { done.Set (); } }, 0);
				done.Wait ();
			}
			public override SynchronizationContext CreateCopy () => this;
		}

		public bool IsCurrentThread => Thread == Thread.CurrentThread;

		static long Now => System.Environment.TickCount64;

		internal void Post (Action action, long delayMillis)
		{
			lock (queue)
				queue.Add ((Now + Math.Max (0, delayMillis), seq++, action));
			wake.Set ();
		}

		// the next tick of a timer that keeps repeating: it runs as any post, but RunPending does not
		// count it as work (what the tick starts does count), so a ticking timer leaves the device quiet
		public void PostTick (Action action, long delayMillis)
		{
			lock (queue)
				ticks.Add (action);
			Post (action, delayMillis);
		}

		// runs every action that is due now; answers how many ran
		public int RunPending ()
		{
			int ran = 0;
			while (true) {
				Action next = null;
				bool tick = false;
				lock (queue) {
					int best = -1;
					// Among due actions the lowest sequence number wins, so they run in the order
					// they were posted. An action posted with a 100 ms delay runs before one
					// posted afterwards with no delay once both are due, whereas Android's message
					// queue runs by due time.
					for (int i = 0; i < queue.Count; i++)
						if (queue [i].due <= Now && (best < 0 || queue [i].seq < queue [best].seq))
							best = i;
					if (best >= 0) {
						next = queue [best].action;
						queue.RemoveAt (best);
						tick = ticks.Remove (next);
					}
				}
				if (next == null)
					return ran;
				next ();
				if (!tick)
					ran++;
			}
		}

		// runs the queue for the given time (or until Quit), sleeping while nothing is due
		public void RunFor (TimeSpan time)
		{
			long end = Now + (long) time.TotalMilliseconds;
			while (!quit && Now < end) {
				RunPending ();
				long wait;
				lock (queue) {
					wait = end - Now;
					foreach (var q in queue)
						wait = Math.Min (wait, q.due - Now);
				}
				if (wait > 0)
					wake.WaitOne ((int) Math.Min (wait, 50));
			}
		}

		public static void Loop ()
		{
			var l = current ?? MainLooper;
			while (!l.quit)
				l.RunFor (TimeSpan.FromMilliseconds (100));
		}

		public void Quit () { quit = true; wake.Set (); }
	}

	public class Handler : Java.Lang.Object
	{
		readonly Looper looper;
		/// <summary>
		/// When the calling thread has no looper, this falls back to the main looper, whereas
		/// Android's parameterless Handler constructor throws.
		/// </summary>
		public Handler () : this (Looper.MyLooper () ?? Looper.MainLooper) { }
		public Handler (Looper looper) { this.looper = looper; }
		public Looper Looper => looper;
		/// <summary>
		/// Always answers true here; Android's Handler.post answers false when the looper is
		/// quitting.
		/// </summary>
		public bool Post (Action action) { looper.Post (action, 0); return true; }
		public bool Post (Java.Lang.IRunnable r) => Post (r.Run);
		public bool PostDelayed (Action action, long delayMillis) { looper.Post (action, delayMillis); return true; }
		public bool PostDelayed (Java.Lang.IRunnable r, long delayMillis) => PostDelayed (r.Run, delayMillis);
	}

	public class Bundle : Java.Lang.Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object> ();
		public void PutString (string key, string value) => values [key] = value;
		public void PutInt (string key, int value) => values [key] = value;
		public string GetString (string key) => values.TryGetValue (key, out var v) ? v as string : null;
		public int GetInt (string key, int defaultValue = 0) => values.TryGetValue (key, out var v) && v is int i ? i : defaultValue;
		public bool ContainsKey (string key) => values.ContainsKey (key);
		public ICollection<string> KeySet () => values.Keys;
		public object Get (string key) => values.TryGetValue (key, out var v) ? v : null;
		internal void Put (string key, object value) => values [key] = value;
	}

	public enum BuildVersionCodes
	{
		JellyBean = 16, Kitkat = 19, Lollipop = 21, M = 23, N = 24, O = 26, P = 28, Q = 29, R = 30, S = 31, Tiramisu = 33
	}

	public static class Build
	{
		public static string Manufacturer { get; set; } = "Headless";
		public static string Model { get; set; } = "Gem2Go Host";
		public static string Serial { get; set; } = "unknown";

		public static class VERSION
		{
			public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.Tiramisu;
			/// <summary>
			/// A fixed value here, unlike Android, where it reports the device's release.
			/// </summary>
			public static string Release => "13";
		}
	}

	public static class Environment
	{
		public const string DirectoryPictures = "Pictures";
		public const string DirectoryDownloads = "Download";
	}

	public sealed class StrictMode
	{
		public static void SetVmPolicy (VmPolicy policy) { }

		public sealed class VmPolicy : Java.Lang.Object
		{
			public sealed class Builder : Java.Lang.Object
			{
				public VmPolicy Build () => new VmPolicy ();
			}
		}
	}

	public sealed class ParcelUuid : Java.Lang.Object
	{
		public ParcelUuid (Guid uuid) { Uuid = uuid; }
		public Guid Uuid { get; }
		public static ParcelUuid FromString (string uuid) => new ParcelUuid (Guid.Parse (uuid));
		public override bool Equals (object obj) => obj is ParcelUuid p && p.Uuid == Uuid;
		public override int GetHashCode () => Uuid.GetHashCode ();
		public override string ToString () => Uuid.ToString ();
	}

	public interface IBinder : IJavaObject { }

	[Flags]
	public enum ParcelableWriteFlags { None = 0, ReturnValue = 1 }

	public sealed class Parcel : Java.Lang.Object
	{
		public Parcel (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }
	}

	public interface IParcelable : IJavaObject
	{
		int DescribeContents ();
		void WriteToParcel (Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags);
	}

	public interface IParcelableCreator : IJavaObject
	{
		Java.Lang.Object CreateFromParcel (Parcel source);
		Java.Lang.Object[] NewArray (int size);
	}

	// runs DoInBackground on a worker, the rest on the main looper
	public abstract class AsyncTask : Java.Lang.Object
	{
		public AsyncTask () { }
		protected AsyncTask (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		protected abstract Java.Lang.Object DoInBackground (params Java.Lang.Object[] @params);
		protected virtual void OnPreExecute () { }
		protected virtual void OnPostExecute (Java.Lang.Object result) { }
		protected virtual void OnProgressUpdate (params Java.Lang.Object[] values) { }
		protected void PublishProgress (params Java.Lang.Object[] values) => new Handler (Looper.MainLooper).Post (() => OnProgressUpdate (values));
		public AsyncTask Execute (params Java.Lang.Object[] @params)
		{
			// A second Execute on the same task runs it again here, whereas Android throws
			// IllegalStateException.
			OnPreExecute ();
			Task.Run (() => DoInBackground (@params)).ContinueWith (t => new Handler (Looper.MainLooper).Post (() => OnPostExecute (t.Result)));
			return this;
		}
	}
}
