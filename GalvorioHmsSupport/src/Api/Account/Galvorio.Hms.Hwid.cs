/*
 * Exposes two Java account classes to C# over JNI, each wrapper holding a handle to a Java object
 * and forwarding every call through a shared peer-member table. AccountGetTokenOptions is two-way:
 * its properties and ToJsonObject call the Java methods, and each virtual member also has a static
 * n_ callback with a cached delegate, so Java code calling that method on an object created from
 * C# reaches a managed override. AccountAuthManager is one-way and almost entirely static. Each of
 * its methods packs its arguments into a stack array, calls the matching Java static method, and
 * wraps any returned reference as a managed object. Temporary Java references made for strings and
 * lists are deleted in finally blocks, and GC.KeepAlive keeps managed arguments alive until the
 * Java call returns.
 */
using Android.Runtime;
using Java.Interop;
using System;
using System.Collections.Generic;

namespace Galvorio.Hms.Support.Api.Account {
	/// <summary>
	/// Ties this type to the Java class named here, so a Java object of that class reaching managed
	/// code is wrapped as AccountGetTokenOptions; the JNI name must match the one given to _members
	/// below.
	/// </summary>
	[global::Android.Runtime.Register ("com/galvorio/hms/support/api/account/AccountGetTokenOptions", DoNotGenerateAcw=true)]
	public class AccountGetTokenOptions : global::Java.Lang.Object {
		/// <summary>
		/// One cache per class for JNI method and field IDs, looked up by the "name.signature"
		/// strings used in the calls below. A typo in any of those strings only fails when that
		/// call runs, not at build time.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/galvorio/hms/support/api/account/AccountGetTokenOptions", typeof (AccountGetTokenOptions));

		/// <summary>
		/// Gives the raw JNI class handle from the same cache as ThresholdClass, so both always
		/// refer to one Java class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Hands the base Java.Lang.Object this class's member cache, so inherited calls
			// resolve against this Java class and not a base one.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Together with ThresholdType, tells the runtime which Java class and managed type
			// this binding level stands for, so it can tell a direct instance apart from a managed
			// subclass when it dispatches virtual calls.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists instead of creating one; transfer decides
		/// whether the wrapper takes over the given reference or leaves it with the caller.
		/// </summary>
		protected AccountGetTokenOptions (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Holds the delegate once it is built, so every registration gets the same instance and
		/// the delegate is not collected while native code still points at it.
		/// </summary>
		static Delegate cb_getAccountName;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on the AccountName getter. The runtime calls it when it
		/// registers a managed subclass that overrides AccountName, so Java calls to getAccountName
		/// are routed into n_GetAccountName.
		/// </summary>
		static Delegate GetGetAccountNameHandler ()
		{
			if (cb_getAccountName == null)
				cb_getAccountName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAccountName);
			return cb_getAccountName;
		}

		/// <summary>
		/// Runs when Java calls getAccountName on a managed peer. It looks up the managed object
		/// without taking over the caller's reference, reads the possibly overridden property, and
		/// returns a new Java string as a local reference, which JNI releases when control goes
		/// back to Java.
		/// </summary>
		static IntPtr n_GetAccountName (IntPtr jnienv, IntPtr native__this)
		{
			global::Galvorio.Hms.Support.Api.Account.AccountGetTokenOptions __this = global::Java.Lang.Object.GetObject<global::Galvorio.Hms.Support.Api.Account.AccountGetTokenOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.AccountName);
		}
#pragma warning restore 0169

