/*
 * Lets managed code subclass the Java class at/teltevia/sdk/core/BCBackgroundTask, an Android
 * AsyncTask, and lets calls pass between the two sides in both directions. Calls from managed code
 * go out through the shared _members table, which finds each Java method by a "name.signature" key
 * and passes the arguments as JNI handles. Calls from Java come in through the connector methods
 * named in each Register attribute. A connector builds a delegate once and caches it in a static
 * field; that delegate's n_ method finds the managed peer of the Java object, converts the
 * arguments and calls the managed override. The nested IProgressHandler interface and its invoker
 * do the same for the Java ProgressHandler callback, and the default constructor must create the
 * Java object before any of these calls can run.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Core {
	/// <java-name>
	/// at/teltevia/sdk/core/BCBackgroundTask
	/// </java-name>
	[global::Android.Runtime.Register ("at/teltevia/sdk/core/BCBackgroundTask", DoNotGenerateAcw=true)]
	[global::Java.Interop.JavaTypeParameters (new string [] {"Params", "Progress", "Result"})]
	public abstract class BCBackgroundTask : global::Android.OS.AsyncTask {
		// JNI handle of the Java class as resolved by _members, made available inside the
		// assembly.
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <java-name>
		/// handleBackground
		/// </java-name>
		[global::Android.Runtime.Register ("handleBackground", "([Ljava/lang/Object;)Ljava/lang/Object;", "GetHandleBackground_arrayLjava_lang_Object_Handler")]
		protected abstract global::Java.Lang.Object? HandleBackground (params global::Java.Lang.Object[]? p0);

		// Cached delegate for the handleBackground call from Java; it stays null until the
		// connector below first runs and is then reused.
		static Delegate? cb_handleBackground_arrayLjava_lang_Object_;
#pragma warning disable 0169
		// Connector named in the Register attribute of HandleBackground; the runtime asks it for a
		// delegate whose shape (env, this, array) returning an object handle matches the Java
		// native method.
		static Delegate GetHandleBackground_arrayLjava_lang_Object_Handler ()
		{
			// The wrapper is created only on first use; JNINativeWrapper.CreateDelegate wraps the
			// method so that managed exceptions go through the runtime's handler instead of
			// passing straight into Java.
			if (cb_handleBackground_arrayLjava_lang_Object_ == null)
				cb_handleBackground_arrayLjava_lang_Object_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_HandleBackground_arrayLjava_lang_Object_);
			return cb_handleBackground_arrayLjava_lang_Object_;
		}

		// Entry point from Java: turns the raw this handle and argument array into managed
		// objects, calls the managed override and returns a local reference that Java then owns.
		static IntPtr n_HandleBackground_arrayLjava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// DoNotTransfer because these handles belong to the calling JNI frame, so the wrapper
			// must not release them.
			var __this = global::Java.Lang.Object.GetObject<BCBackgroundTask> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Copies the Java array into a managed array; p0 may be null, and the check below
			// allows for that.
			global::Java.Lang.Object[]? p0 = (global::Java.Lang.Object[]?) global::Android.Runtime.JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (global::Java.Lang.Object));
			// The result becomes a new local reference that Java takes as the return value; a null
			// result becomes a null reference.
			IntPtr __ret = global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.HandleBackground (p0));
			// Writes back any elements the override replaced in the managed copy, so the Java
			// caller sees those changes in its own array.
			if (p0 != null)
				global::Android.Runtime.JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		// Java class of this binding level; together with ThresholdType it lets the runtime tell
		// this exact type apart from a managed subclass when it dispatches calls.
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		// Managed type paired with ThresholdClass; for a managed subclass, GetType() differs from
		// this.
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// Ties the Java class name to this managed type and caches the class, method and field IDs
		// looked up through it; every outgoing call in this class uses this table.
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/core/BCBackgroundTask", typeof (BCBackgroundTask));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		// Used by the runtime to wrap an existing Java instance; transfer says whether the wrapper
		// takes over the given reference.
		protected BCBackgroundTask (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Creates the Java object for a new managed instance.
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe BCBackgroundTask () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Handle is already set when Java created the object and is now building its managed
			// peer, so a second Java instance must not be made.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// GetType() rather than BCBackgroundTask, so that a managed subclass gets an
				// instance of its own Java class.
				JniObjectReference result = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// The handle must be set before the Java constructor runs, so that callbacks made
				// during construction can find this peer; TransferLocalRef hands the local
				// reference over to the wrapper.
				SetHandle (result.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java no-argument constructor on the object made above.
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <java-name>
		/// doInBackground
		/// </java-name>
		[global::Android.Runtime.Register ("doInBackground", "([Ljava/lang/Object;)Ljava/lang/Object;", "")]
		protected sealed override unsafe global::Java.Lang.Object? DoInBackground (params global::Java.Lang.Object[]? @params)
		{
			// Key under which _members caches the method ID; it joins the method name and the JNI
			// signature.
			const string __id = "doInBackground.([Ljava/lang/Object;)Ljava/lang/Object;";
			// Temporary Java array holding the managed arguments for the length of the call.
			IntPtr native_params = global::Android.Runtime.JNIEnv.NewArray (@params);
			try {
				// The argument list lives on the stack, with one slot for each JNI parameter.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_params);
				// Non-virtual call: it always runs BCBackgroundTask's own Java doInBackground and
				// never a Java override of it, and because the managed method is sealed, managed
				// subclasses cannot replace it.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				// Takes over the returned local reference and wraps it; a null Java result gives
				// null.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Copies elements that Java may have changed back into the caller's array, then
				// frees the temporary Java array.
				if (@params != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_params, @params);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_params);
				}
			}
		}

		/// <java-name>
		/// handleResult
		/// </java-name>
		[global::Android.Runtime.Register ("handleResult", "(Ljava/lang/Object;)V", "GetHandleResult_Ljava_lang_Object_Handler")]
		protected abstract void HandleResult (global::Java.Lang.Object? p0);

		static Delegate? cb_handleResult_Ljava_lang_Object_;
#pragma warning disable 0169
		static Delegate GetHandleResult_Ljava_lang_Object_Handler ()
		{
			if (cb_handleResult_Ljava_lang_Object_ == null)
				cb_handleResult_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_HandleResult_Ljava_lang_Object_);
			return cb_handleResult_Ljava_lang_Object_;
		}

		// Path from Java for handleResult; p0 may be null and is passed on unchanged.
		static void n_HandleResult_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<BCBackgroundTask> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Lang.Object? p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.HandleResult (p0);
		}
#pragma warning restore 0169

		/// <java-name>
		/// onPostExecute
		/// </java-name>
		[global::Android.Runtime.Register ("onPostExecute", "(Ljava/lang/Object;)V", "")]
		protected sealed override unsafe void OnPostExecute (global::Java.Lang.Object? result)
		{
			const string __id = "onPostExecute.(Ljava/lang/Object;)V";
			// Local reference to the result; the finally block releases it even when the Java call
			// throws.
			var native_result = global::Android.Runtime.JNIEnv.ToLocalJniHandle (result);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_result);
				// Non-virtual, as in DoInBackground, so BCBackgroundTask's Java onPostExecute is
				// what runs.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_result);
			}
		}

		/// <java-name>
		/// onProgressUpdate
		/// </java-name>
		[global::Android.Runtime.Register ("onProgressUpdate", "([Ljava/lang/Object;)V", "GetOnProgressUpdate_arrayLjava_lang_Object_Handler")]
		protected override unsafe void OnProgressUpdate (params global::Java.Lang.Object[]? values)
		{
			const string __id = "onProgressUpdate.([Ljava/lang/Object;)V";
			IntPtr native_values = global::Android.Runtime.JNIEnv.NewArray (values);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_values);
				// Virtual call; unlike DoInBackground and OnPostExecute, this method can be
				// overridden and can also be reached from Java through the connector below.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				if (values != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_values, values);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_values);
				}
			}
		}

		static Delegate? cb_onProgressUpdate_arrayLjava_lang_Object_;
#pragma warning disable 0169
		static Delegate GetOnProgressUpdate_arrayLjava_lang_Object_Handler ()
		{
			if (cb_onProgressUpdate_arrayLjava_lang_Object_ == null)
				cb_onProgressUpdate_arrayLjava_lang_Object_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnProgressUpdate_arrayLjava_lang_Object_);
			return cb_onProgressUpdate_arrayLjava_lang_Object_;
		}

		static void n_OnProgressUpdate_arrayLjava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_values)
		{
			var __this = global::Java.Lang.Object.GetObject<BCBackgroundTask> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Same round trip as handleBackground: the override receives the managed copy, and any
			// changed elements are copied back into the Java array.
			global::Java.Lang.Object[]? values = (global::Java.Lang.Object[]?) global::Android.Runtime.JNIEnv.GetArray (native_values, JniHandleOwnership.DoNotTransfer, typeof (global::Java.Lang.Object));
			__this.OnProgressUpdate (values);
			if (values != null)
				global::Android.Runtime.JNIEnv.CopyArray (values, native_values);
		}
#pragma warning restore 0169

		/// <java-name>
		/// setError
		/// </java-name>
		[global::Android.Runtime.Register ("setError", "(Ljava/lang/Exception;)V", "GetSetError_Ljava_lang_Exception_Handler")]
		protected virtual unsafe void SetError (global::Java.Lang.Exception? error)
		{
			const string __id = "setError.(Ljava/lang/Exception;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null error reaches Java as a null reference; otherwise the exception's existing
			// handle is passed and no new reference is made.
			__args [0] = new JniArgumentValue ((error == null) ? IntPtr.Zero : ((global::Java.Lang.Throwable) error).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate? cb_setError_Ljava_lang_Exception_;
#pragma warning disable 0169
		static Delegate GetSetError_Ljava_lang_Exception_Handler ()
		{
			if (cb_setError_Ljava_lang_Exception_ == null)
				cb_setError_Ljava_lang_Exception_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetError_Ljava_lang_Exception_);
			return cb_setError_Ljava_lang_Exception_;
		}

		static void n_SetError_Ljava_lang_Exception_ (IntPtr jnienv, IntPtr native__this, IntPtr native_error)
		{
			var __this = global::Java.Lang.Object.GetObject<BCBackgroundTask> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Lang.Exception? error = global::Java.Lang.Object.GetObject<global::Java.Lang.Exception> (native_error, JniHandleOwnership.DoNotTransfer);
			// Calls the managed SetError, which reaches the override in a managed subclass when
			// one exists.
			__this.SetError (error);
		}
#pragma warning restore 0169

		/// <java-name>
		/// handleError
		/// </java-name>
		[global::Android.Runtime.Register ("handleError", "(Ljava/lang/Exception;)V", "GetHandleError_Ljava_lang_Exception_Handler")]
		protected abstract void HandleError (global::Java.Lang.Exception? p0);

		static Delegate? cb_handleError_Ljava_lang_Exception_;
#pragma warning disable 0169
		static Delegate GetHandleError_Ljava_lang_Exception_Handler ()
		{
			if (cb_handleError_Ljava_lang_Exception_ == null)
				cb_handleError_Ljava_lang_Exception_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_HandleError_Ljava_lang_Exception_);
			return cb_handleError_Ljava_lang_Exception_;
		}

		static void n_HandleError_Ljava_lang_Exception_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<BCBackgroundTask> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Lang.Exception? p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Exception> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Path from Java for handleError; a null exception reaches the managed override as
			// null.
			__this.HandleError (p0);
		}
#pragma warning restore 0169

		/// <java-name>
		/// setProgressHandler
		/// </java-name>
		[global::Android.Runtime.Register ("setProgressHandler", "(Lat/teltevia/sdk/core/BCBackgroundTask$ProgressHandler;)V", "GetSetProgressHandler_Lat_teltevia_sdk_core_BCBackgroundTask_ProgressHandler_Handler")]
		public virtual unsafe void SetProgressHandler (global::AT.Teltevia.Sdk.Core.BCBackgroundTask.IProgressHandler? progressHandler)
		{
			const string __id = "setProgressHandler.(Lat/teltevia/sdk/core/BCBackgroundTask$ProgressHandler;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// The handler must be backed by a Java object; its existing handle is passed directly.
			__args [0] = new JniArgumentValue ((progressHandler == null) ? IntPtr.Zero : ((global::Java.Lang.Object) progressHandler).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate? cb_setProgressHandler_Lat_teltevia_sdk_core_BCBackgroundTask_ProgressHandler_;
#pragma warning disable 0169
		static Delegate GetSetProgressHandler_Lat_teltevia_sdk_core_BCBackgroundTask_ProgressHandler_Handler ()
		{
			if (cb_setProgressHandler_Lat_teltevia_sdk_core_BCBackgroundTask_ProgressHandler_ == null)
				cb_setProgressHandler_Lat_teltevia_sdk_core_BCBackgroundTask_ProgressHandler_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetProgressHandler_Lat_teltevia_sdk_core_BCBackgroundTask_ProgressHandler_);
			return cb_setProgressHandler_Lat_teltevia_sdk_core_BCBackgroundTask_ProgressHandler_;
		}

		static void n_SetProgressHandler_Lat_teltevia_sdk_core_BCBackgroundTask_ProgressHandler_ (IntPtr jnienv, IntPtr native__this, IntPtr native_progressHandler)
		{
			var __this = global::Java.Lang.Object.GetObject<BCBackgroundTask> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Maps the Java handler to a managed IProgressHandler; when the Java object has no
			// managed peer, this can be an IProgressHandlerInvoker.
			global::AT.Teltevia.Sdk.Core.BCBackgroundTask.IProgressHandler? progressHandler = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.BCBackgroundTask.IProgressHandler> (native_progressHandler, JniHandleOwnership.DoNotTransfer);
			__this.SetProgressHandler (progressHandler);
		}
#pragma warning restore 0169

		/// <java-name>
		/// at/teltevia/sdk/core/BCBackgroundTask$ProgressHandler
		/// </java-name>
		[global::Android.Runtime.Register ("at/teltevia/sdk/core/BCBackgroundTask$ProgressHandler", "", "AT.Teltevia.Sdk.Core.BCBackgroundTask/IProgressHandlerInvoker")]
		[global::Java.Interop.JavaTypeParameters (new string [] {"Progress"})]
		public partial interface IProgressHandler : IJavaObject {
			// The connector for setProgress is looked up in IProgressHandlerInvoker, not in the
			// interface.
			[global::Android.Runtime.Register ("setProgress", "(Ljava/lang/Object;)V", "GetSetProgress_Ljava_lang_Object_Handler:AT.Teltevia.Sdk.Core.BCBackgroundTask/IProgressHandlerInvoker, ValleNo")]
			void SetProgress (global::Java.Lang.Object? p0);
		}

		/// <java-name>
		/// at/teltevia/sdk/core/BCBackgroundTask$ProgressHandler
		/// </java-name>
		[global::Android.Runtime.Register ("at/teltevia/sdk/core/BCBackgroundTask$ProgressHandler", DoNotGenerateAcw=true)]
		internal class IProgressHandlerInvoker : global::Java.Lang.Object, IProgressHandler {
			/// <summary>
			/// Peer table for the Java ProgressHandler type; it supplies java_class_ref, which
			/// Validate uses.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/core/BCBackgroundTask$ProgressHandler", typeof (IProgressHandlerInvoker));

			/// <summary>
			/// Same lookup as Java.Lang.Object.GetObject, typed as IProgressHandler.
			/// </summary>
			public static IProgressHandler? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IProgressHandler> (handle, transfer);
			}

			/// <summary>
			/// Global reference to the runtime class of the wrapped object; this invoker owns it
			/// and Dispose releases it.
			/// </summary>
			IntPtr class_ref;
			/// <summary>
			/// Runs inside the base constructor call, before any field is set, and rejects an
			/// object that does not implement ProgressHandler with an InvalidCastException naming
			/// its actual class.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
					                            JNIEnv.GetClassNameFromInstance (handle), "at.teltevia.sdk.core.BCBackgroundTask.ProgressHandler"));
				return handle;
			}

			protected override void Dispose (bool disposing)
			{
				if (class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (class_ref);
				// Zeroing after the release stops a second Dispose from deleting the same global
				// reference again.
				class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public IProgressHandlerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// Keeps the object's concrete class, not the interface, so the method ID is
				// resolved against the class that implements setProgress; the local reference is
				// dropped once the global one exists.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// The concrete class captured in the constructor.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Method ID cached for each invoker on the first call; zero means it has not been
			/// looked up yet.
			/// </summary>
			IntPtr id_setProgress_Ljava_lang_Object_;
			public unsafe void SetProgress (global::Java.Lang.Object? p0)
			{
				if (id_setProgress_Ljava_lang_Object_ == IntPtr.Zero)
					id_setProgress_Ljava_lang_Object_ = JNIEnv.GetMethodID (class_ref, "setProgress", "(Ljava/lang/Object;)V");
				// p0 is passed as a new local reference that is deleted after the call; a null p0
				// becomes a null reference.
				IntPtr native_p0 = JNIEnv.ToLocalJniHandle (p0);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod (Handle,  id_setProgress_Ljava_lang_Object_, __args);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			static Delegate? cb_setProgress_Ljava_lang_Object_;

#pragma warning disable 0169
			static Delegate GetSetProgress_Ljava_lang_Object_Handler ()
			{
				if (cb_setProgress_Ljava_lang_Object_ == null)
					cb_setProgress_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetProgress_Ljava_lang_Object_);
				return cb_setProgress_Ljava_lang_Object_;
			}

			/// <summary>
			/// Java calls this when a managed class implements ProgressHandler; it finds the
			/// managed object by its handle and forwards setProgress to it.
			/// </summary>
			static void n_SetProgress_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				var __this = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Core.BCBackgroundTask.IProgressHandler> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Java.Lang.Object? p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.SetProgress (p0);
			}
#pragma warning restore 0169
		}
	}
}
