/*
 * Runs the page's appearing logic and fills the employee header and list group cells. On each
 * appearance it reads a page token into _showBtnAdd, resets imgCheckAll and hides slApprove. On
 * first load it then initialises controls, binds the employee, then the data; later appearances
 * only clear OnDetails and rebind data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Params;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Misc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.ComponentModel;
using Lorrerex.Solution.Mobile.App.CustomRenderer;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
  public partial class ViewOtReq : OtReqContentPage, INotifyPropertyChanged
  {
    protected override async void OnAppearing()
    {
      base.OnAppearing();

      // Cleared before the token call so that a failed or missing CallBack leaves it empty.
      _showBtnAdd = string.Empty;

      var pt = await GetTimeSheetPageToken();

      imgCheckAll.ImageSource = "checked_none.png";
      slApprove.IsVisible = false;

      // A failed token only shows an alert; loading still continues below.
      if (!pt.Result.Ok)
      {
        await DisplayAlert("Alert", pt.Result.Message, "OK");
      }
      else if (pt.Token["CallBack"] != null) _showBtnAdd = pt.Token["CallBack"].ToTrim();

      if (OnFirstLoad)
      {
        InitControls();

        await BindEmp();

        await BindData();

        OnFirstLoad = false;
      }
      else
      {
        if (OnDetails) OnDetails = false;

        await BindData();
      }
    }

    public async Task BindEmp()
    {
      // In inbox mode the employee labels are left as they are.
      if (IsInbox) return;

      try
      {
        var param = new EmpParam();

        var response = await GetEmp(param);

        if (!response.Result.Ok)
        {
          await DisplayAlert("Alert", response.Result.Message, "OK");
          return;
        }
        var list = response.Emps != null ? response.Emps.ToList() : new List<EmpItem>();

        // With EmpNo set, only a matching employee fills the labels, and no match leaves them
        // unchanged; otherwise the first returned employee is shown.
        if (!string.IsNullOrEmpty(EmpNo))
        {
          list = list.Where(e => e.EmpNo == EmpNo).ToList();
          if (list.Any())
          {
            lblEmpNo.Text = list[0].EmpNo;
            lblEmpName.Text = list[0].EmpName;
          }
        }
        else
        {
          if (list.Any())
          {
            lblEmpNo.Text = list[0].EmpNo;
            lblEmpName.Text = list[0].EmpName;
          }
        }
      }
      catch (Exception ex)
      {
        // Lookup or binding errors become an alert and are not rethrown.
        await DisplayAlert("Alert", ex.Message, "OK");
      }
    }

    DataTemplate CreateListGroupTemplate()
    {
      return new DataTemplate(() =>
      {
        var label = new Label();
        // Each group header shows the group's Title property.
        label.SetBinding(Label.TextProperty, "Title");
        label.SetDynamicResource(StyleProperty, "labelListGroup");

        var stack = new StackLayout();
        stack.SetDynamicResource(StyleProperty, "stackListGroup");
        stack.Children.Add(label);

        return new ViewCell { View = stack };
      });
    }
  }
}
