/*
 * Exposes the Java enum BCTransactionType to .NET with four constants, a string value per
 * constant, lookup by name, the full list of constants and Android Parcel support. Each constant
 * property reads the Java static field on every access and maps the returned reference to a
 * managed peer. Instance and static calls go through the shared _members table, using JNI
 * signatures that must match the Java members exactly. Values are written out through
 * WriteToParcel. The nested Creator wraps the Java object that rebuilds values from a Parcel and
 * allocates arrays for them.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Token {
	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCTransactionType']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCTransactionType", DoNotGenerateAcw=true)]
	public sealed class BCTransactionType : global::Java.Lang.Enum, global::Android.OS.IParcelable {
		/// <summary>
		/// Peer-members table for the Java enum class; the constant getters, instance calls and
		/// static calls all resolve through it.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/token/BCTransactionType", typeof (BCTransactionType));

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCTransactionType']/field[@name='ECM']"
		[Register ("ECM")]
		public static global::AT.Teltevia.Sdk.Token.BCTransactionType Ecm {
			// The descriptor is the field name, a dot and the field's JNI type; if it does not
			// match the Java field, the lookup fails at run time. TransferLocalRef hands the local
			// reference to GetObject, so nothing is left to delete here.
			get {
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCTransactionType> (_members.StaticFields.GetObjectValue ("ECM.Lat/teltevia/sdk/token/BCTransactionType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCTransactionType']/field[@name='POS']"
		[Register ("POS")]
		public static global::AT.Teltevia.Sdk.Token.BCTransactionType Pos {
			get {
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCTransactionType> (_members.StaticFields.GetObjectValue ("POS.Lat/teltevia/sdk/token/BCTransactionType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCTransactionType']/field[@name='UNKNOWN']"
		[Register ("UNKNOWN")]
		public static global::AT.Teltevia.Sdk.Token.BCTransactionType Unknown {
			get {
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCTransactionType> (_members.StaticFields.GetObjectValue ("UNKNOWN.Lat/teltevia/sdk/token/BCTransactionType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCTransactionType']/field[@name='VMT']"
		[Register ("VMT")]
		public static global::AT.Teltevia.Sdk.Token.BCTransactionType Vmt {
			get {
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCTransactionType> (_members.StaticFields.GetObjectValue ("VMT.Lat/teltevia/sdk/token/BCTransactionType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// The new modifier hides the base enum's class_ref and returns this enum's JNI class
		/// handle.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports this class and managed type to the Java.Lang.Object base so that it can tell
		/// this exact type apart from a subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Only wraps an existing Java enum object; the class offers no public constructor, because
		/// constants exist only on the Java side.
		/// </summary>
		internal BCTransactionType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCTransactionType']/method[@name='getValue' and count(parameter)=0]"
		public unsafe string Value {
			[Register ("getValue", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getValue.()Ljava/lang/String;";
				// Calls getValue nonvirtually, then turns the returned Java string into a .NET
				// string, with GetString taking over the local reference.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCTransactionType']/method[@name='describeContents' and count(parameter)=0]"
		[Register ("describeContents", "()I", "")]
		public unsafe int DescribeContents ()
		{
			const string __id = "describeContents.()I";
			// Uses the abstract-method path, so dispatch is virtual and any Java override of
			// describeContents is the one that runs.
			return _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCTransactionType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lat/teltevia/sdk/token/BCTransactionType;", "")]
		public static unsafe global::AT.Teltevia.Sdk.Token.BCTransactionType ValueOf (string p0)
		{
			// The Java copy of the name is made before the try, so the finally block only frees a
			// reference that exists.
			var native_p0 = JNIEnv.NewString (p0);
			const string __id = "valueOf.(Ljava/lang/String;)Lat/teltevia/sdk/token/BCTransactionType;";
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// A static call on the enum class; a name that matches no constant makes Java's
				// valueOf throw, and that error reaches .NET as an exception, not as a null
				// result.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCTransactionType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCTransactionType']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lat/teltevia/sdk/token/BCTransactionType;", "")]
		public static unsafe global::AT.Teltevia.Sdk.Token.BCTransactionType[] Values ()
		{
			const string __id = "values.()[Lat/teltevia/sdk/token/BCTransactionType;";
			// Java's values() returns a new array on each call; GetArray builds a managed array of
			// peers from it and takes over the local reference.
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			return (global::AT.Teltevia.Sdk.Token.BCTransactionType[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::AT.Teltevia.Sdk.Token.BCTransactionType));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCTransactionType']/method[@name='writeToParcel' and count(parameter)=2 and parameter[1][@type='android.os.Parcel'] and parameter[2][@type='int']]"
		[Register ("writeToParcel", "(Landroid/os/Parcel;I)V", "")]
		public unsafe void WriteToParcel (global::Android.OS.Parcel parcel, [global::Android.Runtime.GeneratedEnum] global::Android.OS.ParcelableWriteFlags flags)
		{
			const string __id = "writeToParcel.(Landroid/os/Parcel;I)V";
			var __args = stackalloc JniArgumentValue [2];
			// A null parcel is not rejected here but passed to Java as a null reference.
			__args [0] = new JniArgumentValue (parcel == null ? IntPtr.Zero : ((global::Java.Lang.Object) parcel).Handle);
			__args [1] = new JniArgumentValue ((int) flags);
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			// Keeps the managed Parcel peer reachable until the Java call returns, so its handle
			// stays valid for the whole call.
			GC.KeepAlive (parcel);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCTransactionType.Creator']"
		[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCTransactionType$Creator", DoNotGenerateAcw=true)]
		public sealed class Creator : global::Java.Lang.Object, global::Android.OS.IParcelableCreator {
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			internal Creator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
			/// <summary>
			/// Peer table for the nested Java class BCTransactionType$Creator. Nested inside
			/// BCTransactionType, this _members shadows the outer table, so every call in Creator
			/// resolves against the Creator class.
			/// </summary>
			static readonly global::Java.Interop.JniPeerMembers _members =  new XAPeerMembers ("at/teltevia/sdk/token/BCTransactionType$Creator", typeof (Creator));
			// Metadata.xml XPath constructor reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCTransactionType.Creator']/constructor[@name='BCTransactionType.Creator' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			public unsafe Creator () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Returns early when a handle is already bound, so no second Java Creator is
				// allocated.
				if (Handle != IntPtr.Zero)
					return;

				// Allocate first, bind the handle, then run the no-argument Java constructor;
				// FinishCreateInstance needs the bound handle.
				var __r  = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCTransactionType.Creator']/method[@name='createFromParcel' and count(parameter)=1 and parameter[1][@type='android.os.Parcel']]"
			[Register ("createFromParcel", "(Landroid/os/Parcel;)Ljava/lang/Object;", "")]
			public unsafe global::Java.Lang.Object? CreateFromParcel (global::Android.OS.Parcel? @in)
			{
				const string __id = "createFromParcel.(Landroid/os/Parcel;)Ljava/lang/Object;";
				var __args = stackalloc JniArgumentValue [1];
				// A null parcel is forwarded to Java as a null reference.
				__args [0] = new JniArgumentValue (@in == null ? IntPtr.Zero : ((global::Java.Lang.Object) @in).Handle);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				// The result is typed only as Java.Lang.Object; a caller that needs a
				// BCTransactionType has to convert it.
				var __ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				// Keeps the Parcel peer alive until after the Java call, so its handle cannot be
				// collected during the call.
				GC.KeepAlive (@in);
				return __ret;
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCTransactionType.Creator']/method[@name='newArray' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("newArray", "(I)[Ljava/lang/Object;", "")]
			public unsafe global::Java.Lang.Object[]? NewArray (int size)
			{
				const string __id = "newArray.(I)[Ljava/lang/Object;";
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (size);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				// The size goes to Java unchecked; the Java array that comes back is turned into a
				// managed Java.Lang.Object array, with GetArray taking over the reference.
				return (global::Java.Lang.Object[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Java.Lang.Object));
			}

		}
	}
}
