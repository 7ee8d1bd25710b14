using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Bluetooth
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='EvroLixManager.EvroLixManagerCallback']"
	[Register ("at/teltevia/sdk/bluetooth/EvroLixManager$EvroLixManagerCallback", "", "AT.Teltevia.Sdk.Bluetooth.IEvroLixManagerEvroLixManagerCallbackInvoker")]
	public interface IEvroLixManagerEvroLixManagerCallback : IJavaObject, IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='EvroLixManager.EvroLixManagerCallback']/method[@name='didFindVendingMachine' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.bluetooth.BCVendingMachine']]"
		[Register ("didFindVendingMachine", "(Lat/teltevia/sdk/bluetooth/BCVendingMachine;)V", "GetDidFindVendingMachine_Lat_teltevia_sdk_bluetooth_BCVendingMachine_Handler:AT.Teltevia.Sdk.Bluetooth.IEvroLixManagerEvroLixManagerCallbackInvoker, EvroLix")]
		void DidFindVendingMachine (global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachine p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='EvroLixManager.EvroLixManagerCallback']/method[@name='didFinishScanForVendingMachines' and count(parameter)=2 and parameter[1][@type='java.util.List&lt;at.teltevia.sdk.bluetooth.BCVendingMachine&gt;'] and parameter[2][@type='java.lang.Exception']]"
		[Register ("didFinishScanForVendingMachines", "(Ljava/util/List;Ljava/lang/Exception;)V", "GetDidFinishScanForVendingMachines_Ljava_util_List_Ljava_lang_Exception_Handler:AT.Teltevia.Sdk.Bluetooth.IEvroLixManagerEvroLixManagerCallbackInvoker, EvroLix")]
		void DidFinishScanForVendingMachines (IList<global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachine>? p0, Java.Lang.Exception? p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='EvroLixManager.EvroLixManagerCallback']/method[@name='onBluetoothPermissionMissing' and count(parameter)=1 and parameter[1][@type='java.lang.String[]']]"
		[Register ("onBluetoothPermissionMissing", "([Ljava/lang/String;)V", "GetOnBluetoothPermissionMissing_arrayLjava_lang_String_Handler:AT.Teltevia.Sdk.Bluetooth.IEvroLixManagerEvroLixManagerCallbackInvoker, EvroLix")]
		void OnBluetoothPermissionMissing (string[]? p0);
	}
}
