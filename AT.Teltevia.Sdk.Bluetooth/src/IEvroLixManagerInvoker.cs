/*
 * Lets managed code drive a Java object that implements EvroLixManager: it can check Bluetooth
 * hardware support, set a callback, and start or stop scanning for vending machines, all through
 * JNI. The constructor checks that the handle is an instance of the interface and keeps a global
 * reference to its concrete class. Each outgoing method resolves its method ID against that class
 * on first use and caches it in a per-instance field. The static n_ handlers take calls arriving
 * from Java, find the managed peer for the Java object and forward to the interface method.
 * Dispose frees the class reference before the base dispose runs.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Bluetooth {

	[global::Android.Runtime.Register ("at/teltevia/sdk/bluetooth/EvroLixManager", DoNotGenerateAcw=true)]
	internal class IEvroLixManagerInvoker : global::Java.Lang.Object, global::AT.Teltevia.Sdk.Bluetooth.IEvroLixManager {
		/// <summary>
		/// Supplies java_class_ref for validation and the managed peer type; outgoing calls use
		/// class_ref instead.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/bluetooth/EvroLixManager", typeof (IEvroLixManagerInvoker));

		/// <summary>
		/// Owned global reference to the wrapped object's concrete class, released in Dispose.
		/// </summary>
		IntPtr class_ref;

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public static global::AT.Teltevia.Sdk.Bluetooth.IEvroLixManager GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.IEvroLixManager> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// An object not implementing EvroLixManager throws InvalidCastException before the
			// base constructor stores the handle.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.", JNIEnv.GetClassNameFromInstance (handle), "at.teltevia.sdk.bluetooth.EvroLixManager"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Zero check plus reset keep a repeated Dispose from deleting the reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IEvroLixManagerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class reference is promoted to a global one, then freed so local
			// references do not pile up.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_hardwareSupportsBluetooth;
#pragma warning disable 0169
		static Delegate GetHardwareSupportsBluetoothHandler ()
		{
			// Delegate built on first request and reused afterwards.
			if (cb_hardwareSupportsBluetooth == null)
				cb_hardwareSupportsBluetooth = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_HardwareSupportsBluetooth);
			return cb_hardwareSupportsBluetooth;
		}

		static bool n_HardwareSupportsBluetooth (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer leaves ownership of the Java this-reference with the caller; the
			// boolean result goes straight back to Java.
			global::AT.Teltevia.Sdk.Bluetooth.IEvroLixManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Bluetooth.IEvroLixManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.HardwareSupportsBluetooth ();
		}
#pragma warning restore 0169

		IntPtr id_hardwareSupportsBluetooth;
		public bool HardwareSupportsBluetooth ()
		{
			// Signature ()Z is a no-argument method returning a Java boolean.
			if (id_hardwareSupportsBluetooth == IntPtr.Zero)
				id_hardwareSupportsBluetooth = JNIEnv.GetMethodID (class_ref, "hardwareSupportsBluetooth", "()Z");
			return JNIEnv.CallBooleanMethod (Handle, id_hardwareSupportsBluetooth);
		}

		static Delegate? cb_setCallback_Lat_teltevia_sdk_bluetooth_EvroLixManager_EvroLixManagerCallback_;
#pragma warning disable 0169
		static Delegate GetSetCallback_Lat_teltevia_sdk_bluetooth_EvroLixManager_EvroLixManagerCallback_Handler ()
		{
			// Cached on first request like the other handler delegates.
			if (cb_setCallback_Lat_teltevia_sdk_bluetooth_EvroLixManager_EvroLixManagerCallback_ == null)
				cb_setCallback_Lat_teltevia_sdk_bluetooth_EvroLixManager_EvroLixManagerCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetCallback_Lat_teltevia_sdk_bluetooth_EvroLixManager_EvroLixManagerCallback_);
			return cb_setCallback_Lat_teltevia_sdk_bluetooth_EvroLixManager_EvroLixManagerCallback_;
		}

		static void n_SetCallback_Lat_teltevia_sdk_bluetooth_EvroLixManager_EvroLixManagerCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Bluetooth.IEvroLixManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Bluetooth.IEvroLixManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Java keeps ownership of the callback reference; the managed peer is looked up before
			// being passed on.
			global::AT.Teltevia.Sdk.Bluetooth.IEvroLixManagerEvroLixManagerCallback? p0 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Bluetooth.IEvroLixManagerEvroLixManagerCallback> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.SetCallback (p0);
		}
#pragma warning restore 0169

		IntPtr id_setCallback_Lat_teltevia_sdk_bluetooth_EvroLixManager_EvroLixManagerCallback_;
		public unsafe void SetCallback (global::AT.Teltevia.Sdk.Bluetooth.IEvroLixManagerEvroLixManagerCallback? p0)
		{
			if (id_setCallback_Lat_teltevia_sdk_bluetooth_EvroLixManager_EvroLixManagerCallback_ == IntPtr.Zero)
				id_setCallback_Lat_teltevia_sdk_bluetooth_EvroLixManager_EvroLixManagerCallback_ = JNIEnv.GetMethodID (class_ref, "setCallback", "(Lat/teltevia/sdk/bluetooth/EvroLixManager$EvroLixManagerCallback;)V");
			JValue* __args = stackalloc JValue [1];
			// A null callback is sent as a null Java reference.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (Handle, id_setCallback_Lat_teltevia_sdk_bluetooth_EvroLixManager_EvroLixManagerCallback_, __args);
		}

		static Delegate? cb_startScanForVendingMachines;
#pragma warning disable 0169
		static Delegate GetStartScanForVendingMachinesHandler ()
		{
			// Delegate for start scanning, created on first request and reused.
			if (cb_startScanForVendingMachines == null)
				cb_startScanForVendingMachines = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_StartScanForVendingMachines);
			return cb_startScanForVendingMachines;
		}

		static void n_StartScanForVendingMachines (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Bluetooth.IEvroLixManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Bluetooth.IEvroLixManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Takes no arguments beyond this, so only the peer lookup precedes the call.
			__this.StartScanForVendingMachines ();
		}
#pragma warning restore 0169

		IntPtr id_startScanForVendingMachines;
		public void StartScanForVendingMachines ()
		{
			if (id_startScanForVendingMachines == IntPtr.Zero)
				id_startScanForVendingMachines = JNIEnv.GetMethodID (class_ref, "startScanForVendingMachines", "()V");
			JNIEnv.CallVoidMethod (Handle, id_startScanForVendingMachines);
		}

		static Delegate? cb_stopScanForVendingMachines;
#pragma warning disable 0169
		static Delegate GetStopScanForVendingMachinesHandler ()
		{
			// Same lazy caching for stop scanning.
			if (cb_stopScanForVendingMachines == null)
				cb_stopScanForVendingMachines = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_StopScanForVendingMachines);
			return cb_stopScanForVendingMachines;
		}

		static void n_StopScanForVendingMachines (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Bluetooth.IEvroLixManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Bluetooth.IEvroLixManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Forwards the Java stopScanForVendingMachines call to the managed implementation.
			__this.StopScanForVendingMachines ();
		}
#pragma warning restore 0169

		IntPtr id_stopScanForVendingMachines;
		public void StopScanForVendingMachines ()
		{
			if (id_stopScanForVendingMachines == IntPtr.Zero)
				id_stopScanForVendingMachines = JNIEnv.GetMethodID (class_ref, "stopScanForVendingMachines", "()V");
			JNIEnv.CallVoidMethod (Handle, id_stopScanForVendingMachines);
		}

	}
}
