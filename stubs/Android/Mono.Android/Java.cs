// Stands in for Mono.Android's Java.Lang, Java.Util, Java.IO, Java.Net, Java.Text, Javax.Net.Ssl, Org.Json and Kotlin.Jvm.Functions.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
	[Register ("java/lang/Object", DoNotGenerateAcw = true)]
	public class Object : IJavaObject, IJavaPeerable, IDisposable
	{
		static readonly JniPeerMembers _members = new XAPeerMembers ("java/lang/Object", typeof (Object));
		IntPtr handle;

		public Object () { }
		public Object (IntPtr handle, JniHandleOwnership transfer) { this.handle = handle; }

		public IntPtr Handle => handle;
		public JniObjectReference PeerReference => new JniObjectReference (handle);
		public virtual JniPeerMembers JniPeerMembers => _members;
		protected virtual IntPtr ThresholdClass => IntPtr.Zero;
		protected virtual Type ThresholdType => GetType ();
		public Class Class => new Class (GetType ());

		protected void SetHandle (IntPtr value, JniHandleOwnership transfer) { handle = value; }

		// A handle stands for an object the Java side handed out (Android.Runtime.JavaSide); a null handle gives null.
		public static T GetObject<T> (IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => JavaSide.Peer (handle, typeof (T)) as T;
		public static T GetObject<T> (IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => JavaSide.Peer (handle, typeof (T)) as T;

		public void Dispose () { Dispose (true); GC.SuppressFinalize (this); }
		protected virtual void Dispose (bool disposing) { }

		public static explicit operator bool (Object value) => value is Boolean b ? b.value : Convert.ToBoolean (value?.ToString ());
		public static explicit operator int (Object value) => value is Integer i ? i.value : Convert.ToInt32 (value?.ToString ());
		public static explicit operator string (Object value) => value?.ToString ();
		public static implicit operator Object (bool value) => new Boolean (value);
		public static implicit operator Object (int value) => new Integer (value);
		public static implicit operator Object (string value) => value == null ? null : new String (value);
	}

	public sealed class Class : Object
	{
		readonly Type type;
		public Class (Type type) { this.type = type; }
		public string Name => type.FullName;
		public string SimpleName => type.Name;
		public override string ToString () => "class " + Name;
	}

	public sealed class Boolean : Object
	{
		internal readonly bool value;
		public Boolean (bool value) { this.value = value; }
		public bool BooleanValue () => value;
		public override string ToString () => value ? "true" : "false";
	}

	public sealed class Integer : Object
	{
		internal readonly int value;
		public Integer (int value) { this.value = value; }
		public int IntValue () => value;
		public static Integer ValueOf (int value) => new Integer (value);
		public override string ToString () => value.ToString ();
	}

	public sealed class String : Object
	{
		readonly string value;
		public String (string value) { this.value = value; }
		public override string ToString () => value;
	}

	[Register ("java/lang/Enum", DoNotGenerateAcw = true)]
	public abstract class Enum : Object
	{
		protected Enum (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		/// <summary>
		/// Gives the C# type name in this stub, not the constant's name that Java's Enum.name()
		/// returns.
		/// </summary>
		public string Name () => GetType ().Name;
	}

	[Register ("java/lang/Throwable", DoNotGenerateAcw = true)]
	public class Throwable : System.Exception, IJavaObject, IJavaPeerable
	{
		static readonly JniPeerMembers _members = new XAPeerMembers ("java/lang/Throwable", typeof (Throwable));
		IntPtr handle;

		public Throwable () { }
		public Throwable (string message) : base (message) { }
		public Throwable (string message, Throwable cause) : base (message, cause) { }
		public Throwable (IntPtr javaReference, JniHandleOwnership transfer) { handle = javaReference; }

		public IntPtr Handle => handle;
		public JniObjectReference PeerReference => new JniObjectReference (handle);
		public virtual JniPeerMembers JniPeerMembers => _members;
		protected virtual IntPtr ThresholdClass => IntPtr.Zero;
		protected virtual Type ThresholdType => GetType ();
		public Class Class => new Class (GetType ());
		public Throwable Cause => InnerException as Throwable;
		public string LocalizedMessage => Message;
		protected void SetHandle (IntPtr value, JniHandleOwnership transfer) { handle = value; }
		public void PrintStackTrace () => Console.Error.WriteLine (ToString ());
		public void Dispose () { Dispose (true); GC.SuppressFinalize (this); }
		protected virtual void Dispose (bool disposing) { }
		/// <summary>
		/// Only the message survives here. The stack trace and inner exception of a non-Java
		/// exception are lost.
		/// </summary>
		public static Throwable FromException (System.Exception e) => e as Throwable ?? new Throwable (e.Message);
	}

	[Register ("java/lang/Exception", DoNotGenerateAcw = true)]
	public class Exception : Throwable
	{
		public Exception () { }
		public Exception (string message) : base (message) { }
		public Exception (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	public class RuntimeException : Exception
	{
		public RuntimeException () { }
		public RuntimeException (string message) : base (message) { }
		public RuntimeException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	public class IllegalArgumentException : RuntimeException
	{
		public IllegalArgumentException () { }
		public IllegalArgumentException (string message) : base (message) { }
	}

	public class IllegalStateException : RuntimeException
	{
		public IllegalStateException () { }
		public IllegalStateException (string message) : base (message) { }
	}

	public class Error : Throwable
	{
		public Error () { }
		public Error (string message) : base (message) { }
	}

	public class OutOfMemoryError : Error
	{
		public OutOfMemoryError () { }
		public OutOfMemoryError (string message) : base (message) { }
	}

	public static class JavaSystem
	{
		// the system properties a program reads: the HTTP agent names this device
		public static string GetProperty (string key) => key switch {
			"http.agent" => "Dalvik/2.1.0 (Linux; U; Android " + Android.OS.Build.VERSION.Release + "; " + Android.OS.Build.Model + ")",
			"line.separator" => "\n",
			_ => null
		};
	}

	public interface IRunnable : IJavaObject
	{
		void Run ();
	}

	public sealed class Runnable : Object, IRunnable
	{
		readonly Action action;
		public Runnable (Action action) { this.action = action; }
		public void Run () => action?.Invoke ();
	}

	public class Thread : Object
	{
		readonly Action action;
		public Thread (Action action) { this.action = action; }
		public Thread (IRunnable runnable) { action = runnable.Run; }
		/// <summary>
		/// Runs on a thread-pool task in this stub, not on a thread of its own. A second Start runs
		/// the action again, where Java throws IllegalThreadStateException.
		/// </summary>
		public void Start () => Task.Run (action);
		public static void Sleep (long millis) => System.Threading.Thread.Sleep ((int) millis);
	}
}

namespace Java.IO
{
	public class IOException : Java.Lang.Exception
	{
		public IOException () { }
		public IOException (string message) : base (message) { }
	}

	public class FileNotFoundException : IOException
	{
		public FileNotFoundException (string message) : base (message) { }
	}

	public class File : Java.Lang.Object
	{
		public static readonly string Separator = "/";
		public File (string path) { Path = path; }
		public File (File dir, string name) { Path = System.IO.Path.Combine (dir.Path, name); }
		public File (string dir, string name) { Path = System.IO.Path.Combine (dir, name); }
		public string Path { get; }
		public string AbsolutePath => System.IO.Path.GetFullPath (Path);
		public string Name => System.IO.Path.GetFileName (Path);
		public bool Exists () => System.IO.File.Exists (Path) || System.IO.Directory.Exists (Path);
		public bool Mkdirs () { if (Exists ()) return false; System.IO.Directory.CreateDirectory (Path); return true; }
		/// <summary>
		/// Deletes only files here, while Java's File.delete also removes an empty directory.
		/// </summary>
		public bool Delete () { if (System.IO.File.Exists (Path)) { System.IO.File.Delete (Path); return true; } return false; }
		public long Length () => System.IO.File.Exists (Path) ? new System.IO.FileInfo (Path).Length : 0;
		public override string ToString () => Path;
	}

	public class InputStream : Java.Lang.Object
	{
		internal readonly System.IO.Stream stream;
		public InputStream (System.IO.Stream stream) { this.stream = stream; }
		/// <summary>
		/// An empty buffer gives -1 here, where Java returns 0 for a zero-length read.
		/// </summary>
		public virtual int Read (byte[] buffer) { int n = stream.Read (buffer, 0, buffer.Length); return n == 0 ? -1 : n; }
		public virtual int Read () => stream.ReadByte ();
		public virtual void Close () => stream.Dispose ();
		public static implicit operator System.IO.Stream (InputStream s) => s.stream;
	}

	public class BufferedInputStream : InputStream
	{
		public BufferedInputStream (System.IO.Stream input) : base (new System.IO.BufferedStream (input)) { }
		public BufferedInputStream (InputStream input) : base (new System.IO.BufferedStream (input.stream)) { }
	}
}

namespace Java.Net
{
	using System.Net.Http;

	public class MalformedURLException : Java.IO.IOException
	{
		public MalformedURLException (string message) : base (message) { }
	}

	public class URL : Java.Lang.Object
	{
		readonly Uri uri;
		public URL (string spec)
		{
			if (!Uri.TryCreate (spec, UriKind.Absolute, out uri))
				throw new MalformedURLException ("no protocol: " + spec);
		}
		public URLConnection OpenConnection () => new URLConnection (uri);
		public System.IO.Stream OpenStream () => OpenConnection ().InputStream;
		public override string ToString () => uri.ToString ();
	}

	public class URLConnection : Java.Lang.Object
	{
		static readonly HttpClient client = new HttpClient ();
		readonly Uri uri;
		HttpResponseMessage response;
		internal URLConnection (Uri uri) { this.uri = uri; }
		public void Connect ()
		{
			try {
				if (response == null)
					response = client.GetAsync (uri).GetAwaiter ().GetResult ();
			} catch (HttpRequestException e) {
				throw new Java.IO.IOException (e.Message);
			}
		}
		public int ContentLength { get { Connect (); return (int) (response.Content.Headers.ContentLength ?? -1); } }
		/// <summary>
		/// An HTTP error status still yields the response body in this stub, whereas Android's HTTP
		/// connection throws, for example FileNotFoundException on 404.
		/// </summary>
		public System.IO.Stream InputStream { get { Connect (); return response.Content.ReadAsStream (); } }
	}
}

namespace Java.Util
{
	public static class Arrays
	{
		public static byte[] CopyOfRange (byte[] original, int from, int to)
		{
			var r = new byte [to - from];
			Array.Copy (original, from, r, 0, Math.Min (to, original.Length) - from);
			return r;
		}
	}

	public class Date : Java.Lang.Object
	{
		public Date () : this (DateTimeOffset.UtcNow.ToUnixTimeMilliseconds ()) { }
		public Date (long time) { Time = time; }
		public long Time { get; set; }
	}

	public class TimeZone : Java.Lang.Object
	{
		public TimeZone (string id) { ID = id; }
		public string ID { get; }
		/// <summary>
		/// TimeZoneInfo.Local.Id is a Windows zone name on Windows, unlike the IANA ids Java uses.
		/// </summary>
		public static TimeZone Default => new TimeZone (TimeZoneInfo.Local.Id);
		public static TimeZone GetTimeZone (string id) => new TimeZone (id);
	}

	public class LinkedList : Java.Lang.Object
	{
		readonly List<object> items = new List<object> ();
		public bool Add (Java.Lang.Object item) { items.Add (item); return true; }
		public int Size () => items.Count;
	}
}

namespace Java.Util.Concurrent
{
	public interface IFuture : Android.Runtime.IJavaObject
	{
		Java.Lang.Object Get ();
	}

	public interface IExecutor : Android.Runtime.IJavaObject
	{
		void Execute (Java.Lang.IRunnable command);
	}

	public interface IExecutorService : IExecutor
	{
		IFuture Submit (Java.Lang.IRunnable task);
		void Shutdown ();
	}

	public static class Executors
	{
		public static IExecutorService NewSingleThreadExecutor () => new SingleThreadExecutor ();

		sealed class SingleThreadExecutor : Java.Lang.Object, IExecutorService
		{
			Task last = Task.CompletedTask;
			readonly object gate = new object ();
			public void Execute (Java.Lang.IRunnable command) => Submit (command);
			public IFuture Submit (Java.Lang.IRunnable task)
			{
				lock (gate) {
					last = last.ContinueWith (_ => task.Run ());
					return new Future (last);
				}
			}
			/// <summary>
			/// Does nothing in this stub. Java's executor rejects tasks submitted after shutdown.
			/// </summary>
			public void Shutdown () { }
		}

		sealed class Future : Java.Lang.Object, IFuture
		{
			readonly Task task;
			public Future (Task task) { this.task = task; }
			public Java.Lang.Object Get () { task.Wait (); return null; }
		}
	}
}

namespace Java.Text
{
	public class SimpleDateFormat : Java.Lang.Object
	{
		public SimpleDateFormat (string pattern) { Pattern = pattern; }
		public string Pattern { get; }
		public Java.Util.TimeZone TimeZone { get; set; }
	}
}

namespace Javax.Net.Ssl
{
	public interface IX509TrustManager : Android.Runtime.IJavaObject { }

	public class SSLSocketFactory : Java.Lang.Object { }

	public class SSLContext : Java.Lang.Object
	{
		/// <summary>
		/// The protocol is ignored here, whereas Java throws NoSuchAlgorithmException for an
		/// unknown one.
		/// </summary>
		public static SSLContext GetInstance (string protocol) => new SSLContext ();
		public SSLSocketFactory SocketFactory { get; } = new SSLSocketFactory ();
	}
}

namespace Org.Json
{
	public class JSONException : Java.Lang.Exception
	{
		public JSONException (string message) : base (message) { }
	}

	public class JSONObject : Java.Lang.Object
	{
		readonly System.Text.Json.Nodes.JsonObject json;
		public JSONObject () { json = new System.Text.Json.Nodes.JsonObject (); }
		public JSONObject (string text)
		{
			try {
				json = System.Text.Json.Nodes.JsonNode.Parse (text) as System.Text.Json.Nodes.JsonObject;
			} catch (System.Text.Json.JsonException e) {
				throw new JSONException (e.Message);
			}
			if (json == null)
				throw new JSONException ("Value " + text + " cannot be converted to JSONObject");
		}
		public string GetString (string name)
		{
			var v = json [name];
			// An explicit JSON null reads as a missing key in this stub and throws, while
			// Android's getString returns the text "null".
			if (v == null)
				throw new JSONException ("No value for " + name);
			return v.GetValueKind () == System.Text.Json.JsonValueKind.String ? v.GetValue<string> () : v.ToJsonString ();
		}
		public override string ToString () => json.ToJsonString ();
	}
}

namespace Kotlin.Jvm.Functions
{
	public interface IFunction0 : Android.Runtime.IJavaObject
	{
		Java.Lang.Object Invoke ();
	}

	public interface IFunction1 : Android.Runtime.IJavaObject
	{
		Java.Lang.Object Invoke (Java.Lang.Object p0);
	}
}
