/*
 * Exposes a Java object to .NET as an interface: each member is registered with its Java method
 * name and JNI signature, and calls are routed through the invoker type named in the attribute.
 */
using System;
using Java.Interop;
using Android.Runtime;

namespace AT.Teltevia.Sdk.Token
{
	[global::Android.Runtime.Register("at/teltevia/sdk/token/BCTokenWebSocketManager", "", "AT.Teltevia.Sdk.Token.IBCTokenWebSocketManagerInvoker")]
	public interface IBCTokenWebSocketManager : IJavaObject, IJavaPeerable
	{

		bool IsConnected
		{
			// Registered as the Java getter isConnected with signature ()Z, so the boolean comes
			// straight from the Java side.
			[global::Android.Runtime.Register("isConnected", "()Z", "GetIsConnectedHandler:AT.Teltevia.Sdk.Token.IBCTokenWebSocketManagerInvoker, BCToken")]
			get;
		}

		[global::Android.Runtime.Register("connect", "()V", "GetConnectHandler:AT.Teltevia.Sdk.Token.IBCTokenWebSocketManagerInvoker, BCToken")]
		void Connect();

		[global::Android.Runtime.Register("disconnect", "()V", "GetDisconnectHandler:AT.Teltevia.Sdk.Token.IBCTokenWebSocketManagerInvoker, BCToken")]
		void Disconnect();

		[global::Android.Runtime.Register("setClientCertificateSpec", "(Ljava/lang/String;Ljava/lang/String;)V", "GetSetClientCertificateSpec_Ljava_lang_String_Ljava_lang_String_Handler:AT.Teltevia.Sdk.Token.IBCTokenWebSocketManagerInvoker, BCToken")]
		void SetClientCertificateSpec(string p0, string p1);
	}
}
