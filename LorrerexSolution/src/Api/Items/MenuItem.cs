namespace Lorrerex.Solution.Api.Items
{
    /// <summary>
    /// A module menu entry for one role. Tag names the page that Index opens for it.
    /// </summary>
    public class MenuItem
    {
        public string ItemName { get; set; }
        public string ItemUrl { get; set; }
        public string ImgUrl { get; set; }
        public string Role { get; set; }
        public string RoleText { get; set; }
        public string Tag { get; set; }
        public string EmpNo { get; set; }
        public string Status { get; set; }
    }
}
