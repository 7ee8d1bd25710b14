/*
 * Wraps a Java class so C# code can read its amount, currency, merchant, name, products, SSID,
 * state and token, call its connect, payment, product and parcel methods, and subclass it. Calls
 * from C# go through the shared _members table, which finds each Java method by name and JNI
 * signature and passes arguments as JNI values. Strings, arrays and lists become local references
 * that each method deletes in a finally block. Calls from Java into a managed subclass take the
 * reverse path: each Register attribute names a Get...Handler, which builds and caches a delegate
 * to an n_ method, and that method finds the managed peer and calls its virtual member.
 * Constructors create the Java object only when no handle exists yet.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Bluetooth
{
	/// <summary>
	/// DoNotGenerateAcw=true keeps the build from emitting a Java callable wrapper for this type,
	/// because the Java class named in the attribute already exists and this type binds to it.
	/// </summary>
	[global::Android.Runtime.Register ("at/teltevia/sdk/bluetooth/BCVendingMachineImpl", DoNotGenerateAcw=true)]
	public class BCVendingMachineImpl : global::Java.Lang.Object, global::Android.OS.IParcelable, IBCVendingMachine {
		/// <summary>
		/// Each cb_ field caches one delegate, built on first request by its Get...Handler and null
		/// until then. The runtime asks for a handler when it registers native methods for a
		/// managed subclass that overrides the matching virtual member.
		/// </summary>
		static Delegate cb_getAmount;
		static Delegate cb_getCurrency;
		static Delegate cb_getMerchant;
		static Delegate cb_getName;
		static Delegate cb_getProducts;
		static Delegate cb_getSSID;
		static Delegate cb_getState;
		static Delegate cb_getToken;
		/// <summary>
		/// Suffixes taken from JNI type descriptors tell the overloads of a, b, c, d and e apart.
		/// For example, _Z marks boolean, _I marks int, _arrayB marks byte[], and
		/// _Ljava_lang_String_ marks String.
		/// </summary>
		static Delegate cb_a;
		static Delegate cb_a_Landroid_bluetooth_BluetoothDevice_;
		static Delegate cb_a_Lat_teltevia_sdk_bluetooth_BCVendingMachineState_;
		static Delegate cb_a_Z;
		static Delegate cb_a_arrayB;
		static Delegate cb_a_I;
		static Delegate cb_a_Ljava_lang_String_;
		static Delegate cb_a_Ljava_util_List_;
		static Delegate cb_b;
		static Delegate cb_b_I;
		static Delegate cb_b_Ljava_lang_String_;
		static Delegate cb_c;
		static Delegate cb_c_Ljava_lang_String_;
		static Delegate cb_cancelPayment;
		static Delegate cb_connect_Ljava_lang_String_;
		static Delegate cb_d;
		static Delegate cb_d_Ljava_lang_String_;
		static Delegate cb_describeContents;
		static Delegate cb_didDropProduct_Ljava_lang_Exception_;
		static Delegate cb_didSelectProduct_Lat_teltevia_sdk_bluetooth_BCVendingMachineProduct_;
		static Delegate cb_disconnect;
		static Delegate cb_e;
		static Delegate cb_e_Ljava_lang_String_;
		static Delegate cb_finalizePayment_Ljava_lang_String_Ljava_lang_String_;
		static Delegate cb_requestPayment_Ljava_lang_Exception_;
		static Delegate cb_setConnectionCallback_Lat_teltevia_sdk_bluetooth_BCVendingMachine_BCVendingMachineConnectionCallback_;
		static Delegate cb_setProductCallback_Lat_teltevia_sdk_bluetooth_BCVendingMachine_BCVendingMachineProductCallback_;
		static Delegate cb_writeToParcel_Landroid_os_Parcel_I;

		/// <summary>
		/// One table per class, shared by all instances. It resolves the Java class and its fields
		/// and methods by JNI name and signature, and every Java call in this type passes through
		/// it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/bluetooth/BCVendingMachineImpl", typeof (BCVendingMachineImpl));

		/// <summary>
		/// Reads and writes the Java instance field q, of JNI type [B (byte array), directly, with
		/// no Java getter or setter involved.
		/// </summary>
		[global::Android.Runtime.Register ("q")]
		protected global::System.Collections.Generic.IList<byte> Q {
			get {
				// GetObjectValue returns a local reference to the field's array. TransferLocalRef
				// hands ownership of that reference to the JavaArray wrapper, so this getter does
				// not delete it.
				return global::Android.Runtime.JavaArray<byte>.FromJniHandle (_members.InstanceFields.GetObjectValue ("q.[B", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// The setter converts the managed list into a new local Java byte array and stores
				// it in q. The finally block then deletes the local reference. The field holds its
				// own reference, so the array it points to stays alive.
				IntPtr native_value = global::Android.Runtime.JavaArray<byte>.ToLocalJniHandle (value);try { _members.InstanceFields.SetValue ("q.[B", this, new JniObjectReference (native_value)); } finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// JNI handle of the Java class object. The new keyword hides the base class member of the
		/// same name, so code in this type gets this class rather than java.lang.Object.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning this type's table makes base-class helpers resolve fields and methods on this
		/// Java class instead of on java.lang.Object.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Tells the runtime which Java class and managed type this binding stops at when it
		/// decides between virtual and non-virtual dispatch for instances of subclasses.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists, for example when GetObject meets a reference
		/// that has no managed peer yet. The transfer argument says whether the wrapper takes over
		/// the given reference or leaves it with the caller.
		/// </summary>
		protected BCVendingMachineImpl (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Named as the third argument of the Register attribute on Amount's getter.
		/// JNINativeWrapper.CreateDelegate wraps n_GetAmount so that a managed exception is raised
		/// in Java instead of crossing the JNI boundary unhandled.
		/// </summary>
		static Delegate GetGetAmountHandler ()
		{
			if (cb_getAmount == null)
				cb_getAmount = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetAmount);
			return cb_getAmount;
		}

		/// <summary>
		/// Entry point from Java. It resolves native__this to its managed peer and reads Amount,
		/// which runs a subclass override when one exists. DoNotTransfer leaves the caller's
		/// reference with the caller.
		/// </summary>
		static int n_GetAmount (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Amount;
		}

#pragma warning disable 0169
		static Delegate GetGetCurrencyHandler ()
		{
			if (cb_getCurrency == null)
				cb_getCurrency = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetCurrency);
			return cb_getCurrency;
		}

		static IntPtr n_GetCurrency (IntPtr jnienv, IntPtr native__this)
		{
			// NewString creates a new local Java string, and Java receives it as the method's
			// return value.
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Currency);
		}
#pragma warning restore 0169

		static Delegate GetGetMerchantHandler ()
		{
			if (cb_getMerchant == null)
				cb_getMerchant = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMerchant);
			return cb_getMerchant;
		}

		static IntPtr n_GetMerchant (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Merchant);
		}

#pragma warning disable 0169
		static Delegate GetGetNameHandler ()
		{
			if (cb_getName == null)
				cb_getName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetName);
			return cb_getName;
		}

		static IntPtr n_GetName (IntPtr jnienv, IntPtr native__this)
		{
			// Follows the same path as n_GetCurrency, returning Name as a new local Java string.
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Name);
		}
#pragma warning restore 0169

		static Delegate GetGetProductsHandler ()
		{
			if (cb_getProducts == null)
				cb_getProducts = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetProducts);
			return cb_getProducts;
		}

		static IntPtr n_GetProducts (IntPtr jnienv, IntPtr native__this)
		{
			// Converts the managed Products list into a local java.util.List reference for the
			// Java caller.
			return global::Android.Runtime.JavaList<global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineProduct>.ToLocalJniHandle (global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Products);
		}

#pragma warning disable 0169
		static Delegate GetGetSSIDHandler ()
		{
			if (cb_getSSID == null)
				cb_getSSID = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSSID);
			return cb_getSSID;
		}

		static IntPtr n_GetSSID (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).SSID);
		}
#pragma warning restore 0169

		static Delegate GetGetStateHandler ()
		{
			if (cb_getState == null)
				cb_getState = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetState);
			return cb_getState;
		}

		static IntPtr n_GetState (IntPtr jnienv, IntPtr native__this)
		{
			// ToLocalJniHandle gives Java a new local reference to the state object returned by
			// the managed State property.
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).State);
		}

#pragma warning disable 0169
		static Delegate GetGetTokenHandler ()
		{
			if (cb_getToken == null)
				cb_getToken = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetToken);
			return cb_getToken;
		}

		static IntPtr n_GetToken (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Token);
		}
#pragma warning restore 0169

		static Delegate GetAHandler ()
		{
			if (cb_a == null)
				cb_a = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_A);
			return cb_a;
		}

		static IntPtr n_A (IntPtr jnienv, IntPtr native__this)
		{
			// Returns the string from the managed A() overload as a new local Java string.
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).A ());
		}

#pragma warning disable 0169
		static Delegate GetA_Landroid_bluetooth_BluetoothDevice_Handler ()
		{
			if (cb_a_Landroid_bluetooth_BluetoothDevice_ == null)
				cb_a_Landroid_bluetooth_BluetoothDevice_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_A_Landroid_bluetooth_BluetoothDevice_);
			return cb_a_Landroid_bluetooth_BluetoothDevice_;
		}

		static void n_A_Landroid_bluetooth_BluetoothDevice_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Every n_ method starts the same way. It maps the incoming this-reference to the
			// managed object already bound to it, without taking ownership.
			global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl __this = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the incoming BluetoothDevice reference, reusing an existing peer when there is
			// one. DoNotTransfer leaves the reference owned by the Java caller.
			global::Android.Bluetooth.BluetoothDevice p0 = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothDevice> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.A (p0);
		}
#pragma warning restore 0169

		static Delegate GetA_Lat_teltevia_sdk_bluetooth_BCVendingMachineState_Handler ()
		{
			if (cb_a_Lat_teltevia_sdk_bluetooth_BCVendingMachineState_ == null)
				cb_a_Lat_teltevia_sdk_bluetooth_BCVendingMachineState_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_A_Lat_teltevia_sdk_bluetooth_BCVendingMachineState_);
			return cb_a_Lat_teltevia_sdk_bluetooth_BCVendingMachineState_;
		}

		static void n_A_Lat_teltevia_sdk_bluetooth_BCVendingMachineState_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl __this = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineState p0 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineState> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.A (p0);
		}

#pragma warning disable 0169
		static Delegate GetA_ZHandler ()
		{
			if (cb_a_Z == null)
				cb_a_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_A_Z);
			return cb_a_Z;
		}

		static void n_A_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl __this = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.A (p0);
		}
#pragma warning restore 0169

		static Delegate GetA_arrayBHandler ()
		{
			if (cb_a_arrayB == null)
				cb_a_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_A_arrayB);
			return cb_a_arrayB;
		}

		static void n_A_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl __this = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// GetArray copies the Java byte array into a new managed array. The override works on
			// that copy, not on the Java array itself.
			byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.A (p0);
			// Copies the managed bytes back into the Java array after A runs, so the Java caller
			// sees any changes the override made. When Java passed null there is nothing to copy,
			// so this step is skipped.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}

#pragma warning disable 0169
		static Delegate GetA_IHandler ()
		{
			if (cb_a_I == null)
				cb_a_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_A_I);
			return cb_a_I;
		}

		static void n_A_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl __this = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.A (p0);
		}
#pragma warning restore 0169

		static Delegate GetA_Ljava_lang_String_Handler ()
		{
			if (cb_a_Ljava_lang_String_ == null)
				cb_a_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_A_Ljava_lang_String_);
			return cb_a_Ljava_lang_String_;
		}

		static void n_A_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl __this = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.A (p0);
		}

#pragma warning disable 0169
		static Delegate GetA_Ljava_util_List_Handler ()
		{
			if (cb_a_Ljava_util_List_ == null)
				cb_a_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_A_Ljava_util_List_);
			return cb_a_Ljava_util_List_;
		}

		static void n_A_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl __this = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// FromJniHandle wraps the incoming java.util.List for the override. DoNotTransfer
			// keeps the caller's reference with the caller.
			global::System.Collections.Generic.IList<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineProductImpl> p0 = global::Android.Runtime.JavaList<global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineProductImpl>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.A (p0);
		}
#pragma warning restore 0169

		static Delegate GetBHandler ()
		{
			if (cb_b == null)
				cb_b = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_B);
			return cb_b;
		}

		static IntPtr n_B (IntPtr jnienv, IntPtr native__this)
		{
			// Hands Java a new local reference to the BluetoothDevice returned by the managed B()
			// overload.
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).B ());
		}

#pragma warning disable 0169
		static Delegate GetB_IHandler ()
		{
			if (cb_b_I == null)
				cb_b_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_B_I);
			return cb_b_I;
		}

		static void n_B_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl __this = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.B (p0);
		}
#pragma warning restore 0169

		static Delegate GetB_Ljava_lang_String_Handler ()
		{
			if (cb_b_Ljava_lang_String_ == null)
				cb_b_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_B_Ljava_lang_String_);
			return cb_b_Ljava_lang_String_;
		}

		static void n_B_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl __this = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.B (p0);
		}

#pragma warning disable 0169
		static Delegate GetCHandler ()
		{
			if (cb_c == null)
				cb_c = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_C);
			return cb_c;
		}

		static IntPtr n_C (IntPtr jnienv, IntPtr native__this)
		{
			// NewArray copies the managed byte array from C() into a new Java byte array, returned
			// to Java as a local reference.
			return JNIEnv.NewArray (global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).C ());
		}
#pragma warning restore 0169

		static Delegate GetC_Ljava_lang_String_Handler ()
		{
			if (cb_c_Ljava_lang_String_ == null)
				cb_c_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_C_Ljava_lang_String_);
			return cb_c_Ljava_lang_String_;
		}

		static void n_C_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl __this = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.C (p0);
		}

#pragma warning disable 0169
		static Delegate GetCancelPaymentHandler ()
		{
			if (cb_cancelPayment == null)
				cb_cancelPayment = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_CancelPayment);
			return cb_cancelPayment;
		}

		static void n_CancelPayment (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl __this = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Calls the virtual CancelPayment, so a subclass override runs when Java calls
			// cancelPayment on this object.
			__this.CancelPayment ();
		}
#pragma warning restore 0169

		static Delegate GetConnect_Ljava_lang_String_Handler ()
		{
			if (cb_connect_Ljava_lang_String_ == null)
				cb_connect_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Connect_Ljava_lang_String_);
			return cb_connect_Ljava_lang_String_;
		}

		static void n_Connect_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl __this = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Connect (p0);
		}

		static Delegate GetDHandler ()
		{
			if (cb_d == null)
				cb_d = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_D);
			return cb_d;
		}

		static IntPtr n_D (IntPtr jnienv, IntPtr native__this)
		{
			// Returns the string from the managed D() overload as a new local Java string.
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).D ());
		}

		static Delegate GetD_Ljava_lang_String_Handler ()
		{
			if (cb_d_Ljava_lang_String_ == null)
				cb_d_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_D_Ljava_lang_String_);
			return cb_d_Ljava_lang_String_;
		}

		static void n_D_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl __this = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.D (p0);
		}

#pragma warning disable 0169
		static Delegate GetDescribeContentsHandler ()
		{
			if (cb_describeContents == null)
				cb_describeContents = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_DescribeContents);
			return cb_describeContents;
		}

		static int n_DescribeContents (IntPtr jnienv, IntPtr native__this)
		{
			// Returns the managed DescribeContents result unchanged to the Java Parcelable
			// machinery.
			return global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).DescribeContents ();
		}
#pragma warning restore 0169

		static Delegate GetDidDropProduct_Ljava_lang_Exception_Handler ()
		{
			if (cb_didDropProduct_Ljava_lang_Exception_ == null)
				cb_didDropProduct_Ljava_lang_Exception_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_DidDropProduct_Ljava_lang_Exception_);
			return cb_didDropProduct_Ljava_lang_Exception_;
		}

		static void n_DidDropProduct_Ljava_lang_Exception_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl __this = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the incoming Java exception as a Java.Lang.Exception peer without taking
			// ownership. A null argument from Java arrives as a null reference.
			global::Java.Lang.Exception p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Exception> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.DidDropProduct (p0);
		}

		static Delegate GetDidSelectProduct_Lat_teltevia_sdk_bluetooth_BCVendingMachineProduct_Handler ()
		{
			if (cb_didSelectProduct_Lat_teltevia_sdk_bluetooth_BCVendingMachineProduct_ == null)
				cb_didSelectProduct_Lat_teltevia_sdk_bluetooth_BCVendingMachineProduct_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_DidSelectProduct_Lat_teltevia_sdk_bluetooth_BCVendingMachineProduct_);
			return cb_didSelectProduct_Lat_teltevia_sdk_bluetooth_BCVendingMachineProduct_;
		}

		static void n_DidSelectProduct_Lat_teltevia_sdk_bluetooth_BCVendingMachineProduct_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl __this = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineProduct p0 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineProduct> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.DidSelectProduct (p0);
		}

#pragma warning disable 0169
		static Delegate GetDisconnectHandler ()
		{
			if (cb_disconnect == null)
				cb_disconnect = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Disconnect);
			return cb_disconnect;
		}

		static void n_Disconnect (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl __this = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Disconnect ();
		}
#pragma warning restore 0169

		static Delegate GetEHandler ()
		{
			if (cb_e == null)
				cb_e = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_E);
			return cb_e;
		}

		static bool n_E (IntPtr jnienv, IntPtr native__this)
		{
			// The bool from the managed E() overload is returned to Java as a JNI boolean.
			return global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).E ();
		}

#pragma warning disable 0169
		static Delegate GetE_Ljava_lang_String_Handler ()
		{
			if (cb_e_Ljava_lang_String_ == null)
				cb_e_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_E_Ljava_lang_String_);
			return cb_e_Ljava_lang_String_;
		}

		static void n_E_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl __this = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.E (p0);
		}
#pragma warning restore 0169

		static Delegate GetFinalizePayment_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_finalizePayment_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_finalizePayment_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_FinalizePayment_Ljava_lang_String_Ljava_lang_String_);
			return cb_finalizePayment_Ljava_lang_String_Ljava_lang_String_;
		}

		static void n_FinalizePayment_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl __this = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Both strings are read into managed copies before the call, and the JNI references
			// stay owned by the caller.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.FinalizePayment (p0, p1);
		}

		static Delegate GetRequestPayment_Ljava_lang_Exception_Handler ()
		{
			if (cb_requestPayment_Ljava_lang_Exception_ == null)
				cb_requestPayment_Ljava_lang_Exception_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RequestPayment_Ljava_lang_Exception_);
			return cb_requestPayment_Ljava_lang_Exception_;
		}

		static void n_RequestPayment_Ljava_lang_Exception_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl __this = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Exception p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Exception> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RequestPayment (p0);
		}

#pragma warning disable 0169
		static Delegate GetSetConnectionCallback_Lat_teltevia_sdk_bluetooth_BCVendingMachine_BCVendingMachineConnectionCallback_Handler ()
		{
			if (cb_setConnectionCallback_Lat_teltevia_sdk_bluetooth_BCVendingMachine_BCVendingMachineConnectionCallback_ == null)
				cb_setConnectionCallback_Lat_teltevia_sdk_bluetooth_BCVendingMachine_BCVendingMachineConnectionCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetConnectionCallback_Lat_teltevia_sdk_bluetooth_BCVendingMachine_BCVendingMachineConnectionCallback_);
			return cb_setConnectionCallback_Lat_teltevia_sdk_bluetooth_BCVendingMachine_BCVendingMachineConnectionCallback_;
		}

		static void n_SetConnectionCallback_Lat_teltevia_sdk_bluetooth_BCVendingMachine_BCVendingMachineConnectionCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl __this = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the Java callback object as the bound interface type so a managed override can
			// call back into it.
			global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineBCVendingMachineConnectionCallback p0 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineBCVendingMachineConnectionCallback> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetConnectionCallback (p0);
		}
#pragma warning restore 0169

		static Delegate GetSetProductCallback_Lat_teltevia_sdk_bluetooth_BCVendingMachine_BCVendingMachineProductCallback_Handler ()
		{
			if (cb_setProductCallback_Lat_teltevia_sdk_bluetooth_BCVendingMachine_BCVendingMachineProductCallback_ == null)
				cb_setProductCallback_Lat_teltevia_sdk_bluetooth_BCVendingMachine_BCVendingMachineProductCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetProductCallback_Lat_teltevia_sdk_bluetooth_BCVendingMachine_BCVendingMachineProductCallback_);
			return cb_setProductCallback_Lat_teltevia_sdk_bluetooth_BCVendingMachine_BCVendingMachineProductCallback_;
		}

		static void n_SetProductCallback_Lat_teltevia_sdk_bluetooth_BCVendingMachine_BCVendingMachineProductCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl __this = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineBCVendingMachineProductCallback p0 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineBCVendingMachineProductCallback> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetProductCallback (p0);
		}

		static Delegate GetWriteToParcel_Landroid_os_Parcel_IHandler ()
		{
			if (cb_writeToParcel_Landroid_os_Parcel_I == null)
				cb_writeToParcel_Landroid_os_Parcel_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_WriteToParcel_Landroid_os_Parcel_I);
			return cb_writeToParcel_Landroid_os_Parcel_I;
		}

		static void n_WriteToParcel_Landroid_os_Parcel_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int native_p1)
		{
			global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl __this = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.Bluetooth.BCVendingMachineImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.Parcel p0 = global::Java.Lang.Object.GetObject<global::Android.OS.Parcel> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The int is cast straight to ParcelableWriteFlags with no check, so flag bits that
			// have no named member pass through unchanged.
			global::Android.OS.ParcelableWriteFlags p1 = (global::Android.OS.ParcelableWriteFlags) native_p1;
			__this.WriteToParcel (p0, p1);
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/constructor[@name='BCVendingMachineImpl' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe BCVendingMachineImpl () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The handle is already set when Java created the object first and this constructor is
			// running to build its managed peer. In that case the Java object exists and nothing
			// more is created.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				// Starts creating the Java object for this type. For a managed subclass, the
				// runtime type from GetType() selects the subclass's Java class instead. The call
				// returns a local reference.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
				// SetHandle takes over the local reference and binds this wrapper to the Java
				// object. It must run before FinishCreateInstance so that callbacks made during
				// construction can find this managed peer.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Completes construction with the no-argument Java constructor, matched by the ()V
				// signature.
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/constructor[@name='BCVendingMachineImpl' and count(parameter)=1 and parameter[1][@type='android.os.Parcel']]"
		[Register (".ctor", "(Landroid/os/Parcel;)V", "")]
		protected unsafe BCVendingMachineImpl (global::Android.OS.Parcel p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __a = stackalloc JniArgumentValue [1];
				// A null Parcel is passed to the Java constructor as a null reference.
				__a [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/os/Parcel;)V", ((object) this).GetType (), __a);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/os/Parcel;)V", this, __a);
			} finally {
				// Keeps the Parcel wrapper reachable until the Java constructor returns, so its
				// handle is not released by collection during the call.
				GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/constructor[@name='BCVendingMachineImpl' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='org.json.JSONObject']]"
		[Register (".ctor", "(Ljava/lang/String;Lorg/json/JSONObject;)V", "")]
		public unsafe BCVendingMachineImpl (string? p0, global::Org.Json.JSONObject? p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Creates a local Java string before the try block. The finally block deletes it
			// whether construction succeeds or throws.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __a = stackalloc JniArgumentValue [2];
				__a [0] = new JniArgumentValue (native_p0);
				// A null JSONObject is passed to the Java constructor as a null reference,
				// matching the nullable parameter.
				__a [1] = new JniArgumentValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Lorg/json/JSONObject;)V", ((object) this).GetType (), __a);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Lorg/json/JSONObject;)V", this, __a);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='cancelPayment' and count(parameter)=0]"
		[Register ("cancelPayment", "()V", "GetCancelPaymentHandler")]
		public virtual unsafe void CancelPayment ()
		{
			// InvokeVirtualVoidMethod uses virtual dispatch when this object is exactly this type.
			// For a managed subclass it calls this class's Java method non-virtually, so a
			// subclass override that calls base reaches the Java code instead of looping back into
			// itself.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("cancelPayment.()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='connect' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("connect", "(Ljava/lang/String;)V", "GetConnect_Ljava_lang_String_Handler")]
		public virtual unsafe void Connect (string p0)
		{
			// The local string reference must outlive the Java call and is released only in the
			// finally block. This pattern is repeated by every string-taking method below.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("connect.(Ljava/lang/String;)V", this, __a);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='describeContents' and count(parameter)=0]"
		[Register ("describeContents", "()I", "GetDescribeContentsHandler")]
		public virtual unsafe int DescribeContents ()
		{
			// Returns the Java describeContents value, the int that Parcelable uses to flag
			// special contents.
			return _members.InstanceMethods.InvokeVirtualInt32Method ("describeContents.()I", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='didDropProduct' and count(parameter)=1 and parameter[1][@type='java.lang.Exception']]"
		[Register ("didDropProduct", "(Ljava/lang/Exception;)V", "GetDidDropProduct_Ljava_lang_Exception_Handler")]
		public virtual unsafe void DidDropProduct (global::Java.Lang.Exception? p0)
		{
			JniArgumentValue* __a = stackalloc JniArgumentValue [1];
			// The argument is cast to Java.Lang.Throwable to read its Handle. A null exception is
			// passed as a null reference.
			__a [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Throwable) p0).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("didDropProduct.(Ljava/lang/Exception;)V", this, __a);
			// Keeps the argument's wrapper alive until after the Java call, so its handle stays
			// valid while Java uses it.
			GC.KeepAlive (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='didSelectProduct' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.bluetooth.BCVendingMachineProduct']]"
		[Register ("didSelectProduct", "(Lat/teltevia/sdk/bluetooth/BCVendingMachineProduct;)V", "GetDidSelectProduct_Lat_teltevia_sdk_bluetooth_BCVendingMachineProduct_Handler")]
		public virtual unsafe void DidSelectProduct (global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineProduct? p0)
		{
			JniArgumentValue* __a = stackalloc JniArgumentValue [1];
			// The product interface is cast to Java.Lang.Object to get its handle, which requires
			// the implementation to be a Java peer.
			__a [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("didSelectProduct.(Lat/teltevia/sdk/bluetooth/BCVendingMachineProduct;)V", this, __a);
			GC.KeepAlive (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='disconnect' and count(parameter)=0]"
		[Register ("disconnect", "()V", "GetDisconnectHandler")]
		public virtual unsafe void Disconnect ()
		{
			// Forwards to the Java disconnect method. It takes no arguments, so no references need
			// releasing.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("disconnect.()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='finalizePayment' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("finalizePayment", "(Ljava/lang/String;Ljava/lang/String;)V", "GetFinalizePayment_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe void FinalizePayment (string p0, string? p1)
		{
			// Both strings become local references before the try block. The second argument is
			// nullable, and both are deleted in finally.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __a = stackalloc JniArgumentValue [2];
				__a [0] = new JniArgumentValue (native_p0);
				__a [1] = new JniArgumentValue (native_p1);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("finalizePayment.(Ljava/lang/String;Ljava/lang/String;)V", this, __a);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='requestPayment' and count(parameter)=1 and parameter[1][@type='java.lang.Exception']]"
		[Register ("requestPayment", "(Ljava/lang/Exception;)V", "GetRequestPayment_Ljava_lang_Exception_Handler")]
		public virtual unsafe void RequestPayment (global::Java.Lang.Exception? p0)
		{
			JniArgumentValue* __a = stackalloc JniArgumentValue [1];
			__a [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Throwable) p0).Handle);
			// Passes the exception (or null) to the Java requestPayment method, and the following
			// line keeps its wrapper alive for the duration of the call.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("requestPayment.(Ljava/lang/Exception;)V", this, __a);
			GC.KeepAlive (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='setConnectionCallback' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.bluetooth.BCVendingMachine.BCVendingMachineConnectionCallback']]"
		[Register ("setConnectionCallback", "(Lat/teltevia/sdk/bluetooth/BCVendingMachine$BCVendingMachineConnectionCallback;)V", "GetSetConnectionCallback_Lat_teltevia_sdk_bluetooth_BCVendingMachine_BCVendingMachineConnectionCallback_Handler")]
		public virtual unsafe void SetConnectionCallback (global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineBCVendingMachineConnectionCallback? p0)
		{
			JniArgumentValue* __a = stackalloc JniArgumentValue [1];
			// The callback must be a Java peer so its handle can be passed. Java then holds the
			// callback object.
			__a [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setConnectionCallback.(Lat/teltevia/sdk/bluetooth/BCVendingMachine$BCVendingMachineConnectionCallback;)V", this, __a);
			GC.KeepAlive (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='setProductCallback' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.bluetooth.BCVendingMachine.BCVendingMachineProductCallback']]"
		[Register ("setProductCallback", "(Lat/teltevia/sdk/bluetooth/BCVendingMachine$BCVendingMachineProductCallback;)V", "GetSetProductCallback_Lat_teltevia_sdk_bluetooth_BCVendingMachine_BCVendingMachineProductCallback_Handler")]
		public virtual unsafe void SetProductCallback (global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineBCVendingMachineProductCallback? p0)
		{
			JniArgumentValue* __a = stackalloc JniArgumentValue [1];
			// Follows the same handling as SetConnectionCallback, but for the product callback
			// interface.
			__a [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setProductCallback.(Lat/teltevia/sdk/bluetooth/BCVendingMachine$BCVendingMachineProductCallback;)V", this, __a);
			GC.KeepAlive (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='writeToParcel' and count(parameter)=2 and parameter[1][@type='android.os.Parcel'] and parameter[2][@type='int']]"
		[Register ("writeToParcel", "(Landroid/os/Parcel;I)V", "GetWriteToParcel_Landroid_os_Parcel_IHandler")]
		public virtual unsafe void WriteToParcel (global::Android.OS.Parcel? p0, [global::Android.Runtime.GeneratedEnum] global::Android.OS.ParcelableWriteFlags p1)
		{
			JniArgumentValue* __a = stackalloc JniArgumentValue [2];
			__a [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// The enum travels as its underlying int, the form the Java writeToParcel(Parcel, int)
			// signature expects.
			__a [1] = new JniArgumentValue ((int) p1);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("writeToParcel.(Landroid/os/Parcel;I)V", this, __a);
			GC.KeepAlive (p0);
		}
		#pragma warning restore 0169

		// Metadata.xml XPath field reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='getAmount' and count(parameter)=0]"
		public virtual unsafe int Amount {
			// The Register attribute sits on the getter because the Java side exposes getAmount as
			// a method rather than a field.
			[Register ("getAmount", "()I", "GetGetAmountHandler")]
			get {
				try {
					// Reads the int returned by the Java getAmount method.
					return _members.InstanceMethods.InvokeVirtualInt32Method ("getAmount.()I", this, null);
				} finally {
				}
			}
		}

		public virtual unsafe string? Currency {
			[Register ("getCurrency", "()Ljava/lang/String;", "GetGetCurrencyHandler")]
			get {
				// InvokeVirtualObjectMethod returns a local reference. With TransferLocalRef,
				// GetString reads it into a managed string and deletes the reference. A Java null
				// yields null.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getCurrency.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='getMerchant' and count(parameter)=0]"
		public virtual unsafe string? Merchant {
			[Register ("getMerchant", "()Ljava/lang/String;", "GetGetMerchantHandler")]
			get {
				try {
					// Reads the Java merchant string in the same way as Currency, with the local
					// reference consumed by GetString.
					return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getMerchant.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='getName' and count(parameter)=0]"
		public virtual unsafe string? Name {
			[Register ("getName", "()Ljava/lang/String;", "GetGetNameHandler")]
			get {
				try {
					// Reads the Java name string, with the local reference consumed by GetString.
					return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getName.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		public virtual unsafe global::System.Collections.Generic.IList<global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineProduct>? Products {
			[Register ("getProducts", "()Ljava/util/List;", "GetGetProductsHandler")]
			get {
				// Returns a JavaList wrapper around the Java list, which takes ownership of the
				// local reference. The result is null when Java returns null.
				return global::Android.Runtime.JavaList<global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineProduct>.FromJniHandle (_members.InstanceMethods.InvokeVirtualObjectMethod ("getProducts.()Ljava/util/List;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='getSSID' and count(parameter)=0]"
		public virtual unsafe string? SSID {
			[Register ("getSSID", "()Ljava/lang/String;", "GetGetSSIDHandler")]
			get {
				try {
					// Reads the Java SSID string, with the local reference consumed by GetString.
					return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getSSID.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		public virtual unsafe global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineState? State {
			[Register ("getState", "()Lat/teltevia/sdk/bluetooth/BCVendingMachineState;", "GetGetStateHandler")]
			get {
				// GetObject returns the existing managed peer for the state object, or creates a
				// wrapper that takes over the local reference.
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineState> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getState.()Lat/teltevia/sdk/bluetooth/BCVendingMachineState;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='getToken' and count(parameter)=0]"
		public virtual unsafe string? Token {
			[Register ("getToken", "()Ljava/lang/String;", "GetGetTokenHandler")]
			get {
				try {
					// Reads the Java token string, with the local reference consumed by GetString.
					return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getToken.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// The protected overloads from here on bind Java methods with one-letter names. C#-side
		/// callers need a subclass to reach them, while Java can still call into overrides of them.
		/// </summary>
		[Register ("e", "(Ljava/lang/String;)V", "GetE_Ljava_lang_String_Handler")]
		protected virtual unsafe void E (string? p0)
		{
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("e.(Ljava/lang/String;)V", this, __a);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='a' and count(parameter)=0]"
		[Register ("a", "()Ljava/lang/String;", "GetAHandler")]
		protected virtual unsafe string? A ()
		{
			// Returns the string from the Java a() method, read and released through GetString.
			return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("a.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='a' and count(parameter)=1 and parameter[1][@type='android.bluetooth.BluetoothDevice']]"
		[Register ("a", "(Landroid/bluetooth/BluetoothDevice;)V", "GetA_Landroid_bluetooth_BluetoothDevice_Handler")]
		protected virtual unsafe void A (global::Android.Bluetooth.BluetoothDevice? p0)
		{
			JniArgumentValue* __a = stackalloc JniArgumentValue [1];
			__a [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// Passes the device, or null, to the Java a(BluetoothDevice) overload.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("a.(Landroid/bluetooth/BluetoothDevice;)V", this, __a);
			GC.KeepAlive (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='a' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.bluetooth.BCVendingMachineState']]"
		[Register ("a", "(Lat/teltevia/sdk/bluetooth/BCVendingMachineState;)V", "GetA_Lat_teltevia_sdk_bluetooth_BCVendingMachineState_Handler")]
		protected virtual unsafe void A (global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineState? p0)
		{
			JniArgumentValue* __a = stackalloc JniArgumentValue [1];
			__a [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// Passes the state object, or null, to the Java a(BCVendingMachineState) overload.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("a.(Lat/teltevia/sdk/bluetooth/BCVendingMachineState;)V", this, __a);
			GC.KeepAlive (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='a' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("a", "(Z)V", "GetA_ZHandler")]
		protected virtual unsafe void A (bool p0)
		{
			JniArgumentValue* __a = stackalloc JniArgumentValue [1];
			__a [0] = new JniArgumentValue (p0);
			// The bool is passed by value as a JNI boolean, so no reference needs releasing.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("a.(Z)V", this, __a);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='a' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("a", "([B)V", "GetA_arrayBHandler")]
		protected virtual unsafe void A (byte[]? p0)
		{
			// NewArray copies the managed bytes into a new Java array, which is what the Java
			// method actually receives.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				JniArgumentValue* __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("a.([B)V", this, __a);
			} finally {
				// Copies the Java array back into p0 so that writes made by the Java method reach
				// the caller's array. With a null p0 no Java array was made, so nothing is copied
				// or deleted.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
					GC.KeepAlive (p0);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='a' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("a", "(I)V", "GetA_IHandler")]
		protected virtual unsafe void A (int p0)
		{
			JniArgumentValue* __a = stackalloc JniArgumentValue [1];
			__a [0] = new JniArgumentValue (p0);
			// The int is passed by value, so this overload needs no try/finally cleanup.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("a.(I)V", this, __a);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='a' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("a", "(Ljava/lang/String;)V", "GetA_Ljava_lang_String_Handler")]
		protected virtual unsafe void A (string? p0)
		{
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue (native_p0);
				// Calls the Java a(String) overload with the local string made above.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("a.(Ljava/lang/String;)V", this, __a);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='a' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;at.teltevia.sdk.bluetooth.BCVendingMachineProductImpl&gt;']]"
		[Register ("a", "(Ljava/util/List;)V", "GetA_Ljava_util_List_Handler")]
		protected virtual unsafe void A (global::System.Collections.Generic.IList<global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineProductImpl>? p0)
		{
			// Converts the managed list into a local java.util.List reference. That reference is
			// deleted in finally after the call.
			IntPtr native_p0 = global::Android.Runtime.JavaList<global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineProductImpl>.ToLocalJniHandle (p0);
			try {
				JniArgumentValue* __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("a.(Ljava/util/List;)V", this, __a);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				// Keeps the managed list alive until the Java call has finished with the converted
				// list.
				GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='b' and count(parameter)=0]"
		[Register ("b", "()Landroid/bluetooth/BluetoothDevice;", "GetBHandler")]
		protected virtual unsafe global::Android.Bluetooth.BluetoothDevice? B ()
		{
			// GetObject reuses an existing BluetoothDevice peer or wraps the returned reference. A
			// Java null gives null.
			return global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothDevice> (_members.InstanceMethods.InvokeVirtualObjectMethod ("b.()Landroid/bluetooth/BluetoothDevice;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='b' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("b", "(I)V", "GetB_IHandler")]
		protected virtual unsafe void B (int p0)
		{
			JniArgumentValue* __a = stackalloc JniArgumentValue [1];
			__a [0] = new JniArgumentValue (p0);
			// Passes the int by value to the Java b(int) overload.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("b.(I)V", this, __a);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='b' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("b", "(Ljava/lang/String;)V", "GetB_Ljava_lang_String_Handler")]
		protected virtual unsafe void B (string? p0)
		{
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue (native_p0);
				// Calls the Java b(String) overload with the local string made above.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("b.(Ljava/lang/String;)V", this, __a);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='c' and count(parameter)=0]"
		[Register ("c", "()[B", "GetCHandler")]
		protected virtual unsafe byte[]? C ()
		{
			// GetArray copies the returned Java byte array into a new managed array and releases
			// the local reference. A Java null stays null.
			return (byte[]?) JNIEnv.GetArray (_members.InstanceMethods.InvokeVirtualObjectMethod ("c.()[B", this, null).Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='c' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("c", "(Ljava/lang/String;)V", "GetC_Ljava_lang_String_Handler")]
		protected virtual unsafe void C (string? p0)
		{
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue (native_p0);
				// Calls the Java c(String) overload with the local string made above.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("c.(Ljava/lang/String;)V", this, __a);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='d' and count(parameter)=0]"
		[Register ("d", "()Ljava/lang/String;", "GetDHandler")]
		protected virtual unsafe string? D ()
		{
			// Returns the string from the Java d() method, read and released through GetString.
			return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("d.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='d' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("d", "(Ljava/lang/String;)V", "GetD_Ljava_lang_String_Handler")]
		protected virtual unsafe void D (string? p0)
		{
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue (native_p0);
				// Calls the Java d(String) overload with the local string made above.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("d.(Ljava/lang/String;)V", this, __a);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='' or starts-with(@name, '')]/class[@name='BCVendingMachineImpl']/method[@name='e' and count(parameter)=0]"
		[Register ("e", "()Z", "GetEHandler")]
		protected virtual unsafe bool E ()
		{
			// Returns the boolean from the Java e() method.
			return _members.InstanceMethods.InvokeVirtualBooleanMethod ("e.()Z", this, null);
		}

		/// <summary>
		/// Holds the Java class's static CREATOR field, which Android's Parcelable mechanism reads
		/// to rebuild instances from a Parcel.
		/// </summary>
		public static class InterfaceConsts {
			[Register ("CREATOR")]
			public static global::Android.OS.IParcelableCreator? Creator {
				get {
					// Reads the static field on every access, with no caching. GetObject takes
					// over the local reference, or returns an existing peer.
					return global::Java.Lang.Object.GetObject<global::Android.OS.IParcelableCreator> (_members.StaticFields.GetObjectValue ("CREATOR.Landroid/os/Parcelable$Creator;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}
		}
	}
}
