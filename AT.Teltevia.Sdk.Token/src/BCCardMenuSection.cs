/*
 * Wraps the Java class BCCardMenuSection, a Parcelable section holding a unique ID, a display
 * name, an icon URL and a java.util.LinkedList of items, together with its nested Parcelable
 * creator. Strings are converted to Java local references before each call and deleted in finally
 * blocks, while the LinkedList is passed by handle and kept alive until the call ends. Reads go
 * straight to Java every time, and IconUrl is the only property with a setter. Copy builds a new
 * section from four supplied values, and Creator turns a Parcel back into an object or makes an
 * array.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Token {
	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSection']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCCardMenuSection", DoNotGenerateAcw=true)]
	public sealed class BCCardMenuSection : global::Java.Lang.Object, global::Android.OS.IParcelable {
		/// <summary>
		/// Caches the Java class and every method ID this wrapper uses, keyed by the __id strings
		/// below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/token/BCCardMenuSection", typeof (BCCardMenuSection));

		internal static IntPtr class_ref {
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

		/// <summary>
		/// Used by the runtime to wrap an existing Java section; transfer says whether this wrapper
		/// owns the given reference.
		/// </summary>
		internal BCCardMenuSection (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		// Metadata.xml XPath constructor reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSection']/constructor[@name='BCCardMenuSection' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.util.LinkedList']]"
		[Register (".ctor", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/util/LinkedList;)V", "")]
		public unsafe BCCardMenuSection (string uniqueId, string displayName, string iconUrl, global::Java.Util.LinkedList? items)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means Java is already constructing this object and bound it to this
			// wrapper, so the four-argument Java constructor must not run a second time.
			if (Handle != IntPtr.Zero)
				return;

			// Each string becomes a Java local reference before the try, and all three are deleted
			// in the finally block once the constructor has run; a null string becomes a null
			// reference, and the Java constructor decides whether to accept it.
			IntPtr native_uniqueId = global::Android.Runtime.JNIEnv.NewString (uniqueId);
			IntPtr native_displayName = global::Android.Runtime.JNIEnv.NewString (displayName);
			IntPtr native_iconUrl = global::Android.Runtime.JNIEnv.NewString (iconUrl);
			try {
				const string __id = "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/util/LinkedList;)V";
				var __jnienv = stackalloc JniArgumentValue [4];
				__jnienv [0] = new JniArgumentValue (native_uniqueId);
				__jnienv [1] = new JniArgumentValue (native_displayName);
				__jnienv [2] = new JniArgumentValue (native_iconUrl);
				// Items is passed as the handle of the existing Java list, so the Java constructor
				// receives that list object itself rather than a copy made here; a null list goes
				// as a null reference.
				__jnienv [3] = new JniArgumentValue ((items == null) ? IntPtr.Zero : ((global::Java.Lang.Object) items).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __jnienv);
				// StartCreateInstance makes the Java instance, SetHandle binds it here with
				// ownership of the local reference, and FinishCreateInstance then runs the
				// four-argument constructor; the steps must stay in this order.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __jnienv);
			} finally {
				// Deleting inside finally releases the three string references even if
				// construction throws; the managed strings themselves are not affected.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_uniqueId);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_displayName);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_iconUrl);
				// Keeping the list wrapper alive until here means its handle stayed valid for the
				// whole JNI call.
				GC.KeepAlive (items);
			}
		}

		public unsafe string? DisplayName {
			// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSection']/method[@name='getDisplayName' and count(parameter)=0]"
			[Register ("getDisplayName", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getDisplayName.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// Converts the returned Java string to a managed string and frees the local
				// reference; a null Java string gives null.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Both accessors go to Java; the getter reads the current icon URL and the setter replaces
		/// it on the Java object.
		/// </summary>
		public unsafe string? IconUrl {
			// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSection']/method[@name='getIconUrl' and count(parameter)=0]"
			[Register ("getIconUrl", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getIconUrl.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSection']/method[@name='setIconUrl' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setIconUrl", "(Ljava/lang/String;)V", "")]
			set {
				const string __id = "setIconUrl.(Ljava/lang/String;)V";
				// The value becomes a local Java string that is freed in finally whether
				// setIconUrl succeeds or throws; null is sent as a null reference.
				IntPtr native_value = global::Android.Runtime.JNIEnv.NewString (value);
				try {
					var __jnienv = stackalloc JniArgumentValue [1];
					__jnienv [0] = new JniArgumentValue (native_value);
					// Calls setIconUrl exactly as BCCardMenuSection declares it; the class is
					// sealed, so no managed override can exist.
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __jnienv);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		public unsafe global::Java.Util.LinkedList? Items {
			// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSection']/method[@name='getItems' and count(parameter)=0]"
			[Register ("getItems", "()Ljava/util/LinkedList;", "")]
			get {
				const string __id = "getItems.()Ljava/util/LinkedList;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// Wraps whatever list reference Java returns and makes no managed copy, so changes
				// through this wrapper act on that Java list; a null handle gives null.
				return global::Java.Lang.Object.GetObject<global::Java.Util.LinkedList> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe string? UniqueId {
			// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSection']/method[@name='getUniqueId' and count(parameter)=0]"
			[Register ("getUniqueId", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getUniqueId.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// Reads the unique ID from Java on each access and converts it to a managed
				// string; null stays null.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSection']/method[@name='component1' and count(parameter)=0]"
		[Register ("component1", "()Ljava/lang/String;", "")]
		public unsafe string? Component1 ()
		{
			// Calls Java component1 and converts its string result; which of the section's values
			// it returns is decided on the Java side.
			const string __id = "component1.()Ljava/lang/String;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSection']/method[@name='component2' and count(parameter)=0]"
		[Register ("component2", "()Ljava/lang/String;", "")]
		public unsafe string? Component2 ()
		{
			// Calls Java component2 and converts its string result in the same way as Component1.
			const string __id = "component2.()Ljava/lang/String;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSection']/method[@name='component3' and count(parameter)=0]"
		[Register ("component3", "()Ljava/lang/String;", "")]
		public unsafe string? Component3 ()
		{
			// Calls Java component3 and converts its string result; a null Java string gives null.
			const string __id = "component3.()Ljava/lang/String;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSection']/method[@name='component4' and count(parameter)=0]"
		[Register ("component4", "()Ljava/util/LinkedList;", "")]
		public unsafe global::Java.Util.LinkedList? Component4 ()
		{
			// Calls Java component4 and wraps the LinkedList it returns without copying it.
			const string __id = "component4.()Ljava/util/LinkedList;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Java.Util.LinkedList> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSection']/method[@name='copy' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.util.LinkedList']]"
		[Register ("copy", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/util/LinkedList;)Lat/teltevia/sdk/token/BCCardMenuSection;", "")]
		public unsafe global::AT.Teltevia.Sdk.Token.BCCardMenuSection Copy (string? uniqueId, string? displayName, string? iconUrl, global::Java.Util.LinkedList? items)
		{
			// Asks Java for a new section built from the four given values; the managed side does
			// not read this instance's own values, so each one must be passed in.
			const string __id = "copy.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/util/LinkedList;)Lat/teltevia/sdk/token/BCCardMenuSection;";
			IntPtr native_uniqueId = global::Android.Runtime.JNIEnv.NewString (uniqueId);
			IntPtr native_displayName = global::Android.Runtime.JNIEnv.NewString (displayName);
			IntPtr native_iconUrl = global::Android.Runtime.JNIEnv.NewString (iconUrl);
			try {
				var __jnienv = stackalloc JniArgumentValue [4];
				__jnienv [0] = new JniArgumentValue (native_uniqueId);
				__jnienv [1] = new JniArgumentValue (native_displayName);
				__jnienv [2] = new JniArgumentValue (native_iconUrl);
				__jnienv [3] = new JniArgumentValue ((items == null) ? IntPtr.Zero : ((global::Java.Lang.Object) items).Handle);
				// The three string references and the list handle stay valid until the finally
				// block, which runs only after this call has returned or thrown.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __jnienv);
				// Wraps the returned Java section and frees its local reference; a null handle
				// gives null despite the non-nullable return type.
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCCardMenuSection> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_uniqueId);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_displayName);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_iconUrl);
				// Keeps the list wrapper alive until the Java copy call is done with its handle.
				GC.KeepAlive (items);
			}
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='android.os']/interface[@name='Parcelable']/method[@name='describeContents' and count(parameter)=0]"
		[Register ("describeContents", "()I", "")]
		public unsafe int DescribeContents ()
		{
			const string __id = "describeContents.()I";
			// Uses normal virtual dispatch for the Parcelable interface method and returns the
			// Java int unchanged.
			var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
			return __rm;
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='android.os']/interface[@name='Parcelable']/method[@name='writeToParcel' and count(parameter)=2 and parameter[1][@type='android.os.Parcel'] and parameter[2][@type='int']]"
		[Register ("writeToParcel", "(Landroid/os/Parcel;I)V", "")]
		public unsafe void WriteToParcel (global::Android.OS.Parcel parcel, [global::Android.Runtime.GeneratedEnum] global::Android.OS.ParcelableWriteFlags flags)
		{
			const string __id = "writeToParcel.(Landroid/os/Parcel;I)V";
			var __jnienv = stackalloc JniArgumentValue [2];
			__jnienv [0] = new JniArgumentValue ((parcel == null) ? IntPtr.Zero : ((global::Java.Lang.Object) parcel).Handle);
			__jnienv [1] = new JniArgumentValue ((int) flags);
			// Java writes this section into the parcel; a Java exception here surfaces as a
			// managed exception.
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __jnienv);
			// Keeps the Parcel wrapper alive until Java has finished writing into it.
			GC.KeepAlive (parcel);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSection.Creator']"
		[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCCardMenuSection$Creator", DoNotGenerateAcw=true)]
		public sealed class Creator : global::Java.Lang.Object, global::Android.OS.IParcelableCreator {
			/// <summary>
			/// Separate table for the nested Java class BCCardMenuSection$Creator; it does not
			/// share the outer class's cached IDs.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/token/BCCardMenuSection$Creator", typeof (BCCardMenuSection.Creator));

			internal static IntPtr class_ref {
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

			/// <summary>
			/// Used by the runtime to wrap an existing Java creator object.
			/// </summary>
			internal Creator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSection.Creator']/constructor[@name='BCCardMenuSection.Creator' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			public unsafe Creator ()
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Skips creating a Java creator when Java has already bound an instance to this
				// wrapper.
				if (Handle != IntPtr.Zero)
					return;

				const string __id = "()V";
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
				// The handle must be bound before FinishCreateInstance runs the no-argument Java
				// constructor.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			}

			// Metadata.xml XPath interface reference: path="/api/package[@name='android.os']/interface[@name='Parcelable.Creator']/method[@name='createFromParcel' and count(parameter)=1 and parameter[1][@type='android.os.Parcel']]"
			[Register ("createFromParcel", "(Landroid/os/Parcel;)Ljava/lang/Object;", "")]
			public unsafe global::Java.Lang.Object? CreateFromParcel (global::Android.OS.Parcel @in)
			{
				const string __id = "createFromParcel.(Landroid/os/Parcel;)Ljava/lang/Object;";
				var __jnienv = stackalloc JniArgumentValue [1];
				// A null Parcel goes to Java as a null reference rather than being rejected here.
				__jnienv [0] = new JniArgumentValue ((@in == null) ? IntPtr.Zero : ((global::Java.Lang.Object) @in).Handle);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __jnienv);
				// The result is typed only as Java.Lang.Object; callers cast it to whatever the
				// Java creator builds, and null stays null.
				var __ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				// Keeps the Parcel wrapper alive until Java has finished reading from it.
				GC.KeepAlive (@in);
				return __ret;
			}

			// Metadata.xml XPath interface reference: path="/api/package[@name='android.os']/interface[@name='Parcelable.Creator']/method[@name='newArray' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("newArray", "(I)[Ljava/lang/Object;", "")]
			public unsafe global::Java.Lang.Object?[] NewArray (int size)
			{
				const string __id = "newArray.(I)[Ljava/lang/Object;";
				var __jnienv = stackalloc JniArgumentValue [1];
				__jnienv [0] = new JniArgumentValue (size);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __jnienv);
				// Copies the Java array into a new managed array of Java.Lang.Object; the ! only
				// affects nullability checking.
				return (global::Java.Lang.Object?[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Java.Lang.Object))!;
			}
		}
	}
}
