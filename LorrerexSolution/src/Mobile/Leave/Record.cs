/*
 * Shows one leave record in a Xamarin.Forms page, lets a supervisor approve or reject it, and
 * lists its detail lines. One constructor takes a record that is already loaded. The other takes a
 * transaction id and employee number, and the record is fetched the first time the page appears.
 * OnAppearing loads once: it fetches the record if needed, fills the labels, then binds the
 * details. Approve and reject each raise Succeeded with the employee number as sender. They then
 * return to the previous page when one is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lorrerex.Solution.Leave.Api.Items;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Lorrerex.Solution.Leave.Api.Request;
using Lorrerex.Solution.Leave.Api.Params;
using Lorrerex.Solution.Leave.Api.Response;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Misc;
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Params;
using Lorrerex.Solution.Api.Request;

namespace Lorrerex.Solution.Mobile.Leave
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Record : BaseContentPage
    {
        /// <summary>
        /// Set by the first constructor or by GetLeaveItem; it stays null when the lookup finds no
        /// record.
        /// </summary>
        LeaveItem _leave;
        /// <summary>
        /// Only the id-based constructor sets this, and its presence is what makes OnAppearing
        /// fetch the record.
        /// </summary>
        int? _transId;
        string _empNo;
        bool _isInbox;

        public event EventHandler Succeeded;
        public Record(LeaveItem leave, bool isInbox, Type previousPage)
        {
            InitializeComponent();
            _isInbox = isInbox;
            _leave = leave;
            this.PreviousPage = previousPage;
            this.OnFirstLoad = true;
        }

        public Record(int transId, string empNo, Type previousPage)
        {
            InitializeComponent();
            _transId = transId;
            _empNo = empNo;
            this.PreviousPage = previousPage;
            this.OnFirstLoad = true;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            this.IsLoading = true;

            // The guard keeps the page from reloading when it reappears after the attachment or
            // reason page is popped.
            if (this.OnFirstLoad == true)
            {
                if (this._transId.HasValue)
                    _leave = await GetLeaveItem();

                // Called even when _leave is null; InitControls then returns without touching the
                // controls.
                InitControls();

                if (_leave != null)

                    await BindDetails();

                this.OnFirstLoad = false;
            }

            this.IsLoading = false;
        }


        void imgAttachment_Clicked(object sender, EventArgs args)
        {
            if (!string.IsNullOrEmpty(_leave.AttachmentUrl))
            {
                var page = new App.Download(_leave.AttachmentUrl, true) { Title = "Attachment" };
                Navigation.PushAsync(page);
            }
        }

        async void btnApprove_Clicked(object sender, EventArgs e)
        {
            this.IsLoading = true;

            await DoAction("Approve", new List<int> { _leave.Id.ToInt() }, "");
            // The sender passed to subscribers is the employee number string, not this page.
            OnSucceeded(_leave.EmpNo);
            await DisplayAlert("Alert", "Record approved.", "OK");

            this.IsLoading = false;

            if (this.PreviousPage != null)
                await Navigation.PopAsync();
        }

        async void btnReject_Clicked(object sender, EventArgs e)
        {
            var page = new App.Reason("Reject", new List<int> { _leave.Id.ToInt() });
            // Runs only when the reason page raises OnAction, whose sender is cast to the
            // ActionRequest to submit. After the action, details are rebound before any pop.
            page.OnAction += new EventHandler(
            async (s, re) =>
            {
                this.IsLoading = true;

                await OnAction((ActionRequest)s);
                OnSucceeded(_leave.EmpNo);
                await BindDetails();

                this.IsLoading = false;

                if (this.PreviousPage != null)
                    await Navigation.PopAsync();
            }
            );
            await Navigation.PushAsync(page);
        }


        void InitControls()
        {
            if (this._leave == null)
                return;

            lblEmpName.Text = _leave.EmpName;
            valLeaveCode.Text = _leave.LeaveCodeText;
            lblDays.Text = _leave.UnitText;
            valRef.Text = _leave.Reference;
            valRemark.Text = _leave.Remark;
            valSupRemark.Text = _leave.SupRemark;
            valApproverBy.Text = _leave.Approver;
            valSubmitDate.Text = _leave.AppliedDate.ToShortDateString();

            if (!string.IsNullOrEmpty(_leave.Attachment))
            {
                slAttachment.IsVisible = true;
                imgAttach.IsVisible = true;
            }

            // Buttons appear only from the inbox for a "sup" role, on a pending ("P") record or an
            // approved ("A") record of type "C". For example, status "A" with type "C" shows them,
            // while "A" with any other type hides them.
            slApprovalButtons.IsVisible = (_isInbox && BaseApp.SignIn.Current.Role == "sup" && (_leave.Status == "P" || (_leave.Status == "A" && _leave.Type == "C")));

            if (this.PreviousPage == typeof(Lorrerex.Solution.Mobile.Leave.Calendar))
                slApprovalButtons.IsVisible = false;
        }

        async Task<LeaveItem> GetLeaveItem()
        {
            LeaveParam prm = new LeaveParam()
            {
                Query = { Id = this._transId, EmpNo = this._empNo },
                OrderBy = LeaveParam.OrderBys.EmpNo_StartDate
            };

            LeaveResponse response = await GetLeave(prm);

            // With no match the user is told, the page is popped and null is returned, so
            // OnAppearing skips BindDetails.
            if (response.Leaves.Count == 0)
            {
                await DisplayAlert("Alert", "Leave record not exists. It has been deleted from the system.", "OK");
                await Navigation.PopAsync();
                return null;
            }

            // Takes the first match under the employee-number and start-date ordering.
            return response.Leaves[0];
        }

        protected async Task BindDetails()
        {
            try
            {
                LeaveDetailsParam prm = new LeaveDetailsParam()
                {
                    Query = { LinkId = _leave.Id.ToInt() }
                };

                var response = await GetDetails(prm);

                lvDetails.ItemsSource = response.Details;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        void OnSucceeded(string empNo)
        {
            if (Succeeded != null)
                Succeeded(empNo, EventArgs.Empty);
        }


        public async Task<LeaveDetailsResponse> GetDetails(LeaveDetailsParam param)
        {
            LeaveDetailsRequest request = new LeaveDetailsRequest
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                LeaveDetailsParam = param
            };

            string json = await this.BaseService.GetContent("Leave", "GetLeaveDetails", request);
            // The JSON is parsed generically first, then converted to the typed response.
            dynamic response = ((dynamic)JsonConvert.DeserializeObject(json)).ToObject<LeaveDetailsResponse>();
            return response;
        }
    }
}
