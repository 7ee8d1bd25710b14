using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Bluetooth
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='EvroLixManager']"
	[Register ("at/teltevia/sdk/bluetooth/EvroLixManager", "", "AT.Teltevia.Sdk.Bluetooth.IEvroLixManagerInvoker")]
	public interface IEvroLixManager : IJavaObject, IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='EvroLixManager']/method[@name='hardwareSupportsBluetooth' and count(parameter)=0]"
		[Register ("hardwareSupportsBluetooth", "()Z", "GetHardwareSupportsBluetoothHandler:AT.Teltevia.Sdk.Bluetooth.IEvroLixManagerInvoker, EvroLix")]
		bool HardwareSupportsBluetooth ();

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='EvroLixManager']/method[@name='setCallback' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.bluetooth.EvroLixManager.EvroLixManagerCallback']]"
		[Register ("setCallback", "(Lat/teltevia/sdk/bluetooth/EvroLixManager$EvroLixManagerCallback;)V", "GetSetCallback_Lat_teltevia_sdk_bluetooth_EvroLixManager_EvroLixManagerCallback_Handler:AT.Teltevia.Sdk.Bluetooth.IEvroLixManagerInvoker, EvroLix")]
		void SetCallback (global::AT.Teltevia.Sdk.Bluetooth.IEvroLixManagerEvroLixManagerCallback? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='EvroLixManager']/method[@name='startScanForVendingMachines' and count(parameter)=0]"
		[Register ("startScanForVendingMachines", "()V", "GetStartScanForVendingMachinesHandler:AT.Teltevia.Sdk.Bluetooth.IEvroLixManagerInvoker, EvroLix")]
		void StartScanForVendingMachines ();

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='EvroLixManager']/method[@name='stopScanForVendingMachines' and count(parameter)=0]"
		[Register ("stopScanForVendingMachines", "()V", "GetStopScanForVendingMachinesHandler:AT.Teltevia.Sdk.Bluetooth.IEvroLixManagerInvoker, EvroLix")]
		void StopScanForVendingMachines ();
	}
}
