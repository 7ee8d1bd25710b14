/*
 * Wraps a Java object that implements the BCTokenManager interface so managed code can call it
 * through JNI. It also supplies static native entry points through which Java can call into a
 * managed implementation of the same interface. In the managed-to-Java direction, the constructor
 * checks the handle and keeps the object's runtime class as a global reference. Each property or
 * method then looks up its Java method ID against that class on first use, and calls it with
 * marshalled arguments. In the Java-to-managed direction, each n_ method turns raw JNI handles
 * into managed values, finds the managed peer, forwards the call and converts any result back to a
 * JNI handle. Strings and arrays created for a call are local references freed after it returns,
 * byte arrays are copied in both directions so in-place changes survive, and Dispose releases the
 * class reference.
 */
using System;


using Android.Runtime;

namespace AT.Teltevia.Sdk.Token {

	/// <summary>
	/// Maps this managed class to the Java type at/teltevia/sdk/token/BCTokenManager, so the
	/// runtime can choose it when a Java object of that type must be presented as IBCTokenManager.
	/// DoNotGenerateAcw=true stops a Java callable wrapper being built for it, since it only wraps
	/// objects that already exist on the Java side.
	/// </summary>
	[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCTokenManager", DoNotGenerateAcw=true)]
	internal class IBCTokenManagerInvoker : global::Java.Lang.Object, global::AT.Teltevia.Sdk.Token.IBCTokenManager {

		/// <summary>
		/// Member table for the Java interface, shared by every instance because it is static. Its
		/// JniPeerType yields the interface class used by Validate. Its ManagedPeerType, set here
		/// to IBCTokenManagerInvoker, is what ThresholdType reports.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/token/BCTokenManager", typeof (IBCTokenManagerInvoker));

		/// <summary>
		/// Global reference to the runtime class of the wrapped object, not to the interface, so
		/// GetMethodID finds the implementing class's methods; the new modifier hides the inherited
		/// member of the same name. This instance owns it: the constructor creates it, Dispose
		/// deletes and zeroes it, and every id_ field below is resolved against it.
		/// </summary>
		new IntPtr class_ref;

		/// <summary>
		/// Class reference of the interface itself, read through _members on each access. It
		/// differs from class_ref, which names the concrete class, and here it serves only the
		/// instance test in Validate.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning this interface's table makes base Java.Lang.Object member lookups use the
		/// BCTokenManager entries rather than those of java.lang.Object.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Hands the base class the object's concrete Java class, which is the same global
		/// reference the method lookups use; it reads as zero once Dispose has run.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Reports the managed type recorded in _members, which is IBCTokenManagerInvoker as passed
		/// to the XAPeerMembers constructor above.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Turns a raw JNI handle into the interface through Java.Lang.Object.GetObject, which may
		/// return a managed peer already registered for that Java object instead of a new wrapper.
		/// transfer tells it whether it now owns the handle; for example, TransferLocalRef means
		/// the local reference is consumed and the caller must not delete it again.
		/// </summary>
		public static new global::AT.Teltevia.Sdk.Token.IBCTokenManager? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (handle, transfer);
		}

		/// <summary>
		/// Called from the constructor initializer, so it runs before the base constructor takes
		/// ownership of the handle. A handle whose object does not implement the interface is
		/// rejected before any peer exists for it, and a matching handle is returned unchanged so
		/// it can sit inline in the base call.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			// The test is against the interface class, so any Java class that implements
			// BCTokenManager passes. For a java.lang.String handle, the thrown message would read
			// "Unable to convert instance of type 'java.lang.String' to type
			// 'at.teltevia.sdk.token.BCTokenManager'."
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "at.teltevia.sdk.token.BCTokenManager"));
			return handle;
		}

		/// <summary>
		/// Releases the class reference this instance owns, then lets the base release the object
		/// handle itself. The cached id_ fields are not cleared, but with both references gone the
		/// wrapper is no longer usable for calls.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			// class_ref is zero when the constructor body never ran, for instance because Validate
			// threw, or when Dispose has already run. Checking first keeps DeleteGlobalRef from
			// being given a zero or already deleted reference.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			// Zeroing right after the delete makes a second Dispose skip the delete instead of
			// releasing the same global reference twice.
			this.class_ref = IntPtr.Zero;
			// The base call comes last, so the object handle is still held while the class
			// reference is being released.
			base.Dispose (disposing);
		}

		/// <summary>
		/// Order matters here: Validate checks the handle, the base constructor stores it according
		/// to transfer, and only then does the body read Handle, which is the base's stored
		/// reference rather than the raw argument.
		/// </summary>
		public IBCTokenManagerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that is valid only within the current JNI
			// frame and thread.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			// Promoting it to a global reference keeps the class valid for method lookups made
			// later, from other frames or threads, for as long as this wrapper lives.
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			// The global copy now carries the class, so the local one is dropped at once instead
			// of occupying a slot in the local reference table until the frame ends.
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Static, so one delegate serves every managed implementation of the interface; it stays
		/// null until the handler getter below first runs.
		/// </summary>
		static Delegate? cb_getActiveUserId;
		/// <summary>
		/// Supplies the native entry point Java uses for getActiveUserId when the object is
		/// implemented in managed code. JNINativeWrapper.CreateDelegate wraps n_GetActiveUserId so
		/// that a managed exception is caught at the JNI boundary instead of unwinding through
		/// native frames. The Func type lists the JNIEnv pointer, the object handle and the
		/// returned jstring.
		/// </summary>
		static Delegate GetGetActiveUserIdHandler ()
		{
			// The wrapper is built on the first request and the cached delegate is returned after
			// that.
			if (cb_getActiveUserId == null)
				cb_getActiveUserId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetActiveUserId);
			return cb_getActiveUserId;
		}

		/// <summary>
		/// Runs when Java calls getActiveUserId on an object whose implementation is managed. The
		/// JVM owns native__this for the duration of the call, hence DoNotTransfer when looking up
		/// the peer. The ! only silences the nullable warning and checks nothing at run time.
		/// </summary>
		static IntPtr n_GetActiveUserId (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// NewString copies the managed value into a new Java string and returns a local
			// reference. The JVM frees that reference when this native method returns, so it is
			// not deleted here.
			return JNIEnv.NewString (__this.ActiveUserId);
		}

		/// <summary>
		/// Per-instance cache of the Java method ID. IntPtr.Zero means it has not been looked up
		/// yet, and the first read resolves it against class_ref.
		/// </summary>
		IntPtr id_getActiveUserId;
		/// <summary>
		/// Reads getActiveUserId on the wrapped Java object. The descriptor "()Ljava/lang/String;"
		/// means no arguments and a String result, so the value may be null.
		/// </summary>
		public string? ActiveUserId {
			get {
				if (id_getActiveUserId == IntPtr.Zero)
					id_getActiveUserId = JNIEnv.GetMethodID (class_ref, "getActiveUserId", "()Ljava/lang/String;");
				// CallObjectMethod hands back a local reference. TransferLocalRef lets GetString
				// copy the characters into a managed string and delete that reference, so reading
				// the property repeatedly does not accumulate local references.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getActiveUserId), JniHandleOwnership.TransferLocalRef);
			}
		}
#pragma warning disable 0169
		static Delegate? cb_getTelteViaID;
		/// <summary>
		/// Provides the Java-to-managed entry for getTelteViaID. The delegate shape (IntPtr,
		/// IntPtr) to IntPtr matches a method with no arguments that returns an object reference.
		/// </summary>
		static Delegate GetGetTelteViaIDHandler ()
		{
			if (cb_getTelteViaID == null)
				cb_getTelteViaID = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetTelteViaID);
			return cb_getTelteViaID;
		}

		/// <summary>
		/// Looks up the managed implementation from the borrowed this handle and returns its
		/// TelteViaID to Java as a fresh Java string.
		/// </summary>
		static IntPtr n_GetTelteViaID (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.TelteViaID);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for getTelteViaID on this wrapper's concrete class.
		/// </summary>
		IntPtr id_getTelteViaID;
		/// <summary>
		/// Calls getTelteViaID with descriptor "()Ljava/lang/String;" and converts the result; a
		/// Java null comes back as a null managed string.
		/// </summary>
		public string? TelteViaID {
			get {
				if (id_getTelteViaID == IntPtr.Zero)
					id_getTelteViaID = JNIEnv.GetMethodID (class_ref, "getTelteViaID", "()Ljava/lang/String;");
				// Because of TransferLocalRef, GetString consumes the local reference returned by
				// the call.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getTelteViaID), JniHandleOwnership.TransferLocalRef);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Delegate cache for the getEnvironment entry; the returned IntPtr carries an object
		/// reference rather than a primitive.
		/// </summary>
		static Delegate? cb_getEnvironment;
		static Delegate GetGetEnvironmentHandler ()
		{
			if (cb_getEnvironment == null)
				cb_getEnvironment = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetEnvironment);
			return cb_getEnvironment;
		}

		/// <summary>
		/// Java-to-managed path for getEnvironment. The managed implementation returns a
		/// Java-backed object, and ToLocalJniHandle gives Java a new local reference to that
		/// object's existing Java instance rather than a copy.
		/// </summary>
		static IntPtr n_GetEnvironment (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.Environment);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for getEnvironment.
		/// </summary>
		IntPtr id_getEnvironment;
		/// <summary>
		/// The descriptor names the nested Java type BCTokenManager$Environment, which maps to the
		/// managed BCTokenManagerEnvironment class; the $ separator is how JNI spells a nested
		/// class.
		/// </summary>
		public global::AT.Teltevia.Sdk.Token.BCTokenManagerEnvironment? Environment {
			get {
				if (id_getEnvironment == IntPtr.Zero)
					id_getEnvironment = JNIEnv.GetMethodID (class_ref, "getEnvironment", "()Lat/teltevia/sdk/token/BCTokenManager$Environment;");
				// GetObject may reuse a peer already registered for that Java object, and
				// TransferLocalRef makes it take over and release the returned local reference.
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCTokenManagerEnvironment> (JNIEnv.CallObjectMethod (Handle, id_getEnvironment), JniHandleOwnership.TransferLocalRef);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Delegate cache for isFingerprintActive; the Func ends in bool because the Java method
		/// returns a primitive boolean.
		/// </summary>
		static Delegate? cb_isFingerprintActive;
		static Delegate GetIsFingerprintActiveHandler ()
		{
			if (cb_isFingerprintActive == null)
				cb_isFingerprintActive = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsFingerprintActive);
			return cb_isFingerprintActive;
		}

		/// <summary>
		/// A boolean crosses JNI as a primitive, so the managed implementation's value is returned
		/// as is, with no reference to create or free.
		/// </summary>
		static bool n_IsFingerprintActive (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsFingerprintActive;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for isFingerprintActive. Boolean getters use "()Z", where Z is the JNI letter
		/// for boolean.
		/// </summary>
		IntPtr id_isFingerprintActive;
		public bool IsFingerprintActive {
			get {
				if (id_isFingerprintActive == IntPtr.Zero)
					id_isFingerprintActive = JNIEnv.GetMethodID (class_ref, "isFingerprintActive", "()Z");
				// CallBooleanMethod returns the Java boolean directly; primitive results need no
				// handle cleanup.
				return JNIEnv.CallBooleanMethod (Handle, id_isFingerprintActive);
			}
		}

#pragma warning disable 0169
		static Delegate? cb_isFingerprintAvailable;
		static Delegate GetIsFingerprintAvailableHandler ()
		{
			if (cb_isFingerprintAvailable == null)
				cb_isFingerprintAvailable = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsFingerprintAvailable);
			return cb_isFingerprintAvailable;
		}

		/// <summary>
		/// Forwards isFingerprintAvailable from Java to the managed implementation and returns its
		/// bool.
		/// </summary>
		static bool n_IsFingerprintAvailable (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsFingerprintAvailable;
		}
#pragma warning restore 0169

		IntPtr id_isFingerprintAvailable;
		/// <summary>
		/// Reads isFingerprintAvailable, which takes no arguments and returns a boolean; the method
		/// ID is resolved once per wrapper.
		/// </summary>
		public bool IsFingerprintAvailable {
			get {
				if (id_isFingerprintAvailable == IntPtr.Zero)
					id_isFingerprintAvailable = JNIEnv.GetMethodID (class_ref, "isFingerprintAvailable", "()Z");
				return JNIEnv.CallBooleanMethod (Handle, id_isFingerprintAvailable);
			}
		}

#pragma warning disable 0169
		static Delegate? cb_isShowCardSettings;
		static Delegate GetIsShowCardSettingsHandler ()
		{
			if (cb_isShowCardSettings == null)
				cb_isShowCardSettings = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsShowCardSettings);
			return cb_isShowCardSettings;
		}

		/// <summary>
		/// Java-to-managed forwarder for isShowCardSettings.
		/// </summary>
		static bool n_IsShowCardSettings (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsShowCardSettings;
		}
#pragma warning restore 0169

		IntPtr id_isShowCardSettings;
		/// <summary>
		/// Boolean getter over isShowCardSettings, with descriptor "()Z".
		/// </summary>
		public bool IsShowCardSettings {
			get {
				if (id_isShowCardSettings == IntPtr.Zero)
					id_isShowCardSettings = JNIEnv.GetMethodID (class_ref, "isShowCardSettings", "()Z");
				return JNIEnv.CallBooleanMethod (Handle, id_isShowCardSettings);
			}
		}

#pragma warning disable 0169
		static Delegate? cb_isShowDefaultCard;
		static Delegate GetIsShowDefaultCardHandler ()
		{
			if (cb_isShowDefaultCard == null)
				cb_isShowDefaultCard = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsShowDefaultCard);
			return cb_isShowDefaultCard;
		}

		/// <summary>
		/// Returns the managed implementation's IsShowDefaultCard to the Java caller.
		/// </summary>
		static bool n_IsShowDefaultCard (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsShowDefaultCard;
		}
