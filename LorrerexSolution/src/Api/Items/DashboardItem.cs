/*
 * Holds one dashboard entry as settable strings, including a long and a short title, with no
 * logic.
 */
namespace Lorrerex.Solution.Api.Items
{
    public class DashboardItem
    {
        public string Module { get; set; }
        public string Role { get; set; }
        public string Text { get; set; }
        public string Argument { get; set; }
        public string Title { get; set; }
        public string ShortTitle { get; set; }
    }
}
