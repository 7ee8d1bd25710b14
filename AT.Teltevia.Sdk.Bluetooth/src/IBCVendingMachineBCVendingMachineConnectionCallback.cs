using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Bluetooth
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachine.BCVendingMachineConnectionCallback']"
	[Register ("at/teltevia/sdk/bluetooth/BCVendingMachine$BCVendingMachineConnectionCallback", "", "AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineBCVendingMachineConnectionCallbackInvoker")]
	public interface IBCVendingMachineBCVendingMachineConnectionCallback : IJavaObject, IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachine.BCVendingMachineConnectionCallback']/method[@name='didConnect' and count(parameter)=2 and parameter[1][@type='at.teltevia.sdk.bluetooth.BCVendingMachine'] and parameter[2][@type='java.lang.Exception']]"
		[Register ("didConnect", "(Lat/teltevia/sdk/bluetooth/BCVendingMachine;Ljava/lang/Exception;)V", "GetDidConnect_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_Handler:AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineBCVendingMachineConnectionCallbackInvoker, EvroLix")]
		void DidConnect (global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachine p0, Java.Lang.Exception? p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachine.BCVendingMachineConnectionCallback']/method[@name='didDisconnect' and count(parameter)=2 and parameter[1][@type='at.teltevia.sdk.bluetooth.BCVendingMachine'] and parameter[2][@type='java.lang.Exception']]"
		[Register ("didDisconnect", "(Lat/teltevia/sdk/bluetooth/BCVendingMachine;Ljava/lang/Exception;)V", "GetDidDisconnect_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Ljava_lang_Exception_Handler:AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineBCVendingMachineConnectionCallbackInvoker, EvroLix")]
		void DidDisconnect (global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachine p0, Java.Lang.Exception? p1);
	}
}