#pragma warning restore 0169

		IntPtr id_isShowDefaultCard;
		/// <summary>
		/// Boolean getter over isShowDefaultCard. Like the other getters, it calls the Java object
		/// on every read and keeps no copy of the value, so each read reflects current Java state.
		/// </summary>
		public bool IsShowDefaultCard {
			get {
				if (id_isShowDefaultCard == IntPtr.Zero)
					id_isShowDefaultCard = JNIEnv.GetMethodID (class_ref, "isShowDefaultCard", "()Z");
				return JNIEnv.CallBooleanMethod (Handle, id_isShowDefaultCard);
			}
		}

#pragma warning disable 0169
		static Delegate? cb_isUnlocked;
		static Delegate GetIsUnlockedHandler ()
		{
			if (cb_isUnlocked == null)
				cb_isUnlocked = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsUnlocked);
			return cb_isUnlocked;
		}

		/// <summary>
		/// Java-to-managed forwarder for isUnlocked.
		/// </summary>
		static bool n_IsUnlocked (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsUnlocked;
		}
#pragma warning restore 0169

		IntPtr id_isUnlocked;
		/// <summary>
		/// Reads isUnlocked from the Java object on each access.
		/// </summary>
		public bool IsUnlocked {
			get {
				if (id_isUnlocked == IntPtr.Zero)
					id_isUnlocked = JNIEnv.GetMethodID (class_ref, "isUnlocked", "()Z");
				return JNIEnv.CallBooleanMethod (Handle, id_isUnlocked);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Delegate cache for getLastCardIndex; the Func ends in int because a Java int is a 32-bit
		/// signed primitive, the same width as a C# int.
		/// </summary>
		static Delegate? cb_getLastCardIndex;
		static Delegate GetGetLastCardIndexHandler ()
		{
			if (cb_getLastCardIndex == null)
				cb_getLastCardIndex = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetLastCardIndex);
			return cb_getLastCardIndex;
		}

		/// <summary>
		/// Returns LastCardIndex as a primitive int; this path applies no bounds.
		/// </summary>
		static int n_GetLastCardIndex (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.LastCardIndex;
		}
#pragma warning restore 0169

		IntPtr id_getLastCardIndex;
		/// <summary>
		/// Reads getLastCardIndex, descriptor "()I". The value passes through unchanged, so a
		/// negative number or any other int arrives exactly as Java returned it.
		/// </summary>
		public int LastCardIndex {
			get {
				if (id_getLastCardIndex == IntPtr.Zero)
					id_getLastCardIndex = JNIEnv.GetMethodID (class_ref, "getLastCardIndex", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getLastCardIndex);
			}
		}

#pragma warning disable 0169
		static Delegate? cb_getNumOfFailedUnlocks;
		static Delegate GetGetNumOfFailedUnlocksHandler ()
		{
			if (cb_getNumOfFailedUnlocks == null)
				cb_getNumOfFailedUnlocks = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetNumOfFailedUnlocks);
			return cb_getNumOfFailedUnlocks;
		}

		/// <summary>
		/// Forwards getNumOfFailedUnlocks to the managed implementation.
		/// </summary>
		static int n_GetNumOfFailedUnlocks (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.NumOfFailedUnlocks;
		}
#pragma warning restore 0169

		IntPtr id_getNumOfFailedUnlocks;
		/// <summary>
		/// Int getter over getNumOfFailedUnlocks, read fresh on every access.
		/// </summary>
		public int NumOfFailedUnlocks {
			get {
				if (id_getNumOfFailedUnlocks == IntPtr.Zero)
					id_getNumOfFailedUnlocks = JNIEnv.GetMethodID (class_ref, "getNumOfFailedUnlocks", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getNumOfFailedUnlocks);
			}
		}

#pragma warning disable 0169
		static Delegate? cb_getNumOfMaxUnlockAttempts;
		static Delegate GetGetNumOfMaxUnlockAttemptsHandler ()
		{
			if (cb_getNumOfMaxUnlockAttempts == null)
				cb_getNumOfMaxUnlockAttempts = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetNumOfMaxUnlockAttempts);
			return cb_getNumOfMaxUnlockAttempts;
		}

		/// <summary>
		/// Java-to-managed forwarder that returns NumOfMaxUnlockAttempts.
		/// </summary>
		static int n_GetNumOfMaxUnlockAttempts (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.NumOfMaxUnlockAttempts;
		}
#pragma warning restore 0169

		IntPtr id_getNumOfMaxUnlockAttempts;
		/// <summary>
		/// Int getter over getNumOfMaxUnlockAttempts. No relation to NumOfFailedUnlocks is checked
		/// here; each is read from Java on its own.
		/// </summary>
		public int NumOfMaxUnlockAttempts {
			get {
				if (id_getNumOfMaxUnlockAttempts == IntPtr.Zero)
					id_getNumOfMaxUnlockAttempts = JNIEnv.GetMethodID (class_ref, "getNumOfMaxUnlockAttempts", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getNumOfMaxUnlockAttempts);
			}
		}

#pragma warning disable 0169
		static Delegate? cb_getPinLength;
		static Delegate GetGetPinLengthHandler ()
		{
			if (cb_getPinLength == null)
				cb_getPinLength = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetPinLength);
			return cb_getPinLength;
		}

		/// <summary>
		/// Returns PinLength from the managed implementation.
		/// </summary>
		static int n_GetPinLength (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.PinLength;
		}
#pragma warning restore 0169

		IntPtr id_getPinLength;
		/// <summary>
		/// Int getter over getPinLength, with descriptor "()I".
		/// </summary>
		public int PinLength {
			get {
				if (id_getPinLength == IntPtr.Zero)
					id_getPinLength = JNIEnv.GetMethodID (class_ref, "getPinLength", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getPinLength);
			}
		}

#pragma warning disable 0169
		static Delegate? cb_getState;
		static Delegate GetGetStateHandler ()
		{
			if (cb_getState == null)
				cb_getState = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetState);
			return cb_getState;
		}

		/// <summary>
		/// Returns to Java a new local reference to the Java object behind the managed State value.
		/// </summary>
		static IntPtr n_GetState (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.State);
		}
#pragma warning restore 0169

		IntPtr id_getState;
		/// <summary>
		/// The descriptor returns BCSdkState, and the result is wrapped as a managed BCSdkState,
		/// reusing a registered peer when one exists.
		/// </summary>
		public global::AT.Teltevia.Sdk.Token.BCSdkState? State {
			get {
				if (id_getState == IntPtr.Zero)
					id_getState = JNIEnv.GetMethodID (class_ref, "getState", "()Lat/teltevia/sdk/token/BCSdkState;");
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCSdkState> (JNIEnv.CallObjectMethod (Handle, id_getState), JniHandleOwnership.TransferLocalRef);
			}
		}

#pragma warning disable 0169
		static Delegate? cb_getUiSdkConfig;
		static Delegate GetGetUiSdkConfigHandler ()
		{
			if (cb_getUiSdkConfig == null)
				cb_getUiSdkConfig = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetUiSdkConfig);
			return cb_getUiSdkConfig;
		}

		/// <summary>
		/// Hands the managed UiSdkConfig back to Java as a local JNI reference.
		/// </summary>
		static IntPtr n_GetUiSdkConfig (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.UiSdkConfig);
		}
#pragma warning restore 0169

		IntPtr id_getUiSdkConfig;
		/// <summary>
		/// Object getter over getUiSdkConfig. Each read makes a JNI call and resolves the returned
		/// reference to a managed BCUiSdkConfig.
		/// </summary>
		public global::AT.Teltevia.Sdk.Token.BCUiSdkConfig? UiSdkConfig {
			get {
				if (id_getUiSdkConfig == IntPtr.Zero)
					id_getUiSdkConfig = JNIEnv.GetMethodID (class_ref, "getUiSdkConfig", "()Lat/teltevia/sdk/token/BCUiSdkConfig;");
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCUiSdkConfig> (JNIEnv.CallObjectMethod (Handle, id_getUiSdkConfig), JniHandleOwnership.TransferLocalRef);
			}
		}

