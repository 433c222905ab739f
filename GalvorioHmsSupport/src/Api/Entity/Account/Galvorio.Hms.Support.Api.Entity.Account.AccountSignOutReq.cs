/*
 * Wraps a Java sign-out request object that also implements IMessageEntity, and exposes one
 * operation, ToJson. A managed call to ToJson reaches Java's toJson through the shared _members
 * table. When a managed subclass overrides ToJson, Java reaches that override through n_ToJson,
 * whose delegate GetToJsonHandler creates once and caches in cb_toJson.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Galvorio.Hms.Support.Api.Entity.Account {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.galvorio.hms.support.api.entity.account']/class[@name='AccountSignOutReq']"
	[Register ("com/galvorio/hms/support/api/entity/account/AccountSignOutReq", DoNotGenerateAcw=true)]
	public partial class AccountSignOutReq : global::Java.Lang.Object, global::Galvorio.Hms.Core.Aidl.IMessageEntity {
		/// <summary>
		/// Raw JNI class handle, borrowed from _members.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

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
		/// Wraps an existing Java object and runs no Java constructor.
		/// </summary>
		protected AccountSignOutReq (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "()V", "")]
		public unsafe AccountSignOutReq () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;
			const string __id = "()V";
			var __o = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}
		/// <summary>
		/// Every __id in this class is resolved through this table.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/galvorio/hms/support/api/entity/account/AccountSignOutReq", typeof (AccountSignOutReq));

		static Delegate cb_toJson;
#pragma warning disable 0169
		static Delegate GetToJsonHandler ()
		{
			if (cb_toJson == null)
				cb_toJson = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_ToJson);
			return cb_toJson;
		}

		/// <summary>
		/// The target is borrowed with DoNotTransfer, and the managed string becomes a new Java
		/// string that Java owns.
		/// </summary>
		static IntPtr n_ToJson (IntPtr jnienv, IntPtr native__this)
		{
			global::Galvorio.Hms.Support.Api.Entity.Account.AccountSignOutReq __this = global::Java.Lang.Object.GetObject<global::Galvorio.Hms.Support.Api.Entity.Account.AccountSignOutReq> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.ToJson ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvorio.hms.support.api.entity.account']/class[@name='AccountSignOutReq']/method[@name='toJson' and count(parameter)=0]"
		[Register ("toJson", "()Ljava/lang/String;", "GetToJsonHandler")]
		public virtual unsafe string ToJson ()
		{
			const string __id = "toJson.()Ljava/lang/String;";
			// Virtual dispatch lets an override on the Java side take effect.
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// Converts the result and releases the local reference; a null Java result gives null.
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

	}
}
