/*
 * Binds the Java product type to C# so that properties such as price parts, name, image URL and id
 * can be read from a Java object handle. The internal invoker wraps a handle to a Java object
 * implementing that type. Its constructor checks the handle's class and keeps a global reference
 * to the object's runtime class. Each property then looks up its JNI method ID once per invoker
 * and calls it on Handle. The static n_* functions, reached through the Get*Handler methods, run
 * the other way: they let Java call into a managed implementation by resolving the managed peer
 * from the incoming native this pointer. Dispose releases the cached class reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Bluetooth
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachineProduct']"
	[Register ("at/teltevia/sdk/bluetooth/BCVendingMachineProduct", "", "AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineProductInvoker")]
	public interface IBCVendingMachineProduct : global::Android.OS.IParcelable {
		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachineProduct']/method[@name='getAmount' and count(parameter)=0]"
		int Amount {
			// The handler name names GetGetAmountHandler on IBCVendingMachineProductInvoker, which
			// must exist with exactly that name for Java-to-managed calls to bind.
			[Register ("getAmount", "()I", "GetGetAmountHandler:AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineProductInvoker, EvroLix")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachineProduct']/method[@name='getAmountDecimal' and count(parameter)=0]"
		int AmountDecimal {
			[Register ("getAmountDecimal", "()I", "GetGetAmountDecimalHandler:AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineProductInvoker, EvroLix")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachineProduct']/method[@name='getImageUrl' and count(parameter)=0]"
		string? ImageUrl {
			[Register ("getImageUrl", "()Ljava/lang/String;", "GetGetImageUrlHandler:AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineProductInvoker, EvroLix")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachineProduct']/method[@name='getName' and count(parameter)=0]"
		string? Name {
			[Register ("getName", "()Ljava/lang/String;", "GetGetNameHandler:AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineProductInvoker, EvroLix")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachineProduct']/method[@name='getUniqueId' and count(parameter)=0]"
		int UniqueId {
			[Register ("getUniqueId", "()I", "GetGetUniqueIdHandler:AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineProductInvoker, EvroLix")] get;
		}
	}

	/// <summary>
	/// DoNotGenerateAcw=true stops a Java callable wrapper from being emitted for this class, so it
	/// binds only to the existing Java type of the same name.
	/// </summary>
	[global::Android.Runtime.Register ("at/teltevia/sdk/bluetooth/BCVendingMachineProduct", DoNotGenerateAcw=true)]
	internal class IBCVendingMachineProductInvoker : global::Java.Lang.Object, IBCVendingMachineProduct {
		/// <summary>
		/// Peer member data for the Java type, shared by all invokers. It supplies java_class_ref
		/// for Validate and backs JniPeerMembers and ThresholdType.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/bluetooth/BCVendingMachineProduct", typeof (IBCVendingMachineProductInvoker));

		/// <summary>
		/// Handle of the Java type named in _members. This is distinct from class_ref, which is the
		/// concrete runtime class of one wrapped object.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Returns this instance's concrete class, so method lookups and threshold checks use the
		/// wrapped object's real class rather than the declared type.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference owned by this invoker. It is set in the constructor, deleted in
		/// Dispose, and is IntPtr.Zero after disposal; every GetMethodID call below resolves
		/// against it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Hides the base GetObject with an interface-typed result. It returns the managed peer for
		/// the handle, with transfer saying whether this call takes over the JNI reference.
		/// </summary>
		public static new global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineProduct? GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineProduct> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the base(...) argument, so the check happens before the base constructor
		/// takes ownership of the handle. A handle of the wrong class throws InvalidCastException
		/// naming both the actual and the expected Java class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "at.teltevia.sdk.bluetooth.BCVendingMachineProduct"));
			return handle;
		}

		/// <summary>
		/// Deletes the global class reference only while it is non-zero and then zeroes it, so a
		/// second Dispose does not delete the same reference twice. The base Dispose runs last.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// GetObjectClass returns a local reference that is valid only in the current JNI frame. It
		/// is promoted to a global reference for the invoker's lifetime, and the local one is freed
		/// at once so it does not occupy a slot in the local reference table.
		/// </summary>
		public IBCVendingMachineProductInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachineProduct']/method[@name='getAmount' and count(parameter)=0]"
		static Delegate? cb_getAmount;
#pragma warning disable 0169
		/// <summary>
		/// Creates the Java-to-managed delegate on first request and caches it in a static field,
		/// so later requests return the same delegate. JNINativeWrapper wraps n_GetAmount for the
		/// native transition.
		/// </summary>
		static Delegate GetGetAmountHandler ()
		{
			if (cb_getAmount is null)
				cb_getAmount = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetAmount);
			return cb_getAmount;
		}

		/// <summary>
		/// Called from Java with the JNI environment and the Java this. DoNotTransfer leaves the
		/// reference with Java, and the null-forgiving operator assumes a managed peer exists for
		/// native__this.
		/// </summary>
		static int n_GetAmount (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineProduct __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineProduct> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Amount;
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance method ID cache: zero means not yet looked up. For example, the first
		/// Amount read calls GetMethodID, and every later read on the same invoker skips it; a new
		/// invoker looks it up again.
		/// </summary>
		IntPtr id_getAmount;
		public unsafe int Amount {
			get {
				if (id_getAmount == IntPtr.Zero)
					id_getAmount = JNIEnv.GetMethodID (class_ref, "getAmount", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getAmount);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachineProduct']/method[@name='getAmountDecimal' and count(parameter)=0]"
		static Delegate? cb_getAmountDecimal;
#pragma warning disable 0169
		static Delegate GetGetAmountDecimalHandler ()
		{
			if (cb_getAmountDecimal is null)
				cb_getAmountDecimal = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetAmountDecimal);
			return cb_getAmountDecimal;
		}

		/// <summary>
		/// Same pattern as n_GetAmount: the int from the managed AmountDecimal goes back to Java
		/// unchanged.
		/// </summary>
		static int n_GetAmountDecimal (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineProduct __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineProduct> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.AmountDecimal;
		}
#pragma warning restore 0169

		IntPtr id_getAmountDecimal;
		public unsafe int AmountDecimal {
			get {
				if (id_getAmountDecimal == IntPtr.Zero)
					id_getAmountDecimal = JNIEnv.GetMethodID (class_ref, "getAmountDecimal", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getAmountDecimal);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachineProduct']/method[@name='getImageUrl' and count(parameter)=0]"
		static Delegate? cb_getImageUrl;
#pragma warning disable 0169
		static Delegate GetGetImageUrlHandler ()
		{
			if (cb_getImageUrl is null)
				cb_getImageUrl = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetImageUrl);
			return cb_getImageUrl;
		}

		static IntPtr n_GetImageUrl (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineProduct __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineProduct> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The managed string is turned into a new Java string reference that is handed back to
			// Java as the return value.
			return JNIEnv.NewString (__this.ImageUrl);
		}
#pragma warning restore 0169

		IntPtr id_getImageUrl;
		public unsafe string? ImageUrl {
			get {
				if (id_getImageUrl == IntPtr.Zero)
					id_getImageUrl = JNIEnv.GetMethodID (class_ref, "getImageUrl", "()Ljava/lang/String;");
				// TransferLocalRef hands the local reference returned by CallObjectMethod to
				// GetString, which converts it to a C# string and takes charge of releasing it; a
				// null Java result gives null.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getImageUrl), JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachineProduct']/method[@name='getName' and count(parameter)=0]"
		static Delegate? cb_getName;
#pragma warning disable 0169
		static Delegate GetGetNameHandler ()
		{
			if (cb_getName is null)
				cb_getName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetName);
			return cb_getName;
		}

		static IntPtr n_GetName (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineProduct __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineProduct> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.Name);
		}
#pragma warning restore 0169

		IntPtr id_getName;
		public unsafe string? Name {
			get {
				if (id_getName == IntPtr.Zero)
					id_getName = JNIEnv.GetMethodID (class_ref, "getName", "()Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getName), JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachineProduct']/method[@name='getUniqueId' and count(parameter)=0]"
		static Delegate? cb_getUniqueId;
#pragma warning disable 0169
		static Delegate GetGetUniqueIdHandler ()
		{
			if (cb_getUniqueId is null)
				cb_getUniqueId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetUniqueId);
			return cb_getUniqueId;
		}

		static int n_GetUniqueId (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineProduct __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineProduct> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.UniqueId;
		}
#pragma warning restore 0169

		IntPtr id_getUniqueId;
		public unsafe int UniqueId {
			get {
				if (id_getUniqueId == IntPtr.Zero)
					id_getUniqueId = JNIEnv.GetMethodID (class_ref, "getUniqueId", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getUniqueId);
			}
		}

		/// <summary>
		/// describeContents and writeToParcel come from the inherited IParcelable contract rather
		/// than this interface's own members, but follow the same handler, callback and method ID
		/// pattern.
		/// </summary>
		static Delegate? cb_describeContents;
#pragma warning disable 0169
		static Delegate GetDescribeContentsHandler ()
		{
			if (cb_describeContents is null)
				cb_describeContents = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_DescribeContents);
			return cb_describeContents;
		}

		static int n_DescribeContents (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineProduct __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineProduct> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.DescribeContents ();
		}
#pragma warning restore 0169

		IntPtr id_describeContents;
		public unsafe int DescribeContents ()
		{
			if (id_describeContents == IntPtr.Zero)
				id_describeContents = JNIEnv.GetMethodID (class_ref, "describeContents", "()I");
			return JNIEnv.CallIntMethod (Handle, id_describeContents);
		}

#pragma warning disable 0169
		/// <summary>
		/// The Action signature has four parameters: environment, Java this, Parcel handle and int
		/// flags, matching the native form of a void method taking (Parcel, int).
		/// </summary>
		static Delegate GetWriteToParcel_Landroid_os_Parcel_IHandler ()
		{
			if (cb_writeToParcel_Landroid_os_Parcel_I is null)
				cb_writeToParcel_Landroid_os_Parcel_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_WriteToParcel_Landroid_os_Parcel_I);
			return cb_writeToParcel_Landroid_os_Parcel_I;
		}

		static void n_WriteToParcel_Landroid_os_Parcel_I (IntPtr jnienv, IntPtr native__this, IntPtr native_dest, int native_flags)
		{
			global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineProduct __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineProduct> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The Parcel is wrapped without taking ownership of Java's reference; it may be null,
			// and it is passed on as is.
			global::Android.OS.Parcel? dest = global::Java.Lang.Object.GetObject<global::Android.OS.Parcel> (native_dest, JniHandleOwnership.DoNotTransfer);
			// The raw int flags are cast straight to ParcelableWriteFlags, so bits outside the
			// enum's named values are still passed through.
			global::Android.OS.ParcelableWriteFlags flags = (global::Android.OS.ParcelableWriteFlags) native_flags;
			__this.WriteToParcel (dest, flags);
		}
#pragma warning restore 0169

		/// <summary>
		/// Static cache for the writeToParcel delegate, filled lazily by the handler above.
		/// </summary>
		static Delegate? cb_writeToParcel_Landroid_os_Parcel_I;

		IntPtr id_writeToParcel_Landroid_os_Parcel_I;
		public unsafe void WriteToParcel (global::Android.OS.Parcel? dest, [global::Android.Runtime.GeneratedEnum] global::Android.OS.ParcelableWriteFlags flags)
		{
			if (id_writeToParcel_Landroid_os_Parcel_I == IntPtr.Zero)
				id_writeToParcel_Landroid_os_Parcel_I = JNIEnv.GetMethodID (class_ref, "writeToParcel", "(Landroid/os/Parcel;I)V");
			// Two JValue slots on the stack hold the arguments, in the order the
			// "(Landroid/os/Parcel;I)V" signature requires: the Parcel reference first, then flags
			// as int.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (dest);
			__args [1] = new JValue ((int) flags);
			JNIEnv.CallVoidMethod (Handle, id_writeToParcel_Landroid_os_Parcel_I, __args);
		}
	}
}
