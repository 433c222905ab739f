/*
 * String constants for the payslip API's controller names, action names and a token key. They are
 * grouped in nested structs, so callers write paths such as
 * Controllers.Actions.PaySlip.GetPaySlip.
 */
namespace Lorrerex.Solution.PaySlip.Api
{
    public class Resource
    {
        public Resource() { }

        public struct Controllers
        {
            public const string PaySlip = "PaySlip";
            public const string TwoFa = "_2Fa";
            public const string PaySlipPage = "PaySlipPage";
            /// <summary>
            /// These action groups are not tied to a controller in code. Page and PaySlip both hold
            /// the value "GetPaySlip".
            /// </summary>
            public struct Actions
            {
                public struct Page
                {
                    public const string GetPaySlip = "GetPaySlip";
                }
                public struct PaySlip
                {
                    public const string GetPaySlip = "GetPaySlip";
                    public const string GetYearMonthCycle = "GetYearMonthCycle";
                    public const string ValidatePassword = "ValidatePassword";
                    public const string CreateTransNo = "CreateTransNo";
                    public const string GetPaySlipCodes = "GetPaySlipCodes";
                }
                public struct TwoFa
                {
                    /// <summary>
                    /// The constant is named Send, but its value is "Get".
                    /// </summary>
                    public const string Send = "Get";
                    public const string Match = "Match";
                    public const string Is2FA = "Is2FA";
                }
            }
        }

        public struct TokenKeys
        {
            public struct PaySlip
            {
                public const string TwoFa = "TwoFA";
            }
        }
    }
}
