/*
 * Returns employees in an ObservableCollection that a list can bind to directly.
 */
using System.Collections.ObjectModel;
using Lorrerex.Solution.Api.Items;

namespace Lorrerex.Solution.Api.Response
{
    public class EmpResponse : BaseResponse
    {
        public ObservableCollection<EmpItem> Emps { get; set; }
    }
}
