/*
 * Declares the C# form of a Java callback with two methods, one receiving the exception from a
 * failed request and one receiving a response. Each Register attribute ties a method to its Java
 * name and JNI signature, and names the handler in the invoker class that the runtime binds when
 * Java calls into a managed implementation.
 */
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Core.Network
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='at.teltevia.sdk.core.network']/interface[@name='BCRestTemplate.BCRestTemplateCallback']"
    [Register("at/teltevia/sdk/core/network/BCRestTemplate$BCRestTemplateCallback", "", "AT.Teltevia.Sdk.Core.Network.IBCRestTemplateBCRestTemplateCallbackInvoker")]
    public partial interface IBCRestTemplateBCRestTemplateCallback : IJavaObject, IJavaPeerable
    {

        /// <summary>
        /// Receives the request exception; the handler string names the static getter and the
        /// assembly that hold it.
        /// </summary>
        [Register("onError", "(Lat/teltevia/sdk/core/network/BCRestHttpRequestException;)V", "GetOnError_Lat_teltevia_sdk_core_network_BCRestHttpRequestException_Handler:AT.Teltevia.Sdk.Core.Network.IBCRestTemplateBCRestTemplateCallbackInvoker, BCCoreNetwork")]
        void OnError(global::AT.Teltevia.Sdk.Core.Network.BCRestHttpRequestException p0);

        /// <summary>
        /// Receives the response object, routed through the invoker's `onResult` handler.
        /// </summary>
        [Register("onResult", "(Lat/teltevia/sdk/core/network/BCRestResponse;)V", "GetOnResult_Lat_teltevia_sdk_core_network_BCRestResponse_Handler:AT.Teltevia.Sdk.Core.Network.IBCRestTemplateBCRestTemplateCallbackInvoker, BCCoreNetwork")]
        void OnResult(global::AT.Teltevia.Sdk.Core.Network.BCRestResponse p0);

    }
}
