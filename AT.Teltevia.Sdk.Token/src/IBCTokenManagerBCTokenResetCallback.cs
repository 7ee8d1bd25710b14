/*
 * Maps a Java nested callback interface onto .NET so managed objects can implement it and be
 * passed to Java code, which then calls its three methods through the registered JNI signatures
 * and invoker handlers.
 */
using Java.Interop;
using Android.Runtime;

namespace AT.Teltevia.Sdk.Token
{
	[global::Android.Runtime.Register("at/teltevia/sdk/token/BCTokenManager$BCTokenResetCallback", "", "AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResetCallbackInvoker")]
	public interface IBCTokenManagerBCTokenResetCallback : IJavaObject, IJavaPeerable
	{

		/// <summary>
		/// The JNI signature takes one BCTokenException and returns void; the other two methods
		/// take nothing.
		/// </summary>
		[global::Android.Runtime.Register("onError", "(Lat/teltevia/sdk/token/BCTokenException;)V", "GetOnError_Lat_teltevia_sdk_token_BCTokenException_Handler:AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResetCallbackInvoker, BCToken")]
		void OnError(global::AT.Teltevia.Sdk.Token.BCTokenException p0);

		[global::Android.Runtime.Register("onReset", "()V", "GetOnResetHandler:AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResetCallbackInvoker, BCToken")]
		void OnReset();

		[global::Android.Runtime.Register("onResetInvalidKeystore", "()V", "GetOnResetInvalidKeystoreHandler:AT.Teltevia.Sdk.Token.IBCTokenManagerBCTokenResetCallbackInvoker, BCToken")]
		void OnResetInvalidKeystore();
	}
}