#pragma warning disable 0169
		static Delegate? cb_getValidatedLoyaltyNotification;
		static Delegate GetGetValidatedLoyaltyNotificationHandler ()
		{
			if (cb_getValidatedLoyaltyNotification == null)
				cb_getValidatedLoyaltyNotification = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetValidatedLoyaltyNotification);
			return cb_getValidatedLoyaltyNotification;
		}

		/// <summary>
		/// Returns ValidatedLoyaltyNotification to Java as a local reference.
		/// </summary>
		static IntPtr n_GetValidatedLoyaltyNotification (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.ValidatedLoyaltyNotification);
		}
#pragma warning restore 0169

		IntPtr id_getValidatedLoyaltyNotification;
		/// <summary>
		/// Object getter over getValidatedLoyaltyNotification; nullable because Java may return
		/// null.
		/// </summary>
		public global::AT.Teltevia.Sdk.Token.BCLoyaltyNotification? ValidatedLoyaltyNotification {
			get {
				if (id_getValidatedLoyaltyNotification == IntPtr.Zero)
					id_getValidatedLoyaltyNotification = JNIEnv.GetMethodID (class_ref, "getValidatedLoyaltyNotification", "()Lat/teltevia/sdk/token/BCLoyaltyNotification;");
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCLoyaltyNotification> (JNIEnv.CallObjectMethod (Handle, id_getValidatedLoyaltyNotification), JniHandleOwnership.TransferLocalRef);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Delegate cache for acknowledgeNotification. The long field name repeats the JNI
		/// descriptor, so overloads of the same Java method cannot share one cache.
		/// </summary>
		static Delegate? cb_acknowledgeNotification_JLat_teltevia_sdk_token_BCAcknowledgeType_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		static Delegate GetAcknowledgeNotification_JLat_teltevia_sdk_token_BCAcknowledgeType_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler ()
		{
			if (cb_acknowledgeNotification_JLat_teltevia_sdk_token_BCAcknowledgeType_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == null)
				cb_acknowledgeNotification_JLat_teltevia_sdk_token_BCAcknowledgeType_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long, IntPtr, IntPtr>) n_AcknowledgeNotification_JLat_teltevia_sdk_token_BCAcknowledgeType_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_);
			return cb_acknowledgeNotification_JLat_teltevia_sdk_token_BCAcknowledgeType_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		}

		/// <summary>
		/// Java-to-managed forwarder: a Java long arrives first as a C# long, then an object handle
		/// and a callback handle. Both handles are borrowed, so neither lookup takes ownership.
		/// </summary>
		static void n_AcknowledgeNotification_JLat_teltevia_sdk_token_BCAcknowledgeType_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ (IntPtr jnienv, IntPtr native__this, long p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// p1 stays nullable: a Java null becomes a null managed reference.
			global::AT.Teltevia.Sdk.Token.BCAcknowledgeType? p1 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCAcknowledgeType> (native_p1, JniHandleOwnership.DoNotTransfer);
			// The ! on p2 silences only the compiler's nullable warning; if Java passed null, the
			// managed method still receives null.
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p2 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback> (native_p2, JniHandleOwnership.DoNotTransfer)!;
			__this.AcknowledgeNotification (p0, p1, p2);
		}
#pragma warning restore 0169

		IntPtr id_acknowledgeNotification_JLat_teltevia_sdk_token_BCAcknowledgeType_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		/// <summary>
		/// Calls acknowledgeNotification with descriptor
		/// "(JLat/.../BCAcknowledgeType;L.../BCTokenResultCallback;)V". J is long, the two L
		/// entries are object types and V is void, which matches the three JValue slots filled
		/// below.
		/// </summary>
		public unsafe void AcknowledgeNotification (long p0, global::AT.Teltevia.Sdk.Token.BCAcknowledgeType? p1, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p2)
		{
			if (id_acknowledgeNotification_JLat_teltevia_sdk_token_BCAcknowledgeType_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == IntPtr.Zero)
				id_acknowledgeNotification_JLat_teltevia_sdk_token_BCAcknowledgeType_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNIEnv.GetMethodID (class_ref, "acknowledgeNotification", "(JLat/teltevia/sdk/token/BCAcknowledgeType;Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V");
			// stackalloc places the three argument slots on the stack, so they vanish when the
			// method returns and need no heap allocation; this is why the method is unsafe.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			// A null managed argument is passed as IntPtr.Zero, which Java sees as null. Otherwise
			// the object's existing Handle is passed without creating a new reference, so nothing
			// here needs deleting after the call.
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new JValue (p2 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			// Uses the cached ID and the argument block; the Java method returns nothing.
			JNIEnv.CallVoidMethod  (Handle, id_acknowledgeNotification_JLat_teltevia_sdk_token_BCAcknowledgeType_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_, __args);
		}

#pragma warning disable 0169
		/// <summary>
		/// Delegate cache for the approvePayment overload that takes two strings and an
		/// approve-result callback.
		/// </summary>
		static Delegate? cb_approvePayment_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenApproveResultCallback_;
		static Delegate GetApprovePayment_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenApproveResultCallback_Handler ()
		{
			if (cb_approvePayment_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenApproveResultCallback_ == null)
				cb_approvePayment_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenApproveResultCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_ApprovePayment_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenApproveResultCallback_);
			return cb_approvePayment_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenApproveResultCallback_;
		}

		/// <summary>
		/// Forwards the two-string approvePayment from Java. GetString with DoNotTransfer copies
		/// each jstring into a managed string and leaves the JVM's references alone.
		/// </summary>
		static void n_ApprovePayment_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenApproveResultCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Both strings are nullable; a Java null string reaches the implementation as null.
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string? p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenApproveResultCallback p2 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenApproveResultCallback> (native_p2, JniHandleOwnership.DoNotTransfer)!;
			__this.ApprovePayment (p0, p1, p2);
		}
#pragma warning restore 0169

		IntPtr id_approvePayment_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenApproveResultCallback_;
		/// <summary>
		/// Calls the two-string approvePayment. JNI tells overloads apart by full descriptor, so
		/// this one keeps its own method ID field, separate from the long, String, int overload
		/// below.
		/// </summary>
		public unsafe void ApprovePayment (string? p0, string? p1, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenApproveResultCallback p2)
		{
			if (id_approvePayment_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenApproveResultCallback_ == IntPtr.Zero)
				id_approvePayment_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenApproveResultCallback_ = JNIEnv.GetMethodID (class_ref, "approvePayment", "(Ljava/lang/String;Ljava/lang/String;Lat/teltevia/sdk/token/BCTokenManager$BCTokenApproveResultCallback;)V");
			// Both strings become new local references before the argument block is built; they
			// belong to this method and are deleted after the call.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (native_p1);
			__args [2] = new JValue (p2 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			// The Java method runs within this call, and the string references must stay valid
			// until it returns, which is why they are deleted only afterwards.
			JNIEnv.CallVoidMethod  (Handle, id_approvePayment_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenApproveResultCallback_, __args);
			// Deleting the two locals right away keeps repeated calls from a long-lived native
			// frame from filling the local reference table.
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p1);
		}

#pragma warning disable 0169
		/// <summary>
		/// Delegate cache for the approvePayment overload that takes long, String, int and a result
		/// callback; the Action lists long and int in those positions.
		/// </summary>
		static Delegate? cb_approvePayment_JLjava_lang_String_ILat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		static Delegate GetApprovePayment_JLjava_lang_String_ILat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler ()
		{
			if (cb_approvePayment_JLjava_lang_String_ILat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == null)
				cb_approvePayment_JLjava_lang_String_ILat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long, IntPtr, int, IntPtr>) n_ApprovePayment_JLjava_lang_String_ILat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_);
			return cb_approvePayment_JLjava_lang_String_ILat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		}

		/// <summary>
		/// Java-to-managed forwarder: p0 (long) and p2 (int) arrive as primitives, while p1 and the
		/// callback arrive as borrowed handles.
		/// </summary>
		static void n_ApprovePayment_JLjava_lang_String_ILat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ (IntPtr jnienv, IntPtr native__this, long p0, IntPtr native_p1, int p2, IntPtr native_p3)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p3 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback> (native_p3, JniHandleOwnership.DoNotTransfer)!;
			__this.ApprovePayment (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		IntPtr id_approvePayment_JLjava_lang_String_ILat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		/// <summary>
		/// Calls approvePayment with descriptor
		/// "(JLjava/lang/String;ILat/.../BCTokenResultCallback;)V": long, String, int, callback,
		/// void, which is four slots at indexes 0 to 3.
		/// </summary>
		public unsafe void ApprovePayment (long p0, string? p1, int p2, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p3)
		{
			if (id_approvePayment_JLjava_lang_String_ILat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == IntPtr.Zero)
				id_approvePayment_JLjava_lang_String_ILat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNIEnv.GetMethodID (class_ref, "approvePayment", "(JLjava/lang/String;ILat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V");
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [4];
			// Primitives are stored in their JValue slots by value; only the string in slot 1
			// needs a reference created and freed.
			__args [0] = new JValue (p0);
			__args [1] = new JValue (native_p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_approvePayment_JLjava_lang_String_ILat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_, __args);
			// The single local string reference is the only one this method owns.
			JNIEnv.DeleteLocalRef (native_p1);
		}

#pragma warning disable 0169
		static Delegate? cb_cancelPayment_JLjava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		static Delegate GetCancelPayment_JLjava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler ()
		{
			if (cb_cancelPayment_JLjava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == null)
				cb_cancelPayment_JLjava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long, IntPtr, IntPtr>) n_CancelPayment_JLjava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_);
			return cb_cancelPayment_JLjava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		}

		/// <summary>
		/// Forwards cancelPayment(long, String, callback) from Java to managed code.
		/// </summary>
		static void n_CancelPayment_JLjava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ (IntPtr jnienv, IntPtr native__this, long p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p2 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback> (native_p2, JniHandleOwnership.DoNotTransfer)!;
			__this.CancelPayment (p0, p1, p2);
		}
#pragma warning restore 0169

		IntPtr id_cancelPayment_JLjava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		/// <summary>
		/// Calls cancelPayment. The long goes in slot 0, a new local string in slot 1 (deleted
		/// afterwards) and the callback handle in slot 2.
		/// </summary>
		public unsafe void CancelPayment (long p0, string? p1, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p2)
		{
			if (id_cancelPayment_JLjava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == IntPtr.Zero)
				id_cancelPayment_JLjava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNIEnv.GetMethodID (class_ref, "cancelPayment", "(JLjava/lang/String;Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V");
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (native_p1);
			__args [2] = new JValue (p2 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_cancelPayment_JLjava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_, __args);
			JNIEnv.DeleteLocalRef (native_p1);
		}

