/*
 * Holds thirteen string constants prefixed "hwid." that name operations. The class has no JNI
 * members of its own, so reading a constant never touches Java. AccountNaming repeats the same
 * names and values as separate constants rather than inheriting them, so a change to a value here
 * does not reach that class. CommonNamingConsts is an obsolete alias registered under the same
 * Java class name, and referencing it is a compile error.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Galvorio.Hms.Support.Api.Entity.Common {
	[global::Android.Runtime.Register ("com/galvorio/hms/support/api/entity/common/CommonNaming", DoNotGenerateAcw=true)]
	public abstract partial class CommonNaming : Java.Lang.Object {
		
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
		/// Internal, so only this assembly can derive from the abstract class, and nothing shown
		/// creates an instance. Callers read the values through the type name; for example
		/// CommonNaming.Singinbackend yields "hwid.signinbackend". The Register name
		/// "singinbackend" keeps that spelling, while the value is spelled "signinbackend". Each
		/// value is const, so it is copied into calling code at build time, and an edited string
		/// reaches callers only after they are rebuilt.
		/// </summary>
		internal CommonNaming ()
		{
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.galvorio.hms.support.api.entity.common']/class[@name='CommonNamingConsts']"
	[Obsolete ("Use the 'CommonNaming' type. This type will be removed in a future release.", true)]
	[global::Android.Runtime.Register ("com/galvorio/hms/support/api/entity/common/CommonNaming", DoNotGenerateAcw=true)]
	public abstract partial class CommonNamingConsts : Galvorio.Hms.Support.Api.Entity.Common.CommonNaming {
		
		/// <summary>
		/// The private constructor stops any other type from deriving from or creating
		/// CommonNamingConsts. It still inherits every constant, so CommonNamingConsts.Signout
		/// would name "hwid.signout", but the Obsolete error makes any reference fail to compile
		/// and points the caller to CommonNaming instead.
		/// </summary>
		private CommonNamingConsts ()
		{
		}
	}
}
