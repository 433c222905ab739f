namespace Lorrerex.Solution.EEA.Api.Params
{
    public class EEAParam
    {
        /// <summary>
        /// Query is created up front so callers can set filters without a null check.
        /// </summary>
        public Querys Query = new Querys();

        public class Querys
        {
            /// <summary>
            /// All filters are strings and are sent as given; Type is the form type's key.
            /// </summary>
            public string EmpNo;
            public string Year;
            public string Password;
            public string Type;
        }
    }
}