#pragma warning disable 0169
		/// <summary>
		/// Delegate cache for changePin, whose descriptor takes two byte arrays, a boolean and a
		/// callback.
		/// </summary>
		static Delegate? cb_changePin_arrayBarrayBZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		static Delegate GetChangePin_arrayBarrayBZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler ()
		{
			if (cb_changePin_arrayBarrayBZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == null)
				cb_changePin_arrayBarrayBZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, bool, IntPtr>) n_ChangePin_arrayBarrayBZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_);
			return cb_changePin_arrayBarrayBZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		}

		/// <summary>
		/// Java-to-managed forwarder for changePin. The byte arrays do not share memory across JNI
		/// on this path: each is copied into a new managed array before the call and written back
		/// afterwards.
		/// </summary>
		static void n_ChangePin_arrayBarrayBZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, bool p2, IntPtr native_p3)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// GetArray copies the Java byte[] contents into a new managed byte[]; the result can
			// be null, which the later copy-back checks.
			byte[]? p0 = (byte[]?) JNIEnv.GetArray(native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			byte[]? p1 = (byte[]?) JNIEnv.GetArray(native_p1, JniHandleOwnership.DoNotTransfer, typeof (byte));
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p3 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback> (native_p3, JniHandleOwnership.DoNotTransfer)!;
			// The managed implementation may change p0 and p1 in place, and the copy-back below
			// makes those changes visible to the Java caller.
			__this.ChangePin (p0, p1, p2, p3);
			// Copies the managed contents back into the original Java array. For example, if the
			// implementation overwrote a 4-byte array with zeros, Java's array reads {0,0,0,0}
			// after the call returns; a null array has nothing to copy.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			if (p1 != null)
				JNIEnv.CopyArray (p1, native_p1);
		}
#pragma warning restore 0169

		IntPtr id_changePin_arrayBarrayBZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		/// <summary>
		/// Calls changePin, descriptor "([B[BZL.../BCTokenResultCallback;)V", where [B is byte[]
		/// and Z is boolean. Each managed array is copied into a new Java array before the call and
		/// copied back after it, so the caller's arrays hold whatever the Java side wrote into
		/// them.
		/// </summary>
		public unsafe void ChangePin (byte[]? p0, byte[]? p1, bool p2, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p3)
		{
			if (id_changePin_arrayBarrayBZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == IntPtr.Zero)
				id_changePin_arrayBarrayBZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNIEnv.GetMethodID (class_ref, "changePin", "([B[BZLat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V");
			// NewArray allocates Java byte arrays and fills them from the managed ones; both are
			// local references owned by this method.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			IntPtr native_p1 = JNIEnv.NewArray (p1);
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (native_p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
			// The Java method may alter its copies during this call, before control comes back
			// here.
			JNIEnv.CallVoidMethod  (Handle, id_changePin_arrayBarrayBZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_, __args);
			// Worked example: the caller passes {1,2,3,4}; if Java sets its copy to {9,9,9,9},
			// CopyArray writes those bytes back, so the caller's array reads {9,9,9,9} afterwards.
			// The local reference is deleted only inside this non-null branch.
			if (p0 != null) {
				JNIEnv.CopyArray(native_p0, (Array) p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			if (p1 != null) {
				JNIEnv.CopyArray(native_p1, (Array) p1);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Delegate cache for clearLoyaltyNotification; it is an Action rather than a Func because
		/// the Java method returns void.
		/// </summary>
		static Delegate? cb_clearLoyaltyNotification;
		static Delegate GetClearLoyaltyNotificationHandler ()
		{
			if (cb_clearLoyaltyNotification == null)
				cb_clearLoyaltyNotification = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ClearLoyaltyNotification);
			return cb_clearLoyaltyNotification;
		}

		/// <summary>
		/// Forwards clearLoyaltyNotification to the managed implementation; there are no arguments
		/// and nothing is returned.
		/// </summary>
		static void n_ClearLoyaltyNotification (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ClearLoyaltyNotification ();
		}
#pragma warning restore 0169

		IntPtr id_clearLoyaltyNotification;
		/// <summary>
		/// A call with no arguments and void result, so CallVoidMethod is used without an argument
		/// block and nothing is allocated.
		/// </summary>
		public void ClearLoyaltyNotification ()
		{
			if (id_clearLoyaltyNotification == IntPtr.Zero)
				id_clearLoyaltyNotification = JNIEnv.GetMethodID (class_ref, "clearLoyaltyNotification", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_clearLoyaltyNotification);
		}

#pragma warning disable 0169
		static Delegate? cb_deactivateFingerprint;
		static Delegate GetDeactivateFingerprintHandler ()
		{
			if (cb_deactivateFingerprint == null)
				cb_deactivateFingerprint = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_DeactivateFingerprint);
			return cb_deactivateFingerprint;
		}

		/// <summary>
		/// Returns the bool from the managed DeactivateFingerprint to Java.
		/// </summary>
		static bool n_DeactivateFingerprint (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.DeactivateFingerprint ();
		}
#pragma warning restore 0169

		IntPtr id_deactivateFingerprint;
		/// <summary>
		/// Calls deactivateFingerprint, descriptor "()Z", and returns the boolean exactly as Java
		/// produced it.
		/// </summary>
		public bool DeactivateFingerprint ()
		{
			if (id_deactivateFingerprint == IntPtr.Zero)
				id_deactivateFingerprint = JNIEnv.GetMethodID (class_ref, "deactivateFingerprint", "()Z");
			return JNIEnv.CallBooleanMethod (Handle, id_deactivateFingerprint);
		}

#pragma warning disable 0169
		static Delegate? cb_getBottomSheetWebViewUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		static Delegate GetGetBottomSheetWebViewUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler ()
		{
			if (cb_getBottomSheetWebViewUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == null)
				cb_getBottomSheetWebViewUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_GetBottomSheetWebViewUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_);
			return cb_getBottomSheetWebViewUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		}

		/// <summary>
		/// Forwards getBottomSheetWebViewUrl, with its callback handle, to the managed
		/// implementation.
		/// </summary>
		static void n_GetBottomSheetWebViewUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p0 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.GetBottomSheetWebViewUrl (p0);
		}
#pragma warning restore 0169

		IntPtr id_getBottomSheetWebViewUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		/// <summary>
		/// Calls getBottomSheetWebViewUrl. The method is void, so in this signature the only way
		/// back to the caller is the callback object passed in p0.
		/// </summary>
		public unsafe void GetBottomSheetWebViewUrl (global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p0)
		{
			if (id_getBottomSheetWebViewUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == IntPtr.Zero)
				id_getBottomSheetWebViewUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNIEnv.GetMethodID (class_ref, "getBottomSheetWebViewUrl", "(Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V");
			JValue* __args = stackalloc JValue [1];
			// A one-slot argument block is enough for the single callback reference.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_getBottomSheetWebViewUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_, __args);
		}

#pragma warning disable 0169
		/// <summary>
		/// Delegate cache for getCardDetail; the Func returns IntPtr because the Java method
		/// returns a BCCard object.
		/// </summary>
		static Delegate? cb_getCardDetail_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		static Delegate GetGetCardDetail_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler ()
		{
			if (cb_getCardDetail_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == null)
				cb_getCardDetail_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_GetCardDetail_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_);
			return cb_getCardDetail_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		}

		/// <summary>
		/// Forwarder for getCardDetail, which both returns a value and receives a callback.
		/// </summary>
		static IntPtr n_GetCardDetail_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p1 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			global::AT.Teltevia.Sdk.Token.BCCard __ret = __this.GetCardDetail (p0, p1);
			// The managed BCCard goes back to Java as a new local reference to its Java object.
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		IntPtr id_getCardDetail_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		/// <summary>
		/// Calls getCardDetail(String, callback) and returns a BCCard; its descriptor ends in
		/// Lat/.../BCCard; rather than V.
		/// </summary>
		public unsafe global::AT.Teltevia.Sdk.Token.BCCard? GetCardDetail (string? p0, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p1)
		{
			if (id_getCardDetail_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == IntPtr.Zero)
				id_getCardDetail_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNIEnv.GetMethodID (class_ref, "getCardDetail", "(Ljava/lang/String;Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)Lat/teltevia/sdk/token/BCCard;");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			// GetObject consumes the returned local reference through TransferLocalRef and yields
			// the managed BCCard, possibly an existing peer. The result is converted first, then
			// the string reference is freed and the converted object returned.
			global::AT.Teltevia.Sdk.Token.BCCard __ret = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCCard> (JNIEnv.CallObjectMethod (Handle, id_getCardDetail_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_, __args), JniHandleOwnership.TransferLocalRef);
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

#pragma warning disable 0169
		static Delegate? cb_getCards_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		static Delegate GetGetCards_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler ()
		{
			if (cb_getCards_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == null)
				cb_getCards_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetCards_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_);
			return cb_getCards_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		}

		/// <summary>
		/// Forwarder for getCards, where the managed implementation returns an IList&lt;BCCard&gt;.
		/// </summary>
		static IntPtr n_GetCards_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p0 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			global::System.Collections.Generic.IList<global::AT.Teltevia.Sdk.Token.BCCard> __ret = __this.GetCards (p0);
			// JavaList<BCCard>.ToLocalJniHandle converts the managed list into a reference that
			// Java receives as a java.util.List.
			return global::Android.Runtime.JavaList<global::AT.Teltevia.Sdk.Token.BCCard>.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		IntPtr id_getCards_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		/// <summary>
		/// Calls getCards, descriptor "(L.../BCTokenResultCallback;)Ljava/util/List;".
		/// </summary>
		public unsafe global::System.Collections.Generic.IList<global::AT.Teltevia.Sdk.Token.BCCard> GetCards (global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p0)
		{
			if (id_getCards_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == IntPtr.Zero)
				id_getCards_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNIEnv.GetMethodID (class_ref, "getCards", "(Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)Ljava/util/List;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// FromJniHandle wraps the returned java.util.List in a JavaList<BCCard> and takes over
			// its local reference. The ! only satisfies the compiler, so a Java null would still
			// come out as null.
			global::System.Collections.Generic.IList<global::AT.Teltevia.Sdk.Token.BCCard> __ret = global::Android.Runtime.JavaList<global::AT.Teltevia.Sdk.Token.BCCard>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getCards_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_, __args), JniHandleOwnership.TransferLocalRef)!;
			return __ret;
		}

#pragma warning disable 0169
		static Delegate? cb_getNewCardUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		static Delegate GetGetNewCardUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler ()
		{
			if (cb_getNewCardUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == null)
				cb_getNewCardUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_GetNewCardUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_);
			return cb_getNewCardUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		}

		/// <summary>
		/// Forwards getNewCardUrl, with its callback, to managed code.
		/// </summary>
		static void n_GetNewCardUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p0 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.GetNewCardUrl (p0);
		}
#pragma warning restore 0169

		IntPtr id_getNewCardUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		/// <summary>
		/// Calls getNewCardUrl, a void method with the callback in its single argument slot.
		/// </summary>
		public unsafe void GetNewCardUrl (global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p0)
		{
			if (id_getNewCardUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == IntPtr.Zero)
				id_getNewCardUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNIEnv.GetMethodID (class_ref, "getNewCardUrl", "(Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_getNewCardUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_, __args);
		}

#pragma warning disable 0169
		static Delegate? cb_getPortalUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		static Delegate GetGetPortalUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler ()
		{
			if (cb_getPortalUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == null)
				cb_getPortalUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_GetPortalUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_);
			return cb_getPortalUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		}

		static void n_GetPortalUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p0 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.GetPortalUrl (p0);
		}
