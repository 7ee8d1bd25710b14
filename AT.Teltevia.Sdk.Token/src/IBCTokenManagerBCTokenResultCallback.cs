/*
 * Binds a generic Java result callback to .NET; the Java type parameter T is erased, so results
 * reach managed code as Java.Lang.Object and errors as BCTokenException, each dispatched through
 * the invoker named in the registration.
 */
using System;
using Java.Interop;
using Android.Runtime;

namespace AT.Teltevia.Sdk.Token
{
	[global::Android.Runtime.Register("at/teltevia/sdk/token/BCTokenManager$BCTokenResultCallback", "", "AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallbackInvoker")]
	[global::Java.Interop.JavaTypeParameters(new string[] { "T" })]
	public interface IBCTokenManagerBCTokenResultCallback : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable
	{

		[global::Android.Runtime.Register("onError", "(Lat/teltevia/sdk/token/BCTokenException;)V", "GetOnError_Lat_teltevia_sdk_token_BCTokenException_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallbackInvoker, BCToken")]
		void OnError(global::AT.Teltevia.Sdk.Token.BCTokenException p0);

		// Because T is erased, an implementation must convert p0 to the expected Java type itself.
		[global::Android.Runtime.Register("onResult", "(Ljava/lang/Object;)V", "GetOnResult_Ljava_lang_Object_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResultCallbackInvoker, BCToken")]
		void OnResult(global::Java.Lang.Object p0);
	}

}
