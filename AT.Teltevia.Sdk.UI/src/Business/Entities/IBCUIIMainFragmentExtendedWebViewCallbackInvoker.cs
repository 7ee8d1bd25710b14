/*
 * Wraps a Java object that implements the SDK's web view callback, carrying start, progress and
 * finish notifications for an in-app page between Java and managed code. It follows the same
 * scheme as the payment callback wrapper: a class reference captured in the constructor and
 * released in Dispose, per-instance method IDs looked up on first call, and static n_ entry points
 * with cached delegates for calls from Java. Only EstimatedLoadingProgress carries data, a single
 * int passed straight through, so no local references need freeing.
 */
using System;
using Android.Runtime;
using Java.Interop;

#pragma warning disable 1591

namespace AT.Teltevia.Sdk.UI.Business.Entities {
	[global::Android.Runtime.Register ("at/teltevia/sdk/ui/business/entities/BCUIIMainFragmentExtendedWebViewCallback", DoNotGenerateAcw=true)]
	internal class IBCUIIMainFragmentExtendedWebViewCallbackInvoker : global::Java.Lang.Object, IBCUIIMainFragmentExtendedWebViewCallback {

		/// <summary>
		/// Names the Java interface for the instance check in Validate; methods are resolved
		/// against class_ref instead.
		/// </summary>
		static readonly   JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/ui/business/entities/BCUIIMainFragmentExtendedWebViewCallback", typeof (IBCUIIMainFragmentExtendedWebViewCallbackInvoker));

		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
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

		/// <summary>
		/// Global reference to the wrapped object's class, created in the constructor and deleted
		/// in Dispose; every method ID depends on it.
		/// </summary>
		IntPtr class_ref;

		public static IBCUIIMainFragmentExtendedWebViewCallback GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IBCUIIMainFragmentExtendedWebViewCallback> (handle, transfer);
		}

		/// <summary>
		/// Throws an InvalidCastException with the object's actual class name when the handle does
		/// not implement the Java interface, before the base constructor sees it.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "at.teltevia.sdk.ui.business.entities.BCUIIMainFragmentExtendedWebViewCallback"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroing after the deletion keeps a second Dispose from freeing the same global
			// reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IBCUIIMainFragmentExtendedWebViewCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class reference would not outlive the current JNI frame, so it is promoted
			// to a global one and then freed.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

	/// <summary>
	/// Delegate for Java calls of didFinishLoadingWebView, built on the first request and then
	/// reused.
	/// </summary>
	static Delegate cb_didFinishLoadingWebView;
#pragma warning disable 0169
	static Delegate GetDidFinishLoadingWebViewHandler ()
	{
		if (cb_didFinishLoadingWebView == null)
			cb_didFinishLoadingWebView = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_DidFinishLoadingWebView);
		return cb_didFinishLoadingWebView;
	}

	/// <summary>
	/// Looks up the managed implementation for native__this without taking ownership and forwards
	/// the notification. The start and progress entry points below work the same way.
	/// </summary>
	static void n_DidFinishLoadingWebView (IntPtr jnienv, IntPtr native__this)
	{
		global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedWebViewCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedWebViewCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		__this.DidFinishLoadingWebView ();
	}
#pragma warning restore 0169

	IntPtr id_didFinishLoadingWebView;
	/// <summary>
	/// Takes no arguments, so the call needs no argument array and creates no references to free.
	/// </summary>
	public unsafe void DidFinishLoadingWebView ()
	{
		if (id_didFinishLoadingWebView == IntPtr.Zero)
			id_didFinishLoadingWebView = JNIEnv.GetMethodID (class_ref, "didFinishLoadingWebView", "()V");
		JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_didFinishLoadingWebView);
	}

	static Delegate cb_didStartLoadingWebView;
#pragma warning disable 0169
	static Delegate GetDidStartLoadingWebViewHandler ()
	{
		if (cb_didStartLoadingWebView == null)
			cb_didStartLoadingWebView = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_DidStartLoadingWebView);
		return cb_didStartLoadingWebView;
	}

	static void n_DidStartLoadingWebView (IntPtr jnienv, IntPtr native__this)
	{
		global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedWebViewCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedWebViewCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		__this.DidStartLoadingWebView ();
	}
#pragma warning restore 0169

	IntPtr id_didStartLoadingWebView;
	public unsafe void DidStartLoadingWebView ()
	{
		if (id_didStartLoadingWebView == IntPtr.Zero)
			id_didStartLoadingWebView = JNIEnv.GetMethodID (class_ref, "didStartLoadingWebView", "()V");
		JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_didStartLoadingWebView);
	}

	static Delegate cb_estimatedLoadingProgress_I;
#pragma warning disable 0169
	static Delegate GetEstimatedLoadingProgress_IHandler ()
	{
		// The delegate type adds the int argument after the environment and this handles, matching
		// the (I)V Java signature.
		if (cb_estimatedLoadingProgress_I == null)
			cb_estimatedLoadingProgress_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_EstimatedLoadingProgress_I);
		return cb_estimatedLoadingProgress_I;
	}

	/// <summary>
	/// The int arrives as a plain JNI value and is forwarded unchanged; no range check is applied
	/// here.
	/// </summary>
	static void n_EstimatedLoadingProgress_I (IntPtr jnienv, IntPtr native__this, int process)
	{
		global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedWebViewCallback __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedWebViewCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		__this.EstimatedLoadingProgress (process);
	}
#pragma warning restore 0169

	IntPtr id_estimatedLoadingProgress_I;
	public unsafe void EstimatedLoadingProgress (int process)
	{
		if (id_estimatedLoadingProgress_I == IntPtr.Zero)
			id_estimatedLoadingProgress_I = JNIEnv.GetMethodID (class_ref, "estimatedLoadingProgress", "(I)V");
		// Packs process into the single JValue slot that the (I)V signature expects.
		JValue* __args = stackalloc JValue [1];
		__args [0] = new JValue (process);
		JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_estimatedLoadingProgress_I, __args);
	}

	}
}
