/*
 * Lets C# code use and subclass a Java fragment class through JNI. Calls from C# go out through
 * the shared `_members` table, which looks up each Java member by a "name.signature" id. Calls
 * from Java come in through the static `n_` callbacks. Java reaches each callback through the
 * delegate built by the handler method named in that member's `Register` attribute. The callback
 * finds the managed peer and forwards to the virtual or abstract member. The nested `Companion`
 * wraps a static factory, and `BCUIMainFragmentInvoker` is the concrete wrapper that sends the
 * abstract methods back to Java.
 */
namespace AT.Teltevia.Sdk.UI.Features.Main
{
	using System;
	using System.Text;
	using Android.Runtime;
	using Java.Interop;

	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.ui.features.main']/class[@name='BCUIMainFragment']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/ui/features/main/BCUIMainFragment", DoNotGenerateAcw=true)]
	public abstract class BCUIMainFragment : global::AndroidX.Fragment.App.Fragment {
		/// <summary>
		/// Delegate cache for the getCustomEndpoint callback; it stays null until the runtime first
		/// asks for the handler, and is reused after that.
		/// </summary>
		static Delegate cb_getCustomEndpoint;
#pragma warning disable 0169
		/// <summary>
		/// Builds the callback delegate on first request. `JNINativeWrapper.CreateDelegate` wraps
		/// `n_GetCustomEndpoint` so the runtime can register it as the native implementation.
		/// </summary>
		static Delegate GetGetCustomEndpointHandler ()
		{
			if (cb_getCustomEndpoint == null)
				cb_getCustomEndpoint = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetCustomEndpoint);
			return cb_getCustomEndpoint;
		}

		/// <summary>
		/// Runs when Java calls getCustomEndpoint on an object with a managed peer. `DoNotTransfer`
		/// is used because the JNI caller still owns `native__this`.
		/// </summary>
		static IntPtr n_GetCustomEndpoint (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.UI.Features.Main.BCUIMainFragment __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Features.Main.BCUIMainFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed string is copied into a new Java string, and its local reference is
			// handed back to Java as the return value.
			return JNIEnv.NewString (__this.CustomEndpoint);
		}
#pragma warning restore 0169

