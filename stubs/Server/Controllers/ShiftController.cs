// Stand-in for the backend Web API: the work groups and their shifts, as pickers.
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.TimeSheet.Api.Request;

namespace Stubs.Server.Controllers
{
    public class ShiftController : BaseController
    {
        /// <summary>
        /// The work groups; the one asked for, else the employee's own, is selected.
        /// </summary>
        public CodeResponse GetWorkGroup(WorkGroupRequest request)
        {
            Auth(request);
            string selected = !string.IsNullOrEmpty(request.WorkGroup) ? request.WorkGroup
                : Store.EmpShifts.TryGetValue(request.EmpNo ?? "", out var usual) ? usual.WorkGroup : null;
            return Picker(Store.WorkGroups.Select(w => new OptionItem { Text = w.Text, Value = w.Value }), selected, request.WithAll);
        }

        /// <summary>
        /// The shifts of a work group (all shifts without one); the one asked for is selected.
        /// </summary>
        public CodeResponse GetShift(ShiftRequest request)
        {
            Auth(request);
            var shifts = Store.Shifts
                .Where(s => string.IsNullOrEmpty(request.WorkGroup) || s.WorkGroup == request.WorkGroup)
                .GroupBy(s => s.Shift).Select(g => g.First())
                .Select(s => new OptionItem { Text = $"{s.Shift} ({s.TimeIn:hh\\:mm} - {s.TimeOut:hh\\:mm})", Value = s.Shift });
            return Picker(shifts, request.Shift, request.WithAll);
        }

        private static CodeResponse Picker(IEnumerable<OptionItem> items, string selected, bool withAll)
        {
            var options = new List<OptionItem>();
            if (withAll) options.Add(new OptionItem { Text = "All", Value = "" });
            options.AddRange(items);
            return Ok(new CodeResponse { Picker = new PickerItem { Options = options, SelectedIndex = options.FindIndex(o => !string.IsNullOrEmpty(selected) && o.Value == selected) } });
        }
    }
}
