/*
 * Lets managed code call the Java connection callback's didConnect and didDisconnect methods on a
 * Java object through JNI, and lets Java calls on that callback reach a managed implementation.
 * Construction checks that the handle is an instance of the callback interface, then holds a
 * global reference to the object's runtime class in class_ref. Each outgoing call looks up its
 * method ID against that class the first time and then reuses it. It passes the two arguments as
 * raw handles. The static n_ handlers work the other way, turning JNI handles back into managed
 * peers before calling the interface method. Dispose releases the class reference and then hands
 * off to the base dispose.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Bluetooth {

	/// <summary>
	/// DoNotGenerateAcw=true means no Java wrapper class is produced for this type; it only fronts
	/// Java objects that already implement the nested interface named here.
	/// </summary>
	[global::Android.Runtime.Register ("at/teltevia/sdk/bluetooth/BCVendingMachine$BCVendingMachineConnectionCallback", DoNotGenerateAcw=true)]
	internal class IBCVendingMachineBCVendingMachineConnectionCallbackInvoker : global::Java.Lang.Object, global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineBCVendingMachineConnectionCallback {
		/// <summary>
		/// Peer member table keyed by the interface's JNI name; it supplies java_class_ref and the
		/// managed peer type, but outgoing calls resolve against class_ref instead.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/bluetooth/BCVendingMachine$BCVendingMachineConnectionCallback", typeof (IBCVendingMachineBCVendingMachineConnectionCallbackInvoker));

		/// <summary>
		/// Global reference to the wrapped object's concrete class, owned by this instance; it
		/// stays valid across JNI frames until Dispose deletes it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// The interface class itself, used by Validate for the instance check.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Base dispatch uses the concrete runtime class held in class_ref rather than the
		/// interface.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public static global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineBCVendingMachineConnectionCallback GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineBCVendingMachineConnectionCallback> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the base constructor argument, so a handle whose object does not implement
		/// the interface throws InvalidCastException before any peer is set up.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "at.teltevia.sdk.bluetooth.BCVendingMachine.BCVendingMachineConnectionCallback"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The zero check and reset make a second Dispose a no-op instead of deleting the same
			// global reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IBCVendingMachineBCVendingMachineConnectionCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass yields a local reference that dies with the current JNI frame, so it
			// is promoted to a global one and the local is freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Cached on first request so every registration reuses the same delegate.
		/// </summary>
		static Delegate? cb_didConnect_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_;
#pragma warning disable 0169
		static Delegate GetDidConnect_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_Handler ()
		{
			if (cb_didConnect_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_ == null)
				cb_didConnect_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_DidConnect_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_);
			return cb_didConnect_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_;
		}

		/// <summary>
		/// DoNotTransfer because Java keeps ownership of the incoming references; p1 is null when
		/// no exception was supplied, and then DidConnect receives null.
		/// </summary>
		static void n_DidConnect_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineBCVendingMachineConnectionCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineBCVendingMachineConnectionCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachine? p0 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachine> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Lang.Exception? p1 = global::Java.Lang.Object.GetObject<global::Java.Lang.Exception> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.DidConnect (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_didConnect_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_;
		public unsafe void DidConnect (global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachine p0, global::Java.Lang.Exception? p1)
		{
			// The method ID is resolved against the concrete class with the signature
			// (BCVendingMachine, Exception) returning void, then cached per instance.
			if (id_didConnect_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_ == IntPtr.Zero)
				id_didConnect_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_ = JNIEnv.GetMethodID (class_ref, "didConnect", "(Lat/teltevia/sdk/bluetooth/BCVendingMachine;Ljava/lang/Exception;)V");
			JValue* __args = stackalloc JValue [2];
			// A null argument is sent as a null Java reference (IntPtr.Zero).
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// The exception is cast to Throwable only to reach its Handle.
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Throwable) p1).Handle);
			JNIEnv.CallVoidMethod (Handle, id_didConnect_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_, __args);
		}

		/// <summary>
		/// Same lazy caching as the didConnect delegate, for didDisconnect.
		/// </summary>
		static Delegate? cb_didDisconnect_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_;
#pragma warning disable 0169
		static Delegate GetDidDisconnect_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_Handler ()
		{
			if (cb_didDisconnect_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_ == null)
				cb_didDisconnect_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_DidDisconnect_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_);
			return cb_didDisconnect_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_;
		}

		/// <summary>
		/// Mirrors the didConnect handler: references stay owned by Java, and a null exception
		/// passes through as null.
		/// </summary>
		static void n_DidDisconnect_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineBCVendingMachineConnectionCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineBCVendingMachineConnectionCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachine? p0 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachine> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Lang.Exception? p1 = global::Java.Lang.Object.GetObject<global::Java.Lang.Exception> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.DidDisconnect (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_didDisconnect_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_;
		public unsafe void DidDisconnect (global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachine p0, global::Java.Lang.Exception? p1)
		{
			// Looked up once per instance with the same parameter signature as didConnect, but by
			// the name didDisconnect.
			if (id_didDisconnect_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_ == IntPtr.Zero)
				id_didDisconnect_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_ = JNIEnv.GetMethodID (class_ref, "didDisconnect", "(Lat/teltevia/sdk/bluetooth/BCVendingMachine;Ljava/lang/Exception;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Throwable) p1).Handle);
			JNIEnv.CallVoidMethod (Handle, id_didDisconnect_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_, __args);
		}

	}
}
