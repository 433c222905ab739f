/*
 * Shows one festival loan record read-only and, for an HR user viewing a pending record from an
 * inbox, offers Approve and Reject. The constructor stores the loan and flags, OnAppearing fills
 * the labels once through InitControls, and each button sends a one-record action request through
 * DoAction, raises Succeeded, shows the result and pops the page when a previous page was given.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Lorrerex.Solution.Hris.Api.Items;
using Lorrerex.Solution.Hris.Api.Request;
using Lorrerex.Solution.Hris.Api.Response;
using Lorrerex.Solution.Mobile.App;

namespace Lorrerex.Solution.Mobile.Hris
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FestivalLoanRecord : BaseContentPage
	{
		private FestivalLoanItem _festivalLoan;
		private bool _isInbox;

		/// <summary>
		/// Raised after each approve or reject call, with the employee number as the sender instead
		/// of the page.
		/// </summary>
		public event EventHandler Succeeded;

		public FestivalLoanRecord(FestivalLoanItem festivalLoan, bool isInbox, Type previousPage)
		{
			InitializeComponent();

			_isInbox = isInbox;
			_festivalLoan = festivalLoan;
			PreviousPage = previousPage;
			OnFirstLoad = true;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			IsLoading = true;

			// Filling labels only on the first appearance keeps a return to this page from redoing
			// the work.
			if (OnFirstLoad)
			{
				InitControls();

				OnFirstLoad = false;
			}

			IsLoading = false;
		}   

		async void btnApprove_Clicked(object sender, EventArgs e)
		{
			IsLoading = true;

			var records = new List<FestivalLoanActionRequestItem>();
			records.Add(new FestivalLoanActionRequestItem() { Action = _festivalLoan.Action, EmpNo = _festivalLoan.EmpNo, RecId = _festivalLoan.RecordId, Status = _festivalLoan.EStatus });

			var r = await DoAction("Approve", records, "");
			// Succeeded fires before the response status is checked, so subscribers hear of every
			// finished call, successful or not.
			OnSucceeded(_festivalLoan.EmpNo);

			await DisplayAlert("Alert", r.Result.Status == (int)StatusCode.Success ? "Record approved." : r.Result.Message, "OK");

			IsLoading = false;

			// With no previous page, the page stays open after the alert.
			if (this.PreviousPage != null)
			{
				await Navigation.PopAsync();
			}
		}

		async void btnReject_Clicked(object sender, EventArgs e)
		{
			IsLoading = true;

			var records = new List<FestivalLoanActionRequestItem>();
			records.Add(new FestivalLoanActionRequestItem() { Action = _festivalLoan.Action, EmpNo = _festivalLoan.EmpNo, RecId = _festivalLoan.RecordId, Status = _festivalLoan.EStatus });

			var r = await DoAction("Reject", records, "");
			OnSucceeded(_festivalLoan.EmpNo);

			await DisplayAlert("Alert", r.Result.Status == (int)StatusCode.Success ? "Record rejected." : r.Result.Message, "OK");

			IsLoading = false;

			if (this.PreviousPage != null)
			{
				await Navigation.PopAsync();
			}
		}

		void InitControls()
		{
			// A null loan leaves every label and the button panel as the XAML declares them.
			if (_festivalLoan == null)
			{
				return;
			}

			lblEmpNo.Text = _festivalLoan.EmpNo;
			lblEmpName.Text = _festivalLoan.EmpName;
			lblLoanCode.Text = _festivalLoan.AllowCode;
			// A missing StartDate or EndDate leaves its label empty.
			lblStartDate.Text = _festivalLoan.StartDate?.ToString("dd/MMM/yyyy");
			lblEndDate.Text = _festivalLoan.EndDate?.ToString("dd/MMM/yyyy");
			lblMonths.Text = _festivalLoan.RepaymentTimes.ToString();
			lblLoanAmount.Text = _festivalLoan.TotalAmount.ToString();
			lblInterest.Text = _festivalLoan.InterestAmount.ToString();
			lblMonthly.Text = _festivalLoan.MonthlyAmount.ToString();
			lblBalance.Text = _festivalLoan.Balance.ToString();
			lblReference.Text = _festivalLoan.Reference;
			lblBalanceAddTo.Text = _festivalLoan.AdjustFirstLast;
			lblMidEndMonth.Text = _festivalLoan.PayPeriod;

			// Buttons show only when all three hold: opened from the inbox, the signed-in role is
			// "hr" and the record's status is "P".
			this.slApprovalButtons.IsVisible = _isInbox && BaseApp.SignIn.Current.Role == "hr" && _festivalLoan.EStatus == "P";
		}

		void OnSucceeded(string empNo)
		{
			// The null check skips raising when nothing is subscribed.
			if (Succeeded != null)
			{
				Succeeded(empNo, EventArgs.Empty);
			}
		}
	}
}
