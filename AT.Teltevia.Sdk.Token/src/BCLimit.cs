/*
 * Exposes a Java object holding a BCLimitValue, a BCLimitVelocity and an int per_tx to managed
 * code by forwarding each call over JNI to its Java peer. A managed instance either wraps an
 * existing Java reference through the internal constructor or creates a new Java object through
 * the public one. Every member then resolves its Java method by name and signature through the
 * shared static _members table. WriteToParcel and the nested Creator let Android's Parcel
 * machinery write instances out and rebuild them.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Token {
	[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCLimit", DoNotGenerateAcw=true)]
	public sealed class BCLimit : global::Java.Lang.Object, global::Android.OS.IParcelable {
		/// <summary>
		/// Returns the JNI handle of the Java class, taken from _members; `new` hides the class_ref
		/// inherited from Java.Lang.Object.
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
		/// Along with ThresholdType, tells the Java.Lang.Object base which Java class and managed
		/// type this binding stands for.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when a Java reference already exists. `transfer` decides whether the wrapper takes
		/// over that JNI reference or leaves ownership with the caller.
		/// </summary>
		internal BCLimit (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{}

		/// <summary>
		/// Single lookup table for the Java class path. Every constructor, getter and method below
		/// resolves its Java member through it, so the path must match the Java class exactly.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/token/BCLimit", typeof (BCLimit));

		[global::Android.Runtime.Register (".ctor", "(Lat/teltevia/sdk/token/BCLimitValue;Lat/teltevia/sdk/token/BCLimitVelocity;I)V", "")]
		public unsafe BCLimit (global::AT.Teltevia.Sdk.Token.BCLimitValue? value, global::AT.Teltevia.Sdk.Token.BCLimitVelocity? velocity, int per_tx) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means this managed object is already attached to a Java instance,
			// so building a second Java object here would orphan one of them.
			if (Handle != IntPtr.Zero)
				return;

			// Argument order must match the JNI signature: value, velocity, int. A null managed
			// argument is passed as a null Java reference (IntPtr.Zero).
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [3];
			__args [0] = new global::Java.Interop.JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
			__args [1] = new global::Java.Interop.JniArgumentValue ((velocity == null) ? IntPtr.Zero : ((global::Java.Lang.Object) velocity).Handle);
			__args [2] = new global::Java.Interop.JniArgumentValue (per_tx);
			// StartCreateInstance allocates the Java object, SetHandle adopts its local reference,
			// and FinishCreateInstance runs the Java constructor with __args. Attaching the handle
			// in between means the managed object already wraps the instance while its constructor
			// runs.
			global::Java.Interop.JniObjectReference __result = _members.InstanceMethods.StartCreateInstance ("(Lat/teltevia/sdk/token/BCLimitValue;Lat/teltevia/sdk/token/BCLimitVelocity;I)V", GetType (), __args);
			SetHandle (__result.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(Lat/teltevia/sdk/token/BCLimitValue;Lat/teltevia/sdk/token/BCLimitVelocity;I)V", this, __args);
			// Keeps the argument wrappers reachable until the JNI call has used their raw handles;
			// otherwise a collection could release a handle still in use.
			GC.KeepAlive (value);
			GC.KeepAlive (velocity);
		}

		public unsafe int Per_tx {
			[global::Android.Runtime.Register ("getPer_tx", "()I", "")]
			get {
				const string __id = "getPer_tx.()I";
				try {
					// The call is nonvirtual, so it runs this class's Java getPer_tx directly; the
					// class is sealed, so no managed override is skipped.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				} finally {
				}
			}
		}

		public unsafe global::AT.Teltevia.Sdk.Token.BCLimitValue Value {
			[global::Android.Runtime.Register ("getValue", "()Lat/teltevia/sdk/token/BCLimitValue;", "")]
			get {
				const string __id = "getValue.()Lat/teltevia/sdk/token/BCLimitValue;";
				try {
					// GetObject takes ownership of the returned local reference and hands back a
					// managed wrapper. The trailing ! only silences nullability warnings and
					// performs no check.
					return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCLimitValue> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}

		public unsafe global::AT.Teltevia.Sdk.Token.BCLimitVelocity Velocity {
			[global::Android.Runtime.Register ("getVelocity", "()Lat/teltevia/sdk/token/BCLimitVelocity;", "")]
			get {
				const string __id = "getVelocity.()Lat/teltevia/sdk/token/BCLimitVelocity;";
				try {
					// Converts the Java result the same way as Value, but to BCLimitVelocity.
					return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCLimitVelocity> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCLimit']/method[@name='component1' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component1", "()Lat/teltevia/sdk/token/BCLimitValue;", "")]
		public unsafe global::AT.Teltevia.Sdk.Token.BCLimitValue Component1 ()
		{
			// Returns the same type as Value but through the Java method component1; the result is
			// wrapped the same way.
			const string __id = "component1.()Lat/teltevia/sdk/token/BCLimitValue;";
			try {
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCLimitValue> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCLimit']/method[@name='component2' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component2", "()Lat/teltevia/sdk/token/BCLimitVelocity;", "")]
		public unsafe global::AT.Teltevia.Sdk.Token.BCLimitVelocity Component2 ()
		{
			// Mirrors Velocity through component2.
			const string __id = "component2.()Lat/teltevia/sdk/token/BCLimitVelocity;";
			try {
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCLimitVelocity> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCLimit']/method[@name='component3' and count(parameter)=0]"
		[global::Android.Runtime.Register ("component3", "()I", "")]
		public unsafe int Component3 ()
		{
			// Mirrors Per_tx through component3 and returns the Java int unchanged.
			const string __id = "component3.()I";
			try {
				return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCLimit']/method[@name='copy' and count(parameter)=3 and parameter[1][@type='at.teltevia.sdk.token.BCLimitValue'] and parameter[2][@type='at.teltevia.sdk.token.BCLimitVelocity'] and parameter[3][@type='int']]"
		[global::Android.Runtime.Register ("copy", "(Lat/teltevia/sdk/token/BCLimitValue;Lat/teltevia/sdk/token/BCLimitVelocity;I)Lat/teltevia/sdk/token/BCLimit;", "")]
		public unsafe global::AT.Teltevia.Sdk.Token.BCLimit Copy (global::AT.Teltevia.Sdk.Token.BCLimitValue? value, global::AT.Teltevia.Sdk.Token.BCLimitVelocity? velocity, int per_tx)
		{
			// The signature string must list the three parameter types in the same order as the
			// constructor's and return a BCLimit.
			const string __id = "copy.(Lat/teltevia/sdk/token/BCLimitValue;Lat/teltevia/sdk/token/BCLimitVelocity;I)Lat/teltevia/sdk/token/BCLimit;";
			try {
				// Packs arguments with the same order and null handling as the constructor. The
				// KeepAlive calls sit in finally, so the wrappers stay reachable even if the Java
				// call throws.
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [3];
				__args [0] = new global::Java.Interop.JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				__args [1] = new global::Java.Interop.JniArgumentValue ((velocity == null) ? IntPtr.Zero : ((global::Java.Lang.Object) velocity).Handle);
				__args [2] = new global::Java.Interop.JniArgumentValue (per_tx);
				// The Java return is wrapped as a BCLimit with ownership of its local reference
				// taken, like the getters.
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCLimit> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				GC.KeepAlive (value);
				GC.KeepAlive (velocity);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCLimit']/method[@name='describeContents' and count(parameter)=0]"
		[global::Android.Runtime.Register ("describeContents", "()I", "")]
		public unsafe int DescribeContents ()
		{
			const string __id = "describeContents.()I";
			try {
				// describeContents belongs to the Parcelable interface, so it goes through an
				// abstract-method invoke rather than the nonvirtual one used for the class's own
				// getters.
				return _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCLimit']/method[@name='writeToParcel' and count(parameter)=2 and parameter[1][@type='android.os.Parcel'] and parameter[2][@type='int']]"
		[global::Android.Runtime.Register ("writeToParcel", "(Landroid/os/Parcel;I)V", "")]
		public unsafe void WriteToParcel (global::Android.OS.Parcel? parcel, [global::Android.Runtime.GeneratedEnum] global::Android.OS.ParcelableWriteFlags flags)
		{
			const string __id = "writeToParcel.(Landroid/os/Parcel;I)V";
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [2];
				__args [0] = new global::Java.Interop.JniArgumentValue ((parcel == null) ? IntPtr.Zero : ((global::Java.Lang.Object) parcel).Handle);
				// The Java signature takes an int, so the flags enum is passed as its underlying
				// integer value.
				__args [1] = new global::Java.Interop.JniArgumentValue ((int) flags);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				// Keeps the Parcel wrapper alive until the Java side has finished writing into it.
				GC.KeepAlive (parcel);
			}
		}

		/// <summary>
		/// Managed view of the nested Java class that Android's Parcel machinery uses to rebuild
		/// BCLimit instances and to allocate arrays of them.
		/// </summary>
		[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCLimit$Creator", DoNotGenerateAcw=true)]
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

			internal Creator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{}

			/// <summary>
			/// Has its own lookup table keyed by the nested class path with `$`, separate from the
			/// outer class's _members.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/token/BCLimit$Creator", typeof (BCLimit.Creator));

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe Creator () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Same guard as the outer constructor: skip creation when a Java instance is
				// already attached.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// The no-argument Java constructor is used, so null is passed for the argument
					// block in both start and finish steps.
					global::Java.Interop.JniObjectReference __result = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
					SetHandle (__result.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
				} finally {
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCLimit.Creator']/method[@name='createFromParcel' and count(parameter)=1 and parameter[1][@type='android.os.Parcel']]"
			[global::Android.Runtime.Register ("createFromParcel", "(Landroid/os/Parcel;)Ljava/lang/Object;", "")]
			public unsafe global::Java.Lang.Object CreateFromParcel (global::Android.OS.Parcel? @in)
			{
				const string __id = "createFromParcel.(Landroid/os/Parcel;)Ljava/lang/Object;";
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new global::Java.Interop.JniArgumentValue ((@in == null) ? IntPtr.Zero : ((global::Java.Lang.Object) @in).Handle);
					// Returned as a plain Java.Lang.Object because the Java signature returns
					// Object. A caller needing a BCLimit must convert the result itself.
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
					// Keeps the Parcel wrapper reachable until createFromParcel has finished
					// reading from it.
					GC.KeepAlive (@in);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCLimit.Creator']/method[@name='newArray' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("newArray", "(I)[Ljava/lang/Object;", "")]
			public unsafe global::Java.Lang.Object[]? NewArray (int size)
			{
				const string __id = "newArray.(I)[Ljava/lang/Object;";
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new global::Java.Interop.JniArgumentValue (size);
					// JNIEnv.GetArray takes over the returned local reference and copies the Java
					// array into a managed Java.Lang.Object[]. The return type is nullable because
					// the Java array reference may be null.
					return (global::Java.Lang.Object[]?) global::Android.Runtime.JNIEnv.GetArray (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Java.Lang.Object));
				} finally {
				}
			}

		}
	}
}
