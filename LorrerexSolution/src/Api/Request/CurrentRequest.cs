namespace Lorrerex.Solution.Api.Request
{
    /// <summary>
    /// The signed-in user's context: the chosen module and role, and who is asking.
    /// </summary>
    public class CurrentRequest
    {
        public string Role { get; set; }
        public string Module { get; set; }
        public string EmpNo { get; set; }
        public string EmpName { get; set; }
        public string FlowType { get; set; }
        public string Language { get; set; }
    }
}
