// Stands in for Mono.Android's Android.Runtime and Java.Interop layer: no Java here; a library's static factory hands out a plain object, every other JNI call answers a null handle or a default.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Java.Interop
{
	public interface IJavaPeerable : IDisposable
	{
		IntPtr Handle { get; }
		JniObjectReference PeerReference { get; }
	}

	public struct JniObjectReference
	{
		public IntPtr Handle;
		public JniObjectReference (IntPtr handle) { Handle = handle; }
		public bool IsValid => Handle != IntPtr.Zero;
	}

	public struct JniArgumentValue
	{
		long value;
		public JniArgumentValue (bool v) { value = v ? 1 : 0; }
		public JniArgumentValue (int v) { value = v; }
		public JniArgumentValue (long v) { value = v; }
		public JniArgumentValue (float v) { value = BitConverter.SingleToInt32Bits (v); }
		public JniArgumentValue (double v) { value = BitConverter.DoubleToInt64Bits (v); }
		public JniArgumentValue (IntPtr v) { value = (long) v; }
		public JniArgumentValue (JniObjectReference v) { value = (long) v.Handle; }
		public JniArgumentValue (IJavaPeerable v) { value = v == null ? 0 : (long) v.PeerReference.Handle; }
	}

	public class JniType
	{
		public JniType (string name) { Name = name; }
		public string Name { get; }
		public JniObjectReference PeerReference => default;
	}

	public unsafe class JniInstanceMethods
	{
		public JniObjectReference StartCreateInstance (string constructorSignature, Type declaringType, JniArgumentValue* parameters) => default;
		public void FinishCreateInstance (string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters) { }
		public void InvokeVirtualVoidMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) { }
		public void InvokeNonvirtualVoidMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) { }
		public void InvokeAbstractVoidMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) { }
		public JniObjectReference InvokeVirtualObjectMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => default;
		public JniObjectReference InvokeNonvirtualObjectMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => default;
		public JniObjectReference InvokeAbstractObjectMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => default;
		public bool InvokeVirtualBooleanMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => false;
		public bool InvokeNonvirtualBooleanMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => false;
		public bool InvokeAbstractBooleanMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => false;
		public int InvokeVirtualInt32Method (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;
		public int InvokeNonvirtualInt32Method (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;
		public int InvokeAbstractInt32Method (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;
		public long InvokeNonvirtualInt64Method (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;
	}

	// a static method answering an object (a library's factory: get, init, newInstance …) hands out a new
	// object of the library's Java side, whose own calls answer defaults
	public unsafe class JniStaticMethods
	{
		public JniObjectReference InvokeObjectMethod (string encodedMember, JniArgumentValue* parameters) => new JniObjectReference (Android.Runtime.JavaSide.NewObject ());
		public void InvokeVoidMethod (string encodedMember, JniArgumentValue* parameters) { }
	}

	public class JniStaticFields
	{
		public JniObjectReference GetObjectValue (string encodedMember) => default;
	}

	public class JniInstanceFields
	{
		public JniObjectReference GetObjectValue (string encodedMember, IJavaPeerable self) => default;
		public void SetValue (string encodedMember, IJavaPeerable self, JniObjectReference value) { }
	}

	public class JniPeerMembers
	{
		public JniPeerMembers (string jniPeerTypeName, Type managedPeerType)
		{
			JniPeerTypeName = jniPeerTypeName;
			ManagedPeerType = managedPeerType;
			JniPeerType = new JniType (jniPeerTypeName);
		}
		public string JniPeerTypeName { get; }
		public Type ManagedPeerType { get; }
		public JniType JniPeerType { get; }
		public JniInstanceMethods InstanceMethods { get; } = new JniInstanceMethods ();
		public JniStaticMethods StaticMethods { get; } = new JniStaticMethods ();
		public JniStaticFields StaticFields { get; } = new JniStaticFields ();
		public JniInstanceFields InstanceFields { get; } = new JniInstanceFields ();
	}

	[AttributeUsage (AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method, AllowMultiple = false)]
	public sealed class JavaTypeParametersAttribute : Attribute
	{
		public JavaTypeParametersAttribute (string[] typeParameters) { TypeParameters = typeParameters; }
		public string[] TypeParameters { get; }
	}

	public static class TypeManager
	{
		static readonly Dictionary<string, Converter<string, Type>> packages = new Dictionary<string, Converter<string, Type>> ();

		public static void RegisterPackages (string[] packages, Converter<string, Type>[] lookups)
		{
			for (int i = 0; i < packages.Length; i++)
				TypeManager.packages [packages [i]] = lookups [i];
		}

		// mappings are "java/name:Managed.Name"; answers the managed name of javaType
		public static string LookupTypeMapping (string[] mappings, string javaType)
		{
			foreach (var m in mappings) {
				int c = m.IndexOf (':');
				if (c > 0 && m.Substring (0, c) == javaType)
					return m.Substring (c + 1);
			}
			return null;
		}
	}
}

namespace Android.Runtime
{
	using Java.Interop;

	public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

	public interface IJavaObject : IDisposable, IJavaPeerable
	{
	}

	[AttributeUsage (AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Enum, AllowMultiple = false)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute (string name) { Name = name; }
		public RegisterAttribute (string name, string signature, string connector) { Name = name; Signature = signature; Connector = connector; }
		public string Name { get; }
		public string Signature { get; set; }
		public string Connector { get; set; }
		public bool DoNotGenerateAcw { get; set; }
		public int ApiSince { get; set; }
	}

	[AttributeUsage (AttributeTargets.ReturnValue | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field)]
	public sealed class GeneratedEnumAttribute : Attribute { }

	public class XAPeerMembers : JniPeerMembers
	{
		public XAPeerMembers (string jniPeerTypeName, Type managedPeerType) : base (jniPeerTypeName, managedPeerType) { }
		public XAPeerMembers (string jniPeerTypeName, Type managedPeerType, bool isInterface) : base (jniPeerTypeName, managedPeerType) { }
	}

	public static class JNINativeWrapper
	{
		/// <summary>
		/// Hands back the delegate unchanged, whereas Mono.Android wraps it so that a managed
		/// exception thrown in a Java callback is caught and passed on instead of crossing into
		/// Java.
		/// </summary>
		public static Delegate CreateDelegate (Delegate dlg) => dlg;
	}

	[StructLayout (LayoutKind.Explicit)]
	public struct JValue
	{
		[FieldOffset (0)] long j;
		[FieldOffset (0)] IntPtr l;
		public static JValue Zero = default;
		public JValue (bool value) { l = default; j = value ? 1 : 0; }
		public JValue (int value) { l = default; j = value; }
		public JValue (long value) { l = default; j = value; }
		public JValue (float value) { l = default; j = BitConverter.SingleToInt32Bits (value); }
		public JValue (double value) { l = default; j = BitConverter.DoubleToInt64Bits (value); }
		public JValue (IntPtr value) { j = 0; l = value; }
		public JValue (IJavaObject value) { j = 0; l = value == null ? IntPtr.Zero : value.Handle; }
	}

	// The JNI entry points: with no Java virtual machine behind them, handles are null and answers are defaults.
	public static unsafe class JNIEnv
	{
		public static IntPtr NewString (string text) => IntPtr.Zero;
		public static string GetString (IntPtr value, JniHandleOwnership transfer) => null;
		public static void DeleteLocalRef (IntPtr jobject) { }
		public static void DeleteGlobalRef (IntPtr jobject) { }
		/// <summary>
		/// Answers the same handle it was given, whereas JNI's NewGlobalRef makes a separate
		/// reference that must later be freed with DeleteGlobalRef.
		/// </summary>
		public static IntPtr NewGlobalRef (IntPtr jobject) => jobject;
		public static IntPtr GetObjectClass (IntPtr jobject) => IntPtr.Zero;
		public static IntPtr GetMethodID (IntPtr kls, string name, string signature) => IntPtr.Zero;
		/// <summary>
		/// Answers true for any non-null object whatever the class, so every type check on a
		/// handed-out object passes; JNI's IsInstanceOf tests the object against the class.
		/// </summary>
		public static bool IsInstanceOf (IntPtr obj, IntPtr clazz) => obj != IntPtr.Zero;
		public static string GetClassNameFromInstance (IntPtr jobject) => null;
		public static void CallVoidMethod (IntPtr jobject, IntPtr jmethod) { }
		public static void CallVoidMethod (IntPtr jobject, IntPtr jmethod, JValue* parms) { }
		public static IntPtr CallObjectMethod (IntPtr jobject, IntPtr jmethod) => IntPtr.Zero;
		public static IntPtr CallObjectMethod (IntPtr jobject, IntPtr jmethod, JValue* parms) => IntPtr.Zero;
		public static bool CallBooleanMethod (IntPtr jobject, IntPtr jmethod) => false;
		public static bool CallBooleanMethod (IntPtr jobject, IntPtr jmethod, JValue* parms) => false;
		public static int CallIntMethod (IntPtr jobject, IntPtr jmethod) => 0;
		public static int CallIntMethod (IntPtr jobject, IntPtr jmethod, JValue* parms) => 0;
		public static IntPtr ToLocalJniHandle (IJavaObject value) => value == null ? IntPtr.Zero : value.Handle;
		public static IntPtr NewArray<T> (T[] array) => IntPtr.Zero;
		public static IntPtr NewArray (Array value, Type elementType) => IntPtr.Zero;
		public static Array GetArray (IntPtr array_ptr, JniHandleOwnership transfer, Type element_type) => null;
		public static T[] GetArray<T> (IntPtr array_ptr) => null;
		public static void CopyArray<T> (IntPtr src, T[] dest) { }
		public static void CopyArray<T> (T[] src, IntPtr dest) { }
		public static void CopyArray (IntPtr src, Array dest) { }
		public static void CopyArray (Array source, IntPtr dest) { }
	}

	// the objects the Java side handed out, by handle, with the managed peer made for each (for an interface,
	// the binding's invoker), as Mono.Android keeps them
	public static class JavaSide
	{
		static long last;
		static readonly Dictionary<IntPtr, object> peers = new Dictionary<IntPtr, object> ();

		internal static IntPtr NewObject () => new IntPtr (System.Threading.Interlocked.Increment (ref last));

		public static object Peer (IntPtr handle, Type type)
		{
			if (handle == IntPtr.Zero)
				return null;
			lock (peers) {
				if (peers.TryGetValue (handle, out object peer) && type.IsInstanceOfType (peer))
					return peer;
				Type made = type.IsInterface ? type.Assembly.GetType (type.FullName + "Invoker") : type;
				var ctor = made?.GetConstructor (System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new [] { typeof (IntPtr), typeof (JniHandleOwnership) }, null);
				if (ctor == null || made.IsAbstract)
					return null;
				peer = ctor.Invoke (new object [] { handle, JniHandleOwnership.DoNotTransfer });
				peers [handle] = peer;
				return peer;
			}
		}
	}

	public class JavaList : List<object>
	{
		/// <summary>
		/// Answers an empty list for any non-null handle, where Mono.Android wraps the Java list so
		/// its elements show through; the generic list, dictionary and array below do the same.
		/// </summary>
		public static IList FromJniHandle (IntPtr handle, JniHandleOwnership transfer) => handle == IntPtr.Zero ? null : new JavaList ();
		public static IntPtr ToLocalJniHandle (IList items) => IntPtr.Zero;
	}

	public class JavaList<T> : List<T>
	{
		public static IList<T> FromJniHandle (IntPtr handle, JniHandleOwnership transfer) => handle == IntPtr.Zero ? null : new JavaList<T> ();
		public static IntPtr ToLocalJniHandle (IList<T> items) => IntPtr.Zero;
	}

	public class JavaDictionary<K, V> : Dictionary<K, V>
	{
		public static IDictionary<K, V> FromJniHandle (IntPtr handle, JniHandleOwnership transfer) => handle == IntPtr.Zero ? null : new JavaDictionary<K, V> ();
		public static IntPtr ToLocalJniHandle (IDictionary<K, V> dictionary) => IntPtr.Zero;
	}

	public class JavaArray<T> : List<T>
	{
		public static IList<T> FromJniHandle (IntPtr handle, JniHandleOwnership transfer) => handle == IntPtr.Zero ? null : new JavaArray<T> ();
		public static IntPtr ToLocalJniHandle (IList<T> value) => IntPtr.Zero;
	}

	public static class ResourceIdManager
	{
		public static void UpdateIdValues () { }
	}
}
