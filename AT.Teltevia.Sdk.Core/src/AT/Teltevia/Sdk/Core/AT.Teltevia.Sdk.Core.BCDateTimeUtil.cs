/*
 * Gives managed code access to the Java helper class at/teltevia/sdk/core/BCDateTimeUtil. Four of
 * its static format and time zone fields appear as properties, and its static methods parse,
 * format and reformat dates. Each member is a thin call through _members: the arguments become JNI
 * handles, the Java member runs, and the returned reference becomes a managed object or string.
 * Managed strings are copied into temporary Java strings that are deleted after each call, while
 * Java objects passed in are referenced only by their existing handles. No state is held here;
 * every value lives on the Java side.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Core {
	/// <java-name>
	/// at/teltevia/sdk/core/BCDateTimeUtil
	/// </java-name>
	[global::Android.Runtime.Register ("at/teltevia/sdk/core/BCDateTimeUtil", DoNotGenerateAcw=true)]
	public class BCDateTimeUtil : global::Java.Lang.Object {
		/// <java-name>
		/// DATE_FORMAT_LONG
		/// </java-name>
		[Register ("DATE_FORMAT_LONG")]
		public static global::Java.Text.SimpleDateFormat? DateFormatLong {
			get {
				const string __id = "DATE_FORMAT_LONG.Ljava/text/SimpleDateFormat;";
				// Each read fetches the Java static field again; nothing is cached, so a change
				// made on the Java side shows on the next read.
				var __v = _members.StaticFields.GetObjectValue (__id);
				// The wrapper takes over the returned local reference; a null field gives null.
				return global::Java.Lang.Object.GetObject<global::Java.Text.SimpleDateFormat> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <java-name>
		/// DATE_FORMAT_SHORT
		/// </java-name>
		[Register ("DATE_FORMAT_SHORT")]
		public static global::Java.Text.SimpleDateFormat? DateFormatShort {
			get {
				const string __id = "DATE_FORMAT_SHORT.Ljava/text/SimpleDateFormat;";
				// Read the same way as DateFormatLong.
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Java.Text.SimpleDateFormat> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <java-name>
		/// DATE_FORMAT_SHORT_UTC
		/// </java-name>
		[Register ("DATE_FORMAT_SHORT_UTC")]
		public static global::Java.Text.SimpleDateFormat? DateFormatShortUtc {
			get {
				const string __id = "DATE_FORMAT_SHORT_UTC.Ljava/text/SimpleDateFormat;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Java.Text.SimpleDateFormat> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <java-name>
		/// TIME_ZONE_GMT
		/// </java-name>
		[Register ("TIME_ZONE_GMT")]
		public static global::Java.Util.TimeZone? TimeZoneGmt {
			get {
				const string __id = "TIME_ZONE_GMT.Ljava/util/TimeZone;";
				// Read the same way as the format fields, but typed as a Java TimeZone.
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Java.Util.TimeZone> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Ties the Java class name to this managed type and caches every field and method ID used
		/// above and below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/core/BCDateTimeUtil", typeof (BCDateTimeUtil));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java instance.
		/// </summary>
		protected BCDateTimeUtil (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe BCDateTimeUtil () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when the runtime is building this peer around a Java object that
			// already exists.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// GetType() makes a managed subclass get an instance of its own Java class; the
				// handle is set before the Java constructor runs.
				JniObjectReference result = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (result.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <java-name>
		/// dateFromString
		/// </java-name>
		[global::Android.Runtime.Register ("dateFromString", "(Ljava/lang/String;Ljava/text/SimpleDateFormat;)Ljava/util/Date;", "")]
		public static unsafe global::Java.Util.Date? DateFromString (string? dateString, global::Java.Text.SimpleDateFormat? dateFormat)
		{
			const string __id = "dateFromString.(Ljava/lang/String;Ljava/text/SimpleDateFormat;)Ljava/util/Date;";
			// Copies dateString into a new Java string, released in finally; a null dateString
			// becomes a null Java reference.
			var native_dateString = JNIEnv.NewString (dateString);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_dateString);
				// A null format is sent as a null reference, and the Java method decides how to
				// handle it.
				__args [1] = new JniArgumentValue ((dateFormat == null) ? IntPtr.Zero : ((global::Java.Lang.Object) dateFormat).Handle);
				// Static call, so no instance is needed.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps dateFormat reachable until the Java call is over, since only its handle
				// was passed.
				global::System.GC.KeepAlive (dateFormat);
				JNIEnv.DeleteLocalRef (native_dateString);
			}
		}

		/// <java-name>
		/// dateFromString
		/// </java-name>
		[global::Android.Runtime.Register ("dateFromString", "(Ljava/lang/String;Ljava/text/SimpleDateFormat;Ljava/util/TimeZone;)Ljava/util/Date;", "")]
		public static unsafe global::Java.Util.Date? DateFromString (string? dateString, global::Java.Text.SimpleDateFormat? dateFormat, global::Java.Util.TimeZone? timeZone)
		{
			const string __id = "dateFromString.(Ljava/lang/String;Ljava/text/SimpleDateFormat;Ljava/util/TimeZone;)Ljava/util/Date;";
			var native_dateString = JNIEnv.NewString (dateString);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_dateString);
				__args [1] = new JniArgumentValue ((dateFormat == null) ? IntPtr.Zero : ((global::Java.Lang.Object) dateFormat).Handle);
				// Same as the two-argument overload, with the Java TimeZone passed as a third
				// argument by its existing handle.
				__args [2] = new JniArgumentValue ((timeZone == null) ? IntPtr.Zero : ((global::Java.Lang.Object) timeZone).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (dateFormat);
				global::System.GC.KeepAlive (timeZone);
				JNIEnv.DeleteLocalRef (native_dateString);
			}
		}

		/// <java-name>
		/// dateToString
		/// </java-name>
		[global::Android.Runtime.Register ("dateToString", "(Ljava/util/Date;Ljava/text/SimpleDateFormat;)Ljava/lang/String;", "")]
		public static unsafe string? DateToString (global::Java.Util.Date? date, global::Java.Text.SimpleDateFormat? dateFormat)
		{
			const string __id = "dateToString.(Ljava/util/Date;Ljava/text/SimpleDateFormat;)Ljava/lang/String;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue ((date == null) ? IntPtr.Zero : ((global::Java.Lang.Object) date).Handle);
			__args [1] = new JniArgumentValue ((dateFormat == null) ? IntPtr.Zero : ((global::Java.Lang.Object) dateFormat).Handle);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			// GetString turns the returned Java string into a managed string and releases the
			// local reference.
			var __rsval = JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			// No try/finally here: no temporary reference was created, and KeepAlive only has to
			// run after the call.
			global::System.GC.KeepAlive (date);
			global::System.GC.KeepAlive (dateFormat);
			return __rsval;
		}

		/// <java-name>
		/// formattedDate
		/// </java-name>
		[global::Android.Runtime.Register ("formattedDate", "(Ljava/lang/String;)Ljava/lang/String;", "")]
		public static unsafe string? FormattedDate (string? dateString)
		{
			const string __id = "formattedDate.(Ljava/lang/String;)Ljava/lang/String;";
			// The temporary Java copy of dateString is freed in finally, even when the Java method
			// throws.
			var native_dateString = JNIEnv.NewString (dateString);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_dateString);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// The Java result string is converted, and its local reference released, in one
				// step.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_dateString);
			}
		}

		/// <java-name>
		/// formattedTime
		/// </java-name>
		[global::Android.Runtime.Register ("formattedTime", "(Ljava/lang/String;)Ljava/lang/String;", "")]
		public static unsafe string? FormattedTime (string? dateString)
		{
			// Same shape as FormattedDate; only the Java method called is different.
			const string __id = "formattedTime.(Ljava/lang/String;)Ljava/lang/String;";
			var native_dateString = JNIEnv.NewString (dateString);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_dateString);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_dateString);
			}
		}
	}
}
