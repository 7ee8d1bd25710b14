/*
 * Wraps a Java card-menu item object so .NET code can build one, read its seven values, compare or
 * copy it, and pass it through Android's Parcel machinery. The outer class sends every call
 * through its static _members table, which finds Java methods by name-and-signature strings and
 * invokes them on this instance's JNI handle. Strings go to Java as temporary local references
 * that are deleted once the call ends. Object arguments pass their own handles and are kept alive
 * until the call returns. Returned references are handed over as local refs and turned into
 * managed strings or wrapper objects. The nested Creator follows the same pattern with its own
 * table, for the parcel factory side.
 */
using System;

namespace AT.Teltevia.Sdk.Token
{
    /// <summary>
    /// A section item that will be displayed within a card menu section.
    /// </summary>
    // Metadata.xml XPath class reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSectionItem']"
    [global::Android.Runtime.Register("at/teltevia/sdk/token/BCCardMenuSectionItem", DoNotGenerateAcw = true)]
    public sealed partial class BCCardMenuSectionItem : global::Java.Lang.Object, global::Android.OS.IParcelable
    {
        /// <summary>
        /// Returns the JNI class handle held by _members, for internal code that needs the Java
        /// class rather than an instance. The new modifier hides the base member, so this type
        /// reports its own class instead of java.lang.Object's.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// The underlying Android native object.
        /// To ‘‘inflate'' an instance from the exposed .NET API from its underlying native object,
        /// call <see cref="Java.Lang.Object.GetObject{T}" />
        /// </summary>
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            // Handing back this type's _members lets the base Java.Lang.Object machinery look up
            // methods on this Java class, not on java.lang.Object.
            get { return _members; }
        }

