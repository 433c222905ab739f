/*
 * Exposes a Java sign-in service class to managed code by forwarding every member to its Java
 * counterpart over JNI. All field, method and constructor lookups go through one shared peer table
 * keyed by the Java class name, using exact "name.signature" strings. Calls in the other
 * direction, from Java into a managed subclass that overrides a virtual method, enter through
 * cached delegates and static trampoline methods that rewrap the raw handles and call the
 * override. The two nested classes wrap a pending result used for sign-out and a task-completion
 * listener that holds one, following the same pattern. A Java peer must exist, through a
 * constructor or by wrapping an existing handle, before any instance member is used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;
using Galvorio.Hms.Support.Hwid.Service;
using Android.Content;
using Galvorio.Hms.Support.Api.Hwid;
using Galvorio.Hms.Support.Api.Entity.Hwid;
using Galvorio.Hms.Support.Api;
using Galvorio.Hms.Support.Api.Client;
using Galvorio.Hmf.Tasks;
using Galvorio.Hms.Api;
using Galvorio.Hms.Support.Api.Entity.Auth;
using Galvorio.Hms.Support.Hwid.Result;
using Galvorio.Hms.Support.Hwid.Request;
using Galvorio.Hms.Common.Api;

namespace Galvorio.Hms.Support.Hwid.Service
{
    /// <summary>
    /// Ties this managed type to the named Java class; DoNotGenerateAcw = true means no Java
    /// callable wrapper is produced for it, because the Java class already exists and is the one
    /// being wrapped.
    /// </summary>
    [Register("com/galvorio/hms/support/hwid/service/GalvorioIdAuthAPIServiceImpl", DoNotGenerateAcw = true)]
    public class GalvorioIdAuthAPIServiceImpl : Java.Lang.Object, IGalvorioIdAuthAPIService
    {
        /// <summary>
        /// Mirrors the Java constant NOTICE_DELAY_TIME; as a C# const it is copied into each caller
        /// at build time, so editing it here never changes the value the Java code uses.
        /// </summary>
        [Register("NOTICE_DELAY_TIME")]
        public const long NoticeDelayTime = 200L;

        /// <summary>
        /// Mirrors the Java constant RANDOM_CODE; the string is exposed as is, and changing it
        /// affects only managed callers that read it.
        /// </summary>
        [Register("RANDOM_CODE")]
        public const string RandomCode = "SHA1PRNG";

        /// <summary>
        /// Mirrors the Java TAG constant so managed code can use the same string as the Java class.
        /// </summary>
        [Register("TAG")]
        public const string Tag = "GalvorioIdAuthAPIServiceImpl";

        /// <summary>
        /// Constants that belong to the implemented Java interface are placed in this nested static
        /// class, because the managed interface declares none.
        /// </summary>
        public static class InterfaceConsts
        {
            /// <summary>
            /// A managed copy of the interface constant; since it is a const, the Java side keeps
            /// its own value no matter what is written here.
            /// </summary>
            [Register("EXTRA_AUTH_GALVORIO_ID")]
            public const string ExtraAuthGalvorioId = "HUAWEIID_SIGNIN_RESULT";
        }

        /// <summary>
        /// Shared lookup table for this Java class: every field access, method call and constructor
        /// below resolves its JNI ID through it by a "name.signature" string, and a string that
        /// doesn't match the Java declaration exactly fails at runtime with a missing-member error.
        /// </summary>
        private static readonly JniPeerMembers _members = new XAPeerMembers("com/galvorio/hms/support/hwid/service/GalvorioIdAuthAPIServiceImpl", typeof(GalvorioIdAuthAPIServiceImpl));

        /// <summary>
        /// One cached marshalling delegate per overridable method, each created on first request by
        /// its Get...Handler method and reused for the rest of the process.
        /// </summary>
        private static Delegate cb_cancelAuthorization_Lcom_galvorio_hms_api_GalvorioApiClient_;
        private static Delegate cb_getGalvorioIdSignInResultFromIntent_Landroid_content_Intent_;
        private static Delegate cb_getHwIdSignInResultFromIntent_Landroid_content_Intent_;
        private static Delegate cb_getSignInIntent_Lcom_galvorio_hms_api_GalvorioApiClient_;
        private static Delegate cb_getSignInOption_Lcom_galvorio_hms_api_GalvorioApiClient_;
        private static Delegate cb_parseGalvorioIdFromIntent_Landroid_content_Intent_;
        private static Delegate cb_queryShippingAddress_Lcom_galvorio_hms_api_GalvorioApiClient_Lcom_galvorio_hms_support_hwid_result_AuthGalvorioId_;
        private static Delegate cb_signIn_Landroid_app_Activity_Lcom_galvorio_hms_api_GalvorioApiClient_;
        private static Delegate cb_signInBackend_Lcom_galvorio_hms_api_GalvorioApiClient_;
        private static Delegate cb_signOut_Lcom_galvorio_hms_api_GalvorioApiClient_;
        private static Delegate cb_silentSignIn_Lcom_galvorio_hms_api_GalvorioApiClient_;

        /// <summary>
        /// Reads and writes the Java instance field mActivity directly, with no Java getter or
        /// setter in between; the value is a Java WeakReference, so the activity it points to can
        /// be collected while the field still holds the reference object.
        /// </summary>
        [Register("mActivity")]
        public Java.Lang.Ref.WeakReference MActivity
        {
            get
            {
                // GetObjectValue returns a fresh JNI local reference to whatever the field
                // currently holds.
                var reference = _members.InstanceFields.GetObjectValue("mActivity.Ljava/lang/ref/WeakReference;", this);
                // TransferLocalRef hands that local reference to the returned wrapper, which takes
                // ownership of it, so this getter has nothing to free; if the field is null, null
                // is returned.
                return GetObject<Java.Lang.Ref.WeakReference>(reference.Handle, JniHandleOwnership.TransferLocalRef);
            }
            set
            {
                // A null value yields IntPtr.Zero here, which stores Java null into the field.
                IntPtr handle = JNIEnv.ToLocalJniHandle(value);
                try
                {
                    // The Java field keeps its own reference to the object, so the temporary local
                    // handle is not needed after this call.
                    _members.InstanceFields.SetValue("mActivity.Ljava/lang/ref/WeakReference;", this, new JniObjectReference(handle));
                }
                finally
                {
                    // Releasing the local reference in finally keeps the JNI local-reference table
                    // from growing, even when SetValue throws.
                    JNIEnv.DeleteLocalRef(handle);
                }
            }
        }

        /// <summary>
        /// Same direct field access as MActivity, for the Java field mClient; the field signature
        /// string must spell the client's Java class exactly for the lookup to succeed.
        /// </summary>
        [Register("mClient")]
        public GalvorioApiClient MClient
        {
            get
            {
                // Each read returns a new local reference that the wrapper then owns.
                var reference = _members.InstanceFields.GetObjectValue("mClient.Lcom/galvorio/hms/api/GalvorioApiClient;", this);
                return GetObject<GalvorioApiClient>(reference.Handle, JniHandleOwnership.TransferLocalRef);
            }
            set
            {
                // A null client becomes IntPtr.Zero and clears the Java field.
                IntPtr handle = JNIEnv.ToLocalJniHandle(value);
                try
                {
                    _members.InstanceFields.SetValue("mClient.Lcom/galvorio/hms/api/GalvorioApiClient;", this, new JniObjectReference(handle));
                }
                finally
                {
                    // Frees the temporary local reference once the field holds its own.
                    JNIEnv.DeleteLocalRef(handle);
                }
            }
        }

        /// <summary>
        /// Handle to the Java class object, resolved through the shared peer table and used by code
        /// that needs the class itself, not an instance.
        /// </summary>
        internal static IntPtr class_ref
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Points the base Java.Lang.Object at this class's peer table, so inherited members
        /// resolve against this Java class and not a base class.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        /// <summary>
        /// Together with ThresholdType, tells the runtime which Java class this level of the
        /// wrapper hierarchy stands for.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// The managed type matching ThresholdClass; calls from a managed subclass are compared
        /// against it to decide between virtual and non-virtual dispatch.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Used by the runtime to wrap a Java object that already exists, for example one returned
        /// from a JNI call; the ownership value decides whether the wrapper takes over the passed
        /// reference.
        /// </summary>
        protected GalvorioIdAuthAPIServiceImpl(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Creates a new Java instance through the no-argument constructor with signature "()V".
        /// </summary>
        [Register(".ctor", "()V", "")]
        public unsafe GalvorioIdAuthAPIServiceImpl() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero handle at this point means a Java peer is already attached to this
            // object, so creating a second one is skipped.
            if (Handle != IntPtr.Zero)
                return;

            // For a managed subclass, GetType() differs from this class, and the instance created
            // is that subclass's own Java class, so Java calls reach its overrides.
            var instance = _members.InstanceMethods.StartCreateInstance("()V", GetType(), null);
            // The handle must be bound before the Java constructor runs, because that constructor
            // may call an overridden method that needs to find this managed object.
            SetHandle(instance.Handle, JniHandleOwnership.TransferLocalRef);
            // Runs the Java constructor on the instance that was just bound.
            _members.InstanceMethods.FinishCreateInstance("()V", this, null);
        }

        /// <summary>
        /// Named as the connector in the Register attribute of CancelAuthorization; the runtime
        /// calls it when a managed subclass overrides that method, to get the delegate it registers
        /// as the Java native.
        /// </summary>
        private static Delegate GetCancelAuthorization_Lcom_galvorio_hms_api_GalvorioApiClient_Handler()
        {
            // Created on the first request only; JNINativeWrapper wraps the trampoline so a
            // managed exception does not pass unhandled across the JNI boundary.
            if (cb_cancelAuthorization_Lcom_galvorio_hms_api_GalvorioApiClient_ == null)
                cb_cancelAuthorization_Lcom_galvorio_hms_api_GalvorioApiClient_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_CancelAuthorization_Lcom_galvorio_hms_api_GalvorioApiClient_));
            return cb_cancelAuthorization_Lcom_galvorio_hms_api_GalvorioApiClient_;
        }

        /// <summary>
        /// Entry point when Java calls cancelAuthorization on a managed subclass: it turns the raw
        /// this and argument handles back into wrappers and runs the managed override.
        /// </summary>
        private static IntPtr n_CancelAuthorization_Lcom_galvorio_hms_api_GalvorioApiClient_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            // DoNotTransfer, because Java still owns the references it passed in, and they stay
            // valid only for the length of this call.
            var __this = GetObject<GalvorioIdAuthAPIServiceImpl>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var client = GetObject<GalvorioApiClient>(native_p0, JniHandleOwnership.DoNotTransfer);
            // The returned object is turned into a new local reference, which Java takes over as
            // the native method's return value; a null result becomes Java null.
            return JNIEnv.ToLocalJniHandle(__this.CancelAuthorization(client));
        }

        /// <summary>
        /// The JNI signature reads as one GalvorioApiClient parameter, written L...; for an object
        /// type, returning a PendingResult after the closing parenthesis.
        /// </summary>
        [Register("cancelAuthorization", "(Lcom/galvorio/hms/api/GalvorioApiClient;)Lcom/galvorio/hms/support/api/client/PendingResult;", "GetCancelAuthorization_Lcom_galvorio_hms_api_GalvorioApiClient_Handler")]
        public virtual unsafe Galvorio.Hms.Support.Api.Client.PendingResult CancelAuthorization(GalvorioApiClient p0)
        {
            try
            {
                // One argument slot on the stack, matching the single parameter in the signature;
                // the slot count must equal the signature's parameter count.
                JniArgumentValue* args = stackalloc JniArgumentValue[1];
                // A null client is passed to Java as null, not rejected on the managed side.
                args[0] = new JniArgumentValue(p0 == null ? IntPtr.Zero : p0.Handle);
                // When this object's runtime type is this class, the call dispatches virtually in
                // Java; when a managed subclass calls it, for example through base, it is made
                // non-virtually so it does not loop back into the subclass's override.
                var result = _members.InstanceMethods.InvokeVirtualObjectMethod("cancelAuthorization.(Lcom/galvorio/hms/api/GalvorioApiClient;)Lcom/galvorio/hms/support/api/client/PendingResult;", this, args);
                // Wraps the returned local reference and takes ownership of it; a null Java result
                // gives a null wrapper.
                return GetObject<Galvorio.Hms.Support.Api.Client.PendingResult>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                // Keeps the client wrapper reachable until the JNI call returns, so its handle
                // can't be released while Java is still using it.
                GC.KeepAlive(p0);
            }
        }

        /// <summary>
        /// Static forwarder with an empty connector, so it can't be overridden and has no
        /// Java-to-managed trampoline; it takes a string and returns the int that the Java method
        /// computes.
        /// </summary>
        [Register("conversionGender", "(Ljava/lang/String;)I", "")]
        public static unsafe int ConversionGender(string p0)
        {
            // Copies the managed string into a new Java string local reference for the call.
            IntPtr nativeString = JNIEnv.NewString(p0);
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[1];
                args[0] = new JniArgumentValue(nativeString);
                // An int result crosses JNI as a plain value, so there is no wrapper or reference
                // to release.
                return _members.StaticMethods.InvokeInt32Method("conversionGender.(Ljava/lang/String;)I", args);
            }
            finally
            {
                // Frees the temporary Java string whether or not the call throws.
                JNIEnv.DeleteLocalRef(nativeString);
            }
        }

        /// <summary>
        /// Same string-to-int forwarding as ConversionGender, aimed at the Java static
        /// conversionHomeZone.
        /// </summary>
        [Register("conversionHomeZone", "(Ljava/lang/String;)I", "")]
        public static unsafe int ConversionHomeZone(string p0)
        {
            IntPtr nativeString = JNIEnv.NewString(p0);
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[1];
                args[0] = new JniArgumentValue(nativeString);
                return _members.StaticMethods.InvokeInt32Method("conversionHomeZone.(Ljava/lang/String;)I", args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(nativeString);
            }
        }

        /// <summary>
        /// Static forwarder whose Java method returns a java.util.HashSet built from the given
        /// string; the result arrives as a Java collection wrapper, not a managed set.
        /// </summary>
        [Register("conversionScopes", "(Ljava/lang/String;)Ljava/util/HashSet;", "")]
        public static unsafe Java.Util.HashSet ConversionScopes(string p0)
        {
            IntPtr nativeString = JNIEnv.NewString(p0);
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[1];
                args[0] = new JniArgumentValue(nativeString);
                var result = _members.StaticMethods.InvokeObjectMethod("conversionScopes.(Ljava/lang/String;)Ljava/util/HashSet;", args);
                // The wrapper takes ownership of the returned local reference; its elements are
                // read from Java on access.
                return GetObject<Java.Util.HashSet>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(nativeString);
            }
        }

        /// <summary>
        /// Same string-to-int pattern again, for the Java static conversionStatus.
        /// </summary>
        [Register("conversionStatus", "(Ljava/lang/String;)I", "")]
        public static unsafe int ConversionStatus(string p0)
        {
            IntPtr nativeString = JNIEnv.NewString(p0);
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[1];
                args[0] = new JniArgumentValue(nativeString);
                return _members.StaticMethods.InvokeInt32Method("conversionStatus.(Ljava/lang/String;)I", args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(nativeString);
            }
        }

        /// <summary>
        /// Connector for GetGalvorioIdSignInResultFromIntent, returning the cached delegate that
        /// routes Java calls into a managed override.
        /// </summary>
        private static Delegate GetGetGalvorioIdSignInResultFromIntent_Landroid_content_Intent_Handler()
        {
            if (cb_getGalvorioIdSignInResultFromIntent_Landroid_content_Intent_ == null)
                cb_getGalvorioIdSignInResultFromIntent_Landroid_content_Intent_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_GetGalvorioIdSignInResultFromIntent_Landroid_content_Intent_));
            return cb_getGalvorioIdSignInResultFromIntent_Landroid_content_Intent_;
        }

        /// <summary>
        /// Trampoline for the intent-reading method: it rewraps the intent handle without taking
        /// ownership and calls the managed virtual.
        /// </summary>
        private static IntPtr n_GetGalvorioIdSignInResultFromIntent_Landroid_content_Intent_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = GetObject<GalvorioIdAuthAPIServiceImpl>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var intent = GetObject<Intent>(native_p0, JniHandleOwnership.DoNotTransfer);
            // Hands Java a new local reference to the resulting GalvorioIdAuthResult.
            return JNIEnv.ToLocalJniHandle(__this.GetGalvorioIdSignInResultFromIntent(intent));
        }

        /// <summary>
        /// Passes the intent to the Java method of the same name and wraps the GalvorioIdAuthResult
        /// it returns.
        /// </summary>
        [Register("getGalvorioIdSignInResultFromIntent", "(Landroid/content/Intent;)Lcom/galvorio/hms/support/hwid/result/GalvorioIdAuthResult;", "GetGetGalvorioIdSignInResultFromIntent_Landroid_content_Intent_Handler")]
        public virtual unsafe GalvorioIdAuthResult GetGalvorioIdSignInResultFromIntent(Intent p0)
        {
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[1];
                args[0] = new JniArgumentValue(p0 == null ? IntPtr.Zero : p0.Handle);
                // Dispatch rules match CancelAuthorization: virtual for this exact type,
                // non-virtual for calls made by a managed subclass.
                var result = _members.InstanceMethods.InvokeVirtualObjectMethod("getGalvorioIdSignInResultFromIntent.(Landroid/content/Intent;)Lcom/galvorio/hms/support/hwid/result/GalvorioIdAuthResult;", this, args);
                return GetObject<GalvorioIdAuthResult>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                // Keeps the intent wrapper alive until Java returns.
                GC.KeepAlive(p0);
            }
        }

        /// <summary>
        /// Connector for GetHwIdSignInResultFromIntent.
        /// </summary>
        private static Delegate GetGetHwIdSignInResultFromIntent_Landroid_content_Intent_Handler()
        {
            if (cb_getHwIdSignInResultFromIntent_Landroid_content_Intent_ == null)
                cb_getHwIdSignInResultFromIntent_Landroid_content_Intent_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_GetHwIdSignInResultFromIntent_Landroid_content_Intent_));
            return cb_getHwIdSignInResultFromIntent_Landroid_content_Intent_;
        }

        /// <summary>
        /// Trampoline that gives Java calls to getHwIdSignInResultFromIntent to a managed override.
        /// </summary>
        private static IntPtr n_GetHwIdSignInResultFromIntent_Landroid_content_Intent_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = GetObject<GalvorioIdAuthAPIServiceImpl>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var intent = GetObject<Intent>(native_p0, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.GetHwIdSignInResultFromIntent(intent));
        }

        /// <summary>
        /// Reads a result from the same kind of intent, but returns SignInResult instead of
        /// GalvorioIdAuthResult.
        /// </summary>
        [Register("getHwIdSignInResultFromIntent", "(Landroid/content/Intent;)Lcom/galvorio/hms/support/api/hwid/SignInResult;", "GetGetHwIdSignInResultFromIntent_Landroid_content_Intent_Handler")]
        public virtual unsafe SignInResult GetHwIdSignInResultFromIntent(Intent p0)
        {
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[1];
                args[0] = new JniArgumentValue(p0 == null ? IntPtr.Zero : p0.Handle);
                // The only difference from GetGalvorioIdSignInResultFromIntent is the method name
                // and return descriptor in this string, which must match the Java declaration.
                var result = _members.InstanceMethods.InvokeVirtualObjectMethod("getHwIdSignInResultFromIntent.(Landroid/content/Intent;)Lcom/galvorio/hms/support/api/hwid/SignInResult;", this, args);
                return GetObject<SignInResult>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                GC.KeepAlive(p0);
            }
        }

        /// <summary>
        /// Connector for GetSignInIntent, caching its delegate on first use.
        /// </summary>
        private static Delegate GetGetSignInIntent_Lcom_galvorio_hms_api_GalvorioApiClient_Handler()
        {
            if (cb_getSignInIntent_Lcom_galvorio_hms_api_GalvorioApiClient_ == null)
                cb_getSignInIntent_Lcom_galvorio_hms_api_GalvorioApiClient_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_GetSignInIntent_Lcom_galvorio_hms_api_GalvorioApiClient_));
            return cb_getSignInIntent_Lcom_galvorio_hms_api_GalvorioApiClient_;
        }

        /// <summary>
        /// Trampoline that rewraps the client and returns the override's Intent to Java as a new
        /// local reference.
        /// </summary>
        private static IntPtr n_GetSignInIntent_Lcom_galvorio_hms_api_GalvorioApiClient_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = GetObject<GalvorioIdAuthAPIServiceImpl>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var client = GetObject<GalvorioApiClient>(native_p0, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.GetSignInIntent(client));
        }

        /// <summary>
        /// Asks the Java implementation for an Intent built from the given client; the method
        /// itself only forwards the call and starts nothing.
        /// </summary>
        [Register("getSignInIntent", "(Lcom/galvorio/hms/api/GalvorioApiClient;)Landroid/content/Intent;", "GetGetSignInIntent_Lcom_galvorio_hms_api_GalvorioApiClient_Handler")]
        public virtual unsafe Intent GetSignInIntent(GalvorioApiClient p0)
        {
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[1];
                args[0] = new JniArgumentValue(p0 == null ? IntPtr.Zero : p0.Handle);
                // Looked up by name and signature; a change to the Java return type would require
                // changing this string as well.
                var result = _members.InstanceMethods.InvokeVirtualObjectMethod("getSignInIntent.(Lcom/galvorio/hms/api/GalvorioApiClient;)Landroid/content/Intent;", this, args);
                // The returned Intent wrapper owns the local reference; a null from Java yields
                // null.
                return GetObject<Intent>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                GC.KeepAlive(p0);
            }
        }

        /// <summary>
        /// Connector for GetSignInOption.
        /// </summary>
        private static Delegate GetGetSignInOption_Lcom_galvorio_hms_api_GalvorioApiClient_Handler()
        {
            if (cb_getSignInOption_Lcom_galvorio_hms_api_GalvorioApiClient_ == null)
                cb_getSignInOption_Lcom_galvorio_hms_api_GalvorioApiClient_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_GetSignInOption_Lcom_galvorio_hms_api_GalvorioApiClient_));
            return cb_getSignInOption_Lcom_galvorio_hms_api_GalvorioApiClient_;
        }

        /// <summary>
        /// Trampoline for getSignInOption: the client comes from Java without ownership, and the
        /// result goes back as a new local reference.
        /// </summary>
        private static IntPtr n_GetSignInOption_Lcom_galvorio_hms_api_GalvorioApiClient_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = GetObject<GalvorioIdAuthAPIServiceImpl>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var client = GetObject<GalvorioApiClient>(native_p0, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.GetSignInOption(client));
        }

        /// <summary>
        /// Returns the GalvorioIdAuthParams that the Java method obtains from the client.
        /// </summary>
        [Register("getSignInOption", "(Lcom/galvorio/hms/api/GalvorioApiClient;)Lcom/galvorio/hms/support/hwid/request/GalvorioIdAuthParams;", "GetGetSignInOption_Lcom_galvorio_hms_api_GalvorioApiClient_Handler")]
        public virtual unsafe GalvorioIdAuthParams GetSignInOption(GalvorioApiClient p0)
        {
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[1];
                args[0] = new JniArgumentValue(p0 == null ? IntPtr.Zero : p0.Handle);
                // Same dispatch and ownership rules as the other single-argument instance
                // forwarders.
                var result = _members.InstanceMethods.InvokeVirtualObjectMethod("getSignInOption.(Lcom/galvorio/hms/api/GalvorioApiClient;)Lcom/galvorio/hms/support/hwid/request/GalvorioIdAuthParams;", this, args);
                return GetObject<GalvorioIdAuthParams>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                GC.KeepAlive(p0);
            }
        }

        /// <summary>
        /// Connector for ParseGalvorioIdFromIntent.
        /// </summary>
        private static Delegate GetParseGalvorioIdFromIntent_Landroid_content_Intent_Handler()
        {
            if (cb_parseGalvorioIdFromIntent_Landroid_content_Intent_ == null)
                cb_parseGalvorioIdFromIntent_Landroid_content_Intent_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_ParseGalvorioIdFromIntent_Landroid_content_Intent_));
            return cb_parseGalvorioIdFromIntent_Landroid_content_Intent_;
        }

        /// <summary>
        /// Trampoline that lets a managed subclass handle parseGalvorioIdFromIntent calls made from
        /// Java.
        /// </summary>
        private static IntPtr n_ParseGalvorioIdFromIntent_Landroid_content_Intent_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = GetObject<GalvorioIdAuthAPIServiceImpl>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var intent = GetObject<Intent>(native_p0, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.ParseGalvorioIdFromIntent(intent));
        }

        /// <summary>
        /// Like GetGalvorioIdSignInResultFromIntent, it takes an intent and returns a
        /// GalvorioIdAuthResult, but it calls the Java method parseGalvorioIdFromIntent.
        /// </summary>
        [Register("parseGalvorioIdFromIntent", "(Landroid/content/Intent;)Lcom/galvorio/hms/support/hwid/result/GalvorioIdAuthResult;", "GetParseGalvorioIdFromIntent_Landroid_content_Intent_Handler")]
        public virtual unsafe GalvorioIdAuthResult ParseGalvorioIdFromIntent(Intent p0)
        {
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[1];
                args[0] = new JniArgumentValue(p0 == null ? IntPtr.Zero : p0.Handle);
                // The method name in this string decides which Java method runs, even though the
                // parameter and return types match the other intent reader.
                var result = _members.InstanceMethods.InvokeVirtualObjectMethod("parseGalvorioIdFromIntent.(Landroid/content/Intent;)Lcom/galvorio/hms/support/hwid/result/GalvorioIdAuthResult;", this, args);
                return GetObject<GalvorioIdAuthResult>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                GC.KeepAlive(p0);
            }
        }

        /// <summary>
        /// Static forwarder with no connector; it returns the Java list of permission entries that
        /// the Java method takes from the client.
        /// </summary>
        [Register("pickPermissionList", "(Lcom/galvorio/hms/api/GalvorioApiClient;)Ljava/util/List;", "")]
        public static unsafe IList<PermissionInfo> PickPermissionList(GalvorioApiClient p0)
        {
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[1];
                args[0] = new JniArgumentValue(p0 == null ? IntPtr.Zero : p0.Handle);
                var result = _members.StaticMethods.InvokeObjectMethod("pickPermissionList.(Lcom/galvorio/hms/api/GalvorioApiClient;)Ljava/util/List;", args);
                // JavaList wraps the Java list in place of copying it, so reads go through JNI,
                // and it takes ownership of the returned local reference.
                return JavaList<PermissionInfo>.FromJniHandle(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                GC.KeepAlive(p0);
            }
        }

        /// <summary>
        /// Static counterpart of PickPermissionList for scopes; same ownership and null handling.
        /// </summary>
        [Register("pickScopeList", "(Lcom/galvorio/hms/api/GalvorioApiClient;)Ljava/util/List;", "")]
        public static unsafe IList<Galvorio.Hms.Support.Api.Entity.Auth.Scope> PickScopeList(GalvorioApiClient p0)
        {
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[1];
                args[0] = new JniArgumentValue(p0 == null ? IntPtr.Zero : p0.Handle);
                var result = _members.StaticMethods.InvokeObjectMethod("pickScopeList.(Lcom/galvorio/hms/api/GalvorioApiClient;)Ljava/util/List;", args);
                // Elements come out as Scope wrappers as they are read from the underlying Java
                // list.
                return JavaList<Galvorio.Hms.Support.Api.Entity.Auth.Scope>.FromJniHandle(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                GC.KeepAlive(p0);
            }
        }

        /// <summary>
        /// Connector for QueryShippingAddress; its delegate shape PPLL_L takes the env and this
        /// pointers plus two object handles and returns an object handle.
        /// </summary>
        private static Delegate GetQueryShippingAddress_Lcom_galvorio_hms_api_GalvorioApiClient_Lcom_galvorio_hms_support_hwid_result_AuthGalvorioId_Handler()
        {
            if (cb_queryShippingAddress_Lcom_galvorio_hms_api_GalvorioApiClient_Lcom_galvorio_hms_support_hwid_result_AuthGalvorioId_ == null)
                cb_queryShippingAddress_Lcom_galvorio_hms_api_GalvorioApiClient_Lcom_galvorio_hms_support_hwid_result_AuthGalvorioId_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPLL_L(n_QueryShippingAddress_Lcom_galvorio_hms_api_GalvorioApiClient_Lcom_galvorio_hms_support_hwid_result_AuthGalvorioId_));
            return cb_queryShippingAddress_Lcom_galvorio_hms_api_GalvorioApiClient_Lcom_galvorio_hms_support_hwid_result_AuthGalvorioId_;
        }

        /// <summary>
        /// Trampoline with two incoming handles, both wrapped without ownership because Java keeps
        /// them for the call.
        /// </summary>
        private static IntPtr n_QueryShippingAddress_Lcom_galvorio_hms_api_GalvorioApiClient_Lcom_galvorio_hms_support_hwid_result_AuthGalvorioId_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
        {
            var __this = GetObject<GalvorioIdAuthAPIServiceImpl>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var client = GetObject<GalvorioApiClient>(native_p0, JniHandleOwnership.DoNotTransfer);
            var account = GetObject<AuthGalvorioId>(native_p1, JniHandleOwnership.DoNotTransfer);
            // The managed override receives the client and the account in the same order as the
            // Java parameters.
            return JNIEnv.ToLocalJniHandle(__this.QueryShippingAddress(client, account));
        }

        /// <summary>
        /// Two-parameter forwarder: the descriptor lists the client, then the AuthGalvorioId
        /// account, and returns a PendingResult.
        /// </summary>
        [Register("queryShippingAddress", "(Lcom/galvorio/hms/api/GalvorioApiClient;Lcom/galvorio/hms/support/hwid/result/AuthGalvorioId;)Lcom/galvorio/hms/support/api/client/PendingResult;", "GetQueryShippingAddress_Lcom_galvorio_hms_api_GalvorioApiClient_Lcom_galvorio_hms_support_hwid_result_AuthGalvorioId_Handler")]
        public virtual unsafe Galvorio.Hms.Support.Api.Client.PendingResult QueryShippingAddress(GalvorioApiClient p0, AuthGalvorioId p1)
        {
            try
            {
                // Two slots, matching the two parameters; the slot order must follow the signature
                // order.
                JniArgumentValue* args = stackalloc JniArgumentValue[2];
                args[0] = new JniArgumentValue(p0 == null ? IntPtr.Zero : p0.Handle);
                // A null account is passed to Java as null.
                args[1] = new JniArgumentValue(p1 == null ? IntPtr.Zero : p1.Handle);
                var result = _members.InstanceMethods.InvokeVirtualObjectMethod("queryShippingAddress.(Lcom/galvorio/hms/api/GalvorioApiClient;Lcom/galvorio/hms/support/hwid/result/AuthGalvorioId;)Lcom/galvorio/hms/support/api/client/PendingResult;", this, args);
                return GetObject<Galvorio.Hms.Support.Api.Client.PendingResult>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                // Both argument wrappers are kept alive until the call returns, because either
                // handle could otherwise be released mid-call.
                GC.KeepAlive(p0);
                GC.KeepAlive(p1);
            }
        }

        /// <summary>
        /// Connector for SignIn, using the two-argument delegate shape.
        /// </summary>
        private static Delegate GetSignIn_Landroid_app_Activity_Lcom_galvorio_hms_api_GalvorioApiClient_Handler()
        {
            if (cb_signIn_Landroid_app_Activity_Lcom_galvorio_hms_api_GalvorioApiClient_ == null)
                cb_signIn_Landroid_app_Activity_Lcom_galvorio_hms_api_GalvorioApiClient_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPLL_L(n_SignIn_Landroid_app_Activity_Lcom_galvorio_hms_api_GalvorioApiClient_));
            return cb_signIn_Landroid_app_Activity_Lcom_galvorio_hms_api_GalvorioApiClient_;
        }

        /// <summary>
        /// Trampoline for signIn: it rewraps the activity first and the client second, matching the
        /// Java parameter order.
        /// </summary>
        private static IntPtr n_SignIn_Landroid_app_Activity_Lcom_galvorio_hms_api_GalvorioApiClient_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
        {
            var __this = GetObject<GalvorioIdAuthAPIServiceImpl>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var activity = GetObject<Android.App.Activity>(native_p0, JniHandleOwnership.DoNotTransfer);
            var client = GetObject<GalvorioApiClient>(native_p1, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.SignIn(activity, client));
        }

        /// <summary>
        /// Forwards the activity and the client to the Java signIn and wraps the PendingResult it
        /// returns.
        /// </summary>
        [Register("signIn", "(Landroid/app/Activity;Lcom/galvorio/hms/api/GalvorioApiClient;)Lcom/galvorio/hms/support/api/client/PendingResult;", "GetSignIn_Landroid_app_Activity_Lcom_galvorio_hms_api_GalvorioApiClient_Handler")]
        public virtual unsafe Galvorio.Hms.Support.Api.Client.PendingResult SignIn(Android.App.Activity p0, GalvorioApiClient p1)
        {
            try
            {
                // Slot 0 carries the activity and slot 1 the client; swapping them would pass
                // wrong types to the Java method.
                JniArgumentValue* args = stackalloc JniArgumentValue[2];
                args[0] = new JniArgumentValue(p0 == null ? IntPtr.Zero : p0.Handle);
                args[1] = new JniArgumentValue(p1 == null ? IntPtr.Zero : p1.Handle);
                var result = _members.InstanceMethods.InvokeVirtualObjectMethod("signIn.(Landroid/app/Activity;Lcom/galvorio/hms/api/GalvorioApiClient;)Lcom/galvorio/hms/support/api/client/PendingResult;", this, args);
                return GetObject<Galvorio.Hms.Support.Api.Client.PendingResult>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                GC.KeepAlive(p0);
                GC.KeepAlive(p1);
            }
        }

        /// <summary>
        /// Connector for SignInBackend.
        /// </summary>
        private static Delegate GetSignInBackend_Lcom_galvorio_hms_api_GalvorioApiClient_Handler()
        {
            if (cb_signInBackend_Lcom_galvorio_hms_api_GalvorioApiClient_ == null)
                cb_signInBackend_Lcom_galvorio_hms_api_GalvorioApiClient_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_SignInBackend_Lcom_galvorio_hms_api_GalvorioApiClient_));
            return cb_signInBackend_Lcom_galvorio_hms_api_GalvorioApiClient_;
        }

        /// <summary>
        /// Trampoline that runs a managed override of signInBackend.
        /// </summary>
        private static IntPtr n_SignInBackend_Lcom_galvorio_hms_api_GalvorioApiClient_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = GetObject<GalvorioIdAuthAPIServiceImpl>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var client = GetObject<GalvorioApiClient>(native_p0, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.SignInBackend(client));
        }

        /// <summary>
        /// Single-client forwarder to the Java signInBackend; unlike SignIn, it takes no activity.
        /// </summary>
        [Register("signInBackend", "(Lcom/galvorio/hms/api/GalvorioApiClient;)Lcom/galvorio/hms/support/api/client/PendingResult;", "GetSignInBackend_Lcom_galvorio_hms_api_GalvorioApiClient_Handler")]
        public virtual unsafe Galvorio.Hms.Support.Api.Client.PendingResult SignInBackend(GalvorioApiClient p0)
        {
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[1];
                args[0] = new JniArgumentValue(p0 == null ? IntPtr.Zero : p0.Handle);
                var result = _members.InstanceMethods.InvokeVirtualObjectMethod("signInBackend.(Lcom/galvorio/hms/api/GalvorioApiClient;)Lcom/galvorio/hms/support/api/client/PendingResult;", this, args);
                return GetObject<Galvorio.Hms.Support.Api.Client.PendingResult>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                GC.KeepAlive(p0);
            }
        }

        /// <summary>
        /// Connector for SignOut.
        /// </summary>
        private static Delegate GetSignOut_Lcom_galvorio_hms_api_GalvorioApiClient_Handler()
        {
            if (cb_signOut_Lcom_galvorio_hms_api_GalvorioApiClient_ == null)
                cb_signOut_Lcom_galvorio_hms_api_GalvorioApiClient_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_SignOut_Lcom_galvorio_hms_api_GalvorioApiClient_));
            return cb_signOut_Lcom_galvorio_hms_api_GalvorioApiClient_;
        }

        /// <summary>
        /// Trampoline that runs a managed override of signOut.
        /// </summary>
        private static IntPtr n_SignOut_Lcom_galvorio_hms_api_GalvorioApiClient_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = GetObject<GalvorioIdAuthAPIServiceImpl>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var client = GetObject<GalvorioApiClient>(native_p0, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.SignOut(client));
        }

        /// <summary>
        /// Forwards to the Java signOut and wraps the PendingResult it returns; only the call is
        /// made here, and any work behind it happens on the Java side.
        /// </summary>
        [Register("signOut", "(Lcom/galvorio/hms/api/GalvorioApiClient;)Lcom/galvorio/hms/support/api/client/PendingResult;", "GetSignOut_Lcom_galvorio_hms_api_GalvorioApiClient_Handler")]
        public virtual unsafe Galvorio.Hms.Support.Api.Client.PendingResult SignOut(GalvorioApiClient p0)
        {
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[1];
                args[0] = new JniArgumentValue(p0 == null ? IntPtr.Zero : p0.Handle);
                var result = _members.InstanceMethods.InvokeVirtualObjectMethod("signOut.(Lcom/galvorio/hms/api/GalvorioApiClient;)Lcom/galvorio/hms/support/api/client/PendingResult;", this, args);
                return GetObject<Galvorio.Hms.Support.Api.Client.PendingResult>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                GC.KeepAlive(p0);
            }
        }

        /// <summary>
        /// Connector for SilentSignIn.
        /// </summary>
        private static Delegate GetSilentSignIn_Lcom_galvorio_hms_api_GalvorioApiClient_Handler()
        {
            if (cb_silentSignIn_Lcom_galvorio_hms_api_GalvorioApiClient_ == null)
                cb_silentSignIn_Lcom_galvorio_hms_api_GalvorioApiClient_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_SilentSignIn_Lcom_galvorio_hms_api_GalvorioApiClient_));
            return cb_silentSignIn_Lcom_galvorio_hms_api_GalvorioApiClient_;
        }

        /// <summary>
        /// Trampoline that returns the override's OptionalPendingResult to Java as a new local
        /// reference.
        /// </summary>
        private static IntPtr n_SilentSignIn_Lcom_galvorio_hms_api_GalvorioApiClient_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = GetObject<GalvorioIdAuthAPIServiceImpl>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var client = GetObject<GalvorioApiClient>(native_p0, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.SilentSignIn(client));
        }

        /// <summary>
        /// The only instance forwarder whose return type is OptionalPendingResult and not
        /// PendingResult, as the descriptor string shows.
        /// </summary>
        [Register("silentSignIn", "(Lcom/galvorio/hms/api/GalvorioApiClient;)Lcom/galvorio/hms/common/api/OptionalPendingResult;", "GetSilentSignIn_Lcom_galvorio_hms_api_GalvorioApiClient_Handler")]
        public virtual unsafe OptionalPendingResult SilentSignIn(GalvorioApiClient p0)
        {
            try
            {
                JniArgumentValue* args = stackalloc JniArgumentValue[1];
                args[0] = new JniArgumentValue(p0 == null ? IntPtr.Zero : p0.Handle);
                var result = _members.InstanceMethods.InvokeVirtualObjectMethod("silentSignIn.(Lcom/galvorio/hms/api/GalvorioApiClient;)Lcom/galvorio/hms/common/api/OptionalPendingResult;", this, args);
                // Wrapped as OptionalPendingResult; a mismatch between this type and the Java
                // return type would surface as a cast failure here.
                return GetObject<OptionalPendingResult>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                GC.KeepAlive(p0);
            }
        }

        /// <summary>
        /// Wrapper for a nested Java class, named with $ in its JNI name, that extends
        /// PendingResultImpl; like its outer class, it has no Java callable wrapper produced for
        /// it.
        /// </summary>
        [Register("com/galvorio/hms/support/hwid/service/GalvorioIdAuthAPIServiceImpl$SignOutNoConnectPendingResult", DoNotGenerateAcw = true)]
        protected internal class SignOutNoConnectPendingResult : PendingResultImpl
        {
            /// <summary>
            /// A separate peer table for the nested Java class; it hides the outer _members, so
            /// every lookup in this class resolves against the nested Java class.
            /// </summary>
            private static readonly JniPeerMembers _members = new XAPeerMembers("com/galvorio/hms/support/hwid/service/GalvorioIdAuthAPIServiceImpl$SignOutNoConnectPendingResult", typeof(SignOutNoConnectPendingResult));

            /// <summary>
            /// Cached delegates for the three members a managed subclass of this nested class can
            /// override.
            /// </summary>
            private static Delegate cb_getCallback;
            private static Delegate cb_onComplete_Lcom_galvorio_hms_support_api_entity_hwid_SignOutResp_;
            private static Delegate cb_setResultCallback_Lcom_galvorio_hms_support_api_client_ResultCallback_;

            /// <summary>
            /// Handle to the nested Java class object.
            /// </summary>
            internal static IntPtr class_ref
            {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            /// <summary>
            /// Gives the base wrapper this nested class's peer table.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override JniPeerMembers JniPeerMembers
            {
                get { return _members; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected override IntPtr ThresholdClass
            {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected override Type ThresholdType
            {
                get { return _members.ManagedPeerType; }
            }

            /// <summary>
            /// Used by the runtime to wrap an existing Java instance of the nested class.
            /// </summary>
            protected SignOutNoConnectPendingResult(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            /// <summary>
            /// The Java constructor takes an ApiClient, a String and an IMessageEntity; the managed
            /// IApiClient stands for the Java ApiClient type in the descriptor.
            /// </summary>
            [Register(".ctor", "(Lcom/galvorio/hms/support/api/client/ApiClient;Ljava/lang/String;Lcom/galvorio/hms/core/aidl/IMessageEntity;)V", "")]
            public unsafe SignOutNoConnectPendingResult(IApiClient p0, string p1, Galvorio.Hms.Core.Aidl.IMessageEntity p2) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                // Skips peer creation when a Java instance is already attached.
                if (Handle != IntPtr.Zero)
                    return;

                // Only the string argument needs a temporary Java object; the other two already
                // have handles.
                IntPtr nativeUrl = JNIEnv.NewString(p1);
                try
                {
                    // Three slots, in descriptor order: client, string, message entity.
                    JniArgumentValue* args = stackalloc JniArgumentValue[3];
                    args[0] = new JniArgumentValue(p0 == null ? IntPtr.Zero : p0.Handle);
                    args[1] = new JniArgumentValue(nativeUrl);
                    args[2] = new JniArgumentValue(p2 == null ? IntPtr.Zero : p2.Handle);
                    // Creates the Java instance, or the instance of a managed subclass's Java
                    // class, with the argument list passed along.
                    var instance = _members.InstanceMethods.StartCreateInstance("(Lcom/galvorio/hms/support/api/client/ApiClient;Ljava/lang/String;Lcom/galvorio/hms/core/aidl/IMessageEntity;)V", GetType(), args);
                    SetHandle(instance.Handle, JniHandleOwnership.TransferLocalRef);
                    // The same arguments are passed again, because the Java constructor runs here
                    // and not in StartCreateInstance.
                    _members.InstanceMethods.FinishCreateInstance("(Lcom/galvorio/hms/support/api/client/ApiClient;Ljava/lang/String;Lcom/galvorio/hms/core/aidl/IMessageEntity;)V", this, args);
                }
                finally
                {
                    // The Java string is freed here; p1 needs no KeepAlive, because its contents
                    // were copied into that Java string before the call.
                    JNIEnv.DeleteLocalRef(nativeUrl);
                    GC.KeepAlive(p0);
                    GC.KeepAlive(p2);
                }
            }

            /// <summary>
            /// Connector for the Callback getter; PP_L means only the env and this pointers come
            /// in, and an object handle goes out.
            /// </summary>
            private static Delegate GetGetCallbackHandler()
            {
                if (cb_getCallback == null)
                    cb_getCallback = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_L(n_GetCallback));
                return cb_getCallback;
            }

            /// <summary>
            /// Trampoline that reads the managed Callback property when Java calls getCallback on a
            /// managed subclass.
            /// </summary>
            private static IntPtr n_GetCallback(IntPtr jnienv, IntPtr native__this)
            {
                var __this = GetObject<SignOutNoConnectPendingResult>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                // The callback object goes back to Java as a new local reference; null becomes
                // Java null.
                return JNIEnv.ToLocalJniHandle(__this.Callback);
            }

            /// <summary>
            /// A read-only property backed by the Java getter getCallback, so each read makes a JNI
            /// call.
            /// </summary>
            public virtual unsafe IResultCallback Callback
            {
                // The Register attribute sits on the getter, because the getter itself is what
                // maps to the Java method.
                [Register("getCallback", "()Lcom/galvorio/hms/support/api/client/ResultCallback;", "GetGetCallbackHandler")]
                get
                {
                    // No arguments, so null is passed in place of an argument array.
                    var result = _members.InstanceMethods.InvokeVirtualObjectMethod("getCallback.()Lcom/galvorio/hms/support/api/client/ResultCallback;", this, null);
                    // Wrapped as the IResultCallback interface, since the Java type is an
                    // interface.
                    return GetObject<IResultCallback>(result.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            /// <summary>
            /// Connector for OnComplete(SignOutResp).
            /// </summary>
            private static Delegate GetOnComplete_Lcom_galvorio_hms_support_api_entity_hwid_SignOutResp_Handler()
            {
                if (cb_onComplete_Lcom_galvorio_hms_support_api_entity_hwid_SignOutResp_ == null)
                    cb_onComplete_Lcom_galvorio_hms_support_api_entity_hwid_SignOutResp_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_OnComplete_Lcom_galvorio_hms_support_api_entity_hwid_SignOutResp_));
                return cb_onComplete_Lcom_galvorio_hms_support_api_entity_hwid_SignOutResp_;
            }

            /// <summary>
            /// Trampoline that rewraps the SignOutResp and returns the override's Status to Java.
            /// </summary>
            private static IntPtr n_OnComplete_Lcom_galvorio_hms_support_api_entity_hwid_SignOutResp_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
            {
                var __this = GetObject<SignOutNoConnectPendingResult>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                var response = GetObject<SignOutResp>(native_p0, JniHandleOwnership.DoNotTransfer);
                return JNIEnv.ToLocalJniHandle(__this.OnComplete(response));
            }

            /// <summary>
            /// Forwards a SignOutResp to the Java onComplete and wraps the Status it returns.
            /// </summary>
            [Register("onComplete", "(Lcom/galvorio/hms/support/api/entity/hwid/SignOutResp;)Lcom/galvorio/hms/support/api/client/Status;", "GetOnComplete_Lcom_galvorio_hms_support_api_entity_hwid_SignOutResp_Handler")]
            public virtual unsafe Galvorio.Hms.Support.Api.Client.Status OnComplete(SignOutResp p0)
            {
                try
                {
                    JniArgumentValue* args = stackalloc JniArgumentValue[1];
                    args[0] = new JniArgumentValue(p0 == null ? IntPtr.Zero : p0.Handle);
                    // Resolved against the nested class's table, so the descriptor must name the
                    // nested class's own onComplete overload.
                    var result = _members.InstanceMethods.InvokeVirtualObjectMethod("onComplete.(Lcom/galvorio/hms/support/api/entity/hwid/SignOutResp;)Lcom/galvorio/hms/support/api/client/Status;", this, args);
                    return GetObject<Galvorio.Hms.Support.Api.Client.Status>(result.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                    GC.KeepAlive(p0);
                }
            }

            /// <summary>
            /// Connector for SetResultCallback; PPL_V takes one object handle and returns nothing.
            /// </summary>
            private static Delegate GetSetResultCallback_Lcom_galvorio_hms_support_api_client_ResultCallback_Handler()
            {
                if (cb_setResultCallback_Lcom_galvorio_hms_support_api_client_ResultCallback_ == null)
                    cb_setResultCallback_Lcom_galvorio_hms_support_api_client_ResultCallback_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_SetResultCallback_Lcom_galvorio_hms_support_api_client_ResultCallback_));
                return cb_setResultCallback_Lcom_galvorio_hms_support_api_client_ResultCallback_;
            }

            /// <summary>
            /// Void trampoline: nothing is converted back for Java, and the managed override just
            /// runs.
            /// </summary>
            private static void n_SetResultCallback_Lcom_galvorio_hms_support_api_client_ResultCallback_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
            {
                var __this = GetObject<SignOutNoConnectPendingResult>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                var callback = GetObject<IResultCallback>(native_p0, JniHandleOwnership.DoNotTransfer);
                __this.SetResultCallback(callback);
            }

            /// <summary>
            /// Overrides the base PendingResultImpl wrapper member, so calls through a base
            /// reference also reach this nested class's Java method.
            /// </summary>
            [Register("setResultCallback", "(Lcom/galvorio/hms/support/api/client/ResultCallback;)V", "GetSetResultCallback_Lcom_galvorio_hms_support_api_client_ResultCallback_Handler")]
            public override unsafe void SetResultCallback(IResultCallback p0)
            {
                try
                {
                    JniArgumentValue* args = stackalloc JniArgumentValue[1];
                    args[0] = new JniArgumentValue(p0 == null ? IntPtr.Zero : p0.Handle);
                    // A void call, so there is no result to wrap or free.
                    _members.InstanceMethods.InvokeVirtualVoidMethod("setResultCallback.(Lcom/galvorio/hms/support/api/client/ResultCallback;)V", this, args);
                }
                finally
                {
                    // Keeps the callback wrapper alive until Java has received its handle.
                    GC.KeepAlive(p0);
                }
            }
        }

        /// <summary>
        /// Wrapper for a nested Java class that implements the completion-listener interface and
        /// holds a SignOutNoConnectPendingResult in a field.
        /// </summary>
        [Register("com/galvorio/hms/support/hwid/service/GalvorioIdAuthAPIServiceImpl$SignOutOnCompleteListener", DoNotGenerateAcw = true)]
        protected internal class SignOutOnCompleteListener : Java.Lang.Object, IOnCompleteListener
        {
            /// <summary>
            /// Its own peer table, which hides the outer one, like the other nested class.
            /// </summary>
            private static readonly JniPeerMembers _members = new XAPeerMembers("com/galvorio/hms/support/hwid/service/GalvorioIdAuthAPIServiceImpl$SignOutOnCompleteListener", typeof(SignOutOnCompleteListener));

            /// <summary>
            /// Cached delegate for the single overridable OnComplete(Task).
            /// </summary>
            private static Delegate cb_onComplete_Lcom_galvorio_hmf_tasks_Task_;

            /// <summary>
            /// Direct access to the Java field signOutResultPendingResult; the field's descriptor
            /// names the other nested class, with a $ separator.
            /// </summary>
            [Register("signOutResultPendingResult")]
            public SignOutNoConnectPendingResult SignOutResultPendingResult
            {
                get
                {
                    // Returns a new local reference that the wrapper takes over; an unset field
                    // gives null.
                    var reference = _members.InstanceFields.GetObjectValue("signOutResultPendingResult.Lcom/galvorio/hms/support/hwid/service/GalvorioIdAuthAPIServiceImpl$SignOutNoConnectPendingResult;", this);
                    return GetObject<SignOutNoConnectPendingResult>(reference.Handle, JniHandleOwnership.TransferLocalRef);
                }
                set
                {
                    // A null value clears the Java field.
                    IntPtr handle = JNIEnv.ToLocalJniHandle(value);
                    try
                    {
                        _members.InstanceFields.SetValue("signOutResultPendingResult.Lcom/galvorio/hms/support/hwid/service/GalvorioIdAuthAPIServiceImpl$SignOutNoConnectPendingResult;", this, new JniObjectReference(handle));
                    }
                    finally
                    {
                        // Frees the temporary local reference after the field stores its own.
                        JNIEnv.DeleteLocalRef(handle);
                    }
                }
            }

            internal static IntPtr class_ref
            {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override JniPeerMembers JniPeerMembers
            {
                get { return _members; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected override IntPtr ThresholdClass
            {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected override Type ThresholdType
            {
                get { return _members.ManagedPeerType; }
            }

            /// <summary>
            /// Used by the runtime to wrap an existing listener instance.
            /// </summary>
            protected SignOutOnCompleteListener(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            /// <summary>
            /// The Java constructor takes the wider PendingResultImpl type, so any
            /// PendingResultImpl wrapper can be passed, not only a SignOutNoConnectPendingResult.
            /// </summary>
            [Register(".ctor", "(Lcom/galvorio/hms/support/api/PendingResultImpl;)V", "")]
            public unsafe SignOutOnCompleteListener(PendingResultImpl p0) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                // Skips creation when a Java listener is already attached.
                if (Handle != IntPtr.Zero)
                    return;

                try
                {
                    JniArgumentValue* args = stackalloc JniArgumentValue[1];
                    args[0] = new JniArgumentValue(p0 == null ? IntPtr.Zero : p0.Handle);
                    // Allocates the listener, as this class or as a managed subclass's Java class.
                    var instance = _members.InstanceMethods.StartCreateInstance("(Lcom/galvorio/hms/support/api/PendingResultImpl;)V", GetType(), args);
                    SetHandle(instance.Handle, JniHandleOwnership.TransferLocalRef);
                    // Runs the Java constructor with the same single argument.
                    _members.InstanceMethods.FinishCreateInstance("(Lcom/galvorio/hms/support/api/PendingResultImpl;)V", this, args);
                }
                finally
                {
                    // Keeps the pending-result wrapper alive through construction.
                    GC.KeepAlive(p0);
                }
            }

            /// <summary>
            /// Connector for OnComplete(Task), using the void-returning delegate shape.
            /// </summary>
            private static Delegate GetOnComplete_Lcom_galvorio_hmf_tasks_Task_Handler()
            {
                if (cb_onComplete_Lcom_galvorio_hmf_tasks_Task_ == null)
                    cb_onComplete_Lcom_galvorio_hmf_tasks_Task_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_OnComplete_Lcom_galvorio_hmf_tasks_Task_));
                return cb_onComplete_Lcom_galvorio_hmf_tasks_Task_;
            }

            /// <summary>
            /// Void trampoline that rewraps the completed task without taking ownership and calls
            /// the managed override.
            /// </summary>
            private static void n_OnComplete_Lcom_galvorio_hmf_tasks_Task_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
            {
                var __this = GetObject<SignOutOnCompleteListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                var task = GetObject<Galvorio.Hmf.Tasks.Task>(native_p0, JniHandleOwnership.DoNotTransfer);
                __this.OnComplete(task);
            }

            /// <summary>
            /// Forwards a completed task to the Java onComplete; the descriptor names the Task type
            /// from the tasks package, not a .NET task.
            /// </summary>
            [Register("onComplete", "(Lcom/galvorio/hmf/tasks/Task;)V", "GetOnComplete_Lcom_galvorio_hmf_tasks_Task_Handler")]
            public virtual unsafe void OnComplete(Galvorio.Hmf.Tasks.Task p0)
            {
                try
                {
                    JniArgumentValue* args = stackalloc JniArgumentValue[1];
                    args[0] = new JniArgumentValue(p0 == null ? IntPtr.Zero : p0.Handle);
                    // A void call, so no result crosses back.
                    _members.InstanceMethods.InvokeVirtualVoidMethod("onComplete.(Lcom/galvorio/hmf/tasks/Task;)V", this, args);
                }
                finally
                {
                    GC.KeepAlive(p0);
                }
            }
        }
    }
}
