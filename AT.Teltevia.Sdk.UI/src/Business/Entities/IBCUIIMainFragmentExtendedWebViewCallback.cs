/*
 * Declares notifications about loading in a web view: when loading starts, when it finishes, and
 * an estimated progress value in between, all with no return value.
 */
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.UI.Business.Entities {

	[Register ("at/teltevia/sdk/ui/business/entities/BCUIIMainFragmentExtendedWebViewCallback", "", "AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedWebViewCallbackInvoker")]
	public partial interface IBCUIIMainFragmentExtendedWebViewCallback : IJavaObject, IJavaPeerable {

		[Register ("didFinishLoadingWebView", "()V", "GetDidFinishLoadingWebViewHandler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedWebViewCallbackInvoker, BCUI")]
		void DidFinishLoadingWebView ();

		[Register ("didStartLoadingWebView", "()V", "GetDidStartLoadingWebViewHandler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedWebViewCallbackInvoker, BCUI")]
		void DidStartLoadingWebView ();

		/// <summary>
		/// The single int argument, named process, comes from the descriptor (I)V; no range is
		/// enforced at this layer.
		/// </summary>
		[Register ("estimatedLoadingProgress", "(I)V", "GetEstimatedLoadingProgress_IHandler:AT.Teltevia.Sdk.UI.Business.Entities.IBCUIIMainFragmentExtendedWebViewCallbackInvoker, BCUI")]
		void EstimatedLoadingProgress (int process);

	}
}