#pragma warning restore 0169

		IntPtr id_getPortalUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		/// <summary>
		/// Calls getPortalUrl with only a callback argument, resolving its ID on first use.
		/// </summary>
		public unsafe void GetPortalUrl (global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p0)
		{
			if (id_getPortalUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == IntPtr.Zero)
				id_getPortalUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNIEnv.GetMethodID (class_ref, "getPortalUrl", "(Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_getPortalUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_, __args);
		}

#pragma warning disable 0169
		static Delegate? cb_getRetailerDetail_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		static Delegate GetGetRetailerDetail_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler ()
		{
			if (cb_getRetailerDetail_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == null)
				cb_getRetailerDetail_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetRetailerDetail_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_);
			return cb_getRetailerDetail_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		}

		/// <summary>
		/// Forwards getRetailerDetail(String, callback) from Java.
		/// </summary>
		static void n_GetRetailerDetail_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p1 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.GetRetailerDetail (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_getRetailerDetail_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		/// <summary>
		/// Calls getRetailerDetail. The string becomes a local reference for the call and is
		/// deleted right after it.
		/// </summary>
		public unsafe void GetRetailerDetail (string? p0, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p1)
		{
			if (id_getRetailerDetail_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == IntPtr.Zero)
				id_getRetailerDetail_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNIEnv.GetMethodID (class_ref, "getRetailerDetail", "(Ljava/lang/String;Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_getRetailerDetail_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

#pragma warning disable 0169
		static Delegate? cb_lock;
		static Delegate GetLockHandler ()
		{
			if (cb_lock == null)
				cb_lock = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_Lock);
			return cb_lock;
		}

		/// <summary>
		/// Returns the managed Lock result to Java.
		/// </summary>
		static bool n_Lock (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Lock ();
		}
#pragma warning restore 0169

		IntPtr id_lock;
		/// <summary>
		/// Calls lock, descriptor "()Z"; like DeactivateFingerprint, it returns the Java boolean
		/// unchanged.
		/// </summary>
		public bool Lock ()
		{
			if (id_lock == IntPtr.Zero)
				id_lock = JNIEnv.GetMethodID (class_ref, "lock", "()Z");
			return JNIEnv.CallBooleanMethod (Handle, id_lock);
		}

#pragma warning disable 0169
		static Delegate? cb_postQRCode_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		static Delegate GetPostQRCode_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler ()
		{
			if (cb_postQRCode_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == null)
				cb_postQRCode_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_PostQRCode_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_);
			return cb_postQRCode_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		}

		/// <summary>
		/// Forwards the one-string postQRCode(String, callback) from Java.
		/// </summary>
		static void n_PostQRCode_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p1 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.PostQRCode (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_postQRCode_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		/// <summary>
		/// Calls the one-string postQRCode. It has its own ID field, apart from the two-string
		/// overload, because JNI resolves a method by its name plus its descriptor.
		/// </summary>
		public unsafe void PostQRCode (string? p0, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p1)
		{
			if (id_postQRCode_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == IntPtr.Zero)
				id_postQRCode_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNIEnv.GetMethodID (class_ref, "postQRCode", "(Ljava/lang/String;Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_postQRCode_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

#pragma warning disable 0169
		static Delegate? cb_postQRCode_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		static Delegate GetPostQRCode_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler ()
		{
			if (cb_postQRCode_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == null)
				cb_postQRCode_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_PostQRCode_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_);
			return cb_postQRCode_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		}

		/// <summary>
		/// Forwards postQRCode(String, String, callback) from Java.
		/// </summary>
		static void n_PostQRCode_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string? p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p2 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback> (native_p2, JniHandleOwnership.DoNotTransfer)!;
			__this.PostQRCode (p0, p1, p2);
		}
#pragma warning restore 0169

		IntPtr id_postQRCode_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		/// <summary>
		/// Calls the two-string postQRCode; both strings are created as locals before the call and
		/// deleted after it.
		/// </summary>
		public unsafe void PostQRCode (string? p0, string? p1, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p2)
		{
			if (id_postQRCode_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == IntPtr.Zero)
				id_postQRCode_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNIEnv.GetMethodID (class_ref, "postQRCode", "(Ljava/lang/String;Ljava/lang/String;Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (native_p1);
			__args [2] = new JValue (p2 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			// Both string references must outlive this call, which is why they are deleted only
			// after it.
			JNIEnv.CallVoidMethod  (Handle, id_postQRCode_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p1);
		}

#pragma warning disable 0169
		static Delegate? cb_removeCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		static Delegate GetRemoveCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler ()
		{
			if (cb_removeCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == null)
				cb_removeCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_RemoveCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_);
			return cb_removeCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		}

		/// <summary>
		/// Forwards removeCard(String, callback) to managed code.
		/// </summary>
		static void n_RemoveCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p1 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.RemoveCard (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_removeCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		/// <summary>
		/// Calls removeCard with one local string, which is freed after the call.
		/// </summary>
		public unsafe void RemoveCard (string? p0, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p1)
		{
			if (id_removeCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == IntPtr.Zero)
				id_removeCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNIEnv.GetMethodID (class_ref, "removeCard", "(Ljava/lang/String;Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_removeCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

#pragma warning disable 0169
		/// <summary>
		/// Delegate cache for requestBarcodeForCard; the trailing IntPtr in the Func is the
		/// returned jstring.
		/// </summary>
		static Delegate? cb_requestBarcodeForCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		static Delegate GetRequestBarcodeForCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler ()
		{
			if (cb_requestBarcodeForCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == null)
				cb_requestBarcodeForCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_RequestBarcodeForCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_);
			return cb_requestBarcodeForCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		}

		/// <summary>
		/// Forwarder that returns a string as well as receiving a callback.
		/// </summary>
		static IntPtr n_RequestBarcodeForCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p1 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			string __ret = __this.RequestBarcodeForCard (p0, p1);
			// The managed string is copied into a new Java string, whose local reference the JVM
			// releases when this native method returns.
			return JNIEnv.NewString (__ret);
		}
#pragma warning restore 0169

		IntPtr id_requestBarcodeForCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		/// <summary>
		/// Calls requestBarcodeForCard, descriptor
		/// "(Ljava/lang/String;L.../BCTokenResultCallback;)Ljava/lang/String;"; the result may be
		/// null.
		/// </summary>
		public unsafe string? RequestBarcodeForCard (string? p0, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p1)
		{
			if (id_requestBarcodeForCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == IntPtr.Zero)
				id_requestBarcodeForCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNIEnv.GetMethodID (class_ref, "requestBarcodeForCard", "(Ljava/lang/String;Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)Ljava/lang/String;");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			// GetString consumes the result reference. native_p0 is deleted only afterwards, so
			// the argument stays valid for the whole Java call.
			string? __ret = JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_requestBarcodeForCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_, __args), JniHandleOwnership.TransferLocalRef);
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

#pragma warning disable 0169
		static Delegate? cb_requestCardMenuItemsForCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		static Delegate GetRequestCardMenuItemsForCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler ()
		{
			if (cb_requestCardMenuItemsForCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == null)
				cb_requestCardMenuItemsForCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_RequestCardMenuItemsForCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_);
			return cb_requestCardMenuItemsForCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		}

		/// <summary>
		/// Forwards requestCardMenuItemsForCard(String, callback).
		/// </summary>
		static void n_RequestCardMenuItemsForCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p1 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.RequestCardMenuItemsForCard (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_requestCardMenuItemsForCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		/// <summary>
		/// Calls requestCardMenuItemsForCard, a void method with a string slot and a callback slot.
		/// </summary>
		public unsafe void RequestCardMenuItemsForCard (string? p0, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p1)
		{
			if (id_requestCardMenuItemsForCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == IntPtr.Zero)
				id_requestCardMenuItemsForCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNIEnv.GetMethodID (class_ref, "requestCardMenuItemsForCard", "(Ljava/lang/String;Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_requestCardMenuItemsForCard_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

#pragma warning disable 0169
		static Delegate? cb_requestCardRequestToken_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		static Delegate GetRequestCardRequestToken_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler ()
		{
			if (cb_requestCardRequestToken_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == null)
				cb_requestCardRequestToken_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RequestCardRequestToken_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_);
			return cb_requestCardRequestToken_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		}

		/// <summary>
		/// Forwards requestCardRequestToken with its callback.
		/// </summary>
		static void n_RequestCardRequestToken_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p0 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.RequestCardRequestToken (p0);
		}
#pragma warning restore 0169

		IntPtr id_requestCardRequestToken_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		/// <summary>
		/// Calls requestCardRequestToken. Only the callback handle is marshalled, so nothing needs
		/// freeing.
		/// </summary>
		public unsafe void RequestCardRequestToken (global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p0)
		{
			if (id_requestCardRequestToken_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == IntPtr.Zero)
				id_requestCardRequestToken_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNIEnv.GetMethodID (class_ref, "requestCardRequestToken", "(Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_requestCardRequestToken_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_, __args);
		}

#pragma warning disable 0169
		static Delegate? cb_requestLoyaltyClaimToken_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		static Delegate GetRequestLoyaltyClaimToken_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler ()
		{
			if (cb_requestLoyaltyClaimToken_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == null)
				cb_requestLoyaltyClaimToken_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RequestLoyaltyClaimToken_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_);
			return cb_requestLoyaltyClaimToken_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		}

		static void n_RequestLoyaltyClaimToken_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p0 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.RequestLoyaltyClaimToken (p0);
		}
#pragma warning restore 0169

		IntPtr id_requestLoyaltyClaimToken_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		/// <summary>
		/// Calls requestLoyaltyClaimToken with just the callback handle.
		/// </summary>
		public unsafe void RequestLoyaltyClaimToken (global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p0)
		{
			if (id_requestLoyaltyClaimToken_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == IntPtr.Zero)
				id_requestLoyaltyClaimToken_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNIEnv.GetMethodID (class_ref, "requestLoyaltyClaimToken", "(Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_requestLoyaltyClaimToken_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_, __args);
		}

#pragma warning disable 0169
		static Delegate? cb_requestOnboardingUrl_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		static Delegate GetRequestOnboardingUrl_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler ()
		{
			if (cb_requestOnboardingUrl_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == null)
				cb_requestOnboardingUrl_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_RequestOnboardingUrl_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_);
			return cb_requestOnboardingUrl_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		}

		/// <summary>
		/// Forwards requestOnboardingUrl(String, callback).
		/// </summary>
		static void n_RequestOnboardingUrl_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p1 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.RequestOnboardingUrl (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_requestOnboardingUrl_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		/// <summary>
		/// Calls requestOnboardingUrl and frees its one local string afterwards.
		/// </summary>
		public unsafe void RequestOnboardingUrl (string? p0, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p1)
		{
			if (id_requestOnboardingUrl_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == IntPtr.Zero)
				id_requestOnboardingUrl_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNIEnv.GetMethodID (class_ref, "requestOnboardingUrl", "(Ljava/lang/String;Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_requestOnboardingUrl_Ljava_lang_String_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

#pragma warning disable 0169
		/// <summary>
		/// Delegate cache for requestPortalUrlForCard, which takes two strings, a BCPortalDeepLink
		/// and a callback.
		/// </summary>
		static Delegate? cb_requestPortalUrlForCard_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCPortalDeepLink_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		static Delegate GetRequestPortalUrlForCard_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCPortalDeepLink_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler ()
		{
			if (cb_requestPortalUrlForCard_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCPortalDeepLink_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == null)
				cb_requestPortalUrlForCard_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCPortalDeepLink_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_RequestPortalUrlForCard_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCPortalDeepLink_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_);
			return cb_requestPortalUrlForCard_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCPortalDeepLink_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		}

		/// <summary>
		/// Forwarder with four handles: the strings are copied, while the deep-link object and the
		/// callback are looked up as borrowed peers.
		/// </summary>
		static void n_RequestPortalUrlForCard_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCPortalDeepLink_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, IntPtr native_p3)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string? p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			// p2 may be null; a Java null deep link reaches the implementation as null.
			global::AT.Teltevia.Sdk.Token.BCPortalDeepLink? p2 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCPortalDeepLink> (native_p2, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p3 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback> (native_p3, JniHandleOwnership.DoNotTransfer)!;
			__this.RequestPortalUrlForCard (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		IntPtr id_requestPortalUrlForCard_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCPortalDeepLink_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		/// <summary>
		/// Calls requestPortalUrlForCard with four slots: two new local strings, the deep-link
		/// handle or zero, and the callback handle or zero.
		/// </summary>
		public unsafe void RequestPortalUrlForCard (string? p0, string? p1, global::AT.Teltevia.Sdk.Token.BCPortalDeepLink? p2, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p3)
		{
			if (id_requestPortalUrlForCard_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCPortalDeepLink_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == IntPtr.Zero)
				id_requestPortalUrlForCard_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCPortalDeepLink_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNIEnv.GetMethodID (class_ref, "requestPortalUrlForCard", "(Ljava/lang/String;Ljava/lang/String;Lat/teltevia/sdk/token/BCPortalDeepLink;Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (native_p1);
			// The deep link is passed through its existing Handle, so unlike the strings it needs
			// no cleanup.
			__args [2] = new JValue (p2 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			__args [3] = new JValue (p3 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_requestPortalUrlForCard_Ljava_lang_String_Ljava_lang_String_Lat_teltevia_sdk_token_BCPortalDeepLink_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p1);
		}

#pragma warning disable 0169
		static Delegate? cb_requestTermsOfConditionsUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		static Delegate GetRequestTermsOfConditionsUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler ()
		{
			if (cb_requestTermsOfConditionsUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == null)
				cb_requestTermsOfConditionsUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RequestTermsOfConditionsUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_);
			return cb_requestTermsOfConditionsUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		}

		static void n_RequestTermsOfConditionsUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p0 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.RequestTermsOfConditionsUrl (p0);
		}
#pragma warning restore 0169

		IntPtr id_requestTermsOfConditionsUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		/// <summary>
		/// Calls requestTermsOfConditionsUrl with only a callback.
		/// </summary>
		public unsafe void RequestTermsOfConditionsUrl (global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p0)
		{
			if (id_requestTermsOfConditionsUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == IntPtr.Zero)
				id_requestTermsOfConditionsUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNIEnv.GetMethodID (class_ref, "requestTermsOfConditionsUrl", "(Lat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_requestTermsOfConditionsUrl_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_, __args);
		}

#pragma warning disable 0169
		static Delegate? cb_reset;
		static Delegate GetResetHandler ()
		{
			if (cb_reset == null)
				cb_reset = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Reset);
			return cb_reset;
		}

		/// <summary>
		/// Forwards reset to the managed implementation.
		/// </summary>
		static void n_Reset (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Reset ();
		}
#pragma warning restore 0169

		IntPtr id_reset;
		/// <summary>
		/// Calls reset, which has no arguments and no result.
		/// </summary>
		public void Reset ()
		{
			if (id_reset == IntPtr.Zero)
				id_reset = JNIEnv.GetMethodID (class_ref, "reset", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_reset);
		}

#pragma warning disable 0169
		/// <summary>
		/// Delegate cache for setCardIndex; the Action includes an int for the Java int parameter.
		/// </summary>
		static Delegate? cb_setCardIndex_I;
		static Delegate GetSetCardIndex_IHandler ()
		{
			if (cb_setCardIndex_I == null)
				cb_setCardIndex_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetCardIndex_I);
			return cb_setCardIndex_I;
		}

		/// <summary>
		/// Forwards setCardIndex; p0 arrives as a primitive int.
		/// </summary>
		static void n_SetCardIndex_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetCardIndex (p0);
		}
#pragma warning restore 0169

		IntPtr id_setCardIndex_I;
		/// <summary>
		/// Calls setCardIndex, descriptor "(I)V". The int is passed without range checks, so -1,
		/// for example, reaches Java as -1.
		/// </summary>
		public unsafe void SetCardIndex (int p0)
		{
			if (id_setCardIndex_I == IntPtr.Zero)
				id_setCardIndex_I = JNIEnv.GetMethodID (class_ref, "setCardIndex", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_setCardIndex_I, __args);
		}

#pragma warning disable 0169
		static Delegate? cb_setLoyalityCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenLoyalityCallback_;
		static Delegate GetSetLoyalityCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenLoyalityCallback_Handler ()
		{
			if (cb_setLoyalityCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenLoyalityCallback_ == null)
				cb_setLoyalityCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenLoyalityCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetLoyalityCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenLoyalityCallback_);
			return cb_setLoyalityCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenLoyalityCallback_;
		}

		/// <summary>
		/// Forwards setLoyalityCallback; the callback is looked up as a BCTokenLoyalityCallback
		/// peer.
		/// </summary>
		static void n_SetLoyalityCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenLoyalityCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenLoyalityCallback p0 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenLoyalityCallback> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.SetLoyalityCallback (p0);
		}
#pragma warning restore 0169

		IntPtr id_setLoyalityCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenLoyalityCallback_;
		/// <summary>
		/// Registers a loyalty callback on the Java object. The managed object's existing Handle is
		/// passed, so giving the same managed object to UnregisterLoyaltyCallback later hands Java
		/// the same Java instance.
		/// </summary>
		public unsafe void SetLoyalityCallback (global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenLoyalityCallback p0)
		{
			if (id_setLoyalityCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenLoyalityCallback_ == IntPtr.Zero)
				id_setLoyalityCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenLoyalityCallback_ = JNIEnv.GetMethodID (class_ref, "setLoyalityCallback", "(Lat/teltevia/sdk/token/BCTokenManager$BCTokenLoyalityCallback;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_setLoyalityCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenLoyalityCallback_, __args);
		}

#pragma warning disable 0169
		static Delegate? cb_setPaymentCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenPaymentCallback_;
		static Delegate GetSetPaymentCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenPaymentCallback_Handler ()
		{
			if (cb_setPaymentCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenPaymentCallback_ == null)
				cb_setPaymentCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenPaymentCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetPaymentCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenPaymentCallback_);
			return cb_setPaymentCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenPaymentCallback_;
		}

		static void n_SetPaymentCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenPaymentCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenPaymentCallback p0 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenPaymentCallback> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.SetPaymentCallback (p0);
		}
