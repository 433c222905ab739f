/*
 * Wraps a Java constants class, which extends CommonConstant, and its nested APPTOUCHFLAG class as
 * managed peers. Each class keeps its own static XAPeerMembers table, keyed by its JNI class name,
 * and every member reads from it: class_ref and ThresholdClass return the Java class handle,
 * ThresholdType returns the managed type, and the public constructor uses the table to build the
 * Java object. APPTOUCHFLAG adds two int constants, AutoAccount = 2 and HuaweiidAccount = 1.
 * Because they are const, their values are copied into calling code when that code is built.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Galvorio.Hms.Support.Api.Entity.Account {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.galvorio.hms.support.api.entity.account']/class[@name='AccountConstant']"
	[Register ("com/galvorio/hms/support/api/entity/account/AccountConstant", DoNotGenerateAcw=true)]
	public partial class AccountConstant : global::Galvorio.Hms.Support.Api.Entity.Common.CommonConstant {
		/// <summary>
		/// Raw JNI handle of the Java class, borrowed from the shared _members table rather than
		/// created on each call.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Replaces the parent's table, so lookups made by the base classes resolve against this
		/// Java class and not the one CommonConstant wraps.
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
		/// The runtime uses this to wrap a Java object that already exists. transfer says whether
		/// this wrapper takes over that reference, and no Java constructor runs.
		/// </summary>
		protected AccountConstant (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Builds a new Java object through its no-argument constructor ()V. The base call starts
		/// with no handle, so a non-zero Handle here means the Java object was created first and is
		/// now being bound to this peer. Creating another object would leave the first one unbound.
		/// </summary>
		[Register (".ctor", "()V", "")]
		public unsafe AccountConstant () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;
			const string __id = "()V";
			// Passing the runtime type instead of typeof(AccountConstant) lets a managed subclass
			// be created as its own Java class.
			var __o = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// The wrapper takes ownership of the local reference that StartCreateInstance
			// returned.
			SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}
		/// <summary>
		/// Although it is declared after the constructor, this static field is initialized before
		/// any instance exists, and every __id lookup in the class goes through it.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/galvorio/hms/support/api/entity/account/AccountConstant", typeof (AccountConstant));

		[global::Android.Runtime.Register ("com/galvorio/hms/support/api/entity/account/AccountConstant$APPTOUCHFLAG", DoNotGenerateAcw=true)]
		public partial class APPTOUCHFLAG : global::Java.Lang.Object {
			
			// Metadata.xml XPath field reference: path="/api/package[@name='com.galvorio.hms.support.api.entity.account']/class[@name='AccountConstant.APPTOUCHFLAG']/field[@name='AUTO_ACCOUNT']"
			[Register ("AUTO_ACCOUNT")]
			public const int AutoAccount = (int) 2;
			
			// Metadata.xml XPath field reference: path="/api/package[@name='com.galvorio.hms.support.api.entity.account']/class[@name='AccountConstant.APPTOUCHFLAG']/field[@name='HUAWEIID_ACCOUNT']"
			[Register ("HUAWEIID_ACCOUNT")]
			public const int HuaweiidAccount = (int) 1;
			/// <summary>
			/// Same handle lookup as the outer class_ref, but against APPTOUCHFLAG's own table.
			/// </summary>
			internal static new IntPtr class_ref {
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

			protected APPTOUCHFLAG (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Same creation steps as the AccountConstant constructor, using APPTOUCHFLAG's
			/// _members.
			/// </summary>
			[Register (".ctor", "()V", "")]
			public unsafe APPTOUCHFLAG () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != IntPtr.Zero)
					return;
				const string __id = "()V";
				var __o = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			}
			static readonly JniPeerMembers _members =  new XAPeerMembers ("com/galvorio/hms/support/api/entity/account/AccountConstant$APPTOUCHFLAG", typeof (AccountConstant.APPTOUCHFLAG));
		}
	}
}
