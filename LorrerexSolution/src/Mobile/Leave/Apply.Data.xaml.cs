/*
 * Loads a leave application form's settings from the server, shows them on the page, and posts the
 * filled form back. BindControls gets control settings from GetControls for the current employee
 * and leave code. It then shows, hides and fills rows, entitlement figures and one generated
 * picker per approver group. BindDetails fetches per-day details into _details, which DoSubmit
 * later sends. Submit calls DoSubmit, which reads the form back into an ApplyRequest, requires a
 * choice in the first approver picker, and posts it. The fetches share page state: EmpNo,
 * LeaveCode, RecordId, both date pickers and the OnFirstLoad, OnEdit and OnChange flags.
 */
using Newtonsoft.Json;
using Plugin.Share;
using Plugin.Share.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Lorrerex.Misc;
using Messages = Lorrerex.Solution.Api.Resource.Message;
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Leave.Api.Items;
using Lorrerex.Solution.Leave.Api.Request;
using Lorrerex.Solution.Leave.Api.Response;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.Mobile.App.CustomRenderer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.Leave
{    
    public partial class Apply : BaseContentPage
    {
        #region BindControls
        /// <summary>
        /// Does nothing until both EmpNo and LeaveCode are set. Any exception thrown while fetching
        /// or reading the response is shown as an alert instead of being rethrown.
        /// </summary>
        public async Task BindControls()
        {
            if (string.IsNullOrEmpty(EmpNo)) return;
            if (string.IsNullOrEmpty(LeaveCode)) return;
            try
            {
                ApplyPageResponse response = await GetControls(EmpNo, LeaveCode);
                if (response == null) return;

                InitLabel(response, "Emp", lblEmployee, slEmployee);
                InitLabel(response, "Leave", lblLeave, slLeave);
                InitPicker(response, "Relation", pRelation, lblRelation, slRelation);
                InitPicker(response, "Child", pChild, lblChild, slChild);
                InitLabel(response, "Date", lblDate, slDate);
                InitDatePicker(response, "StartDate", dpStartDate, lblDate, slDate);
                InitDatePicker(response, "EndDate", dpEndDate, lblDate, slDate);
                InitLabel(response, "Day", lblDuration, slDuration);
                InitEntry(response, "Reference", txtReference, lblReference, slReference);
                InitEntry(response, "Remark", txtReason, lblReason, slReason);
                InitLabel(response, "Approvers", lblApprover, valApprover, slApprover);
                InitButton(response, "Save", btnSubmit, slSubmit);

                // After InitLabel runs, the attachment row is reset to hidden and empty. It is
                // shown only when InputAttach is visible, and the file icon only when that control
                // carries a file name.
                InitLabel(response, "InputAttach", lblAttachFile, slAttachment);
                slAttachment.IsVisible = false;
                lblAttachFile.Text = "";
                imgAttach.IsVisible = false;
                if (response.Controls["InputAttach"].Visible)
                {
                    slAttachment.IsVisible = true;
                    lblAttachFile.Text = response.Controls["InputAttach"].Value.ToTrim();
                    imgAttach.IsVisible = !string.IsNullOrEmpty(lblAttachFile.Text);
                }

                // Hour is checked after Day, so when both are visible the duration label shows the
                // Hour label.
                slDuration.IsVisible = true;
                if (response.Controls["Day"].Visible) lblDuration.Text = response.Controls["Day"].Label;
                if (response.Controls["Hour"].Visible) lblDuration.Text = response.Controls["Hour"].Label;

                // The entitlement labels are cleared first so figures from a previous leave code
                // don't stay on screen when Entitlement is null.
                lblYtd.Text = "";
                lblBf.Text = "";
                lblEnt.Text = "";
                lblTaken.Text = "";
                lblBalance.Text = "";
                if (response.Entitlement != null)
                {
                    lblYtd.Text = response.Entitlement.Total.ToTrim();
                    lblBf.Text = response.Entitlement.Bf.ToTrim();
                    lblEnt.Text = response.Entitlement.Entitle.ToTrim();
                    lblTaken.Text = response.Entitlement.Taken.ToTrim();
                    lblBalance.Text = response.Entitlement.Balance.ToTrim();
                }

                // With no lieu balance the column width becomes "0", which collapses its layout
                // space as well as hiding the icon and label.
                var hasLieu = response.LieuBal.HasValue;
                imgLieu.IsVisible = hasLieu;
                lblLieu.IsVisible = hasLieu;
                LieuColWidth = hasLieu ? "*" : "0";
                if (response.LieuBal.HasValue) lblLieu.Text = response.LieuBal.ToTrim();

                btnSubmit.Text = btnSubmit.Text.ToUpper();


                slApprover.IsVisible = true;
                slSelfSelect.IsVisible = false;
                // Clearing the generated pickers stops a repeated bind, such as after a date
                // change, from stacking duplicate groups.
                slSelfSelect.Children.Clear();
                lblSelectType.Text = "";
                // Cover-duty groups are added first and self-select groups are appended after
                // them. When SelfSelect's Value is "Cdo" (case-insensitive), only the cover-duty
                // list is used. A self-select list replaces the fixed approver row.
                if (response.Controls["SelfSelect"].Visible || response.Controls["Cdo"].Visible)
                {
                    object value = null;
                    slSelfSelect.IsVisible = true; 
                    ObservableCollection<ApproversItem> items = new ObservableCollection<ApproversItem>();
                    if (response.Controls["Cdo"].Visible)
                    {
                        lblSelectType.Text = response.Controls["Cdo"].Value.ToTrim();
                        value = response.Controls["Cdo"].Value2;

                        items = JsonConvert.DeserializeObject<ObservableCollection<ApproversItem>>(value.ToTrim());
                    }

                    if (response.Controls["SelfSelect"].Visible && string.Compare(response.Controls["SelfSelect"].Value.ToTrim(), "Cdo", true) != 0)
                    {
                        slApprover.IsVisible = false;
                        value = response.Controls["SelfSelect"].Value2;
                        var itms = JsonConvert.DeserializeObject<ObservableCollection<ApproversItem>>(value.ToTrim());
                        foreach (var i in itms)
                            items.Add(i);
                    }

                    // Numbering starts at 1, giving ClassIds "pAppr1", "pAppr2" and so on, and
                    // DoSubmit finds the pickers by that prefix. For example, one cover-duty group
                    // and two self-select groups give pAppr1 to pAppr3, and pAppr1 is the
                    // cover-duty picker.
                    var c = 1;
                    foreach (var item in items)
                    {
                        var lbl = new Label() { Style = BaseApp.Resources["entryLabel"] as Style, Text = item.Description };
                        slSelfSelect.Children.Add(lbl);
                        var ctrl = new PickerLine()
                        {
                            ItemsSource = item.Data,
                            IsEnabled = true,
                            BorderColor = Color.Black,
                            ItemDisplayBinding = new Binding("Text"),
                            ClassId = "pAppr" + c.ToString(),
                        };
                        // A saved choice is preselected only when some item in Data has exactly
                        // that Value; otherwise the picker starts empty.
                        if (!string.IsNullOrEmpty(item.SelectedValue))
                            if (item.Data.Where(a => a.Value == item.SelectedValue).Any())
                                ctrl.SelectedItem = item.Data.Where(a => a.Value == item.SelectedValue).FirstOrDefault();
                        c++;
                        slSelfSelect.Children.Add(ctrl);
                    }
                }

                // The fixed approver text is filled only when no self-select list hid the row
                // above.
                if (slApprover.IsVisible)
                {
                    lblApprover.Text = response.Controls["Approvers"].Label;
                    valApprover.Text = response.Controls["Approvers"].Value.ToTrim();
                }

                slCC.IsVisible = response.Controls["Cc"].Visible;
                // The Cc label and tick are reset only on first load or a leave code change, so a
                // user's tick survives later date changes.
                if (OnFirstLoad || OnChangeLeaveCode)
                {
                    lblCC.Text = response.Controls["Cc"].Label;
                    chkCC.IsChecked = response.Controls["Cc"].Value.ToBoolean();
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }
        #endregion

        #region BindDetails
        /// <summary>
        /// Sends the same employee, leave code, dates, record id and change flags as GetControls.
        /// It stores the returned details in _details for DoSubmit, then calls BindUnit to show
        /// them.
        /// </summary>
        private async Task BindDetails()
        {
            if (string.IsNullOrEmpty(EmpNo)) return;
            if (string.IsNullOrEmpty(LeaveCode)) return;
            var json = String.Empty;
            try
            {
                var response = await GetDetails(EmpNo, LeaveCode, dpStartDate.Date, dpEndDate.Date, RecordId, OnFirstLoad, OnEdit, OnChangeLeaveCode, OnChangeStartDate, OnChangeEndDate);
                _details = response.Details;
                BindUnit();
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message + "Json Value : " + json, "OK");
            }
        }
        #endregion

        /// <summary>
        /// Raises Succeeded with the employee number passed as the sender.
        /// </summary>
        private void OnSucceeded(string empNo)
        {
            Succeeded?.Invoke(empNo, EventArgs.Empty);
        }

        public async Task Submit()
        {
            try
            {
                IsLoading = true;
                var reponse = await DoSubmit();
                // Loading is cleared here on the normal path. An exception from DoSubmit goes
                // to the catch block, which clears it before the alert.
                IsLoading = false;
                // A failed result keeps the form open with the server's message. Only success
                // shows popupImageView.
                if (!reponse.Result.Ok)
                {
                    await DisplayAlert("Alert", reponse.Result.Message, "OK");
                    return;
                }
                popupImageView.IsVisible = true;
            }
            catch (Exception ex)
            {
                IsLoading = false;
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        #region Services
        /// <summary>
        /// Get apply page controls
        /// </summary>
        /// <param name="empNo"></param>
        /// <param name="leaveCode"></param>
        /// <returns></returns>
        public async Task<ApplyPageResponse> GetControls(string empNo, string leaveCode)
        {           
            // The date pickers and change flags are sent along so the server can return controls
            // that match what the user just changed.
            var request = new ApplyRequest()
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                EmpNo = empNo,
                LeaveCode = leaveCode,
                StartDate = dpStartDate.Date,
                EndDate = dpEndDate.Date,
                Id = RecordId,
                OnFirstLoad = OnFirstLoad,
                OnEdit = OnEdit,
                OnChangeLeaveCode = OnChangeLeaveCode,
                OnChangeStartDate = OnChangeStartDate,
                OnChangeEndDate = OnChangeEndDate,
            };
            // The JSON is parsed into a dynamic object first and then converted to
            // ApplyPageResponse with ToObject.
            var json = await BaseService.GetContent("LeavePage", "GetApply", request);
            dynamic obj = JsonConvert.DeserializeObject(json);
            ApplyPageResponse response = obj.ToObject<ApplyPageResponse>();
            return response;
        }

        /// <summary>
        /// Submit leave application
        /// </summary>
        /// <returns></returns>
        public async Task<BaseResponse> DoSubmit()
        {
            // The employee number is read from lblEmpNo's text and the leave code from ddlLeave's
            // selection, not from the EmpNo and LeaveCode properties. The CC tick is sent as text.
            var request = new ApplyRequest()
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                Id = RecordId,
                EmpNo = lblEmpNo.Text,
                
                LeaveCode = ((OptionItem)ddlLeave.SelectedItem).Value,
                StartDate = dpStartDate.Date,
                EndDate = dpEndDate.Date,
                Reference = txtReference.Text,
                Remark = txtReason.Text,
                Details = _details,
                CcChecked = chkCC.IsChecked.ToTrim()                
            };

            // Child and relation are sent only when their row is shown and something is picked. A
            // SelectedIndex of -1 means nothing is picked.
            if (slChild.IsVisible)
                if (pChild.SelectedIndex > -1) request.Child = (((OptionItem)(pChild.SelectedItem)).Value);
            
            if (slRelation.IsVisible)
                if (pRelation.SelectedIndex > -1) request.Relation = (((OptionItem)(pRelation.SelectedItem)).Value);

            // The attachment name is sent only when the attachment row is visible.
            if (slAttachment.IsVisible) request.Attachment = lblAttachFile.Text.Trim();
            // Both approver fields start as null, so they are left unset unless the loop below
            // fills them.
            request.Cdo = null;
            request.SelfSelect = null;
            if (slSelfSelect.IsVisible)
            {
                // Here the count starts at 0 and follows the child order, so c == 0 is the first
                // generated picker (pAppr1). The labels between pickers are skipped by the ClassId
                // check.
                var c = 0;
                var apprs = new List<string>();
                foreach (var i in slSelfSelect.Children)
                {
                    if (!string.IsNullOrEmpty(i.ClassId) && i.ClassId.Contains("pAppr"))
                    {
                        var ctrl = (PickerLine)i;
                        // An empty first picker ends the submit without calling the server. It
                        // returns a Status -1 response whose message names cover duty when
                        // lblSelectType is exactly "CDO", and approver 1 otherwise. Submit shows
                        // that message when Result.Ok is false.
                        if ((LstItem)ctrl.SelectedItem == null && c == 0)
                        {
                            var r = new BaseResponse();
                            r.Result.Status = -1;
                            r.Result.Message = "";
                            if (lblSelectType.Text == "CDO")
                                r.Result.Message = string.Format(Messages.Alert.RequireSelect, "cover duty");
                            else
                                r.Result.Message = string.Format(Messages.Alert.RequireSelect, "approver 1");
                            return r;
                        }
                        else
                        {
                            if ((LstItem)ctrl.SelectedItem != null)
                            {
                                // In CDO mode the first picker's value goes to Cdo and the rest go
                                // to the approver list; otherwise every picked value goes to the
                                // list. Later empty pickers are skipped. For example, CDO pickers
                                // A, B and an empty C give Cdo = A and SelfSelect = [B].
                                if (lblSelectType.Text == "CDO" && c == 0)
                                    request.Cdo = ((LstItem)ctrl.SelectedItem).Value;
                                else
                                    apprs.Add(((LstItem)ctrl.SelectedItem).Value);
                            }
                        }
                        c++;
                    }
                }
                // SelfSelect stays null when no approver value was collected.
                if (apprs.Count > 0) request.SelfSelect = apprs;
            }

            // Posts to the Leave service's SubmitLeave and converts the reply the same way
            // GetControls does.
            var json = await BaseService.GetContent("Leave", "SubmitLeave", request);
            dynamic obj = JsonConvert.DeserializeObject(json);
            BaseResponse response = obj.ToObject<BaseResponse>();
            return response;
        }
        #endregion
    }
}
