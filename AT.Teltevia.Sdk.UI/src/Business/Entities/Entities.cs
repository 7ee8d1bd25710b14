/*
 * Lets .NET code use Java classes from an Android SDK's UI entities package through JNI. The
 * package has an abstract options class whose getters managed subclasses can override and Java can
 * call back, two Java enums exposed as static properties, a navigation item holding a drawable and
 * a click listener, and a loyalty data holder. Each type keeps a static JniPeerMembers keyed by
 * its Java class name, and every member resolves a method or field through it by a
 * "name.signature" string. Returned local references are wrapped with TransferLocalRef, so the
 * wrapper takes them over. Arguments are converted to JNI handles and released or kept alive until
 * the Java call returns.
 */
using System;
using Android;
using Android.Runtime;
using Java.Interop;
namespace AT.Teltevia.Sdk.UI.Business.Entities
{
	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIConfigOptionals']"
	[global::Android.Runtime.Register("at/teltevia/sdk/ui/business/entities/BCUIConfigOptionals", DoNotGenerateAcw=true)]
	public abstract class BCUIConfigOptionals : global::Java.Lang.Object {
		/// <summary>
		/// Caches JNI lookups for the Java class named here, and every call in this class resolves
		/// through it. The string must match the Java class path exactly, or method lookups fail at
		/// call time.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/ui/business/entities/BCUIConfigOptionals", typeof (BCUIConfigOptionals));

		/// <summary>
		/// Raw JNI class handle of this Java class. It is declared new because Java.Lang.Object has
		/// its own class_ref for java.lang.Object.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Makes the Java.Lang.Object base machinery resolve members against this Java class
		/// instead of java.lang.Object.
		/// </summary>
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
		/// Used when the runtime wraps a Java object that already exists. transfer tells whether
		/// this wrapper takes over the given reference or leaves it with the caller.
		/// </summary>
		protected BCUIConfigOptionals (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIConfigOptionals']/constructor[@name='BCUIConfigOptionals' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe BCUIConfigOptionals () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means a Java object is already attached to this wrapper. Creating a
			// second one here would leave two Java objects for one managed peer, so the
			// constructor returns early.
			if (((global::Java.Interop.IJavaPeerable) this).Handle != IntPtr.Zero)
				return;

			// "()V" is the JNI descriptor of a constructor with no arguments and a void result.
			const string __id = "()V";
			// Passes the actual runtime type rather than BCUIConfigOptionals. A managed subclass
			// then resolves to its own registered Java class, which matters because the abstract
			// Java class cannot be instantiated.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// The handle must be set before FinishCreateInstance runs the Java constructor on it.
			// TransferLocalRef hands the local reference from StartCreateInstance to this wrapper.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		/// <summary>
		/// Delegate for Java-to-managed calls of cardsTopPadding. It is built on first request and
		/// then reused for every registration.
		/// </summary>
		static Delegate? cb_cardsTopPadding;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of CardsTopPadding so the runtime can bind Java's
		/// cardsTopPadding to a managed override. The null check has no lock, so concurrent first
		/// calls can build two equivalent delegates.
		/// </summary>
		static Delegate GetCardsTopPaddingHandler ()
		{
			if (cb_cardsTopPadding == null)
				cb_cardsTopPadding = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_CardsTopPadding);
			return cb_cardsTopPadding;
		}