		static Delegate cb_setCustomEndpoint_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetCustomEndpoint_Ljava_lang_String_Handler ()
		{
			if (cb_setCustomEndpoint_Ljava_lang_String_ == null)
				cb_setCustomEndpoint_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetCustomEndpoint_Ljava_lang_String_);
			return cb_setCustomEndpoint_Ljava_lang_String_;
		}

		/// <summary>
		/// Runs when Java calls setCustomEndpoint. The Java string is copied into a managed string
		/// before it reaches the property, which may be overridden.
		/// </summary>
		static void n_SetCustomEndpoint_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_value)
		{
			global::AT.Teltevia.Sdk.UI.Features.Main.BCUIMainFragment __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Features.Main.BCUIMainFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string value = JNIEnv.GetString (native_value, JniHandleOwnership.DoNotTransfer);
			__this.CustomEndpoint = value;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.features.main']/class[@name='BCUIMainFragment']/method[@name='getCustomEndpoint' and count(parameter)=0]"
		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.features.main']/class[@name='BCUIMainFragment']/method[@name='setCustomEndpoint' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		public virtual unsafe string CustomEndpoint {
			// Each accessor's `Register` attribute gives the Java method name, its JNI signature
			// and the handler method that hooks a managed override into Java dispatch.
			[global::Android.Runtime.Register ("getCustomEndpoint", "()Ljava/lang/String;", "GetGetCustomEndpointHandler")]
			get {
				const string __id = "getCustomEndpoint.()Ljava/lang/String;";
				// Virtual invocation, so a Java-side override of getCustomEndpoint is honoured.
				// `TransferLocalRef` lets `GetString` free the returned local reference after
				// copying it.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setCustomEndpoint", "(Ljava/lang/String;)V", "GetSetCustomEndpoint_Ljava_lang_String_Handler")]
			set {
				// Creates a Java string local reference for the argument. The finally block
				// deletes it on every path, including when the Java call throws.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					// A one-slot argument array on the stack. It is only valid for the duration of
					// the call below.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setCustomEndpoint.(Ljava/lang/String;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		static Delegate cb_getLoyaltyData;
#pragma warning disable 0169
		static Delegate GetGetLoyaltyDataHandler ()
		{
			if (cb_getLoyaltyData == null)
				cb_getLoyaltyData = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLoyaltyData);
			return cb_getLoyaltyData;
		}

		static IntPtr n_GetLoyaltyData (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.UI.Features.Main.BCUIMainFragment __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Features.Main.BCUIMainFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns a new local reference to the Java peer of the managed value, which becomes
			// the Java return value.
			return JNIEnv.ToLocalJniHandle (__this.LoyaltyData);
		}
#pragma warning restore 0169

		static Delegate cb_setLoyaltyData_Lat_teltevia_sdk_ui_business_entities_BCUILoyaltyData_;
#pragma warning disable 0169
		static Delegate GetSetLoyaltyData_Lat_teltevia_sdk_ui_business_entities_BCUILoyaltyData_Handler ()
		{
			if (cb_setLoyaltyData_Lat_teltevia_sdk_ui_business_entities_BCUILoyaltyData_ == null)
				cb_setLoyaltyData_Lat_teltevia_sdk_ui_business_entities_BCUILoyaltyData_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetLoyaltyData_Lat_teltevia_sdk_ui_business_entities_BCUILoyaltyData_);
			return cb_setLoyaltyData_Lat_teltevia_sdk_ui_business_entities_BCUILoyaltyData_;
		}

		static void n_SetLoyaltyData_Lat_teltevia_sdk_ui_business_entities_BCUILoyaltyData_ (IntPtr jnienv, IntPtr native__this, IntPtr native_value)
		{
			global::AT.Teltevia.Sdk.UI.Features.Main.BCUIMainFragment __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Features.Main.BCUIMainFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Gets the managed wrapper for the incoming Java object without taking ownership of
			// the caller's reference.
			global::AT.Teltevia.Sdk.UI.Business.Entities.BCUILoyaltyData value = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.BCUILoyaltyData> (native_value, JniHandleOwnership.DoNotTransfer);
			__this.LoyaltyData = value;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.features.main']/class[@name='BCUIMainFragment']/method[@name='getLoyaltyData' and count(parameter)=0]"
		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.features.main']/class[@name='BCUIMainFragment']/method[@name='setLoyaltyData' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.ui.business.entities.BCUILoyaltyData']]"
		public virtual unsafe global::AT.Teltevia.Sdk.UI.Business.Entities.BCUILoyaltyData LoyaltyData {
			[global::Android.Runtime.Register ("getLoyaltyData", "()Lat/teltevia/sdk/ui/business/entities/BCUILoyaltyData;", "GetGetLoyaltyDataHandler")]
			get {
				const string __id = "getLoyaltyData.()Lat/teltevia/sdk/ui/business/entities/BCUILoyaltyData;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The wrapper takes over the returned local reference; with `TransferLocalRef` the
				// local reference is released once the wrapper holds its own handle.
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.BCUILoyaltyData> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setLoyaltyData", "(Lat/teltevia/sdk/ui/business/entities/BCUILoyaltyData;)V", "GetSetLoyaltyData_Lat_teltevia_sdk_ui_business_entities_BCUILoyaltyData_Handler")]
			set {
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null value becomes a Java null; otherwise the wrapper's existing handle is
					// passed, without creating a new reference.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setLoyaltyData.(Lat/teltevia/sdk/ui/business/entities/BCUILoyaltyData;)V", this, __args);
				} finally {
					// Keeps the managed wrapper reachable until the Java call returns, so its
					// handle cannot be released during the call.
					global::System.GC.KeepAlive (value);
				}
			}
		}

		static Delegate cb_acknowledgeNotification_JLat_teltevia_sdk_token_BCAcknowledgeType_;
#pragma warning disable 0169
		static Delegate GetAcknowledgeNotification_JLat_teltevia_sdk_token_BCAcknowledgeType_Handler ()
		{
			if (cb_acknowledgeNotification_JLat_teltevia_sdk_token_BCAcknowledgeType_ == null)
				cb_acknowledgeNotification_JLat_teltevia_sdk_token_BCAcknowledgeType_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long, IntPtr>) n_AcknowledgeNotification_JLat_teltevia_sdk_token_BCAcknowledgeType_);
			return cb_acknowledgeNotification_JLat_teltevia_sdk_token_BCAcknowledgeType_;
		}

		/// <summary>
		/// Forwards both arguments unchanged; for example, an identifier of 42 from Java reaches
		/// `AcknowledgeNotification` as 42.
		/// </summary>
		static void n_AcknowledgeNotification_JLat_teltevia_sdk_token_BCAcknowledgeType_ (IntPtr jnienv, IntPtr native__this, long identifier, IntPtr native_acknowledgeType)
		{
			global::AT.Teltevia.Sdk.UI.Features.Main.BCUIMainFragment __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Features.Main.BCUIMainFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AT.Teltevia.Sdk.Token.BCAcknowledgeType acknowledgeType = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCAcknowledgeType> (native_acknowledgeType, JniHandleOwnership.DoNotTransfer);
			__this.AcknowledgeNotification (identifier, acknowledgeType);
		}
