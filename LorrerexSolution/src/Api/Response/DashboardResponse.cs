/*
 * Returns dashboard items in an ObservableCollection, which bound lists watch for added or removed
 * items.
 */
using System.Collections.ObjectModel;
using Lorrerex.Solution.Api.Items;

namespace Lorrerex.Solution.Api.Response
{
    public class DashboardResponse : BaseResponse
    {
        public ObservableCollection<DashboardItem> Dashboards { get; set; }
    }
}
