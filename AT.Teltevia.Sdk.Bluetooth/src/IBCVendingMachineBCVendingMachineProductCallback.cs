using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Bluetooth
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachine.BCVendingMachineProductCallback']"
	[Register ("at/teltevia/sdk/bluetooth/BCVendingMachine$BCVendingMachineProductCallback", "", "AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineBCVendingMachineProductCallbackInvoker")]
	public interface IBCVendingMachineBCVendingMachineProductCallback : IJavaObject, IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachine.BCVendingMachineProductCallback']/method[@name='didDropProduct' and count(parameter)=2 and parameter[1][@type='at.teltevia.sdk.bluetooth.BCVendingMachine'] and parameter[2][@type='java.lang.Exception']]"
		[Register ("didDropProduct", "(Lat/teltevia/sdk/bluetooth/BCVendingMachine;Ljava/lang/Exception;)V", "GetDidDropProduct_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_Handler:AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineBCVendingMachineProductCallbackInvoker, EvroLix")]
		void DidDropProduct (global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachine p0, Java.Lang.Exception? p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachine.BCVendingMachineProductCallback']/method[@name='requestPayment' and count(parameter)=2 and parameter[1][@type='at.teltevia.sdk.bluetooth.BCVendingMachine'] and parameter[2][@type='java.lang.Exception']]"
		[Register ("requestPayment", "(Lat/teltevia/sdk/bluetooth/BCVendingMachine;Ljava/lang/Exception;)V", "GetRequestPayment_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_Handler:AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineBCVendingMachineProductCallbackInvoker, EvroLix")]
		void RequestPayment (global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachine p0, Java.Lang.Exception? p1);
	}
}
