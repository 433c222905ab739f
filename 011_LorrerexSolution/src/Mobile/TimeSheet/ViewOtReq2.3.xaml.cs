using Lorrerex.Misc;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Api.ViewModel;
using System;
using System.ComponentModel;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.Mobile.App.CallApi;
using Lorrerex.Solution.Mobile.App.Converter;
using Lorrerex.Solution.Mobile.App.CustomRenderer;
using Lorrerex.Solution.Mobile.App.Models;
using Lorrerex.Solution.Mobile.App.Services;
using Lorrerex.Solution.Mobile.TimeSheet.Converter;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.TimeSheet 
{
    public partial class ViewOtReq2 : OtReqContentPage, INotifyPropertyChanged
    {
        private DataTemplate CreateGroupHeaderTemplate()
        {
            // The factory runs per group, giving each header its own label bound to the group's
            // Title.
            return new DataTemplate(() =>
            {
                Label label = new Label();
                label.SetDynamicResource(VisualElement.StyleProperty, "labelListGroup");
                label.SetBinding(Label.TextProperty, "Title");

                StackLayout stackLayout = new StackLayout();
                stackLayout.SetDynamicResource(VisualElement.StyleProperty, "stackListGroup");
                stackLayout.Children.Add(label);

                ViewCell viewCell = new ViewCell();
                viewCell.View = stackLayout;
                return viewCell;
            });
        }

        /// <summary>
        /// Runs on every appearance, including returns from a details page, so the access check and
        /// selection reset repeat each time. Being async void, any exception here is not observed
        /// by the caller.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            _showBtnAdd = "";
            // The token is fetched before any reset or load so the page's access result is known
            // first.
            var pageResponse = await GetTimeSheetPageToken();
            imgCheckAll.ImageSource = "checked_none.png";
            slApprove.IsVisible = false;
            if (!pageResponse.Result.Ok)
            {
                await DisplayAlert("Alert", pageResponse.Result.Message, "OK");
            }
            else
            {
                // _showBtnAdd stays empty unless the check succeeds and the token carries a
                // "CallBack" value.
                if (pageResponse.Token["CallBack"] != null) _showBtnAdd = (pageResponse.Token["CallBack"].ToTrim());
            }
            // Controls are set up only once; later appearances just reload the list.
            if (OnFirstLoad)
            {
                InitControls();
                await BindData();
                OnFirstLoad = false;
            }
            else
            {
                if (OnDetails) OnDetails = false;
                await BindData();
            }
        }
    }
}
