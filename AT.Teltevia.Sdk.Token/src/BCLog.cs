/*
 * Exposes one static Java logging method, D. It turns both strings into Java strings, calls the
 * static method through JNI, and frees the temporary references afterwards.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Token {
	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCLog']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCLog", DoNotGenerateAcw=true)]
	public class BCLog : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/token/BCLog", typeof (BCLog));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected BCLog (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCLog']/method[@name='d' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("d", "(Ljava/lang/String;Ljava/lang/String;)V", "")]
		public static unsafe void D (string tag, string message)
		{
			// JNI key made of the method name and a signature that takes two java.lang.String
			// values and returns void; it must match the Java declaration exactly or the lookup
			// fails.
			const string __id = "d.(Ljava/lang/String;Ljava/lang/String;)V";
			// Both strings become JNI local references before the try block, so the finally block
			// below always has both to release.
			IntPtr native_tag = JNIEnv.NewString (tag);
			IntPtr native_message = JNIEnv.NewString (message);
			// The finally block deletes the two local references even when the Java call throws,
			// so repeated logging does not fill the local reference table.
			try {
				// The argument buffer lives on the stack, so the two strings are the only things
				// that need freeing.
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [2];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_tag);
				__args [1] = new global::Java.Interop.JniArgumentValue (native_message);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_tag);
				JNIEnv.DeleteLocalRef (native_message);
			}
		}
	}
}
