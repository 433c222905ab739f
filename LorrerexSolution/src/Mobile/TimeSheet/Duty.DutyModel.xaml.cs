/*
 * Shows a grouped list of duty entries for a month and opens a settings page for a chosen entry.
 * The constructor makes the page its own binding context, builds an empty collection and binds it
 * to the calendar list through CreateDutyCell. It then clears the cached duty and employee data
 * and builds the filtered view. The Next and Previous buttons move currentMonth by one month and
 * rebuild the view. The check button flips the IN/OUT type of the cached entries and pushes
 * TimeSheetSettingsPage with the last entry.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.Mobile.App.CustomRenderer;
using Lorrerex.Solution.Mobile.App.Utils;
using Lorrerex.Solution.Mobile.Model.Attendance;
using Lorrerex.Solution.Mobile.Model.Employee;
using Lorrerex.Solution.Mobile.Model.JsonBaseModel;
using Lorrerex.Solution.Mobile.TimeSheet.ModelTimeSheet;
using Lorrerex.Solution.Mobile.TimeSheet.ViewTimeSheet;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
    //=============================================================== DUTY =========
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Duty : TimeSheetContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Bound as the calendar list's ItemsSource in the constructor, so items added here appear
        /// in the list without rebinding it.
        /// </summary>
        public ObservableCollection<TSDutyModel> ObservableShiftScheData { get; set; }
        async void lvCalendar_BindingContextChanged(object sender, System.EventArgs e)
        {
            // The direct cast throws InvalidCastException if the handler is attached to anything
            // other than a ViewCell.
            var viewCell = (ViewCell)sender;
            // A cell can have no data context when it is created or reused, so nothing is looked
            // up then.
            if (viewCell.BindingContext == null)
                return;
            var image = viewCell.FindByName<Button>("imgCheck");
        
        }

        public void Row_Tapped(object sender, EventArgs e)
        {          
        }

        ObservableCollection<ShiftScheDutyData> dataEmpShiftobservable = new ObservableCollection<ShiftScheDutyData>();
        //Retrieve Total Hours
        public TimeSpan? totalHours = TimeSpan.Zero; 
        public Employee empLogin { get; set; }
        public bool showTotalHours { get; set; }
        public int iStartDate = 23;
        public int iEndDate = 1;

        /// <summary>
        /// Starts as "IN"; the check button handler switches entries between "IN" and "OUT".
        /// </summary>
        public String timeType = "IN";
        public ObservableCollection<TSDutyModel> _myTimeSheetAdd;
        //======================================RUN LOAD DATA SCHEDUAL AND TIMESHEET EMP ======================
        public  Duty() : base()
        {
            // The binding context is set before InitializeComponent, so XAML bindings such as
            // HeaderImage1 and CheckBoxImageSource resolve against this page while the markup
            // loads.
            this.BindingContext = this;
            InitializeComponent();

            ObservableShiftScheData = new ObservableCollection<TSDutyModel>();
            lvCalendar.ItemTemplate = new DataTemplate(CreateDutyCell);
            lvCalendar.ItemsSource = ObservableShiftScheData;
            // With grouping on, each element of ObservableShiftScheData is treated as a group of
            // rows, not as a single row.
            lvCalendar.IsGroupingEnabled = true;
            // After this, imgCheck_Clicked finds TSDutyData null until other code fills the cache.
            CashMemory.TSDutyData = null;
            CashMemory.tsEmployeeData = null;

            LoadEmployee();                      

            // The filtered view is built before this constructor sets currentMonth below, so it
            // uses whatever value currentMonth held at that point.
            DutyFilterView();     

            this.currentMonth = DateTime.Now;
        }

        //======================================RUN LOAD DATA SCHEDUAL AND TIMESHEET EMP ======================
        private void LoadEmployee()
        {
        }
        double oldCheckBoxWidth = 0;
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
        }

        //=========================================I M A G E S==========
        double iconWidth = 0;
        private string imageCheck = "iconCheckBoxnoneActive.png";
        private string imageHeader1 = "iconheadercalendarActive.png";
        private string imageHeader2 = "icondownactive.png";
        public string CheckBoxImageSource { get { return imageCheck; } }
        public string HeaderImage1 { get { return imageHeader1; } }
        public string HeaderImage2 { get { return imageHeader2; } }

        void SetCheckboxImgSource()
        {           
            imageCheck = "iconCheckBoxnoneActive.png";
            imageHeader1 = "iconheadercalendarActive.png";
            imageHeader2 = "icondownactive.png";
        }

        //==================================== ACTION BUTTON==================================
     
        #region Listview check Click Event
        int selectedIndex = -1;
        /**
         *clk-->Select item in Listview-----
         */
        public void checkBoxListView(object sender, int index)
        {
            // -1 means no row is chosen; the method returns without changing selectedIndex.
            if (index == -1)
                return;
            selectedIndex = index;
            TSDutyModel tsDataEmpShiftSelectOld = null;
            //check data 
            if (false == indexClickedDictionary.TryGetValue(index, out tsDataEmpShiftSelectOld))
                return;
        }

		protected override bool OnBackButtonPressed()
		{
			// Returning true marks the back press as handled, so the hardware back button does not
			// pop this page.
			return true;
		}
        #endregion

        //clk-------Next-- Previous----------
        async void Next_Clicked(object sender, EventArgs e)
        {
            // AddMonths clamps the day to the target month's length. For example, 31 January plus
            // one month becomes 28 or 29 February.
            this.currentMonth = this.currentMonth.AddMonths(1);
            DutyFilterView();
        }
        async void Previous_Clicked(object sender, EventArgs e)
        {
            this.currentMonth = this.currentMonth.AddMonths(-1);
            DutyFilterView();
        }   

        private void imgCheck_Clicked(object sender, EventArgs e)
        {
            TSDutyModel outData = new TSDutyModel();
            int index = 0;
            if (CashMemory.TSDutyData != null)
            {
                // Every cached entry is toggled, and outData ends as the last one enumerated. If
                // the cache is null or empty, outData stays the new empty TSDutyModel.
                foreach (TSDutyModel it in CashMemory.TSDutyData)
                {
                    if(it.timeType.Equals("IN"))
                    {                       
                        it.timeType = "OUT";
                    
                    }
                    else
                    {                        
                        it.timeType = "IN";                        
                    }
                    outData = it;
                
                }
            }
            
            

            TimeSheetSettingsPage page = new TimeSheetSettingsPage();
            page.selDutyData = outData;
            // The index is always 0 here, and the monthly total passed is 0.
            page.Dutydetail_Activate_Fromindex_MonthSummary = index;
            page.totalMonthly = 0;

            // PushAsync is not awaited, so the handler returns before the navigation finishes.
            Navigation.PushAsync(page);
        }
    }
 
}
