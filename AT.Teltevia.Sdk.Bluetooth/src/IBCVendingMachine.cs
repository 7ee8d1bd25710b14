/*
 * Declares the managed face of a Java vending-machine type so that C# code can call it through
 * JNI. Each Register attribute pairs a member with a Java method name and JNI signature, and names
 * a handler on IBCVendingMachineInvoker in the EvroLix assembly. That handler is looked up when
 * Java calls a managed implementation. Commands (connect, select product, finalize or cancel
 * payment, disconnect) return void, so their results can only arrive through the two callback
 * objects passed to SetConnectionCallback and SetProductCallback. Extending IParcelable lets an
 * instance be written into an Android Parcel.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace AT.Teltevia.Sdk.Bluetooth
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachine']"
	[Register ("at/teltevia/sdk/bluetooth/BCVendingMachine", "", "AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineInvoker")]
	public interface IBCVendingMachine : global::Android.OS.IParcelable {
		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachine']/method[@name='cancelPayment' and count(parameter)=0]"
		[Register ("cancelPayment", "()V", "GetCancelPaymentHandler:AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineInvoker, EvroLix")]
		void CancelPayment ();

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachine']/method[@name='connect' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("connect", "(Ljava/lang/String;)V", "GetConnect_Ljava_lang_String_Handler:AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineInvoker, EvroLix")]
		void Connect (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachine']/method[@name='didSelectProduct' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.bluetooth.BCVendingMachineProduct']]"
		[Register ("didSelectProduct", "(Lat/teltevia/sdk/bluetooth/BCVendingMachineProduct;)V", "GetDidSelectProduct_Lat_teltevia_sdk_bluetooth_BCVendingMachineProduct_Handler:AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineInvoker, EvroLix")]
		void DidSelectProduct (global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineProduct p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachine']/method[@name='disconnect' and count(parameter)=0]"
		[Register ("disconnect", "()V", "GetDisconnectHandler:AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineInvoker, EvroLix")]
		void Disconnect ();

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachine']/method[@name='finalizePayment' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("finalizePayment", "(Ljava/lang/String;Ljava/lang/String;)V", "GetFinalizePayment_Ljava_lang_String_Ljava_lang_String_Handler:AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineInvoker, EvroLix")]
		void FinalizePayment (string p0, string p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachine']/method[@name='getAmount' and count(parameter)=0]"
		int Amount {
			// The attribute sits on the accessor because the Java side has only a getter. The
			// signature "()I" means a Java int with no arguments, which maps straight to a C# int
			// with no conversion and no null case.
			[Register ("getAmount", "()I", "GetGetAmountHandler:AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineInvoker, EvroLix")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachine']/method[@name='getCurrency' and count(parameter)=0]"
		string? Currency {
			// "()Ljava/lang/String;" returns an object reference that Java may leave null, so the
			// property is typed string? and callers must handle a missing currency.
			[Register ("getCurrency", "()Ljava/lang/String;", "GetGetCurrencyHandler:AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineInvoker, EvroLix")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachine']/method[@name='getMerchant' and count(parameter)=0]"
		string? Merchant {
			// Same shape as Currency: a nullable Java String returned from a no-argument getter,
			// bound to getMerchant.
			[Register ("getMerchant", "()Ljava/lang/String;", "GetGetMerchantHandler:AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineInvoker, EvroLix")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachine']/method[@name='getName' and count(parameter)=0]"
		string? Name {
			// Bound to getName with a String return. It shares its handler name with the product
			// type's Name, but the two resolve to different invoker classes through the
			// assembly-qualified type in the third argument.
			[Register ("getName", "()Ljava/lang/String;", "GetGetNameHandler:AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineInvoker, EvroLix")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachine']/method[@name='getProducts' and count(parameter)=0]"
		IList<global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineProduct>? Products {
			// The JNI signature carries only the raw java/util/List, because generic element types
			// do not appear in signatures. The IBCVendingMachineProduct element type exists only
			// in the managed declaration, and the list itself may be null.
			[Register ("getProducts", "()Ljava/util/List;", "GetGetProductsHandler:AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineInvoker, EvroLix")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachine']/method[@name='getSSID' and count(parameter)=0]"
		string? SSID {
			// Another nullable String getter, bound to getSSID. The property keeps the Java name's
			// capitalisation as it stands.
			[Register ("getSSID", "()Ljava/lang/String;", "GetGetSSIDHandler:AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineInvoker, EvroLix")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachine']/method[@name='getState' and count(parameter)=0]"
		global::AT.Teltevia.Sdk.Bluetooth.BCVendingMachineState? State {
			// Returns a reference to an object of the Java BCVendingMachineState class rather than
			// a primitive, so the result is a nullable managed wrapper and not a C# enum value.
			[Register ("getState", "()Lat/teltevia/sdk/bluetooth/BCVendingMachineState;", "GetGetStateHandler:AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineInvoker, EvroLix")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachine']/method[@name='getToken' and count(parameter)=0]"
		string? Token {
			// Bound to getToken with a String return. Like the other reference-typed getters here
			// it is declared nullable, so a null Java result reaches C# as null.
			[Register ("getToken", "()Ljava/lang/String;", "GetGetTokenHandler:AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineInvoker, EvroLix")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachine']/method[@name='setConnectionCallback' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.bluetooth.BCVendingMachine.BCVendingMachineConnectionCallback']]"
		[Register ("setConnectionCallback", "(Lat/teltevia/sdk/bluetooth/BCVendingMachine$BCVendingMachineConnectionCallback;)V", "GetSetConnectionCallback_Lat_teltevia_sdk_bluetooth_BCVendingMachine_BCVendingMachineConnectionCallback_Handler:AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineInvoker, EvroLix")]
		void SetConnectionCallback (global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineBCVendingMachineConnectionCallback? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.bluetooth']/interface[@name='BCVendingMachine']/method[@name='setProductCallback' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.bluetooth.BCVendingMachine.BCVendingMachineProductCallback']]"
		[Register ("setProductCallback", "(Lat/teltevia/sdk/bluetooth/BCVendingMachine$BCVendingMachineProductCallback;)V", "GetSetProductCallback_Lat_teltevia_sdk_bluetooth_BCVendingMachine_BCVendingMachineProductCallback_Handler:AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineInvoker, EvroLix")]
		void SetProductCallback (global::AT.Teltevia.Sdk.Bluetooth.IBCVendingMachineBCVendingMachineProductCallback? p0);
	}
}
