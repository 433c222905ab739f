/*
 * Reports an outcome through a nullable Status. Zero or more is Ok, above zero is Success, and
 * null makes both false.
 */
namespace Lorrerex.Solution.Shared.Items
{
    public struct ResultItem
    {
        public bool Ok
        {
            get { return Status >= 0; }
        }

        public bool Success
        {
            get { return Status > 0; }
        }

        public int? Status { get; set; }
        public string Message { get; set; }
        public string Remark { get; set; }
    }
}
