namespace Lorrerex.Solution.Leave.Api.Params
{
    public class LeaveDetailsParam
    {
        /// <summary>
        /// Filters the detail days by LinkId, the id of the leave application they belong to.
        /// </summary>
        public Querys Query = new Querys();

        public class Querys
        {
            public int? LinkId;
        }
    }
}
