/*
 * Wraps the Java class BCUiSdkConfig, which holds nine boolean flags that this API only reads.
 * Values are set through the nine-argument constructor or Copy. They are read back through the Is
 * properties or Component1 to Component9, and they can travel as JSON through ToJson and
 * Companion.FromJson. Every read is a new JNI call on the Java object; nothing is cached on the
 * managed side. The constructor and Copy take the flags in one fixed order, which differs from the
 * alphabetical order in which the properties are declared.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Token {
	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCUiSdkConfig']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCUiSdkConfig", DoNotGenerateAcw=true)]
	public sealed class BCUiSdkConfig : global::Java.Lang.Object {
		/// <summary>
		/// Peer-members table that ties the Java class name to this type; every getter, the
		/// constructor, Copy and ToJson look up their Java members through it.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/token/BCUiSdkConfig", typeof (BCUiSdkConfig));

		/// <summary>
		/// Shadows the base class_ref and returns this class's JNI handle.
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
		/// The two threshold members give the base this exact Java class and managed type for its
		/// comparisons with an instance's runtime type.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Adopts an existing Java object, such as one returned by Copy or FromJson, without
		/// creating a new one.
		/// </summary>
		internal BCUiSdkConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCUiSdkConfig']/method[@name='isCardBoarder' and count(parameter)=0]"
		public unsafe bool IsCardBoarder {
			// Each Is getter calls its Java is method nonvirtually with no arguments and returns
			// the boolean. The Register attribute sits on the getter because the Java member is a
			// method, not a field.
			[Register ("isCardBoarder", "()Z", "")]
			get {
				const string __id = "isCardBoarder.()Z";
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCUiSdkConfig']/method[@name='isCardCallback' and count(parameter)=0]"
		public unsafe bool IsCardCallback {
			[Register ("isCardCallback", "()Z", "")]
			get {
				const string __id = "isCardCallback.()Z";
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCUiSdkConfig']/method[@name='isCardHeader' and count(parameter)=0]"
		public unsafe bool IsCardHeader {
			// Like the other flag getters, this makes a JNI call each time it is read; a caller
			// that reads it in a loop should keep the value in a local.
			[Register ("isCardHeader", "()Z", "")]
			get {
				const string __id = "isCardHeader.()Z";
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCUiSdkConfig']/method[@name='isCardHeaderCameraButton' and count(parameter)=0]"
		public unsafe bool IsCardHeaderCameraButton {
			[Register ("isCardHeaderCameraButton", "()Z", "")]
			get {
				const string __id = "isCardHeaderCameraButton.()Z";
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCUiSdkConfig']/method[@name='isCardHeaderLogo' and count(parameter)=0]"
		public unsafe bool IsCardHeaderLogo {
			[Register ("isCardHeaderLogo", "()Z", "")]
			get {
				const string __id = "isCardHeaderLogo.()Z";
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCUiSdkConfig']/method[@name='isCardHeaderOverflowMenu' and count(parameter)=0]"
		public unsafe bool IsCardHeaderOverflowMenu {
			[Register ("isCardHeaderOverflowMenu", "()Z", "")]
			get {
				const string __id = "isCardHeaderOverflowMenu.()Z";
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCUiSdkConfig']/method[@name='isDefaultCard' and count(parameter)=0]"
		public unsafe bool IsDefaultCard {
			// The result comes straight from the Java isDefaultCard method, with no default
			// applied on the managed side.
			[Register ("isDefaultCard", "()Z", "")]
			get {
				const string __id = "isDefaultCard.()Z";
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCUiSdkConfig']/method[@name='isVasView' and count(parameter)=0]"
		public unsafe bool IsVasView {
			[Register ("isVasView", "()Z", "")]
			get {
				const string __id = "isVasView.()Z";
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCUiSdkConfig']/method[@name='isWebViewCallback' and count(parameter)=0]"
		public unsafe bool IsWebViewCallback {
			// A nonvirtual call: the method defined on this Java class runs even if the Java
			// object belongs to a subclass.
			[Register ("isWebViewCallback", "()Z", "")]
			get {
				const string __id = "isWebViewCallback.()Z";
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCUiSdkConfig']/constructor[@name='BCUiSdkConfig' and count(parameter)=9 and parameter[1][@type='boolean'] and parameter[2][@type='boolean'] and parameter[3][@type='boolean'] and parameter[4][@type='boolean'] and parameter[5][@type='boolean'] and parameter[6][@type='boolean'] and parameter[7][@type='boolean'] and parameter[8][@type='boolean'] and parameter[9][@type='boolean']]"
		[Register (".ctor", "(ZZZZZZZZZ)V", "")]
		public unsafe BCUiSdkConfig (bool isCardHeader, bool isCardHeaderCameraButton, bool isCardHeaderOverflowMenu, bool isCardHeaderLogo, bool isCardBoarder, bool isDefaultCard, bool isCardCallback, bool isWebViewCallback, bool isVasView) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early when a handle is already bound, so an object created from Java is not
			// replaced.
			if (Handle != IntPtr.Zero)
				return;

			// Nine stack slots, one per Z in the (ZZZZZZZZZ) signature.
			var __args = stackalloc JniArgumentValue [9];
			// Slot order must follow the Java constructor's parameter order. Every parameter is a
			// boolean, so a swapped pair still compiles and runs but sets the wrong flags. For
			// example, if slots 0 and 1 were exchanged, a call with isCardHeader true and
			// isCardHeaderCameraButton false would build the reverse.
			__args [0] = new JniArgumentValue (isCardHeader);
			__args [1] = new JniArgumentValue (isCardHeaderCameraButton);
			__args [2] = new JniArgumentValue (isCardHeaderOverflowMenu);
			__args [3] = new JniArgumentValue (isCardHeaderLogo);
			__args [4] = new JniArgumentValue (isCardBoarder);
			__args [5] = new JniArgumentValue (isDefaultCard);
			__args [6] = new JniArgumentValue (isCardCallback);
			__args [7] = new JniArgumentValue (isWebViewCallback);
			__args [8] = new JniArgumentValue (isVasView);
			// Allocate, bind the handle, then run the constructor with the same nine arguments;
			// FinishCreateInstance relies on the handle set just before it.
			var __r  = _members.InstanceMethods.StartCreateInstance ("(ZZZZZZZZZ)V", GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(ZZZZZZZZZ)V", this, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCUiSdkConfig']/method[@name='component1' and count(parameter)=0]"
		[Register ("component1", "()Z", "")]
		public unsafe bool Component1 ()
		{
			// ComponentN calls the Java method componentN and returns its boolean; which flag a
			// given number yields is decided by that Java method.
			const string __id = "component1.()Z";
			return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCUiSdkConfig']/method[@name='component2' and count(parameter)=0]"
		[Register ("component2", "()Z", "")]
		public unsafe bool Component2 ()
		{
			const string __id = "component2.()Z";
			return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCUiSdkConfig']/method[@name='component3' and count(parameter)=0]"
		[Register ("component3", "()Z", "")]
		public unsafe bool Component3 ()
		{
			const string __id = "component3.()Z";
			return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCUiSdkConfig']/method[@name='component4' and count(parameter)=0]"
		[Register ("component4", "()Z", "")]
		public unsafe bool Component4 ()
		{
			const string __id = "component4.()Z";
			return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCUiSdkConfig']/method[@name='component5' and count(parameter)=0]"
		[Register ("component5", "()Z", "")]
		public unsafe bool Component5 ()
		{
			const string __id = "component5.()Z";
			return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCUiSdkConfig']/method[@name='component6' and count(parameter)=0]"
		[Register ("component6", "()Z", "")]
		public unsafe bool Component6 ()
		{
			const string __id = "component6.()Z";
			return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCUiSdkConfig']/method[@name='component7' and count(parameter)=0]"
		[Register ("component7", "()Z", "")]
		public unsafe bool Component7 ()
		{
			const string __id = "component7.()Z";
			return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCUiSdkConfig']/method[@name='component8' and count(parameter)=0]"
		[Register ("component8", "()Z", "")]
		public unsafe bool Component8 ()
		{
			const string __id = "component8.()Z";
			return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCUiSdkConfig']/method[@name='component9' and count(parameter)=0]"
		[Register ("component9", "()Z", "")]
		public unsafe bool Component9 ()
		{
			// Component9 follows the same pattern as the other eight: one nonvirtual JNI call with
			// no arguments.
			const string __id = "component9.()Z";
			return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCUiSdkConfig']/method[@name='copy' and count(parameter)=9 and parameter[1][@type='boolean'] and parameter[2][@type='boolean'] and parameter[3][@type='boolean'] and parameter[4][@type='boolean'] and parameter[5][@type='boolean'] and parameter[6][@type='boolean'] and parameter[7][@type='boolean'] and parameter[8][@type='boolean'] and parameter[9][@type='boolean']]"
		[Register ("copy", "(ZZZZZZZZZ)Lat/teltevia/sdk/token/BCUiSdkConfig;", "")]
		public unsafe global::AT.Teltevia.Sdk.Token.BCUiSdkConfig Copy (bool isCardHeader, bool isCardHeaderCameraButton, bool isCardHeaderOverflowMenu, bool isCardHeaderLogo, bool isCardBoarder, bool isDefaultCard, bool isCardCallback, bool isWebViewCallback, bool isVasView)
		{
			// Copy requires all nine flags, none optional, so changing one flag means passing the
			// current values of the other eight.
			const string __id = "copy.(ZZZZZZZZZ)Lat/teltevia/sdk/token/BCUiSdkConfig;";
			var __args = stackalloc JniArgumentValue [9];
			// Same slot order as the constructor; a swapped pair of booleans would go unnoticed by
			// the compiler.
			__args [0] = new JniArgumentValue (isCardHeader);
			__args [1] = new JniArgumentValue (isCardHeaderCameraButton);
			__args [2] = new JniArgumentValue (isCardHeaderOverflowMenu);
			__args [3] = new JniArgumentValue (isCardHeaderLogo);
			__args [4] = new JniArgumentValue (isCardBoarder);
			__args [5] = new JniArgumentValue (isDefaultCard);
			__args [6] = new JniArgumentValue (isCardCallback);
			__args [7] = new JniArgumentValue (isWebViewCallback);
			__args [8] = new JniArgumentValue (isVasView);
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
			// Maps the Java object that copy returns to a BCUiSdkConfig peer, with GetObject
			// taking over the local reference.
			return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCUiSdkConfig> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCUiSdkConfig']/method[@name='toJson' and count(parameter)=0]"
		[Register ("toJson", "()Ljava/lang/String;", "")]
		public unsafe string ToJson ()
		{
			const string __id = "toJson.()Ljava/lang/String;";
			// The trailing ! only silences the nullable warning; if Java returned null, the caller
			// would still receive null.
			return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCUiSdkConfig.Companion']"
		[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCUiSdkConfig$Companion", DoNotGenerateAcw=true)]
		public sealed class Companion : global::Java.Lang.Object {
			/// <summary>
			/// Shadows the base class_ref and returns the JNI handle of the nested
			/// BCUiSdkConfig$Companion class.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			internal Companion (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
			/// <summary>
			/// Companion keeps its own peer table for the nested Java class; it shadows the outer
			/// _members, so FromJson resolves against Companion.
			/// </summary>
			static readonly global::Java.Interop.JniPeerMembers _members =  new XAPeerMembers ("at/teltevia/sdk/token/BCUiSdkConfig$Companion", typeof (Companion));
			// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCUiSdkConfig.Companion']/method[@name='fromJson' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("fromJson", "(Ljava/lang/String;)Lat/teltevia/sdk/token/BCUiSdkConfig;", "")]
			public unsafe global::AT.Teltevia.Sdk.Token.BCUiSdkConfig FromJson (string json)
			{
				// The JSON text is copied into a Java string before the try, so the finally block
				// frees only a reference that exists.
				var native_json = JNIEnv.NewString (json);
				const string __id = "fromJson.(Ljava/lang/String;)Lat/teltevia/sdk/token/BCUiSdkConfig;";
				try {
					var __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_json);
					// FromJson is an instance method of Companion, so it runs against this
					// Companion's handle; the nonvirtual call runs the method defined on the
					// Companion class.
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCUiSdkConfig> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// The Java string is freed even if parsing throws on the Java side.
					JNIEnv.DeleteLocalRef (native_json);
				}
			}

		}
	}
}
