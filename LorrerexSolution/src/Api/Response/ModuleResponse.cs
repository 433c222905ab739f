namespace Lorrerex.Solution.Api.Response
{
    /// <summary>
    /// One module the user may open.
    /// </summary>
    public class ModuleResponse
    {
        public string Key { get; set; }
        public string Module { get; set; }
        public string Image { get; set; }
    }
}