#pragma warning restore 0169

		IntPtr id_setPaymentCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenPaymentCallback_;
		/// <summary>
		/// Calls setPaymentCallback. It pairs with UnregisterPaymentCallback, which must receive
		/// the same managed object to name the same Java instance.
		/// </summary>
		public unsafe void SetPaymentCallback (global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenPaymentCallback p0)
		{
			if (id_setPaymentCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenPaymentCallback_ == IntPtr.Zero)
				id_setPaymentCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenPaymentCallback_ = JNIEnv.GetMethodID (class_ref, "setPaymentCallback", "(Lat/teltevia/sdk/token/BCTokenManager$BCTokenPaymentCallback;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_setPaymentCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenPaymentCallback_, __args);
		}

#pragma warning disable 0169
		static Delegate? cb_setResetCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResetCallback_;
		static Delegate GetSetResetCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResetCallback_Handler ()
		{
			if (cb_setResetCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResetCallback_ == null)
				cb_setResetCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResetCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetResetCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResetCallback_);
			return cb_setResetCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResetCallback_;
		}

		static void n_SetResetCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResetCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResetCallback p0 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResetCallback> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.SetResetCallback (p0);
		}
#pragma warning restore 0169

		IntPtr id_setResetCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResetCallback_;
		/// <summary>
		/// Calls setResetCallback with the callback's handle, or zero for null.
		/// </summary>
		public unsafe void SetResetCallback (global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResetCallback p0)
		{
			if (id_setResetCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResetCallback_ == IntPtr.Zero)
				id_setResetCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResetCallback_ = JNIEnv.GetMethodID (class_ref, "setResetCallback", "(Lat/teltevia/sdk/token/BCTokenManager$BCTokenResetCallback;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_setResetCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResetCallback_, __args);
		}

#pragma warning disable 0169
		/// <summary>
		/// Delegate cache for the setupPin overload that takes byte[], String, boolean and a
		/// callback.
		/// </summary>
		static Delegate? cb_setupPin_arrayBLjava_lang_String_ZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		static Delegate GetSetupPin_arrayBLjava_lang_String_ZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler ()
		{
			if (cb_setupPin_arrayBLjava_lang_String_ZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == null)
				cb_setupPin_arrayBLjava_lang_String_ZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, bool, IntPtr>) n_SetupPin_arrayBLjava_lang_String_ZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_);
			return cb_setupPin_arrayBLjava_lang_String_ZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		}

		/// <summary>
		/// Forwarder for this setupPin overload: the array and the string are copied into managed
		/// values, and the boolean is passed directly.
		/// </summary>
		static void n_SetupPin_arrayBLjava_lang_String_ZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, bool p2, IntPtr native_p3)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[]? p0 = (byte[]?) JNIEnv.GetArray(native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			string? p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p3 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback> (native_p3, JniHandleOwnership.DoNotTransfer)!;
			// After the managed call, p0's bytes are copied back so in-place changes reach the
			// Java array; the string needs no copy-back.
			__this.SetupPin (p0, p1, p2, p3);
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		IntPtr id_setupPin_arrayBLjava_lang_String_ZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		/// <summary>
		/// Calls setupPin, descriptor "([BLjava/lang/String;ZL.../BCTokenResultCallback;)V". Each
		/// of the three setupPin overloads keeps a separate ID because their descriptors differ.
		/// </summary>
		public unsafe void SetupPin (byte[]? p0, string? p1, bool p2, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p3)
		{
			if (id_setupPin_arrayBLjava_lang_String_ZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == IntPtr.Zero)
				id_setupPin_arrayBLjava_lang_String_ZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNIEnv.GetMethodID (class_ref, "setupPin", "([BLjava/lang/String;ZLat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V");
			// The array and the string become local references owned by this call.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (native_p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_setupPin_arrayBLjava_lang_String_ZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_, __args);
			// The Java side's changes to the array are copied back into p0 before its reference is
			// freed; the string reference is freed below in every case.
			if (p0 != null) {
				JNIEnv.CopyArray(native_p0, (Array) p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			JNIEnv.DeleteLocalRef (native_p1);
		}

#pragma warning disable 0169
		/// <summary>
		/// Delegate cache for the setupPin overload with two strings.
		/// </summary>
		static Delegate? cb_setupPin_arrayBLjava_lang_String_Ljava_lang_String_ZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		static Delegate GetSetupPin_arrayBLjava_lang_String_Ljava_lang_String_ZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler ()
		{
			if (cb_setupPin_arrayBLjava_lang_String_Ljava_lang_String_ZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == null)
				cb_setupPin_arrayBLjava_lang_String_Ljava_lang_String_ZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, bool, IntPtr>) n_SetupPin_arrayBLjava_lang_String_Ljava_lang_String_ZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_);
			return cb_setupPin_arrayBLjava_lang_String_Ljava_lang_String_ZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		}

		/// <summary>
		/// Forwarder taking byte[], two strings, a boolean and a callback; p3 is the boolean.
		/// </summary>
		static void n_SetupPin_arrayBLjava_lang_String_Ljava_lang_String_ZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, bool p3, IntPtr native_p4)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[]? p0 = (byte[]?) JNIEnv.GetArray(native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			string? p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			string? p2 = JNIEnv.GetString (native_p2, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p4 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback> (native_p4, JniHandleOwnership.DoNotTransfer)!;
			__this.SetupPin (p0, p1, p2, p3, p4);
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		IntPtr id_setupPin_arrayBLjava_lang_String_Ljava_lang_String_ZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		/// <summary>
		/// Calls the two-string setupPin, with the array, two strings, the boolean and the
		/// callback.
		/// </summary>
		public unsafe void SetupPin (byte[]? p0, string? p1, string? p2, bool p3, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p4)
		{
			if (id_setupPin_arrayBLjava_lang_String_Ljava_lang_String_ZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == IntPtr.Zero)
				id_setupPin_arrayBLjava_lang_String_Ljava_lang_String_ZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNIEnv.GetMethodID (class_ref, "setupPin", "([BLjava/lang/String;Ljava/lang/String;ZLat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V");
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p2 = JNIEnv.NewString (p2);
			// Five slots: index 3 holds the boolean by value, and the others hold references.
			JValue* __args = stackalloc JValue [5];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (native_p1);
			__args [2] = new JValue (native_p2);
			__args [3] = new JValue (p3);
			__args [4] = new JValue (p4 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p4).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_setupPin_arrayBLjava_lang_String_Ljava_lang_String_ZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_, __args);
			if (p0 != null) {
				JNIEnv.CopyArray(native_p0, (Array) p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			JNIEnv.DeleteLocalRef (native_p1);
			JNIEnv.DeleteLocalRef (native_p2);
		}

#pragma warning disable 0169
		/// <summary>
		/// Delegate cache for the setupPin overload with a second byte array after the boolean.
		/// </summary>
		static Delegate? cb_setupPin_arrayBLjava_lang_String_Ljava_lang_String_ZarrayBLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		static Delegate GetSetupPin_arrayBLjava_lang_String_Ljava_lang_String_ZarrayBLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler ()
		{
			if (cb_setupPin_arrayBLjava_lang_String_Ljava_lang_String_ZarrayBLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == null)
				cb_setupPin_arrayBLjava_lang_String_Ljava_lang_String_ZarrayBLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, bool, IntPtr, IntPtr>) n_SetupPin_arrayBLjava_lang_String_Ljava_lang_String_ZarrayBLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_);
			return cb_setupPin_arrayBLjava_lang_String_Ljava_lang_String_ZarrayBLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		}

		/// <summary>
		/// Forwarder taking two byte arrays, both copied into managed arrays before the call and
		/// back afterwards.
		/// </summary>
		static void n_SetupPin_arrayBLjava_lang_String_Ljava_lang_String_ZarrayBLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, bool p3, IntPtr native_p4, IntPtr native_p5)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[]? p0 = (byte[]?) JNIEnv.GetArray(native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			string? p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			string? p2 = JNIEnv.GetString (native_p2, JniHandleOwnership.DoNotTransfer);
			byte[]? p4 = (byte[]?) JNIEnv.GetArray(native_p4, JniHandleOwnership.DoNotTransfer, typeof (byte));
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p5 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback> (native_p5, JniHandleOwnership.DoNotTransfer)!;
			__this.SetupPin (p0, p1, p2, p3, p4, p5);
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			// The two arrays are written back independently, so one may be null while the other is
			// still copied.
			if (p4 != null)
				JNIEnv.CopyArray (p4, native_p4);
		}
