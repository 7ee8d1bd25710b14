/*
 * Wraps the Java class BCCardMenu, a Parcelable value built from two BCCardMenuSection objects, a
 * wallet section and a card section. The getters, Component1, Component2 and Copy all call
 * straight into Java and wrap whatever handle comes back, so each read crosses JNI and nothing is
 * stored on the managed side. Writing to a Parcel goes through DescribeContents and WriteToParcel
 * here, and reading back goes through the nested Creator of this partial class. Section arguments
 * are kept alive with GC.KeepAlive until the Java call that uses their handles has returned.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Token {
	// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenu']"
	[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCCardMenu", DoNotGenerateAcw=true)]
	public sealed partial class BCCardMenu : global::Java.Lang.Object, global::Android.OS.IParcelable {
		/// <summary>
		/// One table for this Java class; each __id string below is the key under which a method ID
		/// is looked up once and then reused.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/token/BCCardMenu", typeof (BCCardMenu));

		internal static IntPtr class_ref {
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

		/// <summary>
		/// Used by the runtime to wrap an existing Java BCCardMenu; transfer decides whether this
		/// wrapper owns the reference.
		/// </summary>
		internal BCCardMenu (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		// Metadata.xml XPath constructor reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenu']/constructor[@name='BCCardMenu' and count(parameter)=2 and parameter[1][@type='at.teltevia.sdk.token.BCCardMenuSection'] and parameter[2][@type='at.teltevia.sdk.token.BCCardMenuSection']]"
		[Register (".ctor", "(Lat/teltevia/sdk/token/BCCardMenuSection;Lat/teltevia/sdk/token/BCCardMenuSection;)V", "")]
		public unsafe BCCardMenu (global::AT.Teltevia.Sdk.Token.BCCardMenuSection? walletSection, global::AT.Teltevia.Sdk.Token.BCCardMenuSection? cardSection)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Nonzero only when Java already started building this object and bound it to this
			// wrapper; then the two-section Java constructor must not run again.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "(Lat/teltevia/sdk/token/BCCardMenuSection;Lat/teltevia/sdk/token/BCCardMenuSection;)V";
			var __jnienv = stackalloc JniArgumentValue [2];
			// Either section may be null; it travels as a null reference, and whether that is
			// accepted is up to the Java constructor.
			__jnienv [0] = new JniArgumentValue ((walletSection == null) ? IntPtr.Zero : ((global::Java.Lang.Object) walletSection).Handle);
			__jnienv [1] = new JniArgumentValue ((cardSection == null) ? IntPtr.Zero : ((global::Java.Lang.Object) cardSection).Handle);
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __jnienv);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java constructor with both section handles after SetHandle has bound the
			// new instance, so the argument array must still hold valid handles here.
			_members.InstanceMethods.FinishCreateInstance (__id, this, __jnienv);
			// Both section wrappers are kept alive past the constructor call so their handles stay
			// valid while Java reads them.
			GC.KeepAlive (walletSection);
			GC.KeepAlive (cardSection);
		}

		/// <summary>
		/// Each read asks Java for the card section and wraps the returned reference; a null Java
		/// value gives null even though the property type is not marked nullable.
		/// </summary>
		public unsafe global::AT.Teltevia.Sdk.Token.BCCardMenuSection CardSection {
			[global::Android.Runtime.Register ("getCardSection", "()Lat/teltevia/sdk/token/BCCardMenuSection;", "")]
			get {
				const string __id = "getCardSection.()Lat/teltevia/sdk/token/BCCardMenuSection;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCCardMenuSection> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Like CardSection, this fetches the wallet section from Java on every read and caches
		/// nothing.
		/// </summary>
		public unsafe global::AT.Teltevia.Sdk.Token.BCCardMenuSection WalletSection {
			[global::Android.Runtime.Register ("getWalletSection", "()Lat/teltevia/sdk/token/BCCardMenuSection;", "")]
			get {
				const string __id = "getWalletSection.()Lat/teltevia/sdk/token/BCCardMenuSection;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCCardMenuSection> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenu']/method[@name='component1' and count(parameter)=0]"
		[Register ("component1", "()Lat/teltevia/sdk/token/BCCardMenuSection;", "")]
		public unsafe global::AT.Teltevia.Sdk.Token.BCCardMenuSection Component1 ()
		{
			// Calls Java component1 and wraps the BCCardMenuSection it returns; nothing is stored
			// here.
			const string __id = "component1.()Lat/teltevia/sdk/token/BCCardMenuSection;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCCardMenuSection> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenu']/method[@name='component2' and count(parameter)=0]"
		[Register ("component2", "()Lat/teltevia/sdk/token/BCCardMenuSection;", "")]
		public unsafe global::AT.Teltevia.Sdk.Token.BCCardMenuSection Component2 ()
		{
			// Calls Java component2 and wraps its BCCardMenuSection result in the same way as
			// Component1.
			const string __id = "component2.()Lat/teltevia/sdk/token/BCCardMenuSection;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCCardMenuSection> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenu']/method[@name='copy' and count(parameter)=2 and parameter[1][@type='at.teltevia.sdk.token.BCCardMenuSection'] and parameter[2][@type='at.teltevia.sdk.token.BCCardMenuSection']]"
		[Register ("copy", "(Lat/teltevia/sdk/token/BCCardMenuSection;Lat/teltevia/sdk/token/BCCardMenuSection;)Lat/teltevia/sdk/token/BCCardMenu;", "")]
		public unsafe global::AT.Teltevia.Sdk.Token.BCCardMenu Copy (global::AT.Teltevia.Sdk.Token.BCCardMenuSection? walletSection, global::AT.Teltevia.Sdk.Token.BCCardMenuSection? cardSection)
		{
			// Asks Java for a BCCardMenu built from the two given sections; the managed side does
			// not read this instance's own sections, so both values must be passed in.
			const string __id = "copy.(Lat/teltevia/sdk/token/BCCardMenuSection;Lat/teltevia/sdk/token/BCCardMenuSection;)Lat/teltevia/sdk/token/BCCardMenu;";
			var __jnienv = stackalloc JniArgumentValue [2];
			__jnienv [0] = new JniArgumentValue ((walletSection == null) ? IntPtr.Zero : ((global::Java.Lang.Object) walletSection).Handle);
			__jnienv [1] = new JniArgumentValue ((cardSection == null) ? IntPtr.Zero : ((global::Java.Lang.Object) cardSection).Handle);
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __jnienv);
			// Wraps the returned Java menu and releases the local reference; a null handle gives
			// null.
			var __ret = global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCCardMenu> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			GC.KeepAlive (walletSection);
			// The section wrappers stay alive until the Java copy call has finished with their
			// handles.
			GC.KeepAlive (cardSection);
			return __ret;
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='android.os']/interface[@name='Parcelable']/method[@name='describeContents' and count(parameter)=0]"
		[Register ("describeContents", "()I", "")]
		public unsafe int DescribeContents ()
		{
			const string __id = "describeContents.()I";
			// Uses normal virtual dispatch because this implements the Parcelable interface; the
			// int comes back from Java unchanged.
			var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
			return __rm;
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='android.os']/interface[@name='Parcelable']/method[@name='writeToParcel' and count(parameter)=2 and parameter[1][@type='android.os.Parcel'] and parameter[2][@type='int']]"
		[Register ("writeToParcel", "(Landroid/os/Parcel;I)V", "")]
		public unsafe void WriteToParcel (global::Android.OS.Parcel parcel, [global::Android.Runtime.GeneratedEnum] global::Android.OS.ParcelableWriteFlags flags)
		{
			const string __id = "writeToParcel.(Landroid/os/Parcel;I)V";
			var __jnienv = stackalloc JniArgumentValue [2];
			__jnienv [0] = new JniArgumentValue ((parcel == null) ? IntPtr.Zero : ((global::Java.Lang.Object) parcel).Handle);
			__jnienv [1] = new JniArgumentValue ((int) flags);
			// Java writes this menu into the parcel; a Java exception thrown here surfaces as a
			// managed exception.
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __jnienv);
			// Keeps the Parcel wrapper alive until Java has finished writing into it.
			GC.KeepAlive (parcel);
		}
	}
}