#pragma warning restore 0169

		static Delegate cb_onBackPressed;
#pragma warning disable 0169
		static Delegate GetOnBackPressedHandler ()
		{
			if (cb_onBackPressed == null)
				cb_onBackPressed = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_OnBackPressed);
			return cb_onBackPressed;
		}

		/// <summary>
		/// The `bool` result becomes the Java `boolean` that the `()Z` signature of onBackPressed
		/// expects.
		/// </summary>
		static bool n_OnBackPressed (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.UI.Features.Main.BCUIMainFragment __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Features.Main.BCUIMainFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.OnBackPressed ();
		}
#pragma warning restore 0169

		static Delegate cb_pauseFragment;
#pragma warning disable 0169
		static Delegate GetPauseFragmentHandler ()
		{
			if (cb_pauseFragment == null)
				cb_pauseFragment = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_PauseFragment);
			return cb_pauseFragment;
		}

		/// <summary>
		/// Forwards a Java pauseFragment call to the managed override; it takes no arguments and
		/// returns nothing.
		/// </summary>
		static void n_PauseFragment (IntPtr jnienv, IntPtr native__this)
		{
			global::AT.Teltevia.Sdk.UI.Features.Main.BCUIMainFragment __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Features.Main.BCUIMainFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.PauseFragment ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath field reference: path="/api/package[@name='at.teltevia.sdk.ui.features.main']/class[@name='BCUIMainFragment']/field[@name='Companion']"
		[Register ("Companion")]
		public static global::AT.Teltevia.Sdk.UI.Features.Main.BCUIMainFragment.Companion CompanionField {
			// Reads the Java static field on every access and wraps the returned local reference,
			// taking ownership of it.
			get {
				const string __id = "Companion.Lat/teltevia/sdk/ui/features/main/BCUIMainFragment$Companion;";
				IntPtr native_field_value = _members.StaticFields.GetObjectValue (__id).Handle;
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Features.Main.BCUIMainFragment.Companion> (native_field_value, JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='at.teltevia.sdk.ui.features.main']/class[@name='BCUIMainFragment']/constructor[@name='BCUIMainFragment' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe BCUIMainFragment () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle already exists when Java created the object and the managed constructor
			// runs for it; returning here avoids creating a second Java instance.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			try {
				// Uses the runtime type, so a managed subclass gets its own Java counterpart class
				// constructed instead of this base class.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
				// The handle is attached before `FinishCreateInstance` runs the Java constructor.
				// That way the managed peer is already registered if Java calls back during
				// construction.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.features.main']/class[@name='BCUIMainFragment']/method[@name='acknowledgeNotification' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='at.teltevia.sdk.token.BCAcknowledgeType']]"
		[Register ("acknowledgeNotification", "(JLat/teltevia/sdk/token/BCAcknowledgeType;)V", "GetAcknowledgeNotification_JLat_teltevia_sdk_token_BCAcknowledgeType_Handler")]
		public abstract void AcknowledgeNotification (long identifier, global::AT.Teltevia.Sdk.Token.BCAcknowledgeType acknowledgeType);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.features.main']/class[@name='BCUIMainFragment']/method[@name='onBackPressed' and count(parameter)=0]"
		[Register ("onBackPressed", "()Z", "GetOnBackPressedHandler")]
		public abstract bool OnBackPressed ();

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.features.main']/class[@name='BCUIMainFragment']/method[@name='pauseFragment' and count(parameter)=0]"
		[Register ("pauseFragment", "()V", "GetPauseFragmentHandler")]
		public abstract void PauseFragment ();

		// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.ui.features.main']/class[@name='BCUIMainFragment$Companion']"
		[Register ("at/teltevia/sdk/ui/features/main/BCUIMainFragment$Companion", DoNotGenerateAcw=true)]
		public sealed class Companion : global::Java.Lang.Object {

			// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.features.main']/class[@name='BCUIMainFragment$Companion']/method[@name='createInstance' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.ui.business.entities.BCUIConfig']]"
			[Register ("createInstance", "(Lat/teltevia/sdk/ui/business/entities/BCUIConfig;)Lat/teltevia/sdk/ui/features/main/BCUIMainFragment;", "")]
			public unsafe global::AT.Teltevia.Sdk.UI.Features.Main.BCUIMainFragment CreateInstance (global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIConfig config)
			{
				// This call is nonvirtual because `Companion` is sealed. A null `config` is passed
				// to Java as null.
				const string __id = "createInstance.(Lat/teltevia/sdk/ui/business/entities/BCUIConfig;)Lat/teltevia/sdk/ui/features/main/BCUIMainFragment;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((config == null) ? IntPtr.Zero : ((global::Java.Lang.Object) config).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
					// Because `BCUIMainFragment` is abstract, a returned Java object with no
					// managed peer is wrapped through `BCUIMainFragmentInvoker`. The wrapper takes
					// ownership of the returned local reference.
					return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Features.Main.BCUIMainFragment> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					global::System.GC.KeepAlive (config);
				}
			}

			/// <summary>
			/// Member lookup table for the Java `$Companion` class. All member ids used by
			/// `Companion` are resolved against it.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/ui/features/main/BCUIMainFragment$Companion", typeof (Companion));
			internal static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Together with `ThresholdType`, marks the binding level of `Companion`. The runtime
			/// uses both to choose between virtual and nonvirtual dispatch when calls come from
			/// subclasses.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Wraps an existing Java reference; `transfer` says whether this wrapper takes
			/// ownership of it, as with the `CompanionField` getter above.
			/// </summary>
			internal Companion (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}
		}

		/// <summary>
		/// Shared lookup table for the outer class. It serves the property accessors, the
		/// constructor and the static field above.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/ui/features/main/BCUIMainFragment", typeof (BCUIMainFragment));
		/// <summary>
		/// `new` hides the `class_ref` inherited from the Fragment binding, so this returns the
		/// handle of this Java class instead.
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
		/// Identifies this class as the binding boundary. It lets the runtime tell whether the
		/// receiver's type is this binding or a subclass when it picks virtual or nonvirtual
		/// dispatch.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an already existing Java object; both subclasses and `BCUIMainFragmentInvoker`
		/// construct through this path.
		/// </summary>
		protected BCUIMainFragment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	[global::Android.Runtime.Register ("at/teltevia/sdk/ui/features/main/BCUIMainFragment", DoNotGenerateAcw=true)]
	internal class BCUIMainFragmentInvoker : BCUIMainFragment {
		public BCUIMainFragmentInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		/// <summary>
		/// A separate table keyed to the invoker type, so that `ThresholdType` reports the invoker
		/// and not the abstract base.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/ui/features/main/BCUIMainFragment", typeof (BCUIMainFragmentInvoker));
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.features.main']/class[@name='BCUIMainFragment']/method[@name='acknowledgeNotification' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='at.teltevia.sdk.token.BCAcknowledgeType']]"
		[Register ("acknowledgeNotification", "(JLat/teltevia/sdk/token/BCAcknowledgeType;)V", "GetAcknowledgeNotification_JLat_teltevia_sdk_token_BCAcknowledgeType_Handler")]
		public override unsafe void AcknowledgeNotification (long identifier, global::AT.Teltevia.Sdk.Token.BCAcknowledgeType acknowledgeType)
		{
			// `InvokeAbstractVoidMethod` always dispatches virtually, since the abstract Java
			// method has no base body to call nonvirtually.
			const string __id = "acknowledgeNotification.(JLat/teltevia/sdk/token/BCAcknowledgeType;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// Java `long` and C# `long` are both 64-bit, so the identifier passes into the `J`
				// slot unchanged.
				__args [0] = new JniArgumentValue (identifier);
				// A null `acknowledgeType` is sent to Java as null. The finally block keeps the
				// wrapper alive until the call returns.
				__args [1] = new JniArgumentValue ((acknowledgeType == null) ? IntPtr.Zero : ((global::Java.Lang.Object) acknowledgeType).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (acknowledgeType);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.features.main']/class[@name='BCUIMainFragment']/method[@name='onBackPressed' and count(parameter)=0]"
		[Register ("onBackPressed", "()Z", "GetOnBackPressedHandler")]
		public override unsafe bool OnBackPressed ()
		{
			const string __id = "onBackPressed.()Z";
			// Dispatches to the Java implementation and returns its boolean result directly.
			return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.features.main']/class[@name='BCUIMainFragment']/method[@name='pauseFragment' and count(parameter)=0]"
		[Register ("pauseFragment", "()V", "GetPauseFragmentHandler")]
		public override unsafe void PauseFragment ()
		{
			const string __id = "pauseFragment.()V";
			// Takes no arguments, so the argument pointer is null.
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
		}
	}
}
