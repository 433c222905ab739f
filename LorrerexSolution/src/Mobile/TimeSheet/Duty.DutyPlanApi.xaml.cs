/*
 * A Xamarin.Forms page that lists an employee's duty plans for a date range and lets a row be
 * opened for editing. The constructor builds list cells whose ClassId carries the row's
 * DutyPlanID. The Edit and Change Shift menu handlers use that ClassId to find the matching
 * DutyEmployee in the list's ItemsSource. OnAppearing fills the work-group and shift pickers.
 * updateData queries the server for the chosen range and group, then replaces the list contents
 * and the result count.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Lorrerex.Solution.Mobile.App.CustomRenderer;
using Lorrerex.Solution.Mobile.Shared.ViewModel;
using Lorrerex.Solution.Mobile.Shared.Model;
using TaskExtensions = System.Threading.Tasks.TaskExtensions;
using Lorrerex.Solution.Mobile.Shared.Util;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Duty : TimeSheetContentPage, INotifyPropertyChanged
    {
        public Duty()
        {
            InitializeComponent();
            lvCalendar.ItemTemplate = new DataTemplate(CreateCalendarCell);
            InitializeProperties();

            // Choosing a from-date moves the to-date to the last day of that month, so picking the
            // 10th of a 30-day month sets the to-date to the 30th of the same month.
            dpFromDate.DateSelected += delegate
            {
                dpToDate.Date = new DateTime(dpFromDate.Date.Year, dpFromDate.Date.Month,
                    DateTime.DaysInMonth(dpFromDate.Date.Year, dpFromDate.Date.Month));
            };

            // This template replaces the one set from CreateCalendarCell above, so every row is
            // built by this lambda.
            lvCalendar.ItemTemplate = new DataTemplate(() =>
            {
                Label titleCell = new Label();
                titleCell.SetDynamicResource(Label.StyleProperty, "title");
                titleCell.SetBinding(Label.TextProperty, "Title");
                
                StackLayout stackListGroup = new StackLayout
                {
                    Children = {titleCell},
                   
                   
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                stackListGroup.SetDynamicResource(StackLayout.StyleProperty, "stackListGroup");
                // The plan ID is stored as text in ClassId, and both menu handlers read it back
                // with Convert.ToInt32 to find the row's DutyEmployee.
                stackListGroup.SetBinding(Element.ClassIdProperty, "DutyPlanID");

                ViewCell cell = new ViewCell { View = stackListGroup };

                cell.ContextActions.Add(new MenuItem
                {
                    Text = "Edit"
                }.Assign(out var editMenuItem));
                // Binding "." with the cell as source makes the command parameter the ViewCell
                // itself, which the handlers cast back to reach its StackLayout.
                editMenuItem.SetBinding(MenuItem.CommandParameterProperty, new Binding(".", source: cell));
                editMenuItem.Clicked += Edit_clicked;

                cell.ContextActions.Add(new MenuItem
                {
                    Text = "Change Shift",
                }.Assign(out var changeShiftMenuItem));
                changeShiftMenuItem.SetBinding(MenuItem.CommandParameterProperty, new Binding(".", source: cell));
                changeShiftMenuItem.Clicked += ChangeShift_Clicked;
                
                return cell;
            });
            valResult.Text = "Result";
        }
        public Plugin.Media.Abstractions.MediaFile _mediaFile = null;

        public void ChangeShift_Clicked(object sender, EventArgs e)
        {
            StackLayout layout = (StackLayout)((ViewCell)((MenuItem)sender).CommandParameter).View;
            // First throws when no entry matches the DutyPlanID bound to the row's ClassId.
            DutyEmployee dutyEmployee =
                (DutyEmployee)((ObservableCollection<object>)this.lvCalendar.ItemsSource).First(x =>
                    ((DutyEmployee)x).DutyPlanID == Convert.ToInt32(layout.ClassId));
        }
        
        protected override async void OnAppearing()
        {
            
            base.OnAppearing();
            Layout(alContent);
            this.ddlWorkGroup.ItemsSource = ClientHelper.Instance.ClientSetting.Duty.FilterGroups;
            // Selects the first null-or-empty group, which stands for no group filter; if there is
            // none, Find returns null and no item is selected.
            this.ddlWorkGroup.CurrentItem = ClientHelper.Instance.ClientSetting.Duty.FilterGroups.Find(x => string.IsNullOrEmpty(x));

            this.lblEmpName.Text = $"{CurrentEmployee.NameEn} {CurrentEmployee.LastNameEn}";
            this.lblEmpNo.Text = $"({CurrentEmployee.EmpNo})";

            // Shifts are fetched only while the picker is empty, so coming back to the page does
            // not reload them. The request is awaited, so the page stays responsive.
            if (this.ddlShift.Items.Count == 0)
            {
                try
                {
                    var shiftData = await ApiHelper.GetResultByHttpClient(
                        $"api/DutyPlan/getShifts?employeeNo={this.CurrentEmployee.EmpNo}");

                    // Only each shift's ShortNameEn is shown. An empty result makes First throw
                    // below, and the catch leaves the picker with no items, so the request is
                    // retried.
                    this.ddlShift.ItemsSource = shiftData.Select(p => p.ShortNameEn).ToList();
                    this.ddlShift.CurrentItem = this.ddlShift.ItemsSource.Cast<string>().First();
                }
                catch (Exception)
                {
                    // The picker stays empty, so the shifts are requested again on the next appearance.
                }
            }
        }

        private void InitializeProperties()
        {
        }


        private async void Edit_clicked(object sender, EventArgs e)
        {
            StackLayout layout = (StackLayout)((ViewCell)((MenuItem)sender).CommandParameter).View;
            // The cast requires ItemsSource to be an ObservableCollection<object>, which is the
            // type updateData always assigns.
            DutyEmployee dutyEmployee =
                (DutyEmployee)((ObservableCollection<object>)this.lvCalendar.ItemsSource).First(x =>
                    ((DutyEmployee)x).DutyPlanID == Convert.ToInt32(layout.ClassId));

            // Opens the plan's detail page in Draft status and passes along the row's group text
            // and budget flag.
            this.Navigation.PushAsync(new Duty2(dutyEmployee.DutyPlanID, (int)Status.Draft, dutyEmployee.GroupText, dutyEmployee.HasBudget));
        }

        public async void updateData()
        {
            // The "s" format sends each date as a sortable ISO 8601 timestamp. FilterGroups is
            // indexed by the picker's SelectedIndex, so a group must be selected first, because an
            // index of -1 throws.
            var result = await ApiHelper.GetResultByHttpClient(
                    $"api/dutyPlan/searchWorkDetail?startDate={dpFromDate.Date:s}&finishDate={dpToDate.Date:s}&sortName=FIRSTNAMEEN&sortOrder=ASC&groupBy=&teamNo=&isAssignTeam=&empNo={CurrentEmployee.EmpNo}&flagJobID=99&groupText={ClientHelper.Instance.ClientSetting.Duty.FilterGroups[this.ddlWorkGroup.SelectedIndex]}");
            // A null result still yields an empty ObservableCollection<object>, which keeps the
            // cast in the menu handlers valid, and the label then reads "Result: 0".
            this.lvCalendar.ItemsSource = result != null ? new ObservableCollection<object>(result) : new ObservableCollection<object>();
            this.valResult.Text = result != null ? "Result: " + result.Count : "Result: 0";
           
        }
    }
}
