using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Core
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='at.teltevia.sdk.core']/interface[@name='ILogger']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/core/ILogger", "", "AT.Teltevia.Sdk.Core.ILoggerInvoker")]
	public interface ILogger : global::Android.Runtime.IJavaObject, IDisposable, IJavaPeerable
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core']/interface[@name='ILogger']/method[@name='d' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("d", "(Ljava/lang/String;Ljava/lang/String;)I", "GetD_Ljava_lang_String_Ljava_lang_String_Handler:AT.Teltevia.Sdk.Core.ILoggerInvoker, ValleNo")]
		int D (string? p0, string? p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core']/interface[@name='ILogger']/method[@name='d' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.Throwable']]"
		[global::Android.Runtime.Register("d", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)I", "GetD_Ljava_lang_String_Ljava_lang_String_Ljava_lang_Throwable_Handler:AT.Teltevia.Sdk.Core.ILoggerInvoker, ValleNo")]
		int D (string? p0, string? p1, global::Java.Lang.Throwable? p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core']/interface[@name='ILogger']/method[@name='dev' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("dev", "(Ljava/lang/String;Ljava/lang/String;)I", "GetDev_Ljava_lang_String_Ljava_lang_String_Handler:AT.Teltevia.Sdk.Core.ILoggerInvoker, ValleNo")]
		int Dev (string? p0, string? p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core']/interface[@name='ILogger']/method[@name='dev' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.Throwable']]"
		[global::Android.Runtime.Register("dev", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)I", "GetDev_Ljava_lang_String_Ljava_lang_String_Ljava_lang_Throwable_Handler:AT.Teltevia.Sdk.Core.ILoggerInvoker, ValleNo")]
		int Dev (string? p0, string? p1, global::Java.Lang.Throwable? p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core']/interface[@name='ILogger']/method[@name='e' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("e", "(Ljava/lang/String;Ljava/lang/String;)I", "GetE_Ljava_lang_String_Ljava_lang_String_Handler:AT.Teltevia.Sdk.Core.ILoggerInvoker, ValleNo")]
		int E (string? p0, string? p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core']/interface[@name='ILogger']/method[@name='e' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.Throwable']]"
		[global::Android.Runtime.Register("e", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)I", "GetE_Ljava_lang_String_Ljava_lang_String_Ljava_lang_Throwable_Handler:AT.Teltevia.Sdk.Core.ILoggerInvoker, ValleNo")]
		int E (string? p0, string? p1, global::Java.Lang.Throwable? p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core']/interface[@name='ILogger']/method[@name='getStackTraceString' and count(parameter)=1 and parameter[1][@type='java.lang.Throwable']]"
		[global::Android.Runtime.Register("getStackTraceString", "(Ljava/lang/Throwable;)Ljava/lang/String;", "GetGetStackTraceString_Ljava_lang_Throwable_Handler:AT.Teltevia.Sdk.Core.ILoggerInvoker, ValleNo")]
		string? GetStackTraceString (global::Java.Lang.Throwable? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core']/interface[@name='ILogger']/method[@name='i' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("i", "(Ljava/lang/String;Ljava/lang/String;)I", "GetI_Ljava_lang_String_Ljava_lang_String_Handler:AT.Teltevia.Sdk.Core.ILoggerInvoker, ValleNo")]
		int I (string? p0, string? p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core']/interface[@name='ILogger']/method[@name='i' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.Throwable']]"
		[global::Android.Runtime.Register("i", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)I", "GetI_Ljava_lang_String_Ljava_lang_String_Ljava_lang_Throwable_Handler:AT.Teltevia.Sdk.Core.ILoggerInvoker, ValleNo")]
		int I (string? p0, string? p1, global::Java.Lang.Throwable? p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core']/interface[@name='ILogger']/method[@name='isLoggable' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register("isLoggable", "(I)Z", "GetIsLoggable_IHandler:AT.Teltevia.Sdk.Core.ILoggerInvoker, ValleNo")]
		bool IsLoggable (int p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core']/interface[@name='ILogger']/method[@name='isLoggable' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int']]"
		[global::Android.Runtime.Register("isLoggable", "(Ljava/lang/String;I)Z", "GetIsLoggable_Ljava_lang_String_IHandler:AT.Teltevia.Sdk.Core.ILoggerInvoker, ValleNo")]
		bool IsLoggable (string? p0, int p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core']/interface[@name='ILogger']/method[@name='println' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[global::Android.Runtime.Register("println", "(ILjava/lang/String;Ljava/lang/String;)I", "GetPrintln_ILjava_lang_String_Ljava_lang_String_Handler:AT.Teltevia.Sdk.Core.ILoggerInvoker, ValleNo")]
		int Println (int p0, string? p1, string? p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core']/interface[@name='ILogger']/method[@name='v' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("v", "(Ljava/lang/String;Ljava/lang/String;)I", "GetV_Ljava_lang_String_Ljava_lang_String_Handler:AT.Teltevia.Sdk.Core.ILoggerInvoker, ValleNo")]
		int V (string? p0, string? p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core']/interface[@name='ILogger']/method[@name='v' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.Throwable']]"
		[global::Android.Runtime.Register("v", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)I", "GetV_Ljava_lang_String_Ljava_lang_String_Ljava_lang_Throwable_Handler:AT.Teltevia.Sdk.Core.ILoggerInvoker, ValleNo")]
		int V (string? p0, string? p1, global::Java.Lang.Throwable? p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core']/interface[@name='ILogger']/method[@name='w' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("w", "(Ljava/lang/String;Ljava/lang/String;)I", "GetW_Ljava_lang_String_Ljava_lang_String_Handler:AT.Teltevia.Sdk.Core.ILoggerInvoker, ValleNo")]
		int W (string? p0, string? p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core']/interface[@name='ILogger']/method[@name='w' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.Throwable']]"
		[global::Android.Runtime.Register("w", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)I", "GetW_Ljava_lang_String_Ljava_lang_String_Ljava_lang_Throwable_Handler:AT.Teltevia.Sdk.Core.ILoggerInvoker, ValleNo")]
		int W (string? p0, string? p1, global::Java.Lang.Throwable? p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core']/interface[@name='ILogger']/method[@name='w' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.Throwable']]"
		[global::Android.Runtime.Register("w", "(Ljava/lang/String;Ljava/lang/Throwable;)I", "GetW_Ljava_lang_String_Ljava_lang_Throwable_Handler:AT.Teltevia.Sdk.Core.ILoggerInvoker, ValleNo")]
		int W (string? p0, global::Java.Lang.Throwable? p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core']/interface[@name='ILogger']/method[@name='wtf' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("wtf", "(Ljava/lang/String;Ljava/lang/String;)I", "GetWtf_Ljava_lang_String_Ljava_lang_String_Handler:AT.Teltevia.Sdk.Core.ILoggerInvoker, ValleNo")]
		int Wtf (string? p0, string? p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core']/interface[@name='ILogger']/method[@name='wtf' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.Throwable']]"
		[global::Android.Runtime.Register("wtf", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)I", "GetWtf_Ljava_lang_String_Ljava_lang_String_Ljava_lang_Throwable_Handler:AT.Teltevia.Sdk.Core.ILoggerInvoker, ValleNo")]
		int Wtf (string? p0, string? p1, global::Java.Lang.Throwable? p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.core']/interface[@name='ILogger']/method[@name='wtf' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.Throwable']]"
		[global::Android.Runtime.Register("wtf", "(Ljava/lang/String;Ljava/lang/Throwable;)I", "GetWtf_Ljava_lang_String_Ljava_lang_Throwable_Handler:AT.Teltevia.Sdk.Core.ILoggerInvoker, ValleNo")]
		int Wtf (string? p0, global::Java.Lang.Throwable? p1);
	}
}
