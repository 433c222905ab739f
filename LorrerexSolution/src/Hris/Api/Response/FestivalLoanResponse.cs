/*
 * Reply that carries a list of festival loan rows along with the base success result.
 */
using System.Collections.ObjectModel;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Hris.Api.Items;

namespace Lorrerex.Solution.Hris.Api.Response
{
    public class FestivalLoanResponse : BaseResponse
    {
        public FestivalLoanResponse() { }

        public FestivalLoanResponse(bool success) : base(success) { }

        public ObservableCollection<FestivalLoanItem> festivalLoans { get; set; }
    }
}