		static Delegate cb_setAccountName_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Same lazy-caching pattern as the getter handler, here for the setAccountName callback.
		/// </summary>
		static Delegate GetSetAccountName_Ljava_lang_String_Handler ()
		{
			if (cb_setAccountName_Ljava_lang_String_ == null)
				cb_setAccountName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetAccountName_Ljava_lang_String_);
			return cb_setAccountName_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed path for setAccountName. The incoming Java string is copied to a managed
		/// string with DoNotTransfer, because the caller still owns native_p0.
		/// </summary>
		static void n_SetAccountName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Galvorio.Hms.Support.Api.Account.AccountGetTokenOptions __this = global::Java.Lang.Object.GetObject<global::Galvorio.Hms.Support.Api.Account.AccountGetTokenOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.AccountName = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Virtual, so a managed subclass can override it, and Java callers reach the override
		/// through the handlers above.
		/// </summary>
		public virtual unsafe string AccountName {
			[Register ("getAccountName", "()Ljava/lang/String;", "GetGetAccountNameHandler")]
			get {
				// Calls the Java getter and turns the returned local reference into a managed
				// string. TransferLocalRef releases that reference once it is converted, so
				// repeated reads do not use up JNI local reference slots.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getAccountName.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}

			[Register ("setAccountName", "(Ljava/lang/String;)V", "GetSetAccountName_Ljava_lang_String_Handler")]
			set {
				// A local Java string is created for the call and must be freed by this code; the
				// finally block below frees it even if the Java setter throws.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					// The single-argument array lives on the stack only for this call; nothing
					// keeps it afterwards.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setAccountName.(Ljava/lang/String;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Cached delegate for the isFromGetToken callback; it follows the same pattern as
		/// cb_getAccountName.
		/// </summary>
		static Delegate cb_isFromGetToken;
#pragma warning disable 0169
		static Delegate GetIsFromGetTokenHandler ()
		{
			if (cb_isFromGetToken == null)
				cb_isFromGetToken = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsFromGetToken);
			return cb_isFromGetToken;
		}

		/// <summary>
		/// Java-to-managed bridge for isFromGetToken. It returns the managed, possibly overridden,
		/// FromGetToken value directly, since a bool needs no conversion.
		/// </summary>
		static bool n_IsFromGetToken (IntPtr jnienv, IntPtr native__this)
		{
			global::Galvorio.Hms.Support.Api.Account.AccountGetTokenOptions __this = global::Java.Lang.Object.GetObject<global::Galvorio.Hms.Support.Api.Account.AccountGetTokenOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.FromGetToken;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for the setFromGetToken callback; the Z in the name is the JNI code for
		/// a boolean parameter.
		/// </summary>
		static Delegate cb_setFromGetToken_Z;
#pragma warning disable 0169
		static Delegate GetSetFromGetToken_ZHandler ()
		{
			if (cb_setFromGetToken_Z == null)
				cb_setFromGetToken_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetFromGetToken_Z);
			return cb_setFromGetToken_Z;
		}

		/// <summary>
		/// Java-to-managed bridge for setFromGetToken; it stores the primitive argument straight
		/// into the managed property.
		/// </summary>
		static void n_SetFromGetToken_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Galvorio.Hms.Support.Api.Account.AccountGetTokenOptions __this = global::Java.Lang.Object.GetObject<global::Galvorio.Hms.Support.Api.Account.AccountGetTokenOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.FromGetToken = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Boolean counterpart of AccountName. A primitive crosses JNI by value, so neither
		/// accessor creates a reference that would need freeing.
		/// </summary>
		public virtual unsafe bool FromGetToken {
			[Register ("isFromGetToken", "()Z", "GetIsFromGetTokenHandler")]
			get {
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("isFromGetToken.()Z", this, null);
			}

			[Register ("setFromGetToken", "(Z)V", "GetSetFromGetToken_ZHandler")]
			set {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setFromGetToken.(Z)V", this, __args);
			}
		}

		/// <summary>
		/// The base constructor runs with a zero handle, so the Java object is made here instead.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/String;Z)V", "")]
		public unsafe AccountGetTokenOptions (string? p0, bool p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Leaves early if a handle is already attached, which happens when this managed object
			// is being built as the peer of a Java object that already exists; a second Java
			// object would otherwise be created.
			if (Handle != IntPtr.Zero)
				return;

			// p0 becomes a local Java string for the (String, boolean) constructor; it is deleted
			// in the finally block once construction has finished or failed.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (p1);
				// StartCreateInstance allocates the Java object for GetType(), so a managed
				// subclass gets its own Java type and not the base class. The handle is set before
				// FinishCreateInstance runs the Java constructor, so callbacks made during
				// construction already find this managed peer.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Z)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Z)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Static factory that builds an instance on the Java side from a JSONObject. A null
		/// argument is sent as a zero handle, and the Java method decides what to return for it.
		/// </summary>
		[Register ("fromJsonObject", "(Lorg/json/JSONObject;)Lcom/galvorio/hms/support/api/account/AccountGetTokenOptions;", "")]
		public static unsafe global::Galvorio.Hms.Support.Api.Account.AccountGetTokenOptions? FromJsonObject (global::Org.Json.JSONObject? p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (((object) p0) == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("fromJsonObject.(Lorg/json/JSONObject;)Lcom/galvorio/hms/support/api/account/AccountGetTokenOptions;", __args);
				// The returned local reference is wrapped and then released; the wrapper holds its
				// own reference from then on.
				return global::Java.Lang.Object.GetObject<global::Galvorio.Hms.Support.Api.Account.AccountGetTokenOptions> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps p0 reachable until the Java call has returned, so its handle cannot be
				// freed by a finalizer while Java is still reading it.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Cached delegate for the toJsonObject callback, built on first request.
		/// </summary>
		static Delegate cb_toJsonObject;
#pragma warning disable 0169
		static Delegate GetToJsonObjectHandler ()
		{
			if (cb_toJsonObject == null)
				cb_toJsonObject = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_ToJsonObject);
			return cb_toJsonObject;
		}

		/// <summary>
		/// Java-to-managed bridge for toJsonObject. It calls the managed, possibly overridden,
		/// method and returns a new local handle to the JSONObject for the Java caller.
		/// </summary>
		static IntPtr n_ToJsonObject (IntPtr jnienv, IntPtr native__this)
		{
			global::Galvorio.Hms.Support.Api.Account.AccountGetTokenOptions __this = global::Java.Lang.Object.GetObject<global::Galvorio.Hms.Support.Api.Account.AccountGetTokenOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ToJsonObject ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Virtual, so a subclass can change the JSON form; the base version asks the Java object
		/// to build the JSONObject and wraps the result.
		/// </summary>
		[Register ("toJsonObject", "()Lorg/json/JSONObject;", "GetToJsonObjectHandler")]
		public virtual unsafe global::Org.Json.JSONObject? ToJsonObject ()
		{
			return global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (_members.InstanceMethods.InvokeVirtualObjectMethod ("toJsonObject.()Lorg/json/JSONObject;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}

	}
}

namespace Galvorio.Hms.Support.Account {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.galvorio.hms.support.account']/class[@name='AccountAuthManager']"
	[Register ("com/galvorio/hms/support/account/AccountAuthManager", DoNotGenerateAcw=true)]
	public sealed class AccountAuthManager : global::Java.Lang.Object {
		/// <summary>
		/// Member cache for AccountAuthManager. Almost all calls below use its StaticMethods,
		/// because nearly every member is static.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/galvorio/hms/support/account/AccountAuthManager", typeof (AccountAuthManager));

		/// <summary>
		/// Raw JNI class handle, taken from the same cache as ThresholdClass.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Gives the base class this class's member cache, as in the options class above.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Reports the Java class for this binding. The class is sealed, so no managed subclass
			// can differ from it.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// Managed type matching ThresholdClass.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Internal wrapping constructor: only this assembly can wrap an existing Java handle as
		/// AccountAuthManager.
		/// </summary>
		internal AccountAuthManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.galvorio.hms.support.account']/class[@name='AccountAuthManager']/constructor[@name='AccountAuthManager' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe AccountAuthManager () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creating a Java object if a handle is already attached, as in the options
			// constructor.
			if (Handle != IntPtr.Zero)
				return;

			// No-argument Java constructor. The handle is set between the start and finish steps
			// so that the peer is in place before the Java constructor body runs.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvorio.hms.support.account']/class[@name='AccountAuthManager']/method[@name='getAuthResult' and count(parameter)=0]"
		public static unsafe global::Galvorio.Hms.Support.Account.Result.AuthAccount AuthResult {
			// Read-only static property over the Java getAuthResult method; it passes no
			// arguments, so null is given for the argument array.
			[Register ("getAuthResult", "()Lcom/galvorio/hms/support/account/result/AuthAccount;", "")]
			get {
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getAuthResult.()Lcom/galvorio/hms/support/account/result/AuthAccount;", null);
				// Wraps the returned AuthAccount reference and releases the local reference the
				// call produced.
				return global::Java.Lang.Object.GetObject<global::Galvorio.Hms.Support.Account.Result.AuthAccount> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvorio.hms.support.account']/class[@name='AccountAuthManager']/method[@name='addAuthScopes' and count(parameter)=4 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='int'] and parameter[3][@type='com.galvorio.hms.support.account.request.AccountAuthExtendedParams'] and parameter[4][@type='int']]"
		[Register ("addAuthScopes", "(Landroid/app/Activity;ILcom/galvorio/hms/support/account/request/AccountAuthExtendedParams;I)V", "")]
		public static unsafe void AddAuthScopes (global::Android.App.Activity? p0, int p1, global::Galvorio.Hms.Support.Account.Request.IAccountAuthExtendedParams? p2, int p3)
		{
			// The first of four AddAuthScopes overloads, which differ in whether they take an
			// Activity or a Fragment and whether the scopes come as extended params or as a Scope
			// list. Each forwards to its own Java overload by exact signature, so p1 and p3 are
			// passed as given.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				// A null managed object is sent as a zero handle and not dereferenced; the cast to
				// Java.Lang.Object is how an interface-typed argument such as p2 gets its Java
				// handle.
				__args [0] = new JniArgumentValue (((object) p0) == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (((object) p2) == null ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				__args [3] = new JniArgumentValue (p3);
				_members.StaticMethods.InvokeVoidMethod ("addAuthScopes.(Landroid/app/Activity;ILcom/galvorio/hms/support/account/request/AccountAuthExtendedParams;I)V", __args);
			} finally {
				// Both object arguments are kept alive until the Java call returns; ints need no
				// such guard.
				GC.KeepAlive (p0);
				GC.KeepAlive (p2);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvorio.hms.support.account']/class[@name='AccountAuthManager']/method[@name='addAuthScopes' and count(parameter)=4 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='int'] and parameter[3][@type='java.util.List&lt;com.galvorio.hms.support.api.entity.auth.Scope&gt;'] and parameter[4][@type='int']]"
		[Register ("addAuthScopes", "(Landroid/app/Activity;ILjava/util/List;I)V", "")]
		public static unsafe void AddAuthScopes (global::Android.App.Activity? p0, int p1, global::System.Collections.Generic.IList<global::Galvorio.Hms.Support.Api.Entity.Auth.Scope>? p2, int p3)
		{
			// Copies the managed Scope list into a new Java list for the call. Java works on that
			// copy, and the local reference is deleted in the finally block.
			IntPtr native_p2 = global::Android.Runtime.JavaList<global::Galvorio.Hms.Support.Api.Entity.Auth.Scope>.ToLocalJniHandle (p2);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (((object) p0) == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (native_p2);
				__args [3] = new JniArgumentValue (p3);
				_members.StaticMethods.InvokeVoidMethod ("addAuthScopes.(Landroid/app/Activity;ILjava/util/List;I)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p2);
				GC.KeepAlive (p0);
				GC.KeepAlive (p2);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvorio.hms.support.account']/class[@name='AccountAuthManager']/method[@name='addAuthScopes' and count(parameter)=4 and parameter[1][@type='android.app.Fragment'] and parameter[2][@type='int'] and parameter[3][@type='com.galvorio.hms.support.account.request.AccountAuthExtendedParams'] and parameter[4][@type='int']]"
		[Register ("addAuthScopes", "(Landroid/app/Fragment;ILcom/galvorio/hms/support/account/request/AccountAuthExtendedParams;I)V", "")]
		public static unsafe void AddAuthScopes (global::Android.App.Fragment? p0, int p1, global::Galvorio.Hms.Support.Account.Request.IAccountAuthExtendedParams? p2, int p3)
		{
			// Fragment form of the extended-params overload; its argument handling matches the
			// Activity version above.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (((object) p0) == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (((object) p2) == null ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				__args [3] = new JniArgumentValue (p3);
				_members.StaticMethods.InvokeVoidMethod ("addAuthScopes.(Landroid/app/Fragment;ILcom/galvorio/hms/support/account/request/AccountAuthExtendedParams;I)V", __args);
			} finally {
				GC.KeepAlive (p0);
				GC.KeepAlive (p2);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvorio.hms.support.account']/class[@name='AccountAuthManager']/method[@name='addAuthScopes' and count(parameter)=4 and parameter[1][@type='android.app.Fragment'] and parameter[2][@type='int'] and parameter[3][@type='java.util.List&lt;com.galvorio.hms.support.api.entity.auth.Scope&gt;'] and parameter[4][@type='int']]"
		[Register ("addAuthScopes", "(Landroid/app/Fragment;ILjava/util/List;I)V", "")]
		public static unsafe void AddAuthScopes (global::Android.App.Fragment? p0, int p1, global::System.Collections.Generic.IList<global::Galvorio.Hms.Support.Api.Entity.Auth.Scope>? p2, int p3)
		{
			// Fragment form of the Scope-list overload; it converts and frees the list in the same
			// way.
			IntPtr native_p2 = global::Android.Runtime.JavaList<global::Galvorio.Hms.Support.Api.Entity.Auth.Scope>.ToLocalJniHandle (p2);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (((object) p0) == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (native_p2);
				__args [3] = new JniArgumentValue (p3);
				_members.StaticMethods.InvokeVoidMethod ("addAuthScopes.(Landroid/app/Fragment;ILjava/util/List;I)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p2);
				GC.KeepAlive (p0);
				GC.KeepAlive (p2);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvorio.hms.support.account']/class[@name='AccountAuthManager']/method[@name='containScopes' and count(parameter)=2 and parameter[1][@type='com.galvorio.hms.support.account.result.AuthAccount'] and parameter[2][@type='com.galvorio.hms.support.account.request.AccountAuthExtendedParams']]"
		[Register ("containScopes", "(Lcom/galvorio/hms/support/account/result/AuthAccount;Lcom/galvorio/hms/support/account/request/AccountAuthExtendedParams;)Z", "")]
		public static unsafe bool ContainScopes (global::Galvorio.Hms.Support.Account.Result.AuthAccount? p0, global::Galvorio.Hms.Support.Account.Request.IAccountAuthExtendedParams? p1)
		{
			// Returns the Java boolean directly, so no reference needs releasing. Null arguments
			// are sent as zero handles, and the Java method alone decides the result in that case.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (((object) p0) == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (((object) p1) == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				return _members.StaticMethods.InvokeBooleanMethod ("containScopes.(Lcom/galvorio/hms/support/account/result/AuthAccount;Lcom/galvorio/hms/support/account/request/AccountAuthExtendedParams;)Z", __args);
			} finally {
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvorio.hms.support.account']/class[@name='AccountAuthManager']/method[@name='containScopes' and count(parameter)=2 and parameter[1][@type='com.galvorio.hms.support.account.result.AuthAccount'] and parameter[2][@type='java.util.List&lt;com.galvorio.hms.support.api.entity.auth.Scope&gt;']]"
		[Register ("containScopes", "(Lcom/galvorio/hms/support/account/result/AuthAccount;Ljava/util/List;)Z", "")]
		public static unsafe bool ContainScopes (global::Galvorio.Hms.Support.Account.Result.AuthAccount? p0, global::System.Collections.Generic.IList<global::Galvorio.Hms.Support.Api.Entity.Auth.Scope>? p1)
		{
			// List overload of ContainScopes. The Scope list is copied into a temporary Java list
			// that is deleted after the call.
			IntPtr native_p1 = global::Android.Runtime.JavaList<global::Galvorio.Hms.Support.Api.Entity.Auth.Scope>.ToLocalJniHandle (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// Reads p0.Handle directly without a cast, since the parameter is declared with
				// its concrete class type.
				__args [0] = new JniArgumentValue (((object) p0) == null ? IntPtr.Zero : p0.Handle);
				__args [1] = new JniArgumentValue (native_p1);
				return _members.StaticMethods.InvokeBooleanMethod ("containScopes.(Lcom/galvorio/hms/support/account/result/AuthAccount;Ljava/util/List;)Z", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvorio.hms.support.account']/class[@name='AccountAuthManager']/method[@name='getAuthResultWithScopes' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;com.galvorio.hms.support.api.entity.auth.Scope&gt;']]"
		[Register ("getAuthResultWithScopes", "(Ljava/util/List;)Lcom/galvorio/hms/support/account/result/AuthAccount;", "")]
		public static unsafe global::Galvorio.Hms.Support.Account.Result.AuthAccount? GetAuthResultWithScopes (global::System.Collections.Generic.IList<global::Galvorio.Hms.Support.Api.Entity.Auth.Scope>? p0)
		{
			// Converts the Scope list to a Java list, asks Java for the matching AuthAccount, and
			// wraps the result before the temporary list is freed.
			IntPtr native_p0 = global::Android.Runtime.JavaList<global::Galvorio.Hms.Support.Api.Entity.Auth.Scope>.ToLocalJniHandle (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getAuthResultWithScopes.(Ljava/util/List;)Lcom/galvorio/hms/support/account/result/AuthAccount;", __args);
				return global::Java.Lang.Object.GetObject<global::Galvorio.Hms.Support.Account.Result.AuthAccount> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvorio.hms.support.account']/class[@name='AccountAuthManager']/method[@name='getExtendedAuthResult' and count(parameter)=1 and parameter[1][@type='com.galvorio.hms.support.account.request.AccountAuthExtendedParams']]"
		[Register ("getExtendedAuthResult", "(Lcom/galvorio/hms/support/account/request/AccountAuthExtendedParams;)Lcom/galvorio/hms/support/account/result/AuthAccount;", "")]
		public static unsafe global::Galvorio.Hms.Support.Account.Result.AuthAccount? GetExtendedAuthResult (global::Galvorio.Hms.Support.Account.Request.IAccountAuthExtendedParams? p0)
		{
			// Extended-params form of the lookup above. Only p0 is passed, and it is kept alive
			// until the call returns.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (((object) p0) == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getExtendedAuthResult.(Lcom/galvorio/hms/support/account/request/AccountAuthExtendedParams;)Lcom/galvorio/hms/support/account/result/AuthAccount;", __args);
				return global::Java.Lang.Object.GetObject<global::Galvorio.Hms.Support.Account.Result.AuthAccount> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvorio.hms.support.account']/class[@name='AccountAuthManager']/method[@name='getService' and count(parameter)=3 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='com.galvorio.hms.support.account.request.AccountAuthParams'] and parameter[3][@type='int']]"
		[Register ("getService", "(Landroid/app/Activity;Lcom/galvorio/hms/support/account/request/AccountAuthParams;I)Lcom/galvorio/hms/support/account/service/AccountAuthService;", "")]
		public static unsafe global::Galvorio.Hms.Support.Account.Service.IAccountAuthService? GetService (global::Android.App.Activity? p0, global::Galvorio.Hms.Support.Account.Request.AccountAuthParams? p1, int p2)
		{
			// Builds the service for an Activity. The three arguments are passed in the order of
			// the Java signature, and the result is wrapped as IAccountAuthService.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (((object) p0) == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// p1 is declared as a concrete class, so its Handle is read without the cast used
				// for interface parameters.
				__args [1] = new JniArgumentValue (((object) p1) == null ? IntPtr.Zero : p1.Handle);
				__args [2] = new JniArgumentValue (p2);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getService.(Landroid/app/Activity;Lcom/galvorio/hms/support/account/request/AccountAuthParams;I)Lcom/galvorio/hms/support/account/service/AccountAuthService;", __args);
				return global::Java.Lang.Object.GetObject<global::Galvorio.Hms.Support.Account.Service.IAccountAuthService> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvorio.hms.support.account']/class[@name='AccountAuthManager']/method[@name='getService' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.galvorio.hms.support.account.request.AccountAuthParams'] and parameter[3][@type='int']]"
		[Register ("getService", "(Landroid/content/Context;Lcom/galvorio/hms/support/account/request/AccountAuthParams;I)Lcom/galvorio/hms/support/account/service/AccountAuthService;", "")]
		public static unsafe global::Galvorio.Hms.Support.Account.Service.IAccountAuthService? GetService (global::Android.Content.Context? p0, global::Galvorio.Hms.Support.Account.Request.AccountAuthParams? p1, int p2)
		{
			// Context overload of GetService. Apart from the first parameter type and the JNI
			// signature, it matches the Activity version.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (((object) p0) == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (((object) p1) == null ? IntPtr.Zero : p1.Handle);
				__args [2] = new JniArgumentValue (p2);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getService.(Landroid/content/Context;Lcom/galvorio/hms/support/account/request/AccountAuthParams;I)Lcom/galvorio/hms/support/account/service/AccountAuthService;", __args);
				return global::Java.Lang.Object.GetObject<global::Galvorio.Hms.Support.Account.Service.IAccountAuthService> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvorio.hms.support.account']/class[@name='AccountAuthManager']/method[@name='getSignInIntent' and count(parameter)=3 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='java.util.List&lt;com.galvorio.hms.support.api.entity.auth.Scope&gt;'] and parameter[3][@type='int']]"
		[Register ("getSignInIntent", "(Landroid/app/Activity;Ljava/util/List;I)Landroid/content/Intent;", "")]
		public static unsafe global::Android.Content.Intent? GetSignInIntent (global::Android.App.Activity? p0, global::System.Collections.Generic.IList<global::Galvorio.Hms.Support.Api.Entity.Auth.Scope>? p1, int p2)
		{
			// Copies the Scope list to a temporary Java list, calls getSignInIntent, and wraps the
			// returned Intent.
			IntPtr native_p1 = global::Android.Runtime.JavaList<global::Galvorio.Hms.Support.Api.Entity.Auth.Scope>.ToLocalJniHandle (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (((object) p0) == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (p2);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getSignInIntent.(Landroid/app/Activity;Ljava/util/List;I)Landroid/content/Intent;", __args);
				return global::Java.Lang.Object.GetObject<global::Android.Content.Intent> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// The temporary list reference is released only after the returned Intent has been
				// wrapped, since both steps come before this finally block.
				JNIEnv.DeleteLocalRef (native_p1);
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvorio.hms.support.account']/class[@name='AccountAuthManager']/method[@name='parseAuthResultFromIntent' and count(parameter)=1 and parameter[1][@type='android.content.Intent']]"
		[Register ("parseAuthResultFromIntent", "(Landroid/content/Intent;)Lcom/galvorio/hmf/tasks/Task;", "")]
		public static unsafe global::Galvorio.Hmf.Tasks.Task? ParseAuthResultFromIntent (global::Android.Content.Intent? p0)
		{
			// Hands the Intent to Java and returns its result wrapped as the Task type given in
			// the JNI signature; the Intent is kept alive until the call returns.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (((object) p0) == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("parseAuthResultFromIntent.(Landroid/content/Intent;)Lcom/galvorio/hmf/tasks/Task;", __args);
				return global::Java.Lang.Object.GetObject<global::Galvorio.Hmf.Tasks.Task> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (p0);
			}
		}
	}
}