		/// <summary>
		/// Entry point Java uses when cardsTopPadding runs on an object backed by a managed
		/// subclass. Because it calls the virtual managed method, an override's value is what Java
		/// receives.
		/// </summary>
		static IntPtr n_CardsTopPadding (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer leaves native__this owned by the Java caller. The null-forgiving
			// operator assumes a managed peer exists for the handle.
			global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIConfigOptionals __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIConfigOptionals> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Turns the returned Integer wrapper into a fresh local reference that Java receives
			// as the return value.
			return JNIEnv.ToLocalJniHandle (__this.CardsTopPadding ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIConfigOptionals']/method[@name='cardsTopPadding' and count(parameter)=0]"
		[Register ("cardsTopPadding", "()Ljava/lang/Integer;", "GetCardsTopPaddingHandler")]
		public virtual unsafe global::Java.Lang.Integer? CardsTopPadding ()
		{
			// The id joins the Java method name and its JNI signature. A return of
			// Ljava/lang/Integer; is a boxed Integer, not a primitive int, so the value can be
			// null, hence Integer? here.
			const string __id = "cardsTopPadding.()Ljava/lang/Integer;";
			// Virtual dispatch lets an override on the Java side run. When a managed subclass
			// reaches the base method, the runtime keeps the call on the Java implementation so it
			// does not re-enter the managed override through n_CardsTopPadding.
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// A null handle from Java gives null here. Otherwise TransferLocalRef lets the wrapper
			// take over the local reference, so none is left behind per call.
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached delegate for Java calls of locationData, built on first request by
		/// GetLocationDataHandler.
		/// </summary>
		static Delegate? cb_locationData;
#pragma warning disable 0169
		static Delegate GetLocationDataHandler ()
		{
			if (cb_locationData == null)
				cb_locationData = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_LocationData);
			return cb_locationData;
		}

		/// <summary>
		/// Java-side entry point for locationData. It returns the managed result as a new local
		/// reference, so a managed override can supply the Location Java sees.
		/// </summary>
		static IntPtr n_LocationData (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIConfigOptionals __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIConfigOptionals> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.LocationData ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIConfigOptionals']/method[@name='locationData' and count(parameter)=0]"
		[Register ("locationData", "()Landroid/location/Location;", "GetLocationDataHandler")]
		public virtual unsafe global::Android.Locations.Location? LocationData ()
		{
			// Returns an android.location.Location, per the "Landroid/location/Location;" part of
			// the signature.
			const string __id = "locationData.()Landroid/location/Location;";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Android.Locations.Location> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached delegate for Java calls of overrideLocationData, created once on first request.
		/// </summary>
		static Delegate? cb_overrideLocationData;
#pragma warning disable 0169
		static Delegate GetOverrideLocationDataHandler ()
		{
			if (cb_overrideLocationData == null)
				cb_overrideLocationData = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_OverrideLocationData);
			return cb_overrideLocationData;
		}

		/// <summary>
		/// A boolean crosses JNI as a primitive, so the result is returned as is with no handle
		/// conversion, unlike the object-returning callbacks above.
		/// </summary>
		static bool n_OverrideLocationData (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIConfigOptionals __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIConfigOptionals> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.OverrideLocationData ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIConfigOptionals']/method[@name='overrideLocationData' and count(parameter)=0]"
		[Register ("overrideLocationData", "()Z", "GetOverrideLocationDataHandler")]
		public virtual unsafe bool OverrideLocationData ()
		{
			// "()Z" is the JNI signature of a method with no arguments returning a primitive
			// boolean.
			const string __id = "overrideLocationData.()Z";
			// InvokeVirtualBooleanMethod yields the bool directly, so there is no reference to
			// free.
			var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			return __rm;
		}

		/// <summary>
		/// Cached delegate for Java calls of topBackgroundColor, built once by
		/// GetTopBackgroundColorHandler.
		/// </summary>
		static Delegate? cb_topBackgroundColor;
#pragma warning disable 0169
		static Delegate GetTopBackgroundColorHandler ()
		{
			if (cb_topBackgroundColor == null)
				cb_topBackgroundColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_TopBackgroundColor);
			return cb_topBackgroundColor;
		}

		static IntPtr n_TopBackgroundColor (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIConfigOptionals __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIConfigOptionals> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Hands the managed Integer back to Java as a new local reference. This is how a
			// managed override's value reaches the Java caller.
			return JNIEnv.ToLocalJniHandle (__this.TopBackgroundColor ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIConfigOptionals']/method[@name='topBackgroundColor' and count(parameter)=0]"
		[Register ("topBackgroundColor", "()Ljava/lang/Integer;", "GetTopBackgroundColorHandler")]
		public virtual unsafe global::Java.Lang.Integer? TopBackgroundColor ()
		{
			// Like cardsTopPadding, this returns a boxed Integer, so "not set" can come back as
			// null rather than a number.
			const string __id = "topBackgroundColor.()Ljava/lang/Integer;";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached delegate for Java calls of userNotificationGranted, created on first request.
		/// </summary>
		static Delegate? cb_userNotificationGranted;
#pragma warning disable 0169
		static Delegate GetUserNotificationGrantedHandler ()
		{
			if (cb_userNotificationGranted == null)
				cb_userNotificationGranted = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_UserNotificationGranted);
			return cb_userNotificationGranted;
		}

		static bool n_UserNotificationGranted (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIConfigOptionals __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIConfigOptionals> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Runs the managed virtual method and returns its bool straight to Java.
			return __this.UserNotificationGranted ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIConfigOptionals']/method[@name='userNotificationGranted' and count(parameter)=0]"
		[Register ("userNotificationGranted", "()Z", "GetUserNotificationGrantedHandler")]
		public virtual unsafe bool UserNotificationGranted ()
		{
			// No arguments and a primitive boolean result, per "()Z".
			const string __id = "userNotificationGranted.()Z";
			var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			return __rm;
		}
	}

	/// <summary>
	/// Concrete subclass, registered under the same Java class name, that the runtime can
	/// instantiate when it must wrap a Java object typed as the abstract BCUIConfigOptionals.
	/// </summary>
	[global::Android.Runtime.Register ("at/teltevia/sdk/ui/business/entities/BCUIConfigOptionals", DoNotGenerateAcw=true)]
	internal class BCUIConfigOptionalsInvoker : BCUIConfigOptionals {
		public BCUIConfigOptionalsInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		/// <summary>
		/// Keeps the invoker's own member cache, separate from the base class field of the same
		/// name that it hides.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

		/// <summary>
		/// Keyed by the invoker type, but lookups still target the same Java class as
		/// BCUIConfigOptionals.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/ui/business/entities/BCUIConfigOptionals", typeof (BCUIConfigOptionalsInvoker));

		protected override global::System.Type ThresholdType => _members.ManagedPeerType;

	}
	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIEnvironment']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/ui/business/entities/BCUIEnvironment", DoNotGenerateAcw=true)]
	public sealed class BCUIEnvironment : global::Java.Lang.Enum {

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIEnvironment']/field[@name='PRODUCTION']"
		[Register ("PRODUCTION")]
		public static global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIEnvironment Production {
			// Reads the Java static field on every access. Nothing is cached on the managed side
			// beyond the field lookup in _members.
			get {
				// The field id is the constant's Java name plus its type descriptor, which is this
				// enum class.
				const string __id = "PRODUCTION.Lat/teltevia/sdk/ui/business/entities/BCUIEnvironment;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				// The null-forgiving operator relies on Java enum constants being set when the
				// class initializes.
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIEnvironment> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIEnvironment']/field[@name='SANDBOX']"
		[Register ("SANDBOX")]
		public static global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIEnvironment Sandbox {
			get {
				const string __id = "SANDBOX.Lat/teltevia/sdk/ui/business/entities/BCUIEnvironment;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIEnvironment> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIEnvironment']/field[@name='STAGING']"
		[Register ("STAGING")]
		public static global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIEnvironment Staging {
			get {
				const string __id = "STAGING.Lat/teltevia/sdk/ui/business/entities/BCUIEnvironment;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIEnvironment> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}
		/// <summary>
		/// Declared after the properties that use it, which is fine because they read it only when
		/// called, after static initialization.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/ui/business/entities/BCUIEnvironment", typeof (BCUIEnvironment));

		/// <summary>
		/// JNI class handle of the Java enum class, hiding the base Java.Lang.Enum's class_ref.
		/// </summary>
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

		/// <summary>
		/// Internal constructor: managed code obtains instances only by wrapping existing Java
		/// constants, because Java enums allow no new instances.
		/// </summary>
		internal BCUIEnvironment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIEnvironment']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lat/teltevia/sdk/ui/business/entities/BCUIEnvironment;", "")]
		public static unsafe global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIEnvironment ValueOf (string p0)
		{
			// NewString creates a local reference that the finally block deletes even when valueOf
			// fails. A name with no matching constant makes Java's Enum.valueOf throw, and that
			// exception surfaces only after cleanup.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				// One stack-allocated argument slot, holding the string handle for the single
				// valueOf parameter.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lat/teltevia/sdk/ui/business/entities/BCUIEnvironment;", __args);
				// TransferLocalRef lets the wrapper take over the returned reference before the
				// finally frees the argument string.
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIEnvironment> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIEnvironment']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lat/teltevia/sdk/ui/business/entities/BCUIEnvironment;", "")]
		public static unsafe global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIEnvironment[]? Values ()
		{
			const string __id = "values.()[Lat/teltevia/sdk/ui/business/entities/BCUIEnvironment;";
			// Java's values() builds a new array on each call, so callers that loop often should
			// keep the result.
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// GetArray copies the Java array into a managed array of enum wrappers and takes over
			// the array's local reference.
			return (global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIEnvironment[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIEnvironment));
		}

	}
	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIErrorType']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/ui/business/entities/BCUIErrorType", DoNotGenerateAcw=true)]
	public sealed class BCUIErrorType : global::Java.Lang.Enum {

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIErrorType']/field[@name='BLUEBUY_CONNECTION_ISSUE']"
		[Register ("BLUEBUY_CONNECTION_ISSUE")]
		public static global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIErrorType BluebuyConnectionIssue {
			// Like every constant below, this re-reads the static field from Java on each access.
			get {
				// Field name plus the enum's type descriptor, the same pattern as the other
				// constants of this type.
				const string __id = "BLUEBUY_CONNECTION_ISSUE.Lat/teltevia/sdk/ui/business/entities/BCUIErrorType;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIErrorType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIErrorType']/field[@name='BLUEBUY_NOT_SUPPORTED']"
		[Register ("BLUEBUY_NOT_SUPPORTED")]
		public static global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIErrorType BluebuyNotSupported {
			get {
				const string __id = "BLUEBUY_NOT_SUPPORTED.Lat/teltevia/sdk/ui/business/entities/BCUIErrorType;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIErrorType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIErrorType']/field[@name='BLUEBUY_NO_MACHINE_FOUND']"
		[Register ("BLUEBUY_NO_MACHINE_FOUND")]
		public static global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIErrorType BluebuyNoMachineFound {
			get {
				const string __id = "BLUEBUY_NO_MACHINE_FOUND.Lat/teltevia/sdk/ui/business/entities/BCUIErrorType;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIErrorType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIErrorType']/field[@name='MCOMMERCE_FAILED']"
		[Register ("MCOMMERCE_FAILED")]
		public static global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIErrorType McommerceFailed {
			get {
				const string __id = "MCOMMERCE_FAILED.Lat/teltevia/sdk/ui/business/entities/BCUIErrorType;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIErrorType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIErrorType']/field[@name='NO_NETWORK_NO_TOKEN']"
		[Register ("NO_NETWORK_NO_TOKEN")]
		public static global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIErrorType NoNetworkNoToken {
			get {
				const string __id = "NO_NETWORK_NO_TOKEN.Lat/teltevia/sdk/ui/business/entities/BCUIErrorType;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIErrorType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIErrorType']/field[@name='TOKEN_VALIDITY_EXPIRED']"
		[Register ("TOKEN_VALIDITY_EXPIRED")]
		public static global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIErrorType TokenValidityExpired {
			get {
				const string __id = "TOKEN_VALIDITY_EXPIRED.Lat/teltevia/sdk/ui/business/entities/BCUIErrorType;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIErrorType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}
		/// <summary>
		/// Member cache for this enum's Java class. Every static field and method above goes
		/// through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/ui/business/entities/BCUIErrorType", typeof (BCUIErrorType));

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

		/// <summary>
		/// Internal, as with BCUIEnvironment: instances come only from existing Java constants.
		/// </summary>
		internal BCUIErrorType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIErrorType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lat/teltevia/sdk/ui/business/entities/BCUIErrorType;", "")]
		public static unsafe global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIErrorType ValueOf (string p0)
		{
			// The managed name becomes a JNI local reference, and the finally below deletes it
			// whether or not valueOf throws.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// A name with no matching constant makes Java throw here. No partial result is
				// returned.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lat/teltevia/sdk/ui/business/entities/BCUIErrorType;", __args);
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIErrorType> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIErrorType']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lat/teltevia/sdk/ui/business/entities/BCUIErrorType;", "")]
		public static unsafe global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIErrorType[]? Values ()
		{
			// Static call to values() with no arguments. The array comes back as a single local
			// reference.
			const string __id = "values.()[Lat/teltevia/sdk/ui/business/entities/BCUIErrorType;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// Converts the Java array into managed BCUIErrorType wrappers. The result is nullable
			// because the conversion is typed as possibly null.
			return (global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIErrorType[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIErrorType));
		}

	}
	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIINavigationItem']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/ui/business/entities/BCUIINavigationItem", DoNotGenerateAcw=true)]
	public sealed class BCUIINavigationItem : global::Java.Lang.Object {
		/// <summary>
		/// Member cache for the Java navigation item class. The class is sealed, so every call
		/// below is made nonvirtually through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/ui/business/entities/BCUIINavigationItem", typeof (BCUIINavigationItem));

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

		/// <summary>
		/// Wraps an existing Java navigation item. The public constructor below is the way to
		/// create a new one.
		/// </summary>
		internal BCUIINavigationItem (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIINavigationItem']/constructor[@name='BCUIINavigationItem' and count(parameter)=2 and parameter[1][@type='android.graphics.drawable.Drawable'] and parameter[2][@type='android.view.MenuItem.OnMenuItemClickListener']]"
		[Register (".ctor", "(Landroid/graphics/drawable/Drawable;Landroid/view/MenuItem$OnMenuItemClickListener;)V", "")]
		public unsafe BCUIINavigationItem (global::Android.Graphics.Drawables.Drawable? drawable, global::Android.Views.IMenuItemOnMenuItemClickListener? clickListener) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early when a Java object is already attached to this wrapper, so a second
			// one is not created.
			if (((global::Java.Interop.IJavaPeerable) this).Handle != IntPtr.Zero)
				return;

			const string __id = "(Landroid/graphics/drawable/Drawable;Landroid/view/MenuItem$OnMenuItemClickListener;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			// A null drawable is sent to Java as a null reference. Otherwise the managed wrapper's
			// existing handle is passed without a new reference.
			__args [0] = new JniArgumentValue ((drawable == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawable).Handle);
			// The listener interface is cast to Java.Lang.Object to reach its handle, so an
			// implementation must derive from Java.Lang.Object or the cast throws.
			__args [1] = new JniArgumentValue ((clickListener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) clickListener).Handle);
			// The signature string selects the Java constructor taking a Drawable and a
			// MenuItem.OnMenuItemClickListener.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			// Keeps the wrappers, and so their handles, from being collected while Java still uses
			// the raw handles passed in __args.
			global::System.GC.KeepAlive (drawable);
			global::System.GC.KeepAlive (clickListener);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIINavigationItem']/method[@name='getClickListener' and count(parameter)=0]"
		public unsafe global::Android.Views.IMenuItemOnMenuItemClickListener ClickListener {
			// Maps the Java getter getClickListener onto this property's get accessor.
			[Register ("getClickListener", "()Landroid/view/MenuItem$OnMenuItemClickListener;", "")]
			get {
				const string __id = "getClickListener.()Landroid/view/MenuItem$OnMenuItemClickListener;";
				// Nonvirtual dispatch is enough because the class is sealed and no override can
				// exist.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Android.Views.IMenuItemOnMenuItemClickListener> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIINavigationItem']/method[@name='getDrawable' and count(parameter)=0]"
		public unsafe global::Android.Graphics.Drawables.Drawable? Drawable {
			// Maps the Java getter getDrawable onto this property's get accessor.
			[Register ("getDrawable", "()Landroid/graphics/drawable/Drawable;", "")]
			get {
				const string __id = "getDrawable.()Landroid/graphics/drawable/Drawable;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// A null reference from Java becomes null here, matching the nullable Drawable?
				// type.
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Drawables.Drawable> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIINavigationItem']/method[@name='component1' and count(parameter)=0]"
		[Register ("component1", "()Landroid/graphics/drawable/Drawable;", "")]
		public unsafe global::Android.Graphics.Drawables.Drawable? Component1 ()
		{
			// Same signature as getDrawable. It follows the Kotlin data-class convention in which
			// component1 gives the first constructor value.
			const string __id = "component1.()Landroid/graphics/drawable/Drawable;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Android.Graphics.Drawables.Drawable> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIINavigationItem']/method[@name='component2' and count(parameter)=0]"
		[Register ("component2", "()Landroid/view/MenuItem$OnMenuItemClickListener;", "")]
		public unsafe global::Android.Views.IMenuItemOnMenuItemClickListener Component2 ()
		{
			// Has the listener's signature and by that convention gives the second constructor
			// value.
			const string __id = "component2.()Landroid/view/MenuItem$OnMenuItemClickListener;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Android.Views.IMenuItemOnMenuItemClickListener> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUIINavigationItem']/method[@name='copy' and count(parameter)=2 and parameter[1][@type='android.graphics.drawable.Drawable'] and parameter[2][@type='android.view.MenuItem.OnMenuItemClickListener']]"
		[Register ("copy", "(Landroid/graphics/drawable/Drawable;Landroid/view/MenuItem$OnMenuItemClickListener;)Lat/teltevia/sdk/ui/business/entities/BCUIINavigationItem;", "")]
		public unsafe global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIINavigationItem Copy (global::Android.Graphics.Drawables.Drawable? drawable, global::Android.Views.IMenuItemOnMenuItemClickListener? clickListener)
		{
			// Builds a new item from the two arguments as given. A null is sent to Java as null
			// rather than falling back to this item's current value.
			const string __id = "copy.(Landroid/graphics/drawable/Drawable;Landroid/view/MenuItem$OnMenuItemClickListener;)Lat/teltevia/sdk/ui/business/entities/BCUIINavigationItem;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue ((drawable == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawable).Handle);
			__args [1] = new JniArgumentValue ((clickListener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) clickListener).Handle);
			// The call runs on this item's Java object and returns a new Java item, not a change
			// to this one.
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
			// The result is wrapped before the KeepAlive calls, so the argument handles stay valid
			// for the whole Java call.
			var __r = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIINavigationItem> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			global::System.GC.KeepAlive (drawable);
			global::System.GC.KeepAlive (clickListener);
			return __r;
		}

	}
	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUILoyaltyData']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/ui/business/entities/BCUILoyaltyData", DoNotGenerateAcw=true)]
	public sealed class BCUILoyaltyData : global::Java.Lang.Object {
		/// <summary>
		/// Member cache for the Java loyalty data class. The class is sealed, so calls below
		/// dispatch nonvirtually.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/ui/business/entities/BCUILoyaltyData", typeof (BCUILoyaltyData));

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

		/// <summary>
		/// Wraps an existing Java loyalty data object without creating a new one.
		/// </summary>
		internal BCUILoyaltyData (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUILoyaltyData']/constructor[@name='BCUILoyaltyData' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe BCUILoyaltyData () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a Java object is already bound, the constructor stops here rather than creating
			// another.
			if (((global::Java.Interop.IJavaPeerable) this).Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			// Passes the runtime type, which for this sealed class is always BCUILoyaltyData, to
			// pick the Java class to instantiate.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// The handle must be set before FinishCreateInstance calls the Java no-argument
			// constructor on it.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUILoyaltyData']/method[@name='addLoyaltyData' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("addLoyaltyData", "(Ljava/lang/String;Ljava/lang/String;)V", "")]
		public unsafe void AddLoyaltyData (string? loyaltyIdentifier, string? value)
		{
			// Both strings become JNI local references before the try block. The finally block
			// deletes both whatever the call's outcome.
			IntPtr native_loyaltyIdentifier = JNIEnv.NewString (loyaltyIdentifier);
			IntPtr native_value = JNIEnv.NewString (value);
			try {
				const string __id = "addLoyaltyData.(Ljava/lang/String;Ljava/lang/String;)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// The argument order matches the Java signature: identifier first, then value.
				__args [0] = new JniArgumentValue (native_loyaltyIdentifier);
				__args [1] = new JniArgumentValue (native_value);
				// No return value. Whatever the Java side keeps from the pair stays in the Java
				// object, not in this wrapper.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				// Deleting the local references releases only the JNI handles created above, not
				// any copy the Java side kept.
				JNIEnv.DeleteLocalRef (native_loyaltyIdentifier);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.business.entities']/class[@name='BCUILoyaltyData']/method[@name='clearData' and count(parameter)=0]"
		[Register ("clearData", "()V", "")]
		public unsafe void ClearData ()
		{
			const string __id = "clearData.()V";
			// Calls the Java clearData on this object. It takes no arguments, so nothing has to be
			// freed afterwards.
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, null);
		}

	}
}
