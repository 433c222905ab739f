// Stand-in for the backend Web API: how the overtime request and duty roster pages set up their controls.
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.TimeSheet.Api.Request;

namespace Stubs.Server.Controllers
{
    public partial class TimeSheetPageController : BaseController
    {
        /// <summary>
        /// Duty roster: the shift picker and the Update Shift button for those who may change the
        /// roster (not plain employees), and whether past days may be changed.
        /// </summary>
        public PageResponse GetDuty(ShiftRequest request)
        {
            Session session = Auth(request);
            bool edits = Role(session, request) != "emp";
            var response = Ok(new PageResponse());
            var shifts = Store.Shifts.Select(s => s.Shift).Distinct().Select(s => new OptionItem { Text = s, Value = s }).ToList();
            response.Controls["Shift"] = new ControlItem { Label = "Shift", Visible = edits, Picker = new PickerItem { Options = shifts } };
            response.Controls["Save"] = new ControlItem { Label = "Update Shift", Visible = edits };
            response.Token["CalEditBackDate"] = Store.OtReqTokens["CalEditBackDate"];
            return response;
        }

        /// <summary>
        /// Overtime request: "1" asks for the hours as hour and minute boxes instead of time in and out.
        /// </summary>
        public PageResponse GetOtReq(OtReqRequest request)
        {
            Auth(request);
            var response = Ok(new PageResponse());
            response.Token["HoursDuration"] = Store.OtReqTokens["HoursDuration"];
            return response;
        }
    }
}
