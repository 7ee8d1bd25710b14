/*
 * Wraps the Java class BCCardMenu$Creator, the Parcelable.Creator nested in BCCardMenu, so managed
 * code can turn a Parcel back into an object or make an array of a given size. Each call looks up
 * its Java method by the name and JNI signature in its __id string through the shared _members
 * table, passes raw handles, and converts the returned local reference into a managed object.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AT.Teltevia.Sdk.Token {
	public sealed partial class BCCardMenu {

		// Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenu.Creator']"
		[global::Android.Runtime.Register ("at/teltevia/sdk/token/BCCardMenu$Creator", DoNotGenerateAcw=true)]
		public sealed class Creator : global::Java.Lang.Object, global::Android.OS.IParcelableCreator {
			/// <summary>
			/// Caches the Java class and the method IDs found under each __id string; every member
			/// of this nested class goes through this one table.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("at/teltevia/sdk/token/BCCardMenu$Creator", typeof (BCCardMenu.Creator));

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
			/// Used by the runtime to wrap a Java object that already exists; transfer says whether
			/// this wrapper takes over the given reference.
			/// </summary>
			internal Creator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenu.Creator']/constructor[@name='BCCardMenu.Creator' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			public unsafe Creator ()
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A nonzero handle here means the Java side is already building this object and
				// has bound it to this wrapper, so no second Java instance may be created.
				if (Handle != IntPtr.Zero)
					return;

				const string __id = "()V";
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
				// StartCreateInstance makes the Java instance, SetHandle binds it here and takes
				// ownership of the local reference, and FinishCreateInstance completes
				// construction; Finish needs the bound handle, so this order must stay.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			}

			// Metadata.xml XPath interface reference: path="/api/package[@name='android.os']/interface[@name='Parcelable.Creator']/method[@name='createFromParcel' and count(parameter)=1 and parameter[1][@type='android.os.Parcel']]"
			[Register ("createFromParcel", "(Landroid/os/Parcel;)Ljava/lang/Object;", "")]
			public unsafe global::Java.Lang.Object? CreateFromParcel (global::Android.OS.Parcel @in)
			{
				const string __id = "createFromParcel.(Landroid/os/Parcel;)Ljava/lang/Object;";
				var __jnienv = stackalloc JniArgumentValue [1];
				// A null Parcel is not rejected here; it goes to Java as a null reference.
				__jnienv [0] = new JniArgumentValue ((@in == null) ? IntPtr.Zero : ((global::Java.Lang.Object) @in).Handle);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __jnienv);
				// The result is typed only as Java.Lang.Object, and callers cast it to whatever
				// the Java creator builds; a null Java result stays null.
				var __ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				// Keeps the Parcel wrapper alive until the Java call has returned, so its handle
				// cannot be released while Java is still reading it.
				GC.KeepAlive (@in);
				return __ret;
			}

			// Metadata.xml XPath interface reference: path="/api/package[@name='android.os']/interface[@name='Parcelable.Creator']/method[@name='newArray' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("newArray", "(I)[Ljava/lang/Object;", "")]
			public unsafe global::Java.Lang.Object?[] NewArray (int size)
			{
				const string __id = "newArray.(I)[Ljava/lang/Object;";
				var __jnienv = stackalloc JniArgumentValue [1];
				__jnienv [0] = new JniArgumentValue (size);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __jnienv);
				// The Java array is copied into a new managed array of Java.Lang.Object; the !
				// only affects nullability checking and does not stop a null result.
				return (global::Java.Lang.Object?[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Java.Lang.Object))!;
			}
		}
	}
}
