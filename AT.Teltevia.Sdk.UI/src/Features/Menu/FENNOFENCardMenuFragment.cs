/*
 * Exposes a Java Android fragment class for a card menu, plus its nested callback interface and
 * companion object, to C# through JNI. Each managed method packs its arguments into a JNI argument
 * array and calls the matching Java method by a name-and-signature string through a shared
 * peer-member table. It then releases any local references it created. The callback interface
 * works in both directions: the static n_ handlers let Java reach a managed implementation, and
 * the invoker wraps a Java implementation and calls back into it by method IDs looked up on that
 * object's own class. Fragments come from the public constructor or from Companion.CreateInstance,
 * which hands a card menu, a card id and a callback to the Java factory.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.UI.Features.Menu {
	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.ui.features.menu']/class[@name='BCUICardMenuFragment']"
	[Register ("at/teltevia/sdk/ui/features/menu/BCUICardMenuFragment", DoNotGenerateAcw=true)]
	public sealed class BCUICardMenuFragment : global::AndroidX.Fragment.App.Fragment {
		/// <summary>
		/// Peer-member table bound to the Java class name; every fragment method below resolves its
		/// Java method through it by an id string, which must match the Java name and JNI signature
		/// exactly.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/ui/features/menu/BCUICardMenuFragment", typeof (BCUICardMenuFragment));

		/// <summary>
		/// JNI class handle of the Java fragment type, shared by all instances because _members is
		/// static.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType give the Java class and managed type at which this
		/// binding's Java and managed hierarchies meet.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java fragment; transfer states whether this
		/// wrapper takes over the given reference.
		/// </summary>
		internal BCUICardMenuFragment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='at.teltevia.sdk.ui.features.menu']/class[@name='BCUICardMenuFragment']/constructor[@name='BCUICardMenuFragment' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe BCUICardMenuFragment () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "()V";

			// A handle already set means a Java instance was bound before this body ran, so
			// creating a second one is skipped.
			if (Handle != IntPtr.Zero)
				return;

			// StartCreateInstance builds the Java object with the no-argument constructor;
			// SetHandle must run before FinishCreateInstance so the wrapper owns the new reference
			// when creation completes.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.features.menu']/class[@name='BCUICardMenuFragment']/method[@name='navigateBack' and count(parameter)=0]"
		[Register ("navigateBack", "()V", "")]
		public unsafe void NavigateBack ()
		{
			const string __id = "navigateBack.()V";
			// No arguments, but the invoke call still takes an argument pointer, so a zero-length
			// stack array is passed.
			JniArgumentValue* __args = stackalloc JniArgumentValue [0];
			// Abstract/virtual dispatch looks the method up on the object, so an overriding Java
			// subclass's navigateBack runs.
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.features.menu']/class[@name='BCUICardMenuFragment']/method[@name='navigateWithClose' and count(parameter)=0]"
		[Register ("navigateWithClose", "()V", "")]
		public unsafe void NavigateWithClose ()
		{
			const string __id = "navigateWithClose.()V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [0];
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.features.menu']/class[@name='BCUICardMenuFragment']/method[@name='notifyOverrideNavigation' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='at.teltevia.sdk.ui.business.entities.BCUIINavigationItem'] and parameter[3][@type='at.teltevia.sdk.ui.business.entities.BCUIINavigationItem']]"
		[Register ("notifyOverrideNavigation", "(Ljava/lang/String;Lat/teltevia/sdk/ui/business/entities/BCUIINavigationItem;Lat/teltevia/sdk/ui/business/entities/BCUIINavigationItem;)V", "")]
		public unsafe void NotifyOverrideNavigation (string title, global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIINavigationItem leftItem, global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIINavigationItem rightItem)
		{
			// The title becomes a JNI local reference that this method owns and must delete.
			IntPtr native_title = JNIEnv.NewString (title);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_title);
				// A null item is passed to Java as a null reference (IntPtr.Zero); otherwise the
				// wrapper's handle is passed.
				__args [1] = new JniArgumentValue (leftItem == null ? IntPtr.Zero : ((global::Java.Lang.Object) leftItem).Handle);
				__args [2] = new JniArgumentValue (rightItem == null ? IntPtr.Zero : ((global::Java.Lang.Object) rightItem).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("notifyOverrideNavigation.(Ljava/lang/String;Lat/teltevia/sdk/ui/business/entities/BCUIINavigationItem;Lat/teltevia/sdk/ui/business/entities/BCUIINavigationItem;)V", this, __args);
			} finally {
				// Runs even if the Java call throws, so the title reference is always freed;
				// KeepAlive holds the item wrappers reachable until the call has finished using
				// their handles.
				JNIEnv.DeleteLocalRef (native_title);
				GC.KeepAlive (leftItem);
				GC.KeepAlive (rightItem);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.features.menu']/class[@name='BCUICardMenuFragment']/method[@name='notifyResetNavigation' and count(parameter)=0]"
		[Register ("notifyResetNavigation", "()V", "")]
		public unsafe void NotifyResetNavigation ()
		{
			const string __id = "notifyResetNavigation.()V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [0];
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.features.menu']/class[@name='BCUICardMenuFragment']/method[@name='onBackPressed' and count(parameter)=0]"
		[Register ("onBackPressed", "()Z", "")]
		public unsafe bool OnBackPressed ()
		{
			const string __id = "onBackPressed.()Z";
			JniArgumentValue* __args = stackalloc JniArgumentValue [0];
			// Nonvirtual dispatch runs the implementation declared on this Java class itself,
			// skipping any subclass override, and returns its boolean result.
			return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.features.menu']/class[@name='BCUICardMenuFragment']/method[@name='showSubPage' and count(parameter)=1 and parameter[1][@type='androidx.fragment.app.Fragment']]"
		[Register ("showSubPage", "(Landroidx/fragment/app/Fragment;)V", "")]
		public unsafe void ShowSubPage (global::AndroidX.Fragment.App.Fragment fragment)
		{
			// A null fragment is passed as a Java null; no local references are created here, so
			// no finally block is needed.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (fragment == null ? IntPtr.Zero : ((global::Java.Lang.Object) fragment).Handle);
			_members.InstanceMethods.InvokeAbstractVoidMethod ("showSubPage.(Landroidx/fragment/app/Fragment;)V", this, __args);
			// Keeps the fragment wrapper reachable until after the Java call, so its handle stays
			// valid throughout.
			GC.KeepAlive (fragment);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.ui.features.menu']/class[@name='BCUICardMenuFragment$BCUICardMenuFragmentCallback']"
		[Register ("at/teltevia/sdk/ui/features/menu/BCUICardMenuFragment$BCUICardMenuFragmentCallback", "", "AT.Teltevia.Sdk.UI.Features.Menu.BCUICardMenuFragment/IBCUICardMenuFragmentCallbackInvoker")]
		public interface IBCUICardMenuFragmentCallback : IJavaObject {

			// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.features.menu']/class[@name='BCUICardMenuFragment$BCUICardMenuFragmentCallback']/method[@name='overrideNavigation' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='at.teltevia.sdk.ui.business.entities.BCUIINavigationItem'] and parameter[3][@type='at.teltevia.sdk.ui.business.entities.BCUIINavigationItem']]"
			[Register ("overrideNavigation", "(Ljava/lang/String;Lat/teltevia/sdk/ui/business/entities/BCUIINavigationItem;Lat/teltevia/sdk/ui/business/entities/BCUIINavigationItem;)V", "GetOverrideNavigation_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_Handler:AT.Teltevia.Sdk.UI.Features.Menu.BCUICardMenuFragment/IBCUICardMenuFragmentCallbackInvoker, BCUI")]
			void OverrideNavigation (string title, global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIINavigationItem leftItem, global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIINavigationItem rightItem);

			// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.features.menu']/class[@name='BCUICardMenuFragment$BCUICardMenuFragmentCallback']/method[@name='resetNavigation' and count(parameter)=0]"
			[Register ("resetNavigation", "()V", "GetResetNavigationHandler:AT.Teltevia.Sdk.UI.Features.Menu.BCUICardMenuFragment/IBCUICardMenuFragmentCallbackInvoker, BCUI")]
			void ResetNavigation ();
		}

		/// <summary>
		/// Wraps a Java object that implements the callback interface but has no managed
		/// implementation, so C# calls on it are forwarded into Java.
		/// </summary>
		[global::Android.Runtime.Register ("at/teltevia/sdk/ui/features/menu/BCUICardMenuFragment$BCUICardMenuFragmentCallback", DoNotGenerateAcw=true)]
		internal class IBCUICardMenuFragmentCallbackInvoker : global::Java.Lang.Object, IBCUICardMenuFragmentCallback {

			/// <summary>
			/// Separate peer table bound to the callback interface type rather than the fragment.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/ui/features/menu/BCUICardMenuFragment$BCUICardMenuFragmentCallback", typeof (IBCUICardMenuFragmentCallbackInvoker));

			/// <summary>
			/// Handle of the interface class itself, used only by Validate for the instance-of
			/// check.
			/// </summary>
			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Returns the instance field class_ref, the concrete class of the wrapped object,
			/// which hides the outer fragment's static class_ref inside this type.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}
			/// <summary>
			/// Global reference to the wrapped object's concrete class, set in the constructor,
			/// released in Dispose, and used for every method-ID lookup.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Returns the wrapper the Java.Lang.Object registry produces for the handle, typed as
			/// the callback interface.
			/// </summary>
			public static new IBCUICardMenuFragmentCallback GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.UI.Features.Menu.BCUICardMenuFragment.IBCUICardMenuFragmentCallback> (handle, transfer);
			}

			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2067:UnrecognizedReflectionPattern",
				Justification = "Interface types are preserved in BCUICardMenuFragment.IBCUICardMenuFragmentCallbackInvoker.")]
			static IntPtr Validate (IntPtr handle)
			{
				// Runs inside the base-constructor argument, so an object that does not implement
				// the interface throws InvalidCastException before any wrapper state is set up.
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
								JNIEnv.GetClassNameFromInstance (handle), "at.teltevia.sdk.ui.features.menu.BCUICardMenuFragment.BCUICardMenuFragmentCallback"));
				return handle;
			}

			protected override void Dispose (bool disposing)
			{
				// Deletes the global class reference at most once; zeroing it makes a repeated
				// Dispose skip the delete.
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public IBCUICardMenuFragmentCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// The class arrives as a local reference; it is promoted to a global one so it
				// outlives the current JNI frame, and the local one is then freed.
				IntPtr local_ref = JNIEnv.GetObjectClass (base.Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Cached delegate for the Java-to-managed overrideNavigation entry point, created on
			/// first request.
			/// </summary>
			static Delegate cb_overrideNavigation_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_;
#pragma warning disable 0169
			/// <summary>
			/// Named in the Register attribute on the interface method; it builds the delegate once
			/// with JNINativeWrapper.CreateDelegate and returns the cached one after that.
			/// </summary>
			static Delegate GetOverrideNavigation_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_Handler ()
			{
				if (cb_overrideNavigation_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_ == null)
					cb_overrideNavigation_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_OverrideNavigation_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_);
				return cb_overrideNavigation_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_;
			}

			/// <summary>
			/// Called when Java invokes overrideNavigation on an object backed by a managed
			/// implementation; every handle is converted with DoNotTransfer because the references
			/// still belong to the JNI caller, then the call goes to the managed
			/// OverrideNavigation.
			/// </summary>
			static void n_OverrideNavigation_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_title, IntPtr native_leftItem, IntPtr native_rightItem)
			{
				AT.Teltevia.Sdk.UI.Features.Menu.BCUICardMenuFragment.IBCUICardMenuFragmentCallback __this = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.UI.Features.Menu.BCUICardMenuFragment.IBCUICardMenuFragmentCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				string? title = JNIEnv.GetString (native_title, JniHandleOwnership.DoNotTransfer)!;
				global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIINavigationItem leftItem = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIINavigationItem> (native_leftItem, JniHandleOwnership.DoNotTransfer)!;
				global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIINavigationItem rightItem = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIINavigationItem> (native_rightItem, JniHandleOwnership.DoNotTransfer)!;
				__this.OverrideNavigation (title, leftItem, rightItem);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID cached per wrapper, because it is resolved against this instance's
			/// class_ref; zero means not looked up yet.
			/// </summary>
			IntPtr id_overrideNavigation_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_;
			public unsafe void OverrideNavigation (string title, global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIINavigationItem leftItem, global::AT.Teltevia.Sdk.UI.Business.Entities.BCUIINavigationItem rightItem)
			{
				// On first use the ID is fetched from the object's concrete class by name and
				// signature; later calls reuse it.
				if (id_overrideNavigation_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_ == IntPtr.Zero)
					id_overrideNavigation_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_ = JNIEnv.GetMethodID (class_ref, "overrideNavigation", "(Ljava/lang/String;Lat/teltevia/sdk/ui/business/entities/BCUIINavigationItem;Lat/teltevia/sdk/ui/business/entities/BCUIINavigationItem;)V");
				// Unlike the fragment methods, this calls JNIEnv directly with JValue arguments
				// and the cached ID instead of going through the peer table.
				IntPtr native_title = JNIEnv.NewString (title);
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (native_title);
				__args [1] = new JValue (leftItem == null ? IntPtr.Zero : ((global::Java.Lang.Object) leftItem).Handle);
				__args [2] = new JValue (rightItem == null ? IntPtr.Zero : ((global::Java.Lang.Object) rightItem).Handle);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_overrideNavigation_Ljava_lang_String_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_Lat_teltevia_sdk_ui_business_entities_BCUIINavigationItem_, __args);
				// Frees the title's local reference once the Java call has returned.
				JNIEnv.DeleteLocalRef (native_title);
			}

			/// <summary>
			/// Cached delegate for the Java-to-managed resetNavigation entry point.
			/// </summary>
			static Delegate cb_resetNavigation;
#pragma warning disable 0169
			/// <summary>
			/// Referenced by name from the Register attribute on ResetNavigation; creates the
			/// delegate on first request only.
			/// </summary>
			static Delegate GetResetNavigationHandler ()
			{
				if (cb_resetNavigation == null)
					cb_resetNavigation = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ResetNavigation);
				return cb_resetNavigation;
			}

			/// <summary>
			/// Java-to-managed entry point: looks up the managed implementation for the Java object
			/// without taking over its reference and calls ResetNavigation on it.
			/// </summary>
			static void n_ResetNavigation (IntPtr jnienv, IntPtr native__this)
			{
				AT.Teltevia.Sdk.UI.Features.Menu.BCUICardMenuFragment.IBCUICardMenuFragmentCallback __this = global::Java.Lang.Object.GetObject<AT.Teltevia.Sdk.UI.Features.Menu.BCUICardMenuFragment.IBCUICardMenuFragmentCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				__this.ResetNavigation ();
			}
#pragma warning restore 0169

			/// <summary>
			/// Per-wrapper cached ID of resetNavigation on the concrete class; zero until first
			/// use.
			/// </summary>
			IntPtr id_resetNavigation;
			public void ResetNavigation ()
			{
				// Same lazy lookup as OverrideNavigation; after the first call the stored ID is
				// reused with no further lookup.
				if (id_resetNavigation == IntPtr.Zero)
					id_resetNavigation = JNIEnv.GetMethodID (class_ref, "resetNavigation", "()V");
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_resetNavigation);
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.ui.features.menu']/class[@name='BCUICardMenuFragment$Companion']"
		[Register ("at/teltevia/sdk/ui/features/menu/BCUICardMenuFragment$Companion", DoNotGenerateAcw=true)]
		public sealed class Companion : global::Java.Lang.Object {

			/// <summary>
			/// Peer table for the Java companion class that holds the fragment factory method.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/ui/features/menu/BCUICardMenuFragment$Companion", typeof (Companion));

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
			/// The only constructor is internal, so a Companion instance exists only by wrapping an
			/// object that already lives in Java.
			/// </summary>
			internal Companion (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

			// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.ui.features.menu']/class[@name='BCUICardMenuFragment$Companion']/method[@name='createInstance' and count(parameter)=3 and parameter[1][@type='at.teltevia.sdk.token.BCCardMenu'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='at.teltevia.sdk.ui.features.menu.BCUICardMenuFragment.BCUICardMenuFragmentCallback']"
			[Register ("createInstance", "(Lat/teltevia/sdk/token/BCCardMenu;Ljava/lang/String;Lat/teltevia/sdk/ui/features/menu/BCUICardMenuFragment$BCUICardMenuFragmentCallback;)Lat/teltevia/sdk/ui/features/menu/BCUICardMenuFragment;", "")]
			public unsafe global::AT.Teltevia.Sdk.UI.Features.Menu.BCUICardMenuFragment CreateInstance (global::AT.Teltevia.Sdk.Token.BCCardMenu cardMenu, string cardId, global::AT.Teltevia.Sdk.UI.Features.Menu.BCUICardMenuFragment.IBCUICardMenuFragmentCallback callback)
			{
				// The signature's return type is the fragment class, so the call yields a fragment
				// reference.
				const string __id = "createInstance.(Lat/teltevia/sdk/token/BCCardMenu;Ljava/lang/String;Lat/teltevia/sdk/ui/features/menu/BCUICardMenuFragment$BCUICardMenuFragmentCallback;)Lat/teltevia/sdk/ui/features/menu/BCUICardMenuFragment;";
				// Card id converted to a JNI local reference, released in the finally block.
				IntPtr native_cardId = JNIEnv.NewString (cardId);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [3];
					// A null card menu or callback reaches the Java factory as a null reference.
					__args [0] = new JniArgumentValue (cardMenu == null ? IntPtr.Zero : ((global::Java.Lang.Object) cardMenu).Handle);
					__args [1] = new JniArgumentValue (native_cardId);
					__args [2] = new JniArgumentValue (callback == null ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
					// Nonvirtual call of the companion's createInstance; the returned reference is
					// a local one.
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
					// TransferLocalRef hands that local reference to the wrapper, which returns an
					// existing fragment wrapper or builds one through the internal (handle,
					// transfer) constructor.
					return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Features.Menu.BCUICardMenuFragment> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Always frees the card-id reference and keeps the menu and callback wrappers
					// reachable until the factory call has finished.
					JNIEnv.DeleteLocalRef (native_cardId);
					GC.KeepAlive (cardMenu);
					GC.KeepAlive (callback);
				}
			}

		}
	}
}
