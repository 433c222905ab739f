/*
 * Shows one claim's header fields and its detail groups, and lets HR or supervisor users approve
 * or reject it when opened from an inbox. On the first appearance the page binds the header from
 * the claim passed in, then loads the details through a service call. After an approve or reject
 * it raises Succeed with the employee number, reloads the claim from the server, rebinds the
 * details, hides the approval buttons and pops back if a previous page was set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Lorrerex.Solution.Claim.Api.Items;
using Lorrerex.Solution.Claim.Api.Params;
using Lorrerex.Solution.Claim.Api.Request;
using Lorrerex.Solution.Claim.Api.Response;
using Lorrerex.Solution.Mobile.App;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Lorrerex.Solution.Mobile.Claim {
	[XamlCompilation( XamlCompilationOptions.Compile )]
	public partial class Record : BaseContentPage {
		/// <summary>
		/// Starts as the claim passed in, and BindClaim(true) replaces it with the first claim from
		/// a fresh server query, so later reads see the reloaded status.
		/// </summary>
		ClaimItem _claim;
		IEnumerable<ClaimDetailGroupItem> _details;
		public bool IsSup {
			get { return BaseApp.SignIn.Current.Role == "sup"; }
		}
		public bool IsHr {
			get { return BaseApp.SignIn.Current.Role == "hr"; }
		}
		public event EventHandler Succeed;
		public Record( Type page, ClaimItem claim, bool isInbox ) {
			InitializeComponent();
			PreviousPage = page;
			IsInbox = isInbox;
			_claim = claim;
			OnFirstLoad = true;
		}
		protected override async void OnAppearing() {
			IsLoading = true;
			// The OnFirstLoad guard stops a reload each time the page reappears, for example after
			// returning from the Download or Reason pages.
			if( OnFirstLoad ) {
				await BindClaim();
				await BindDetail();
				OnFirstLoad = false;
			}
			base.OnAppearing();
			IsLoading = false;
		}
		void lvDetail_ItemSelected( object sender, SelectedItemChangedEventArgs e ) {
			lvDetail.SelectedItem = null;
		}
		void imgAttachment_Clicked( object sender, EventArgs args ) {
			var item = (ClaimDetailItem)((Button)sender).CommandParameter;
			// Only attachment fields with a non-empty value open the viewer, so buttons on other
			// fields do nothing.
			if( item.FieldType == "SelectAttachFileForm" && string.IsNullOrEmpty( item.Value ) == false ) {
				var page = new Download( item.Value, true ) { Title = item.Label };
				Navigation.PushAsync( page );
			}
		}
		async void btnApprove_Clicked( object sender, EventArgs e ) {
			IsLoading = true;
			await DoAction( "Approve", new List<string>() { _claim.TransNo }, "" );
			// Succeed is raised right after the action call returns, before the alert and the
			// reload.
			OnSucceed();
			await DisplayAlert( "Alert", "Record approved.", "OK" );
			await BindClaim( true );
			await BindDetail();
			slApprovalButtons.IsVisible = false;
			IsLoading = false;
			if( PreviousPage != null ) {
				await Navigation.PopAsync();
			}
		}
		async void btnReject_Clicked( object sender, EventArgs e ) {
			// The rejection runs only when the Reason page raises OnAction with the request it
			// built; the handler then repeats the approval path's reload, button hiding and pop.
			var page = new Reason( "Reject", new List<string>() { _claim.TransNo }, 255 );
			page.OnAction += async ( object request, EventArgs ea ) => {
				IsLoading = true;
				await OnAction( (ActionRequest)request );
				OnSucceed();
				await BindClaim( true );
				await BindDetail();
				slApprovalButtons.IsVisible = false;
				IsLoading = false;
				if( PreviousPage != null ) {
					await Navigation.PopAsync();
				}
			};
			await Navigation.PushAsync( page );
		}
		void OnSucceed() {
			Succeed?.Invoke( _claim.EmpNo, EventArgs.Empty );
		}
		/// <summary>
		/// With rebind false the cached claim is only displayed. With rebind true it is queried by
		/// TransNo, EmpNo and ClaimCode, and First() throws on an empty result, which the catch
		/// shows as an alert.
		/// </summary>
		async Task BindClaim( bool rebind = false ) {
			if( _claim == null ) return;
			try {
				if( rebind ) {
					var prm = new ClaimParam() {
						Field = ClaimParam.Fields.Claim,
						Query = { TransNo = _claim.TransNo, EmpNo = _claim.EmpNo, ClaimCode = _claim.ClaimCode },
						GroupBy = ClaimParam.GroupBys.Claim,
						OrderBy = ClaimParam.OrderBys.tRANS_NO
					};
					var response = await GetClaim( prm );
					_claim = response.Claims.First();
				}
				valTransNo.Text = _claim.TransNo;
				valEmp.Text = _claim.EmpName;
				valClaimCode.Text = _claim.ClaimDesc;
				valClaimAmount.Text = $"{_claim.ErAmount:#,##0.00}";
				valStatus.Text = _claim.StatusText;
				valReason.Text = _claim.ReasonRejection;
				valApprover.Text = _claim.CurrentApprover;
				// For example, an "hr" user on an inbox claim with status "P" sees the buttons,
				// but a status of "A" hides them.
				slApprovalButtons.IsVisible = IsInbox && ( IsHr || IsSup ) && _claim.Status == "P";
			}
			catch( Exception ex ) {
				await DisplayAlert( "Alert", ex.Message, "OK" );
			}
		}
		async Task BindDetail() {
			// Errors are shown in an alert rather than rethrown, so OnAppearing still finishes and
			// clears IsLoading.
			try {
				var prm = new ClaimDetailParam() {
					Query = { EmpNo = _claim.EmpNo, TransNo = _claim.TransNo, ClaimCode = _claim.ClaimCode }
				};
				var response = await GetDetail( prm );
				lvDetail.ItemsSource = _details = response.Details;
			}
			catch( Exception ex ) {
				await DisplayAlert( "Alert", ex.Message, "OK" );
			}
		}
		async Task<ClaimDetailResponse> GetDetail( ClaimDetailParam prm ) {
			var request = new ClaimDetailRequest() { AuthToken = BaseApp.AuthToken, Current = BaseApp.SignIn.Current, ClaimDetailParam = prm };
			string json = await BaseService.GetContent( "Claim", "GetClaimDetails", request );
			// The JSON is parsed into a Json.NET token first and then converted to
			// ClaimDetailResponse with ToObject.
			dynamic obj = JsonConvert.DeserializeObject( json );
			dynamic response = obj.ToObject<ClaimDetailResponse>();
			return response;
		}
	}
}
