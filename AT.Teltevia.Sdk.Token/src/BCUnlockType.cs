/*
 * Exposes the Java enum BCUnlockType to .NET with six constants, a name string per constant,
 * lookup by name and the full list of constants. Each constant property fetches its Java static
 * field on every read and maps the reference to a managed peer. Instance and static calls share
 * one peer-members table keyed by the Java class name. Unlike BCTransactionType, this enum has no
 * Parcel support.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Token {
	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCUnlockType']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCUnlockType", DoNotGenerateAcw=true)]
	public sealed class BCUnlockType : global::Java.Lang.Enum {
		/// <summary>
		/// Each constant getter reads the Java static field with the same name; the Register name
		/// must match that field exactly.
		/// </summary>
		[global::Android.Runtime.Register ("BCUnlockTypeFaceId")]
		public static global::AT.Teltevia.Sdk.Token.BCUnlockType BCUnlockTypeFaceId {
			get {
				// The descriptor joins the field name and its JNI type with a dot; GetObject takes
				// over the returned local reference.
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCUnlockType> (_members.StaticFields.GetObjectValue ("BCUnlockTypeFaceId.Lat/teltevia/sdk/token/BCUnlockType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.Register ("BCUnlockTypePin4")]
		public static global::AT.Teltevia.Sdk.Token.BCUnlockType BCUnlockTypePin4 {
			get {
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCUnlockType> (_members.StaticFields.GetObjectValue ("BCUnlockTypePin4.Lat/teltevia/sdk/token/BCUnlockType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.Register ("BCUnlockTypePin6")]
		public static global::AT.Teltevia.Sdk.Token.BCUnlockType BCUnlockTypePin6 {
			get {
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCUnlockType> (_members.StaticFields.GetObjectValue ("BCUnlockTypePin6.Lat/teltevia/sdk/token/BCUnlockType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.Register ("BCUnlockTypePin8")]
		public static global::AT.Teltevia.Sdk.Token.BCUnlockType BCUnlockTypePin8 {
			get {
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCUnlockType> (_members.StaticFields.GetObjectValue ("BCUnlockTypePin8.Lat/teltevia/sdk/token/BCUnlockType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.Register ("BCUnlockTypeTouchId")]
		public static global::AT.Teltevia.Sdk.Token.BCUnlockType BCUnlockTypeTouchId {
			get {
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCUnlockType> (_members.StaticFields.GetObjectValue ("BCUnlockTypeTouchId.Lat/teltevia/sdk/token/BCUnlockType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.Register ("BCUnlockTypeUnknown")]
		public static global::AT.Teltevia.Sdk.Token.BCUnlockType BCUnlockTypeUnknown {
			get {
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCUnlockType> (_members.StaticFields.GetObjectValue ("BCUnlockTypeUnknown.Lat/teltevia/sdk/token/BCUnlockType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Declared after the properties that use it; static initializers run before any static
		/// member is used, so those getters still see it set.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/token/BCUnlockType", typeof (BCUnlockType));
		/// <summary>
		/// Hides the base enum's class_ref and returns this enum's JNI class handle.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports this class and managed type to the base for its comparisons with an instance's
		/// runtime type.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Only wraps an existing Java constant; new constants cannot be made from .NET.
		/// </summary>
		internal BCUnlockType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCUnlockType']/method[@name='getUnlockTypeName' and count(parameter)=0]"
		public unsafe string UnlockTypeName {
			[Register ("getUnlockTypeName", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getUnlockTypeName.()Ljava/lang/String;";
				// Uses the abstract path, so dispatch is virtual and a constant with its own Java
				// body for getUnlockTypeName runs that version. The ! only suppresses the nullable
				// warning.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCUnlockType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lat/teltevia/sdk/token/BCUnlockType;", "")]
		public static unsafe global::AT.Teltevia.Sdk.Token.BCUnlockType ValueOf (string name)
		{
			// Converted before the try, so the finally block never frees a reference that was not
			// made.
			var native_name = JNIEnv.NewString (name);
			const string __id = "valueOf.(Ljava/lang/String;)Lat/teltevia/sdk/token/BCUnlockType;";
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				// Static valueOf on the enum class; a name that matches no constant makes Java
				// throw, and the exception reaches .NET instead of a null.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCUnlockType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Frees the local Java string whether or not valueOf succeeds.
				JNIEnv.DeleteLocalRef (native_name);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCUnlockType']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lat/teltevia/sdk/token/BCUnlockType;", "")]
		public static unsafe global::AT.Teltevia.Sdk.Token.BCUnlockType[] Values ()
		{
			const string __id = "values.()[Lat/teltevia/sdk/token/BCUnlockType;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// Java returns a new array on each call; GetArray builds the managed array of peers
			// and takes over the local reference, so changing the result leaves the enum
			// unaffected.
			return (global::AT.Teltevia.Sdk.Token.BCUnlockType[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::AT.Teltevia.Sdk.Token.BCUnlockType));
		}

	}
}
