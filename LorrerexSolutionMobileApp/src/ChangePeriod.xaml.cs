/*
 * Lets the signed-in user switch the working period by picking a year and month. Submitting sends
 * the picked period to the ChangePeriod service through DoChange and, on success, rebuilds
 * BaseApp.SignIn with it and stores the returned auth token.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Mobile.App.Helpers;
using Lorrerex.Solution.Mobile.Shared.Items;
using Lorrerex.Solution.Shared.Items;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.App
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChangePeriod : BaseContentPage
	{
		public ChangePeriod()
		{
			InitializeComponent();

			InitControls();
		}

		private async void btnSubmit_Clicked(object sender, EventArgs e)
		{
			IsLoading = true;

			try
			{
				var response = await DoChange();

				if (!response.Result.Success)
				{
					await DisplayAlert("Alert", response.Result.Message, "OK");
					// Loading is cleared here because this early return skips the reset at the
					// end.
					IsLoading = false;
					return;
				}

				// Keeps employee, company and log time from the old sign-in but replaces the
				// period with the picked year string followed by the month string.
				BaseApp.SignIn = new Shared.Items.SignIn
				{
					EmpNo = BaseApp.SignIn.EmpNo,
					Company = BaseApp.SignIn.Company,
					Period = new PeriodItem(ddlYears.SelectedItem.ToString() + ddlMonths.SelectedItem.ToString()),
					LogDateTime = BaseApp.SignIn.LogDateTime,
					Current = new CurrentRequest
					{
						EmpNo = BaseApp.SignIn.EmpNo,
						Role = "emp",
					},
				};

				// The new token goes to BaseApp, whose properties are then saved, and to
				// AppSetting.
				BaseApp.AuthToken = response.AuthToken;
				await BaseApp.SavePropertiesAsync();
				AppSetting.AuthToken = response.AuthToken;

				await DisplayAlert("Alert", "Period has been changed.", "OK");
			}
			catch (Exception ex)
			{
				await DisplayAlert("Alert", ex.Message, "OK");
			}

			IsLoading = false;
		}

		protected async void InitControls()
		{
			await FillDdlYearMonth(ddlYears, ddlMonths);

			var years = (ddlYears.ItemsSource as List<string>);
			// If the current year is not in the list, IndexOf gives -1 and no year is selected.
			ddlYears.SelectedIndex = years.IndexOf(BaseApp.SignIn.Period.Year);

			var months = (ddlMonths.ItemsSource as List<string>);
			ddlMonths.SelectedIndex = months.IndexOf(BaseApp.SignIn.Period.Month);
		}

		public async Task<BaseResponse> DoChange()
		{
			dynamic data = JsonConvert.DeserializeObject(await BaseService.GetContent("SignIn", "ChangePeriod", new ChangePeriodRequest
			{
				AuthToken = BaseApp.AuthToken,
				Current = BaseApp.SignIn.Current,
				Period = new PeriodItem(ddlYears.SelectedItem.ToString() + ddlMonths.SelectedItem.ToString()),
			}));

			// Its Result holds the success flag and message that the submit handler checks.
			var response = (BaseResponse)data.ToObject<BaseResponse>();

			return response;
		}
	}
}