#pragma warning restore 0169

		IntPtr id_setupPin_arrayBLjava_lang_String_Ljava_lang_String_ZarrayBLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		/// <summary>
		/// Calls the six-argument setupPin, descriptor
		/// "([BLjava/lang/String;Ljava/lang/String;Z[BL.../BCTokenResultCallback;)V", with arrays
		/// in slots 0 and 4.
		/// </summary>
		public unsafe void SetupPin (byte[]? p0, string? p1, string? p2, bool p3, byte[]? p4, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p5)
		{
			if (id_setupPin_arrayBLjava_lang_String_Ljava_lang_String_ZarrayBLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == IntPtr.Zero)
				id_setupPin_arrayBLjava_lang_String_Ljava_lang_String_ZarrayBLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNIEnv.GetMethodID (class_ref, "setupPin", "([BLjava/lang/String;Ljava/lang/String;Z[BLat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V");
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p2 = JNIEnv.NewString (p2);
			// This is the fourth local reference created here: two arrays and two strings in all.
			IntPtr native_p4 = JNIEnv.NewArray (p4);
			JValue* __args = stackalloc JValue [6];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (native_p1);
			__args [2] = new JValue (native_p2);
			__args [3] = new JValue (p3);
			__args [4] = new JValue (native_p4);
			__args [5] = new JValue (p5 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p5).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_setupPin_arrayBLjava_lang_String_Ljava_lang_String_ZarrayBLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_, __args);
			// Copy-back runs for each non-null array, so the caller sees Java's writes in both.
			// For example, if Java fills the slot-4 copy of a 2-byte array with {7,7}, p4 reads
			// {7,7} afterwards.
			if (p0 != null) {
				JNIEnv.CopyArray(native_p0, (Array) p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			JNIEnv.DeleteLocalRef (native_p1);
			JNIEnv.DeleteLocalRef (native_p2);
			if (p4 != null) {
				JNIEnv.CopyArray(native_p4, (Array) p4);
				JNIEnv.DeleteLocalRef (native_p4);
			}
		}

#pragma warning disable 0169
		static Delegate? cb_stopUnlockWithBiometric;
		static Delegate GetStopUnlockWithBiometricHandler ()
		{
			if (cb_stopUnlockWithBiometric == null)
				cb_stopUnlockWithBiometric = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_StopUnlockWithBiometric);
			return cb_stopUnlockWithBiometric;
		}

		/// <summary>
		/// Forwards stopUnlockWithBiometric, which takes no arguments.
		/// </summary>
		static void n_StopUnlockWithBiometric (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.StopUnlockWithBiometric ();
		}
#pragma warning restore 0169

		IntPtr id_stopUnlockWithBiometric;
		/// <summary>
		/// Calls stopUnlockWithBiometric, a plain void call without an argument block.
		/// </summary>
		public void StopUnlockWithBiometric ()
		{
			if (id_stopUnlockWithBiometric == IntPtr.Zero)
				id_stopUnlockWithBiometric = JNIEnv.GetMethodID (class_ref, "stopUnlockWithBiometric", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_stopUnlockWithBiometric);
		}

#pragma warning disable 0169
		static Delegate? cb_stopUnlockWithFingerprint;
		static Delegate GetStopUnlockWithFingerprintHandler ()
		{
			if (cb_stopUnlockWithFingerprint == null)
				cb_stopUnlockWithFingerprint = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_StopUnlockWithFingerprint);
			return cb_stopUnlockWithFingerprint;
		}

		static void n_StopUnlockWithFingerprint (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.StopUnlockWithFingerprint ();
		}
#pragma warning restore 0169

		IntPtr id_stopUnlockWithFingerprint;
		/// <summary>
		/// Calls stopUnlockWithFingerprint, which is separate from the biometric stop and resolved
		/// under its own ID.
		/// </summary>
		public void StopUnlockWithFingerprint ()
		{
			if (id_stopUnlockWithFingerprint == IntPtr.Zero)
				id_stopUnlockWithFingerprint = JNIEnv.GetMethodID (class_ref, "stopUnlockWithFingerprint", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_stopUnlockWithFingerprint);
		}

#pragma warning disable 0169
		/// <summary>
		/// Delegate cache for unlockWithBiometric, whose first parameter is an AndroidX
		/// FragmentActivity.
		/// </summary>
		static Delegate? cb_unlockWithBiometric_Landroidx_fragment_app_FragmentActivity_Lat_teltevia_sdk_token_BCBiometricPromptInfo_Lat_teltevia_sdk_token_BCTokenManager_BCTokenFingerprintCallback_;
		static Delegate GetUnlockWithBiometric_Landroidx_fragment_app_FragmentActivity_Lat_teltevia_sdk_token_BCBiometricPromptInfo_Lat_teltevia_sdk_token_BCTokenManager_BCTokenFingerprintCallback_Handler ()
		{
			if (cb_unlockWithBiometric_Landroidx_fragment_app_FragmentActivity_Lat_teltevia_sdk_token_BCBiometricPromptInfo_Lat_teltevia_sdk_token_BCTokenManager_BCTokenFingerprintCallback_ == null)
				cb_unlockWithBiometric_Landroidx_fragment_app_FragmentActivity_Lat_teltevia_sdk_token_BCBiometricPromptInfo_Lat_teltevia_sdk_token_BCTokenManager_BCTokenFingerprintCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_UnlockWithBiometric_Landroidx_fragment_app_FragmentActivity_Lat_teltevia_sdk_token_BCBiometricPromptInfo_Lat_teltevia_sdk_token_BCTokenManager_BCTokenFingerprintCallback_);
			return cb_unlockWithBiometric_Landroidx_fragment_app_FragmentActivity_Lat_teltevia_sdk_token_BCBiometricPromptInfo_Lat_teltevia_sdk_token_BCTokenManager_BCTokenFingerprintCallback_;
		}

		/// <summary>
		/// Forwarder that resolves three borrowed handles: the activity, the prompt info and the
		/// callback.
		/// </summary>
		static void n_UnlockWithBiometric_Landroidx_fragment_app_FragmentActivity_Lat_teltevia_sdk_token_BCBiometricPromptInfo_Lat_teltevia_sdk_token_BCTokenManager_BCTokenFingerprintCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The activity and the prompt info are nullable; a null Java argument arrives as null.
			global::AndroidX.Fragment.App.FragmentActivity? p0 = global::Java.Lang.Object.GetObject<global::AndroidX.Fragment.App.FragmentActivity> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.Token.BCBiometricPromptInfo? p1 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCBiometricPromptInfo> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenFingerprintCallback p2 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenFingerprintCallback> (native_p2, JniHandleOwnership.DoNotTransfer)!;
			__this.UnlockWithBiometric (p0, p1, p2);
		}
