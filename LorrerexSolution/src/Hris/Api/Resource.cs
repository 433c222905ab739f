/*
 * Named string constants for the festival loan API. The controller name and action names are
 * passed as a pair when a request is sent, as BaseContentPage.DoAction does with
 * Controllers.FestivalLoan, and StatusText holds the approval status labels.
 */
using Lorrerex.Solution.Shared;
using Lorrerex.Solution.Hris.Core;

namespace Lorrerex.Solution.Hris.Api
{
    /// <summary>
    /// Inherits the module's Roles, Pages and Page keys from Core.Resource, so both the API names
    /// and the module names can be reached through this one class.
    /// </summary>
    public class Resource : Core.Resource
    {
        public struct Controllers
        {
            public const string FestivalLoan = "FestivalLoan";

            #region Actions
            public struct Actions
            {
               /// <summary>
               /// The values here are the action argument that goes with Controllers.FestivalLoan,
               /// for example Approve or Submit.
               /// </summary>
               public struct FestivalLoan
               {
                    public const string GetEmpLoans = "GetEmpLoans";
                    public const string GetHRApprovalLoans = "GetHRApprovalLoans";
                    public const string Approve = "Approve";
                    public const string Reject = "Reject";
                    public const string ValidateApply = "ValidateApply";
                    public const string InitApply = "InitApply";
                    public const string Submit = "Submit";
                }
            }

            #endregion
        }

        #region ApprovalDescription
        public struct ApprovalDescription
        {
            public struct StatusText
            {
                public const string Pending = "Pending";
                public const string Approved = "Approved";
                public const string Rejected = "Rejected";
            }
        }

        #endregion
    }
}
