/*
 * Wraps a Java request object that carries two settings, AccountAuthParams and
 * AccountGetTokenOptions, and converts to and from JSON. Calls go both ways. Each managed property
 * or method forwards to its Java counterpart through the shared _members table, using an __id of
 * the form name.signature. Each n_ method is the entry point Java calls when a managed subclass
 * overrides that member. The Get...Handler methods named in the Register attributes build those
 * entry points on first use and cache them in the cb_ fields. Object arguments cross as raw
 * handles, with null sent as a zero handle, and results come back as wrappers that own the
 * returned local reference.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Galvorio.Hms.Support.Api.Entity.Account {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.galvorio.hms.support.api.entity.account']/class[@name='AccountSignInRequest']"
	[Register ("com/galvorio/hms/support/api/entity/account/AccountSignInRequest", DoNotGenerateAcw=true)]
	public partial class AccountSignInRequest : global::Java.Lang.Object {
		/// <summary>
		/// Raw JNI class handle, borrowed from _members.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives the base Java.Lang.Object this class's member table, so every lookup resolves
		/// against the AccountSignInRequest Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime uses this to wrap a Java object that already exists, such as one returned by
		/// FromJson or ObjectFromJson. It runs no Java constructor.
		/// </summary>
		protected AccountSignInRequest (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Creates the Java object with its no-argument constructor. If Handle is already set, the
		/// Java side built the object first and is binding this peer to it, so the method returns
		/// instead of creating a second object that nothing would map to.
		/// </summary>
		[Register (".ctor", "()V", "")]
		public unsafe AccountSignInRequest () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;
			const string __id = "()V";
			// The runtime type is passed so that a managed subclass is created as its own Java
			// class.
			var __o = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// The wrapper takes over the local reference from StartCreateInstance before
			// FinishCreateInstance runs against it.
			SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}
		/// <summary>
		/// One table per type, created once. Every __id string below is resolved and cached through
		/// it.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/galvorio/hms/support/api/entity/account/AccountSignInRequest", typeof (AccountSignInRequest));

		/// <summary>
		/// Null until GetGetAccountAuthParamsHandler first runs; after that every call returns this
		/// same delegate.
		/// </summary>
		static Delegate cb_getAccountAuthParams;
#pragma warning disable 0169
		static Delegate GetGetAccountAuthParamsHandler ()
		{
			if (cb_getAccountAuthParams == null)
				cb_getAccountAuthParams = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAccountAuthParams);
			return cb_getAccountAuthParams;
		}

		/// <summary>
		/// Java calls this entry point through getAccountAuthParams. It finds the managed wrapper
		/// for native__this with DoNotTransfer, because that reference belongs to the JNI call. It
		/// then reads the virtual property so an override runs, and returns a new local reference
		/// that Java owns.
		/// </summary>
		static IntPtr n_GetAccountAuthParams (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Galvorio.Hms.Support.Api.Entity.Account.AccountSignInRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).AccountAuthParams);
		}
#pragma warning restore 0169

		static Delegate cb_setAccountAuthParams_Lcom_galvorio_hms_support_account_request_AccountAuthParams_;
#pragma warning disable 0169
		/// <summary>
		/// Caches the setter entry point in the same lazy way as the getter handler above.
		/// </summary>
		static Delegate GetSetAccountAuthParams_Lcom_galvorio_hms_support_account_request_AccountAuthParams_Handler ()
		{
			if (cb_setAccountAuthParams_Lcom_galvorio_hms_support_account_request_AccountAuthParams_ == null)
				cb_setAccountAuthParams_Lcom_galvorio_hms_support_account_request_AccountAuthParams_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetAccountAuthParams_Lcom_galvorio_hms_support_account_request_AccountAuthParams_);
			return cb_setAccountAuthParams_Lcom_galvorio_hms_support_account_request_AccountAuthParams_;
		}

		/// <summary>
		/// Both the target and the argument are looked up without taking their references. A zero
		/// native_p0 yields a null p0, which the setter passes back to Java as null.
		/// </summary>
		static void n_SetAccountAuthParams_Lcom_galvorio_hms_support_account_request_AccountAuthParams_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Galvorio.Hms.Support.Api.Entity.Account.AccountSignInRequest __this = global::Java.Lang.Object.GetObject<global::Galvorio.Hms.Support.Api.Entity.Account.AccountSignInRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Galvorio.Hms.Support.Account.Request.AccountAuthParams p0 = global::Java.Lang.Object.GetObject<global::Galvorio.Hms.Support.Account.Request.AccountAuthParams> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.AccountAuthParams = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// The value lives only in the Java object; nothing is stored on the managed side, so each
		/// get and each set makes a JNI call.
		/// </summary>
		public virtual unsafe global::Galvorio.Hms.Support.Account.Request.AccountAuthParams AccountAuthParams {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.galvorio.hms.support.api.entity.account']/class[@name='AccountSignInRequest']/method[@name='getAccountAuthParams' and count(parameter)=0]"
			[Register ("getAccountAuthParams", "()Lcom/galvorio/hms/support/account/request/AccountAuthParams;", "GetGetAccountAuthParamsHandler")]
			get {
				const string __id = "getAccountAuthParams.()Lcom/galvorio/hms/support/account/request/AccountAuthParams;";
				// Virtual dispatch lets an override on the Java side take effect. With no
				// arguments, the argument pointer is null.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef makes the returned wrapper own the local reference, and a null
				// Java result gives null.
				return global::Java.Lang.Object.GetObject<global::Galvorio.Hms.Support.Account.Request.AccountAuthParams> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setAccountAuthParams", "(Lcom/galvorio/hms/support/account/request/AccountAuthParams;)V", "GetSetAccountAuthParams_Lcom_galvorio_hms_support_account_request_AccountAuthParams_Handler")]
			set {
				const string __id = "setAccountAuthParams.(Lcom/galvorio/hms/support/account/request/AccountAuthParams;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null value is sent as a zero handle, which Java receives as null.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Keeps value reachable until the call returns, so a finalizer cannot release
					// its Java reference while Java still uses the raw handle taken from it.
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Same lazy delegate caching as cb_getAccountAuthParams, for the token-options getter.
		/// </summary>
		static Delegate cb_getAccountGetTokenOptions;
#pragma warning disable 0169
		static Delegate GetGetAccountGetTokenOptionsHandler ()
		{
			if (cb_getAccountGetTokenOptions == null)
				cb_getAccountGetTokenOptions = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAccountGetTokenOptions);
			return cb_getAccountGetTokenOptions;
		}

		/// <summary>
		/// Same entry-point steps as n_GetAccountAuthParams, reading AccountGetTokenOptions.
		/// </summary>
		static IntPtr n_GetAccountGetTokenOptions (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Galvorio.Hms.Support.Api.Entity.Account.AccountSignInRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).AccountGetTokenOptions);
		}
#pragma warning restore 0169

		static Delegate cb_setAccountGetTokenOptions_Lcom_galvorio_hms_support_api_account_AccountGetTokenOptions_;
#pragma warning disable 0169
		static Delegate GetSetAccountGetTokenOptions_Lcom_galvorio_hms_support_api_account_AccountGetTokenOptions_Handler ()
		{
			if (cb_setAccountGetTokenOptions_Lcom_galvorio_hms_support_api_account_AccountGetTokenOptions_ == null)
				cb_setAccountGetTokenOptions_Lcom_galvorio_hms_support_api_account_AccountGetTokenOptions_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetAccountGetTokenOptions_Lcom_galvorio_hms_support_api_account_AccountGetTokenOptions_);
			return cb_setAccountGetTokenOptions_Lcom_galvorio_hms_support_api_account_AccountGetTokenOptions_;
		}

		/// <summary>
		/// Same lookup steps as the AccountAuthParams setter entry point, with a null argument
		/// arriving as null.
		/// </summary>
		static void n_SetAccountGetTokenOptions_Lcom_galvorio_hms_support_api_account_AccountGetTokenOptions_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Galvorio.Hms.Support.Api.Entity.Account.AccountSignInRequest __this = global::Java.Lang.Object.GetObject<global::Galvorio.Hms.Support.Api.Entity.Account.AccountSignInRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Galvorio.Hms.Support.Api.Account.AccountGetTokenOptions p0 = global::Java.Lang.Object.GetObject<global::Galvorio.Hms.Support.Api.Account.AccountGetTokenOptions> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.AccountGetTokenOptions = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Follows the same get and set paths as AccountAuthParams, with its own __id strings and
		/// signatures.
		/// </summary>
		public virtual unsafe global::Galvorio.Hms.Support.Api.Account.AccountGetTokenOptions AccountGetTokenOptions {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.galvorio.hms.support.api.entity.account']/class[@name='AccountSignInRequest']/method[@name='getAccountGetTokenOptions' and count(parameter)=0]"
			[Register ("getAccountGetTokenOptions", "()Lcom/galvorio/hms/support/api/account/AccountGetTokenOptions;", "GetGetAccountGetTokenOptionsHandler")]
			get {
				const string __id = "getAccountGetTokenOptions.()Lcom/galvorio/hms/support/api/account/AccountGetTokenOptions;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Galvorio.Hms.Support.Api.Account.AccountGetTokenOptions> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setAccountGetTokenOptions", "(Lcom/galvorio/hms/support/api/account/AccountGetTokenOptions;)V", "GetSetAccountGetTokenOptions_Lcom_galvorio_hms_support_api_account_AccountGetTokenOptions_Handler")]
			set {
				const string __id = "setAccountGetTokenOptions.(Lcom/galvorio/hms/support/api/account/AccountGetTokenOptions;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// null becomes a zero handle here as well.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Holds value alive until InvokeVirtualVoidMethod has returned.
					global::System.GC.KeepAlive (value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvorio.hms.support.api.entity.account']/class[@name='AccountSignInRequest']/method[@name='fromJson' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("fromJson", "(Ljava/lang/String;)Lcom/galvorio/hms/support/api/entity/account/AccountSignInRequest;", "")]
		public static unsafe global::Galvorio.Hms.Support.Api.Entity.Account.AccountSignInRequest FromJson (string p0)
		{
			// This static factory passes the string to Java's static fromJson and wraps the object
			// it returns. No managed instance is needed.
			const string __id = "fromJson.(Ljava/lang/String;)Lcom/galvorio/hms/support/api/entity/account/AccountSignInRequest;";
			// NewString creates a Java string local reference that this method owns. The finally
			// block deletes it whether or not the call throws, since nothing else frees it.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// Static call through StaticMethods, so no this reference is passed.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// The caller receives a wrapper that owns the returned local reference.
				return global::Java.Lang.Object.GetObject<global::Galvorio.Hms.Support.Api.Entity.Account.AccountSignInRequest> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Delegate cache for the objectFromJson entry point, filled the first time its handler
		/// runs.
		/// </summary>
		static Delegate cb_objectFromJson_Lorg_json_JSONObject_;
#pragma warning disable 0169
		static Delegate GetObjectFromJson_Lorg_json_JSONObject_Handler ()
		{
			if (cb_objectFromJson_Lorg_json_JSONObject_ == null)
				cb_objectFromJson_Lorg_json_JSONObject_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_ObjectFromJson_Lorg_json_JSONObject_);
			return cb_objectFromJson_Lorg_json_JSONObject_;
		}

		/// <summary>
		/// Java reaches this when a managed subclass overrides ObjectFromJson. The target and the
		/// JSON argument are borrowed, not owned.
		/// </summary>
		static IntPtr n_ObjectFromJson_Lorg_json_JSONObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Galvorio.Hms.Support.Api.Entity.Account.AccountSignInRequest __this = global::Java.Lang.Object.GetObject<global::Galvorio.Hms.Support.Api.Entity.Account.AccountSignInRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Org.Json.JSONObject p0 = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The managed result is turned into a new local reference for Java; a null result
			// becomes a zero handle.
			return JNIEnv.ToLocalJniHandle (__this.ObjectFromJson (p0));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvorio.hms.support.api.entity.account']/class[@name='AccountSignInRequest']/method[@name='objectFromJson' and count(parameter)=1 and parameter[1][@type='org.json.JSONObject']]"
		[Register ("objectFromJson", "(Lorg/json/JSONObject;)Lcom/galvorio/hms/support/api/entity/account/AccountSignInRequest;", "GetObjectFromJson_Lorg_json_JSONObject_Handler")]
		public virtual unsafe global::Galvorio.Hms.Support.Api.Entity.Account.AccountSignInRequest ObjectFromJson (global::Org.Json.JSONObject p0)
		{
			// Unlike FromJson, this is an instance method, so an override can change how the JSON
			// object is read.
			const string __id = "objectFromJson.(Lorg/json/JSONObject;)Lcom/galvorio/hms/support/api/entity/account/AccountSignInRequest;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null JSON object is sent as a zero handle.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Galvorio.Hms.Support.Api.Entity.Account.AccountSignInRequest> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps p0 reachable while Java uses its handle.
				global::System.GC.KeepAlive (p0);
			}
		}

		static Delegate cb_toJson;
#pragma warning disable 0169
		static Delegate GetToJsonHandler ()
		{
			if (cb_toJson == null)
				cb_toJson = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_ToJson);
			return cb_toJson;
		}

		/// <summary>
		/// Entry point for Java's toJson when a managed subclass overrides ToJson.
		/// </summary>
		static IntPtr n_ToJson (IntPtr jnienv, IntPtr native__this)
		{
			global::Galvorio.Hms.Support.Api.Entity.Account.AccountSignInRequest __this = global::Java.Lang.Object.GetObject<global::Galvorio.Hms.Support.Api.Entity.Account.AccountSignInRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// NewString turns the managed string into a new Java string reference returned to
			// Java.
			return JNIEnv.NewString (__this.ToJson ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvorio.hms.support.api.entity.account']/class[@name='AccountSignInRequest']/method[@name='toJson' and count(parameter)=0]"
		[Register ("toJson", "()Ljava/lang/String;", "GetToJsonHandler")]
		public virtual unsafe string ToJson ()
		{
			const string __id = "toJson.()Ljava/lang/String;";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// GetString converts the Java string into a managed string and, with TransferLocalRef,
			// deletes the local reference. A null Java result gives null.
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

	}
}
