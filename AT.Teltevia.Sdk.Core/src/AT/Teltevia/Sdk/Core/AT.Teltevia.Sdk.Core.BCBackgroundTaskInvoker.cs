/*
 * Wraps Java BCBackgroundTask objects that have no managed subclass, because the abstract managed
 * class cannot be created itself. Each abstract method is implemented by calling the Java method
 * of the same name through _members, so managed callers reach whatever the Java object implements.
 * Arguments are kept alive and temporary references are freed around each call.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Core {
	/// <java-name>
	/// at/teltevia/sdk/core/BCBackgroundTask
	/// </java-name>
	[global::Android.Runtime.Register ("at/teltevia/sdk/core/BCBackgroundTask", DoNotGenerateAcw=true)]
	internal class BCBackgroundTaskInvoker : BCBackgroundTask {
		/// <summary>
		/// Only wraps an existing Java object and never creates one.
		/// </summary>
		public BCBackgroundTaskInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}
		/// <summary>
		/// A separate table keyed to this type, so ThresholdType reports the invoker and not
		/// BCBackgroundTask.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/core/BCBackgroundTask", typeof (BCBackgroundTaskInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <java-name>
		/// handleBackground
		/// </java-name>
		[global::Android.Runtime.Register ("handleBackground", "([Ljava/lang/Object;)Ljava/lang/Object;", "GetHandleBackground_arrayLjava_lang_Object_Handler")]
		protected override unsafe global::Java.Lang.Object HandleBackground (params global::Java.Lang.Object[] p0)
		{
			const string __id = "handleBackground.([Ljava/lang/Object;)Ljava/lang/Object;";
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// InvokeAbstractObjectMethod dispatches virtually on the Java object, reaching the
				// class that actually implements handleBackground.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
				// Keeps the managed array reachable until the Java call and the copy-back have
				// finished.
				global::System.GC.KeepAlive (p0);
			}
		}

		/// <java-name>
		/// handleError
		/// </java-name>
		[global::Android.Runtime.Register ("handleError", "(Ljava/lang/Exception;)V", "GetHandleError_Ljava_lang_Exception_Handler")]
		protected override unsafe void HandleError (global::Java.Lang.Exception? p0)
		{
			const string __id = "handleError.(Ljava/lang/Exception;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Throwable) p0).Handle);
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			// p0 stays reachable until the call returns, so its handle stays valid while Java uses
			// it.
			GC.KeepAlive (p0);
		}

		/// <java-name>
		/// handleResult
		/// </java-name>
		[global::Android.Runtime.Register ("handleResult", "(Ljava/lang/Object;)V", "GetHandleResult_Ljava_lang_Object_Handler")]
		protected override unsafe void HandleResult (global::Java.Lang.Object? p0)
		{
			const string __id = "handleResult.(Ljava/lang/Object;)V";
			IntPtr native_p0 = JNIEnv.ToLocalJniHandle (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				// Same reason as in HandleError: the handle of p0 must stay valid until the call
				// is done.
				global::System.GC.KeepAlive (p0);
			}
		}
	}
}
