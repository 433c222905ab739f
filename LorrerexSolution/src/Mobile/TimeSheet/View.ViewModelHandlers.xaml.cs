/*
 * Code-behind for the timesheet list page. Most handlers cast BindingContext to the page's
 * ViewModel and then do one of three things: send it an IViewAction, open a filter, or reload the
 * list through searchData and loadData. The pending button can swap BindingContext for a new
 * list-mode ViewModel. That is why handlers cast BindingContext again each time instead of keeping
 * a reference.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Lorrerex.Solution.Mobile.TimeSheet.ViewModel;
using Lorrerex.Solution.Mobile.TimeSheet.ViewModel.ListView;
using Lorrerex.Solution.Mobile.TimeSheet.Model;
using Xamarin.Forms.Internals;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.Mobile.App.CustomRenderer;
using Lorrerex.Solution.Mobile.App.Shared.Popup;
using Plugin.Media.Abstractions;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class View : TimeSheetContentPage, INotifyPropertyChanged
    {
        public View()
        {
            InitializeComponent();
        }
  
        /// <summary>
        /// Passes the filter's current employee ID, number and name, so the employee selection
        /// action starts from the employee already chosen.
        /// </summary>
        void btnEmp_Clicked(object sender, EventArgs e)
        {
            ((ViewModel.ViewModel)BindingContext).Action(new IViewAction(ListViewAction.SelectEmp,((ViewModel.ViewModel)BindingContext).ListViewData.Filter.EmpID, ((ViewModel.ViewModel)BindingContext).ListViewData.Filter.EmpNo, ((ViewModel.ViewModel)BindingContext).ListViewData.Filter.EmpName) );
        }
        
        void btnPending_Clicked(object sender, EventArgs e)
        {
            // Captured before any mode switch, so the old list data can still be handed to
            // mergeSerach after BindingContext is replaced.
            var data = ((ViewModel.ViewModel)BindingContext).ListViewData;
            // When coming from another mode, such as annual view, the page first switches to a
            // fresh ViewList ViewModel and searches. The pending filter is then applied.
            if (((ViewModel.ViewModel)this.BindingContext).ListViewData.ViewMode != ViewMode.ViewList)
            {
                this.BindingContext = new ViewModel.ViewModel(ViewMode.ViewList);
                mergeSerach(data);
                searchData();
            }
            ((ViewModel.ViewModel)BindingContext).ListViewData.Filter.Status = StatusList.PENDING;
            ((ViewModel.ViewModel)BindingContext).ListViewData.FilterStatusSegment = 2;
            ((ViewModel.ViewModel)BindingContext).ListViewData.Filter.FilterByDateType = DateSearchList.Date;
            ((ViewModel.ViewModel)BindingContext).ListViewData.Filter.FromDate = DateTime.Now.Date;
            ((ViewModel.ViewModel)BindingContext).ListViewData.Filter.ToDate = DateTime.Now.Date;

            // "data" is refreshed from the current binding context, so after a mode switch the
            // date filter and reload act on the new list data set above.
            data = ((ViewModel.ViewModel)BindingContext).ListViewData;
            // At this point FromDate and ToDate are both today's date at midnight, so the date
            // filter and the reload cover a single day.
            data.FilterByDate();
            loadData(data);
        }

        void btnSearch_Clicked(object sender, EventArgs e)
        {
            searchData();
        }

        void imgCheckAll_Clicked(object sender, EventArgs e)
        {
            var data = ((ViewModel.ViewModel)BindingContext).ListViewData;
            // With no ItemsSource bound, nothing is toggled and CheckStatus stays as it was.
            if (lvTimeSheet.ItemsSource != null)
            {
                // From UnCheck, every filtered item is checked and the status becomes Check. From
                // any other status, all items are cleared and the status becomes UnCheck.
                if (data.CheckStatus == CheckAllStatus.UnCheck)
                {
                    foreach (var check in data.FilterDataList)
                    {
                        check.Checked = true;
                    }
                    data.CheckStatus = CheckAllStatus.Check;
                }
                else
                {
                    foreach (var check in data.FilterDataList)
                    {
                        check.Checked = false;
                    }
                    data.CheckStatus = CheckAllStatus.UnCheck;
                }
                // Clearing ItemsSource before assigning the same collection makes the ListView
                // rebind, so the changed Checked flags are redrawn.
                lvTimeSheet.ItemsSource = null;
                lvTimeSheet.ItemsSource = data.FilterDataList;
                // Updated after CheckStatus changes, so the icon reflects the new state.
                imgCheckAll.SetDynamicResource(Image.SourceProperty, data.GetCheckImageSource());
            }
        }
        
        /// <summary>
        /// The add action receives the employee currently selected in the list data.
        /// </summary>
        void btnAdd_Clicked(object sender, EventArgs e)
        {
            ((ViewModel.ViewModel)BindingContext).Action(new IViewAction(ListViewAction.AddTimeSheet, ((ViewModel.ViewModel)BindingContext).ListViewData.GetSelectedEmployee()));
        }

        void btnView2_Clicked(object sender, EventArgs e)
        {
            ((ViewModel.ViewModel)BindingContext).Action(new IViewAction(ListViewAction.ChangeViewMode, ViewMode.ViewAnnual));
        }

        /// <summary>
        /// Opens the status dialog seeded with the current StatusSegment. The dialog's result goes
        /// through ListVisibleCondition.GetFilter, and ShowFilter receives that result together
        /// with StatusSegment.
        /// </summary>
        void btnStatus_Clicked(object sender, EventArgs e)
        {
            ((ViewModel.ViewModel)BindingContext).ShowFilter(ListVisibleCondition.GetFilter(CommonDialog.CallCommonActView("Select Status", (float)0.5, (float)0.5, (float)0.5, (float)0.5,  ViewMode.ViewFilter, DefaultValueType.Status,((ViewModel.ViewModel)BindingContext).ListViewData.Filter.StatusSegment)), ((ViewModel.ViewModel)BindingContext).ListViewData.Filter.StatusSegment);
        }

        void btnFilter_Clicked(object sender, EventArgs e)
        {
            ((ViewModel.ViewModel)BindingContext).ShowFilter("stackFilterMain");
        }

        /// <summary>
        /// ApproveAll is sent with 0 as its argument, as is RejectAll below.
        /// </summary>
        void btnApprove_Clicked(object sender, EventArgs e)
        {
            ((ViewModel.ViewModel)BindingContext).Action(new IViewAction(ListViewAction.ApproveAll, 0));
        }

        void btnReject_Clicked(object sender, EventArgs e)
        {
            ((ViewModel.ViewModel)BindingContext).Action(new IViewAction(ListViewAction.RejectAll, 0));
        }

        /// <summary>
        /// Pull-to-refresh runs the same search as the Search button.
        /// </summary>
        void lvTimesheet_Refreshing(object sender, EventArgs e)
        {
            searchData();
        }
    }
}