        /// <summary>
        /// Gives the base class the Java class handle that this wrapper represents; it is the same
        /// handle class_ref returns.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006:Naming Styles", Justification = "" +
            "Reserved for internal use")]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// The managed counterpart of ThresholdClass, taken from the same _members table, so the
        /// two always describe one class pair.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006:Naming Styles", Justification = "" +
            "Reserved for internal use")]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Used when the runtime wraps a Java reference that already exists, such as one GetObject
        /// returns. The transfer value decides whether this wrapper takes over the reference,
        /// duplicates it, or only borrows it.
        /// </summary>
        internal BCCardMenuSectionItem (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
            : base (javaReference, transfer)
        {
        }
        // Metadata.xml XPath constructor reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSectionItem']/constructor[@name='BCCardMenuSectionItem' and count(parameter)=7 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='at.teltevia.sdk.token.BCCardMenuItemType'] and parameter[6][@type='boolean'] and parameter[7][@type='kotlin.jvm.functions.Function0']]"
        [global::Android.Runtime.Register (".ctor", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Lat/teltevia/sdk/token/BCCardMenuItemType;ZLkotlin/jvm/functions/Function0;)V", "")]
        public unsafe BCCardMenuSectionItem (string? iconUrl, string? menuItemUrl, string? displayTitle, string? displayMessage, global::AT.Teltevia.Sdk.Token.BCCardMenuItemType? itemType, bool toggleEnabled, global::Kotlin.Jvm.Functions.IFunction0? customActionBlock)
            : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
        {
            // The base constructor was given IntPtr.Zero, so Handle is normally still zero here. A
            // non-zero handle means a Java object is already bound to this wrapper, and running
            // the Java constructor again would create a second, unbound Java object.
            if (Handle != IntPtr.Zero)
                return;

            // Each managed string becomes a JNI local reference, and a null string becomes a zero
            // handle, which Java receives as null. These four references are created before the
            // try so that the finally can delete all of them, however the Java call ends.
            IntPtr native_iconUrl = global::Android.Runtime.JNIEnv.NewString (iconUrl);
            IntPtr native_menuItemUrl = global::Android.Runtime.JNIEnv.NewString (menuItemUrl);
            IntPtr native_displayTitle = global::Android.Runtime.JNIEnv.NewString (displayTitle);
            IntPtr native_displayMessage = global::Android.Runtime.JNIEnv.NewString (displayMessage);
            try {
                // There are seven slots, in the exact order of the JNI signature: four strings,
                // the item type, the boolean, then the callback. Reordering the slots without also
                // changing the signature string would send values to the wrong Java parameters.
                global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [7];
                __args [0] = new global::Java.Interop.JniArgumentValue (native_iconUrl);
                __args [1] = new global::Java.Interop.JniArgumentValue (native_menuItemUrl);
                __args [2] = new global::Java.Interop.JniArgumentValue (native_displayTitle);
                __args [3] = new global::Java.Interop.JniArgumentValue (native_displayMessage);
                // A null wrapper passes a zero handle, which is Java null. Otherwise the cast to
                // Java.Lang.Object reaches the wrapper's existing Java reference. This handle is
                // not deleted afterwards, because the wrapper still owns it.
                __args [4] = new global::Java.Interop.JniArgumentValue ((itemType == null) ? IntPtr.Zero : ((global::Java.Lang.Object) itemType).Handle);
                __args [5] = new global::Java.Interop.JniArgumentValue (toggleEnabled);
                __args [6] = new global::Java.Interop.JniArgumentValue ((customActionBlock == null) ? IntPtr.Zero : ((global::Java.Lang.Object) customActionBlock).Handle);
                // Construction takes two steps. StartCreateInstance allocates the Java object for
                // the runtime type of this wrapper. SetHandle binds that reference to this wrapper
                // and takes ownership of the local ref. FinishCreateInstance then runs the Java
                // constructor with the argument array. Because of this order, the wrapper already
                // holds its handle when the constructor body runs.
                var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Lat/teltevia/sdk/token/BCCardMenuItemType;ZLkotlin/jvm/functions/Function0;)V", ((object) this).GetType (), __args);
                SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Lat/teltevia/sdk/token/BCCardMenuItemType;ZLkotlin/jvm/functions/Function0;)V", this, __args);
            } finally {
                // The finally also runs if the Java constructor throws, so the four string
                // references are always released. The item-type and callback handles belong to
                // their wrappers and are not deleted here. KeepAlive keeps those wrappers
                // reachable until this point, so the garbage collector cannot free their handles
                // while Java is still reading them.
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_iconUrl);
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_menuItemUrl);
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_displayTitle);
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_displayMessage);
                global::System.GC.KeepAlive (itemType);
                global::System.GC.KeepAlive (customActionBlock);
            }
        }

        /// <summary>
        /// A per-type table that pairs the Java class path with this managed type. It resolves and
        /// caches method IDs keyed by the name.signature strings used in the members below, so each
        /// lookup is done once per type, not on every call.
        /// </summary>
        static readonly global::Java.Interop.JniPeerMembers _members =
            new global::Android.Runtime.XAPeerMembers ("at/teltevia/sdk/token/BCCardMenuSectionItem", typeof (global::AT.Teltevia.Sdk.Token.BCCardMenuSectionItem));

        /// <summary>
        /// Calls getCustomActionBlock and wraps the result as an IFunction0. A Java null comes back
        /// as a zero handle, which GetObject turns into a null result.
        /// </summary>
        public unsafe global::Kotlin.Jvm.Functions.IFunction0? CustomActionBlock {
            // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSectionItem']/method[@name='getCustomActionBlock' and count(parameter)=0]"
            [global::Android.Runtime.Register ("getCustomActionBlock", "()Lkotlin/jvm/functions/Function0;", "")]
            get {
                // The id is the Java method name and its JNI signature joined by a dot. It must
                // match the Java method exactly, or the lookup fails when the property is first
                // read.
                const string __id = "getCustomActionBlock.()Lkotlin/jvm/functions/Function0;";
                
                // A nonvirtual call runs this Java class's own implementation of the getter and
                // does not dispatch to any Java override.
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
                // TransferLocalRef gives the returned local reference to the new wrapper, so
                // nothing has to be deleted here.
                return global::Java.Lang.Object.GetObject<global::Kotlin.Jvm.Functions.IFunction0> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Reads getDisplayMessage. GetString copies the Java string into a managed string and,
        /// because of TransferLocalRef, releases the local reference; a Java null gives null.
        /// </summary>
        public unsafe string? DisplayMessage {
            // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSectionItem']/method[@name='getDisplayMessage' and count(parameter)=0]"
            [global::Android.Runtime.Register ("getDisplayMessage", "()Ljava/lang/String;", "")]
            get {
                const string __id = "getDisplayMessage.()Ljava/lang/String;";

            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
            return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Follows the same steps as DisplayMessage, for the Java getDisplayTitle method.
        /// </summary>
        public unsafe string? DisplayTitle {
            // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSectionItem']/method[@name='getDisplayTitle' and count(parameter)=0]"
            [global::Android.Runtime.Register ("getDisplayTitle", "()Ljava/lang/String;", "")]
            get {
                const string __id = "getDisplayTitle.()Ljava/lang/String;";

            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
            return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Follows the same steps as DisplayMessage, for the Java getIconUrl method.
        /// </summary>
        public unsafe string? IconUrl {
            // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSectionItem']/method[@name='getIconUrl' and count(parameter)=0]"
            [global::Android.Runtime.Register ("getIconUrl", "()Ljava/lang/String;", "")]
            get {
                const string __id = "getIconUrl.()Ljava/lang/String;";

            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
            return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Wraps the getItemType result as a BCCardMenuItemType through the same GetObject path as
        /// CustomActionBlock.
        /// </summary>
        public unsafe global::AT.Teltevia.Sdk.Token.BCCardMenuItemType ItemType {
            // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSectionItem']/method[@name='getItemType' and count(parameter)=0]"
            [global::Android.Runtime.Register ("getItemType", "()Lat/teltevia/sdk/token/BCCardMenuItemType;", "")]
            get {
                const string __id = "getItemType.()Lat/teltevia/sdk/token/BCCardMenuItemType;";
                
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
                // The ! operator only tells the compiler that the result is non-null; it adds no
                // runtime check on the value GetObject returns.
                return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCCardMenuItemType> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef)!;
            }
        }

        /// <summary>
        /// Follows the same steps as DisplayMessage, for the Java getMenuItemUrl method.
        /// </summary>
        public unsafe string? MenuItemUrl {
            // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSectionItem']/method[@name='getMenuItemUrl' and count(parameter)=0]"
            [global::Android.Runtime.Register ("getMenuItemUrl", "()Ljava/lang/String;", "")]
            get {
                const string __id = "getMenuItemUrl.()Ljava/lang/String;";

            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
            return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// The boolean comes back as a JNI primitive, so no reference has to be released and no
        /// wrapping step is needed.
        /// </summary>
        public unsafe bool ToggleEnabled {
            // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSectionItem']/method[@name='getToggleEnabled' and count(parameter)=0]"
            [global::Android.Runtime.Register ("getToggleEnabled", "()Z", "")]
            get {
                const string __id = "getToggleEnabled.()Z";
                
                var __rm = _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
                return __rm;
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSectionItem']/method[@name='compare' and count(parameter)=1 and parameter[1][@type='at.teltevia.sdk.token.BCCardMenuSectionItem']]"
        [global::Android.Runtime.Register ("compare", "(Lat/teltevia/sdk/token/BCCardMenuSectionItem;)Z", "")]
        public unsafe bool Compare (global::AT.Teltevia.Sdk.Token.BCCardMenuSectionItem? other)
        {
            // Calls the Java compare method with another item and returns its boolean answer.
            const string __id = "compare.(Lat/teltevia/sdk/token/BCCardMenuSectionItem;)Z";

            global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
            // A null other is passed as a zero handle, which is Java null. Otherwise its Handle
            // goes to Java directly; no cast is needed because the parameter is already a
            // Java.Lang.Object subtype.
            __args [0] = new global::Java.Interop.JniArgumentValue ((other == null) ? IntPtr.Zero : other.Handle);
            var __rm = _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, __args);
            // KeepAlive keeps other reachable until the Java call has returned, so its handle
            // cannot be released while compare is still running.
            global::System.GC.KeepAlive (other);
            return __rm;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSectionItem']/method[@name='component1' and count(parameter)=0]"
        [global::Android.Runtime.Register ("component1", "()Ljava/lang/String;", "")]
        public unsafe string? Component1 ()
        {
            // component1 to component7 take no arguments, and their return types follow the
            // constructor parameters in order: strings for the first four, then the item type, the
            // boolean and the callback. Each string variant reads its result the same way
            // DisplayMessage does.
            const string __id = "component1.()Ljava/lang/String;";

            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
            return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSectionItem']/method[@name='component2' and count(parameter)=0]"
        [global::Android.Runtime.Register ("component2", "()Ljava/lang/String;", "")]
        public unsafe string? Component2 ()
        {
            const string __id = "component2.()Ljava/lang/String;";

            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
            return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSectionItem']/method[@name='component3' and count(parameter)=0]"
        [global::Android.Runtime.Register ("component3", "()Ljava/lang/String;", "")]
        public unsafe string? Component3 ()
        {
            const string __id = "component3.()Ljava/lang/String;";

            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
            return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSectionItem']/method[@name='component4' and count(parameter)=0]"
        [global::Android.Runtime.Register ("component4", "()Ljava/lang/String;", "")]
        public unsafe string? Component4 ()
        {
            const string __id = "component4.()Ljava/lang/String;";

            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
            return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSectionItem']/method[@name='component5' and count(parameter)=0]"
        [global::Android.Runtime.Register ("component5", "()Lat/teltevia/sdk/token/BCCardMenuItemType;", "")]
        public unsafe global::AT.Teltevia.Sdk.Token.BCCardMenuItemType? Component5 ()
        {
            // Unlike ItemType, this method is declared nullable and has no ! on the result, so a
            // Java null reaches the caller as null.
            const string __id = "component5.()Lat/teltevia/sdk/token/BCCardMenuItemType;";

            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
            return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCCardMenuItemType> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSectionItem']/method[@name='component6' and count(parameter)=0]"
        [global::Android.Runtime.Register ("component6", "()Z", "")]
        public unsafe bool Component6 ()
        {
            const string __id = "component6.()Z";

            // Returns the JNI boolean directly, with no reference to release, as ToggleEnabled
            // does.
            var __rm = _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
            return __rm;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSectionItem']/method[@name='component7' and count(parameter)=0]"
        [global::Android.Runtime.Register ("component7", "()Lkotlin/jvm/functions/Function0;", "")]
        public unsafe global::Kotlin.Jvm.Functions.IFunction0? Component7 ()
        {
            const string __id = "component7.()Lkotlin/jvm/functions/Function0;";

            // Wraps the returned Java function object as an IFunction0 and hands it the local
            // reference; a Java null gives null.
            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
            return global::Java.Lang.Object.GetObject<global::Kotlin.Jvm.Functions.IFunction0> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSectionItem']/method[@name='copy' and count(parameter)=7 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='at.teltevia.sdk.token.BCCardMenuItemType'] and parameter[6][@type='boolean'] and parameter[7][@type='kotlin.jvm.functions.Function0']]"
        [global::Android.Runtime.Register ("copy", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Lat/teltevia/sdk/token/BCCardMenuItemType;ZLkotlin/jvm/functions/Function0;)Lat/teltevia/sdk/token/BCCardMenuSectionItem;", "")]
        public unsafe global::AT.Teltevia.Sdk.Token.BCCardMenuSectionItem? Copy (string? iconUrl, string? menuItemUrl, string? displayTitle, string? displayMessage, global::AT.Teltevia.Sdk.Token.BCCardMenuItemType? itemType, bool toggleEnabled, global::Kotlin.Jvm.Functions.IFunction0? customActionBlock)
        {
            // Sends seven values to the Java copy method and wraps the Java object it returns as a
            // BCCardMenuSectionItem. The arguments are handled as in the constructor: strings
            // become temporary references, and object wrappers pass their own handles.
            const string __id = "copy.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Lat/teltevia/sdk/token/BCCardMenuItemType;ZLkotlin/jvm/functions/Function0;)Lat/teltevia/sdk/token/BCCardMenuSectionItem;";

            IntPtr native_iconUrl = global::Android.Runtime.JNIEnv.NewString (iconUrl);
            IntPtr native_menuItemUrl = global::Android.Runtime.JNIEnv.NewString (menuItemUrl);
            IntPtr native_displayTitle = global::Android.Runtime.JNIEnv.NewString (displayTitle);
            IntPtr native_displayMessage = global::Android.Runtime.JNIEnv.NewString (displayMessage);
            try {
                // This slot order must match the copy signature, which uses the same parameter
                // order as the constructor.
                global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [7];
                __args [0] = new global::Java.Interop.JniArgumentValue (native_iconUrl);
                __args [1] = new global::Java.Interop.JniArgumentValue (native_menuItemUrl);
                __args [2] = new global::Java.Interop.JniArgumentValue (native_displayTitle);
                __args [3] = new global::Java.Interop.JniArgumentValue (native_displayMessage);
                __args [4] = new global::Java.Interop.JniArgumentValue ((itemType == null) ? IntPtr.Zero : ((global::Java.Lang.Object) itemType).Handle);
                __args [5] = new global::Java.Interop.JniArgumentValue (toggleEnabled);
                __args [6] = new global::Java.Interop.JniArgumentValue ((customActionBlock == null) ? IntPtr.Zero : ((global::Java.Lang.Object) customActionBlock).Handle);
                // The call is made on this instance's handle, so this object's Java side is the
                // receiver of copy.
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
                // The return expression is evaluated before the finally block runs, so the result
                // is wrapped while the argument references are still valid. The references are
                // released only afterwards.
                return global::Java.Lang.Object.GetObject<global::AT.Teltevia.Sdk.Token.BCCardMenuSectionItem> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
            } finally {
                // These deletes run on success and on exception, so the string references are not
                // left behind. KeepAlive covers the two wrapper arguments until the Java call is
                // finished.
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_iconUrl);
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_menuItemUrl);
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_displayTitle);
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_displayMessage);
                global::System.GC.KeepAlive (itemType);
                global::System.GC.KeepAlive (customActionBlock);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSectionItem']/method[@name='describeContents' and count(parameter)=0]"
        [global::Android.Runtime.Register ("describeContents", "()I", "")]
        public unsafe int DescribeContents ()
        {
            // Part of the IParcelable contract: it returns the int that the Java describeContents
            // method reports.
            const string __id = "describeContents.()I";

            // The abstract-style invoke dispatches virtually, so any Java override of
            // describeContents is the one that answers.
            var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
            return __rm;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSectionItem']/method[@name='writeToParcel' and count(parameter)=2 and parameter[1][@type='android.os.Parcel'] and parameter[2][@type='int']]"
        [global::Android.Runtime.Register ("writeToParcel", "(Landroid/os/Parcel;I)V", "")]
        public unsafe void WriteToParcel (global::Android.OS.Parcel parcel, [global::Android.Runtime.GeneratedEnum] global::Android.OS.ParcelableWriteFlags flags)
        {
            // Asks the Java object to write itself into the given parcel. Both the parcel and the
            // flags are passed to Java unchanged.
            const string __id = "writeToParcel.(Landroid/os/Parcel;I)V";

            global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [2];
            // A null parcel is passed as a zero handle. Otherwise the parcel's own Java reference
            // is borrowed for the duration of the call.
            __args [0] = new global::Java.Interop.JniArgumentValue ((parcel == null) ? IntPtr.Zero : ((global::Java.Lang.Object) parcel).Handle);
            // The flags enum is cast to int, because the second Java parameter is declared as a
            // JNI int.
            __args [1] = new global::Java.Interop.JniArgumentValue ((int) flags);
            _members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
            // KeepAlive holds the parcel wrapper until writeToParcel returns, so its handle stays
            // valid for the whole write.
            global::System.GC.KeepAlive (parcel);
        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006:Naming Styles", Justification = "" +
            "Required to be named Creator by a compiler contract")]
        [global::Android.Runtime.Register ("at/teltevia/sdk/token/BCCardMenuSectionItem$Creator", DoNotGenerateAcw=true)]
        public sealed partial class Creator : global::Java.Lang.Object, global::Android.OS.IParcelableCreator
        {
            /// <summary>
            /// The $ in the Java name marks a nested Java class, so Creator has its own _members
            /// table. Its class handle therefore differs from the outer item's handle.
            /// </summary>
            internal new static IntPtr class_ref {
                get {
                    return _members.JniPeerType.PeerReference.Handle;
                }
            }

            /// <summary>
            /// The underlying Android native object.
            /// To ‘‘inflate'' an instance from the exposed .NET API from its underlying native object,
            /// call <see cref="Java.Lang.Object.GetObject{T}" />
            /// </summary>
            public override global::Java.Interop.JniPeerMembers JniPeerMembers {
                // Returns Creator's own table, so base-class lookups resolve against the nested
                // Java class.
                get { return _members; }
            }

            /// <summary>
            /// Reports the nested Java class to the base class, in the same way the outer type
            /// does.
            /// </summary>
            [global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006:Naming Styles", Justification = "" +
                "Reserved for internal use")]
            protected override IntPtr ThresholdClass {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006:Naming Styles", Justification = "" +
                "Reserved for internal use")]
            protected override global::System.Type ThresholdType {
                get { return _members.ManagedPeerType; }
            }

            /// <summary>
            /// Wraps an existing Java creator reference, with the same ownership rules as the outer
            /// internal constructor.
            /// </summary>
            internal Creator (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
                : base (javaReference, transfer)
            {
            }
            // Metadata.xml XPath constructor reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSectionItem.Creator']/constructor[@name='BCCardMenuSectionItem.Creator' and count(parameter)=0]"
            [global::Android.Runtime.Register (".ctor", "()V", "")]
            public unsafe Creator ()
                : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
            {
                // This guard works as in the outer constructor: if a handle is already set, a
                // second Java object is not created.
                if (Handle != IntPtr.Zero)
                    return;

                // This creation uses no arguments, so a null argument pointer matches the ()V
                // signature. The handle is bound between the start and finish calls.
                var __r = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
                SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("()V", this, null);
            }

            /// <summary>
            /// Holds the method cache for the nested Java class, separate from the outer item's
            /// table.
            /// </summary>
            static readonly global::Java.Interop.JniPeerMembers _members =
                new global::Android.Runtime.XAPeerMembers ("at/teltevia/sdk/token/BCCardMenuSectionItem$Creator", typeof (global::AT.Teltevia.Sdk.Token.BCCardMenuSectionItem.Creator));

            // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSectionItem.Creator']/method[@name='createFromParcel' and count(parameter)=1 and parameter[1][@type='android.os.Parcel']]"
            [global::Android.Runtime.Register ("createFromParcel", "(Landroid/os/Parcel;)Ljava/lang/Object;", "")]
            public unsafe global::Java.Lang.Object? CreateFromParcel (global::Android.OS.Parcel? @in)
            {
                // Asks the Java creator to build an object from the parcel. The result is typed
                // only as Java.Lang.Object, so a caller that wants a BCCardMenuSectionItem has to
                // convert it.
                const string __id = "createFromParcel.(Landroid/os/Parcel;)Ljava/lang/Object;";

                global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
                // The @in prefix lets the C# keyword in be used as a parameter name. A null parcel
                // is passed as a zero handle.
                __args [0] = new global::Java.Interop.JniArgumentValue ((@in == null) ? IntPtr.Zero : ((global::Java.Lang.Object) @in).Handle);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
                // The result is wrapped before KeepAlive runs, so the parcel stays reachable until
                // both the Java call and the wrapping are finished.
                var __ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
                global::System.GC.KeepAlive (@in);
                return __ret;
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='at.teltevia.sdk.token']/class[@name='BCCardMenuSectionItem.Creator']/method[@name='newArray' and count(parameter)=1 and parameter[1][@type='int']]"
            [global::Android.Runtime.Register ("newArray", "(I)[Ljava/lang/Object;", "")]
            public unsafe global::Java.Lang.Object [] NewArray (int size)
            {
                // Asks the Java creator for an array of the requested size; size is passed to Java
                // as a plain int.
                const string __id = "newArray.(I)[Ljava/lang/Object;";

                global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
                __args [0] = new global::Java.Interop.JniArgumentValue (size);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
                // GetArray converts the returned Java array into a managed Java.Lang.Object[] and
                // takes over the local reference, so nothing has to be released here.
                return (global::Java.Lang.Object[]) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef, typeof (global::Java.Lang.Object));
            }
        }
    }
}
