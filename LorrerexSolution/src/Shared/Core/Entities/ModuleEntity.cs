using Lorrerex.Misc.Attributes;

namespace Lorrerex.Solution.Shared.Core.Entities
{
    /// <summary>
    /// Derives naming conventions from Value. Every getter except HandlerName ignores its setter
    /// unless noted: FullName honours a set value, and the other setters only store fields that the
    /// getters never read.
    /// </summary>
    public class ModuleEntity
    {
        private string _fullName;
        private string _webName;
        private string _appName;
        private string _tokenName;
        private string _fullTokenName;
        private string _handler;
        private string _reportProviderName;
        private string _handlerName;

        [Field("Value")]
        public string Value { get; set; }

        [Field("Name")]
        public string Name { get; set; }

        [Field("FullName")]
        public string FullName
        {
            get { return GetFullName(); }
            set { _fullName = value; }
        }

        [Field("WebName")]
        public string WebName
        {
            get { return GetWebName(); }
            set { _webName = value; }
        }

        [Field("AppName")]
        public string AppName
        {
            get { return GetAppName(); }
            set { _appName = value; }
        }

        [Field("TokenName")]
        public string TokenName
        {
            get { return GetTokenName(); }
            set { _tokenName = value; }
        }

        [Field("FullTokenName")]
        public string FullTokenName
        {
            get { return GetFullTokenName(); }
            set { _fullTokenName = value; }
        }

        [Field("Handler")]
        public string Handler
        {
            get { return GetHandler(); }
            set { _handler = value; }
        }

        [Field("HandlerName")]
        public string HandlerName
        {
            get { return GetHandlerName(); }
            set { _handlerName = value; }
        }

        [Field("ReportProviderName")]
        public string ReportProviderName
        {
            get { return GetReportProviderName(); }
            set { _reportProviderName = value; }
        }




        /// <summary>
        /// "ePayroll" always returns the fixed eSolution name, even if FullName was set. Otherwise
        /// a set value wins. With nothing set, "Leave" gives "Lorrerex.Solution.Leave".
        /// </summary>
        private string GetFullName()
        {
            if (Value == "ePayroll")
                return "Lorrerex.eSolution.ePayroll";

            if (string.IsNullOrEmpty(_fullName))
                return $"Lorrerex.Solution.{Value}";

            return _fullName;
        }

        private string GetWebName()
        {
            if (Value == "ePayroll")
                return FullName; // ePayroll use .Web with base direacotry eSolution


            // With a dotted Value, the second segment moves after ".Web". For example, "HR.Leave"
            // gives "Lorrerex.Solution.HR.Leave", then "Lorrerex.Solution.HR", then
            // "Lorrerex.Solution.HR.Web.Leave". Replace removes every occurrence of ".Leave".
            // Segments after the second are ignored. A null Value throws here.
            if (Value.Contains("."))
            {
                var module = Value.Split(new[] { '.' });
                var modulename = FullName.Replace("." + module[1], "");
                return $"{modulename}.Web.{module[1]}";
            }


            return $"{FullName}.Web";
        }
        private string GetAppName()
        {
            return $"Lorrerex.Solution.Mobile.{Value}";

        }
        /// <summary>
        /// Dots are dropped, so "HR.Leave" gives "HRLeaveToken" and "Leave" gives "LeaveToken".
        /// Only the first two segments are used.
        /// </summary>
        private string GetTokenName()
        {
            if (Value == "ePayroll")
                return "PayrollToken";

            if (Value.Contains("."))
            {
                var splitValue = Value.Split(new[] { '.' });
                return $"{splitValue[0]}{splitValue[1]}Token";
            }
            return $"{Value}Token";

        }
        /// <summary>
        /// For "Leave" this gives "Lorrerex.Solution.Leave.Tokens.LeaveToken". Dotted values use
        /// the full FullName, giving "Lorrerex.Solution.HR.Leave.Tokens.HRLeaveToken".
        /// </summary>
        private string GetFullTokenName()
        {
            if (Value == "ePayroll")
                return $"{FullName}.{TokenName}";

            if (Value == "Claim")
                return $"{FullName}.Core.Tokens.{TokenName}"; // Claim has only one extra layer 


            if (Value.Contains("."))
            {
                var module = Value.Split(new[] { '.' });
                var modulename = FullName.Replace("." + module[1], "");
                return $"{FullName}.Tokens.{TokenName}";
            }

            return $"{FullName}.Tokens.{TokenName}";
        }
        /// <summary>
        /// Claim keeps its handlers under Business, and ePayroll uses SolutionProcess instead of a
        /// BaseHandler.
        /// </summary>
        private string GetHandler()
        {

            if (Value == "ePayroll")
                return $"{FullName}.Core.SolutionProcess";

            if (Value == "Claim")
                return $"{FullName}.Business.Handlers.BaseHandler";

            return $"{FullName}.Handlers.BaseHandler";
        }
        /// <summary>
        /// The only getter besides FullName that returns a set value. When it is null or empty, it
        /// falls back to FullName.
        /// </summary>
        private string GetHandlerName()
        {
            if (!string.IsNullOrEmpty(_handlerName))
                return _handlerName;

            return FullName;
        }
        /// <summary>
        /// For "Leave" this gives "Lorrerex.Solution.Leave.Reports.ReportProvider". Claim adds the
        /// Business layer.
        /// </summary>
        private string GetReportProviderName()
        {
            if (Value == "Claim")
                return $"{FullName}.Business.Reports.ReportProvider";


            return $"{FullName}.Reports.ReportProvider";
        }
    }
}