#pragma warning restore 0169

		IntPtr id_unlockWithBiometric_Landroidx_fragment_app_FragmentActivity_Lat_teltevia_sdk_token_BCBiometricPromptInfo_Lat_teltevia_sdk_token_BCTokenManager_BCTokenFingerprintCallback_;
		/// <summary>
		/// Calls unlockWithBiometric, descriptor
		/// "(Landroidx/fragment/app/FragmentActivity;L.../BCBiometricPromptInfo;L.../BCTokenFingerprintCallback;)V".
		/// </summary>
		public unsafe void UnlockWithBiometric (global::AndroidX.Fragment.App.FragmentActivity? p0, global::AT.Teltevia.Sdk.Token.BCBiometricPromptInfo? p1, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenFingerprintCallback p2)
		{
			if (id_unlockWithBiometric_Landroidx_fragment_app_FragmentActivity_Lat_teltevia_sdk_token_BCBiometricPromptInfo_Lat_teltevia_sdk_token_BCTokenManager_BCTokenFingerprintCallback_ == IntPtr.Zero)
				id_unlockWithBiometric_Landroidx_fragment_app_FragmentActivity_Lat_teltevia_sdk_token_BCBiometricPromptInfo_Lat_teltevia_sdk_token_BCTokenManager_BCTokenFingerprintCallback_ = JNIEnv.GetMethodID (class_ref, "unlockWithBiometric", "(Landroidx/fragment/app/FragmentActivity;Lat/teltevia/sdk/token/BCBiometricPromptInfo;Lat/teltevia/sdk/token/BCTokenManager$BCTokenFingerprintCallback;)V");
			JValue* __args = stackalloc JValue [3];
			// All three arguments are existing Java objects, so each slot takes a Handle or zero
			// and nothing is freed afterwards.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new JValue (p2 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_unlockWithBiometric_Landroidx_fragment_app_FragmentActivity_Lat_teltevia_sdk_token_BCBiometricPromptInfo_Lat_teltevia_sdk_token_BCTokenManager_BCTokenFingerprintCallback_, __args);
		}

#pragma warning disable 0169
		static Delegate? cb_unlockWithFingerprint_Lat_teltevia_sdk_token_BCTokenManager_BCTokenFingerprintCallback_;
		static Delegate GetUnlockWithFingerprint_Lat_teltevia_sdk_token_BCTokenManager_BCTokenFingerprintCallback_Handler ()
		{
			if (cb_unlockWithFingerprint_Lat_teltevia_sdk_token_BCTokenManager_BCTokenFingerprintCallback_ == null)
				cb_unlockWithFingerprint_Lat_teltevia_sdk_token_BCTokenManager_BCTokenFingerprintCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_UnlockWithFingerprint_Lat_teltevia_sdk_token_BCTokenManager_BCTokenFingerprintCallback_);
			return cb_unlockWithFingerprint_Lat_teltevia_sdk_token_BCTokenManager_BCTokenFingerprintCallback_;
		}

		static void n_UnlockWithFingerprint_Lat_teltevia_sdk_token_BCTokenManager_BCTokenFingerprintCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenFingerprintCallback p0 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenFingerprintCallback> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.UnlockWithFingerprint (p0);
		}
#pragma warning restore 0169

		IntPtr id_unlockWithFingerprint_Lat_teltevia_sdk_token_BCTokenManager_BCTokenFingerprintCallback_;
		/// <summary>
		/// Calls unlockWithFingerprint with its fingerprint callback handle.
		/// </summary>
		public unsafe void UnlockWithFingerprint (global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenFingerprintCallback p0)
		{
			if (id_unlockWithFingerprint_Lat_teltevia_sdk_token_BCTokenManager_BCTokenFingerprintCallback_ == IntPtr.Zero)
				id_unlockWithFingerprint_Lat_teltevia_sdk_token_BCTokenManager_BCTokenFingerprintCallback_ = JNIEnv.GetMethodID (class_ref, "unlockWithFingerprint", "(Lat/teltevia/sdk/token/BCTokenManager$BCTokenFingerprintCallback;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_unlockWithFingerprint_Lat_teltevia_sdk_token_BCTokenManager_BCTokenFingerprintCallback_, __args);
		}

#pragma warning disable 0169
		static Delegate? cb_unlockWithPin_arrayBZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		static Delegate GetUnlockWithPin_arrayBZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_Handler ()
		{
			if (cb_unlockWithPin_arrayBZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == null)
				cb_unlockWithPin_arrayBZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, bool, IntPtr>) n_UnlockWithPin_arrayBZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_);
			return cb_unlockWithPin_arrayBZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		}

		/// <summary>
		/// Forwarder taking a byte array, a boolean and a callback; the array is copied in and
		/// written back.
		/// </summary>
		static void n_UnlockWithPin_arrayBZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, bool p1, IntPtr native_p2)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[]? p0 = (byte[]?) JNIEnv.GetArray(native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p2 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback> (native_p2, JniHandleOwnership.DoNotTransfer)!;
			__this.UnlockWithPin (p0, p1, p2);
			// Writes p0's bytes back to the Java array after the managed call, so in-place edits
			// reach the Java caller.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		IntPtr id_unlockWithPin_arrayBZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_;
		/// <summary>
		/// Calls unlockWithPin, descriptor "([BZL.../BCTokenResultCallback;)V": an array, a boolean
		/// and a callback.
		/// </summary>
		public unsafe void UnlockWithPin (byte[]? p0, bool p1, global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallback p2)
		{
			if (id_unlockWithPin_arrayBZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ == IntPtr.Zero)
				id_unlockWithPin_arrayBZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_ = JNIEnv.GetMethodID (class_ref, "unlockWithPin", "([BZLat/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback;)V");
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_unlockWithPin_arrayBZLat_teltevia_sdk_token_BCTokenManager_BCTokenResultCallback_, __args);
			// A non-null array receives the final bytes of the Java copy, and then its local
			// reference is freed.
			if (p0 != null) {
				JNIEnv.CopyArray(native_p0, (Array) p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

#pragma warning disable 0169
		static Delegate? cb_unregisterLoyaltyCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenLoyalityCallback_;
		static Delegate GetUnregisterLoyaltyCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenLoyalityCallback_Handler ()
		{
			if (cb_unregisterLoyaltyCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenLoyalityCallback_ == null)
				cb_unregisterLoyaltyCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenLoyalityCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_UnregisterLoyaltyCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenLoyalityCallback_);
			return cb_unregisterLoyaltyCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenLoyalityCallback_;
		}

		static void n_UnregisterLoyaltyCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenLoyalityCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenLoyalityCallback p0 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenLoyalityCallback> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.UnregisterLoyaltyCallback (p0);
		}
#pragma warning restore 0169

		IntPtr id_unregisterLoyaltyCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenLoyalityCallback_;
		/// <summary>
		/// Calls unregisterLoyaltyCallback; passing the object given to SetLoyalityCallback
		/// supplies the same Java handle. The Java method names are spelled differently (Loyality
		/// and Loyalty), and each descriptor uses its name as written.
		/// </summary>
		public unsafe void UnregisterLoyaltyCallback (global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenLoyalityCallback p0)
		{
			if (id_unregisterLoyaltyCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenLoyalityCallback_ == IntPtr.Zero)
				id_unregisterLoyaltyCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenLoyalityCallback_ = JNIEnv.GetMethodID (class_ref, "unregisterLoyaltyCallback", "(Lat/teltevia/sdk/token/BCTokenManager$BCTokenLoyalityCallback;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_unregisterLoyaltyCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenLoyalityCallback_, __args);
		}

#pragma warning disable 0169
		static Delegate? cb_unregisterPaymentCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenPaymentCallback_;
		static Delegate GetUnregisterPaymentCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenPaymentCallback_Handler ()
		{
			if (cb_unregisterPaymentCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenPaymentCallback_ == null)
				cb_unregisterPaymentCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenPaymentCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_UnregisterPaymentCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenPaymentCallback_);
			return cb_unregisterPaymentCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenPaymentCallback_;
		}

		static void n_UnregisterPaymentCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenPaymentCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenPaymentCallback p0 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenPaymentCallback> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.UnregisterPaymentCallback (p0);
		}
#pragma warning restore 0169

		IntPtr id_unregisterPaymentCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenPaymentCallback_;
		/// <summary>
		/// Calls unregisterPaymentCallback with the callback's handle, or zero for null.
		/// </summary>
		public unsafe void UnregisterPaymentCallback (global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenPaymentCallback p0)
		{
			if (id_unregisterPaymentCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenPaymentCallback_ == IntPtr.Zero)
				id_unregisterPaymentCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenPaymentCallback_ = JNIEnv.GetMethodID (class_ref, "unregisterPaymentCallback", "(Lat/teltevia/sdk/token/BCTokenManager$BCTokenPaymentCallback;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_unregisterPaymentCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenPaymentCallback_, __args);
		}

#pragma warning disable 0169
		static Delegate? cb_unregisterResetCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResetCallback_;
		static Delegate GetUnregisterResetCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResetCallback_Handler ()
		{
			if (cb_unregisterResetCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResetCallback_ == null)
				cb_unregisterResetCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResetCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_UnregisterResetCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResetCallback_);
			return cb_unregisterResetCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResetCallback_;
		}

		static void n_UnregisterResetCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResetCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AT.Teltevia.Sdk.Token.IBCTokenManager __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResetCallback p0 = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResetCallback> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.UnregisterResetCallback (p0);
		}
#pragma warning restore 0169

		IntPtr id_unregisterResetCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResetCallback_;
		/// <summary>
		/// Calls unregisterResetCallback, the counterpart of SetResetCallback; the same managed
		/// object yields the same Java handle.
		/// </summary>
		public unsafe void UnregisterResetCallback (global::AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResetCallback p0)
		{
			if (id_unregisterResetCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResetCallback_ == IntPtr.Zero)
				id_unregisterResetCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResetCallback_ = JNIEnv.GetMethodID (class_ref, "unregisterResetCallback", "(Lat/teltevia/sdk/token/BCTokenManager$BCTokenResetCallback;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_unregisterResetCallback_Lat_teltevia_sdk_token_BCTokenManager_BCTokenResetCallback_, __args);
		}

	}
}
