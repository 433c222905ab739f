/*
 * Holds string constants that name operations and has no JNI members of its own. It has five
 * account-level names prefixed "account." and thirteen names prefixed "hwid." whose values match
 * those in CommonNaming one for one. AccountNaming derives from Java.Lang.Object, not from
 * CommonNaming, so the thirteen are separate constants: changing a value in one class leaves the
 * other unchanged, and both must be edited to keep them equal. AccountNamingConsts is an obsolete
 * alias registered under the same Java class name.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Galvorio.Hms.Support.Api.Entity.Account {
	[global::Android.Runtime.Register ("com/galvorio/hms/support/api/entity/account/AccountNaming", DoNotGenerateAcw=true)]
	public abstract partial class AccountNaming : Java.Lang.Object {
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.galvorio.hms.support.api.entity.account']/class[@name='AccountNaming']/field[@name='REVOKE_ACCESS_ACCOUNT']"
		[Register ("revokeAccessAccount")]
		public const string RevokeAccessAccount = "account.revokeAccess";
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.galvorio.hms.support.api.entity.account']/class[@name='AccountNaming']/field[@name='SIGNIN_ACCOUNT']"
		[Register ("signinAccount")]
		public const string SigninAccount = "account.signin";
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.galvorio.hms.support.api.entity.account']/class[@name='AccountNaming']/field[@name='SIGNIN_INTENT_ACCOUNT']"
		[Register ("signinIntentAccount")]
		public const string SigninIntentAccount = "account.signinintent";
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.galvorio.hms.support.api.entity.account']/class[@name='AccountNaming']/field[@name='SIGNOUT_ACCOUNT']"
		[Register ("signoutAccount")]
		public const string SignoutAccount = "account.signout";
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.galvorio.hms.support.api.entity.account']/class[@name='AccountNaming']/field[@name='SILENT_SIGN_IN_ACCOUNT']"
		[Register ("silentSignInAccount")]
		public const string SilentSignInAccount = "account.silentSignIn";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.galvorio.hms.support.api.entity.common']/class[@name='CommonNaming']/field[@name='LOGIN_INTENT']"
		[Register ("loginIntent")]
		public const string LoginIntent = "hwid.loginintent";
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.galvorio.hms.support.api.entity.common']/class[@name='CommonNaming']/field[@name='QUERY_ACCOUNT_INFO']"
		[Register ("queryAccountInfo")]
		public const string QueryAccountInfo = "hwid.queryAccountInfo";
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.galvorio.hms.support.api.entity.common']/class[@name='CommonNaming']/field[@name='QUERY_REAL_NAME_INFO']"
		[Register ("queryRealNameInfo")]
		public const string QueryRealNameInfo = "hwid.queryRealNameInfo";
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.galvorio.hms.support.api.entity.common']/class[@name='CommonNaming']/field[@name='QUERY_SHIPPING_ADDRESS']"
		[Register ("queryShippingAddress")]
		public const string QueryShippingAddress = "hwid.queryShippingAddress";
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.galvorio.hms.support.api.entity.common']/class[@name='CommonNaming']/field[@name='REVOKE_ACCESS']"
		[Register ("revokeAccess")]
		public const string RevokeAccess = "hwid.revokeAccess";
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.galvorio.hms.support.api.entity.common']/class[@name='CommonNaming']/field[@name='SIGN_IN_BY_QR_CODE']"
		[Register ("signInByQrCode")]
		public const string SignInByQrCode = "hwid.signInByQrCode";
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.galvorio.hms.support.api.entity.common']/class[@name='CommonNaming']/field[@name='SIGNIN']"
		[Register ("signin")]
		public const string Signin = "hwid.signin";
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.galvorio.hms.support.api.entity.common']/class[@name='CommonNaming']/field[@name='SIGNIN_INTENT']"
		[Register ("signinIntent")]
		public const string SigninIntent = "hwid.signinintent";
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.galvorio.hms.support.api.entity.common']/class[@name='CommonNaming']/field[@name='SIGNOUT']"
		[Register ("signout")]
		public const string Signout = "hwid.signout";
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.galvorio.hms.support.api.entity.common']/class[@name='CommonNaming']/field[@name='SILENTSIGNIN']"
		[Register ("silentSignIn")]
		public const string SilentSignIn = "hwid.silentSignIn";
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.galvorio.hms.support.api.entity.common']/class[@name='CommonNaming']/field[@name='SINGINBACKEND']"
		[Register ("singinbackend")]
		public const string Singinbackend = "hwid.signinbackend";
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.galvorio.hms.support.api.entity.common']/class[@name='CommonNaming']/field[@name='START_QR_LOGIN']"
		[Register ("startQrLogin")]
		public const string StartQrLogin = "hwid.startQrLogin";
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.galvorio.hms.support.api.entity.common']/class[@name='CommonNaming']/field[@name='START_SMS_RETRIEVER']"
		[Register ("startSmsRetriever")]
		public const string StartSmsRetriever = "hwid.startSmsRetriever";
		
		/// <summary>
		/// Internal, so only code in this assembly can derive from the abstract class, and nothing
		/// shown creates an instance. Callers read the constants through the type name; for example
		/// AccountNaming.SigninAccount yields "account.signin" and AccountNaming.Signin yields
		/// "hwid.signin". Because each value is const, it is copied into calling code at build
		/// time, so an edited string reaches callers only after they are rebuilt.
		/// </summary>
		internal AccountNaming ()
		{
		}
	}
	
	[Obsolete ("Use the 'AccountNaming' type. This type will be removed in a future release.", true)]
	[global::Android.Runtime.Register ("com/galvorio/hms/support/api/entity/account/AccountNaming", DoNotGenerateAcw=true)]
	public abstract partial class AccountNamingConsts : Galvorio.Hms.Support.Api.Entity.Account.AccountNaming {
		
		/// <summary>
		/// The Obsolete attribute has error set to true, so any reference to AccountNamingConsts
		/// fails to compile and directs the caller to AccountNaming. The private constructor stops
		/// other types from deriving from it or creating it. It still inherits every constant, so
		/// AccountNamingConsts.Signin would name the same "hwid.signin" value.
		/// </summary>
		private AccountNamingConsts ()
		{
		}
	}
}
