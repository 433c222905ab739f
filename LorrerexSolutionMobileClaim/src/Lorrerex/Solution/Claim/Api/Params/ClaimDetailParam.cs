namespace Lorrerex.Solution.Claim.Api.Params
{
    /// <summary>
    /// Names the claim whose details are read. Query starts as an empty Querys instance.
    /// </summary>
    public class ClaimDetailParam
    {
        public Querys Query = new Querys();

        public class Querys
        {
            public string EmpNo;
            public string TransNo;
            public string ClaimCode;
        }
    }
}
