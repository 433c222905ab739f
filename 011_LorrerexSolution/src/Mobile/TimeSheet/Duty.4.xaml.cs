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
        public ObservableCollection<TSDutyModel> ObservableShiftScheData { get; set; }
        async void lvCalendar_BindingContextChanged(object sender, System.EventArgs e)
        {
            var viewCell = (ViewCell)sender;
            // A cell can receive a null context, for example while it is being recycled. No lookup
            // happens then.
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

        public String timeType = "IN";
        public ObservableCollection<TSDutyModel> _myTimeSheetAdd;
        //======================================RUN LOAD DATA SCHEDUAL AND TIMESHEET EMP ======================
        public  Duty() : base()
        {
            // Set before InitializeComponent so bindings created while the XAML loads resolve
            // against this page's own properties.
            this.BindingContext = this;
            InitializeComponent();

            ObservableShiftScheData = new ObservableCollection<TSDutyModel>();
            // Rows are built in code by CreateDutyCell rather than from XAML.
            lvCalendar.ItemTemplate = new DataTemplate(CreateDutyCell);
            lvCalendar.ItemsSource = ObservableShiftScheData;
            // With grouping on, the list treats each item of ObservableShiftScheData as a group of
            // rows.
            lvCalendar.IsGroupingEnabled = true;
            // Clears cached duty and employee data from any earlier visit. imgCheck_Clicked reads
            // CashMemory.TSDutyData, and while it is null no day is switched.
            CashMemory.TSDutyData = null;
            CashMemory.tsEmployeeData = null;

            LoadEmployee();                      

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

        /// <summary>
        /// Resets the backing fields only. Nothing raises a change notification, so bound views
        /// keep their old images until they are bound again.
        /// </summary>
        void SetCheckboxImgSource()
        {           
            imageCheck = "iconCheckBoxnoneActive.png";
            imageHeader1 = "iconheadercalendarActive.png";
            imageHeader2 = "icondownactive.png";
        }

        //==================================== LIST ROW TEMPLATE ==================================
        ViewCell CreateDutyCell()
        {
            var cell = new ViewCell();
            cell.BindingContextChanged += lvCalendar_BindingContextChanged;

            var row = new StackLayout { StyleId = "Row" };
            row.SetDynamicResource(VisualElement.StyleProperty, "stackListViewCell");
            var rowTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            rowTap.Tapped += Row_Tapped;
            row.GestureRecognizers.Add(rowTap);

            var grid = new Grid { VerticalOptions = LayoutOptions.EndAndExpand };

            object rowHeightConverter;
            // Looks in the page's resources first, then the application's. If neither has the key,
            // the converter stays null and the binding passes EmpNameRowHeight through
            // unconverted.
            if (!Resources.TryGetValue("cnvInvertColWidth", out rowHeightConverter) && Application.Current != null)
                Application.Current.Resources.TryGetValue("cnvInvertColWidth", out rowHeightConverter);
            var nameRow = new RowDefinition();
            // The name row has no fixed height. It follows the item's EmpNameRowHeight through the
            // converter, while the shift, time and separator rows stay at 30, 30 and 10.
            nameRow.SetBinding(RowDefinition.HeightProperty, new Binding("EmpNameRowHeight", converter: rowHeightConverter as IValueConverter));
            grid.RowDefinitions.Add(nameRow);
            grid.RowDefinitions.Add(new RowDefinition { Height = 30 });
            grid.RowDefinitions.Add(new RowDefinition { Height = 30 });
            grid.RowDefinitions.Add(new RowDefinition { Height = 10 });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 20 });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 60 });
            // The two star columns share the width left after the fixed 20 and 60. For example,
            // 300 left over gives 180 and 120.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            // check button
            var checkStack = new StackLayout { VerticalOptions = LayoutOptions.Start };
            Grid.SetRow(checkStack, 0);
            Grid.SetColumn(checkStack, 0);
            // Spans the name row and the shift row, so the check button sits beside both.
            Grid.SetRowSpan(checkStack, 2);
            var imgCheck = new Button { StyleId = "imgCheck" };
            // Resolves against the cell's bound item, not the page. The page's CheckBoxImageSource
            // is used only if the item exposes the same name.
            imgCheck.SetBinding(Button.ImageProperty, new Binding("CheckBoxImageSource", BindingMode.TwoWay));
            imgCheck.Clicked += imgCheck_Clicked;
            imgCheck.SetBinding(VisualElement.IsVisibleProperty, new Binding("CheckBoxVisible"));
            imgCheck.SetDynamicResource(VisualElement.StyleProperty, "imageCheck");
            checkStack.Children.Add(imgCheck);
            grid.Children.Add(checkStack);

            // date bubble
            var dateStack = new StackLayout { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            Grid.SetRow(dateStack, 1);
            Grid.SetColumn(dateStack, 1);
            Grid.SetRowSpan(dateStack, 2);
            var bubble = new AbsoluteLayout();

            var bubbleFrame = new Frame { Margin = new Thickness(0), Padding = new Thickness(0) };
            bubbleFrame.SetDynamicResource(VisualElement.StyleProperty, "frameBubble");
            // With AbsoluteLayoutFlags.All, every value is proportional. The frame is full size,
            // offset a fifth of the leftover space.
            AbsoluteLayout.SetLayoutBounds(bubbleFrame, new Rectangle(0.2, 0.2, 1, 1));
            AbsoluteLayout.SetLayoutFlags(bubbleFrame, AbsoluteLayoutFlags.All);
            bubble.Children.Add(bubbleFrame);

            var lblTiming = new Label { StyleId = "lblTiming" };
            // "dd" always gives two digits, so day 5 shows as "05".
            lblTiming.SetBinding(Label.TextProperty, new Binding("Date", stringFormat: "{0:dd}"));
            lblTiming.SetDynamicResource(VisualElement.StyleProperty, "labelBubble");
            AbsoluteLayout.SetLayoutBounds(lblTiming, new Rectangle(0.5, 0.25, 0.8, 0.8));
            AbsoluteLayout.SetLayoutFlags(lblTiming, AbsoluteLayoutFlags.All);
            bubble.Children.Add(lblTiming);

            var lblWeekDay = new Label();
            lblWeekDay.SetBinding(Label.TextProperty, new Binding("WeekDay"));
            lblWeekDay.SetDynamicResource(VisualElement.StyleProperty, "labelBubbleSub");
            AbsoluteLayout.SetLayoutBounds(lblWeekDay, new Rectangle(0.5, 0.8, 0.5, 0.5));
            AbsoluteLayout.SetLayoutFlags(lblWeekDay, AbsoluteLayoutFlags.All);
            bubble.Children.Add(lblWeekDay);

            dateStack.Children.Add(bubble);
            grid.Children.Add(dateStack);

            // shift
            var shiftStack = new StackLayout { Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.Center };
            Grid.SetRow(shiftStack, 1);
            Grid.SetColumn(shiftStack, 2);
            Grid.SetColumnSpan(shiftStack, 2);
            // Hidden, but named in the cell's scope so the row's Id can be read back from the
            // view.
            var lblId = new Label { StyleId = "lblId", IsVisible = false };
            lblId.SetBinding(Label.TextProperty, new Binding("Id"));
            shiftStack.Children.Add(lblId);
            var lblShift = new Label();
            lblShift.SetBinding(Label.TextProperty, new Binding("Shift"));
            shiftStack.Children.Add(lblShift);
            grid.Children.Add(shiftStack);

            // time
            var timeStack = new StackLayout { Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.Center };
            Grid.SetRow(timeStack, 2);
            Grid.SetColumn(timeStack, 2);
            Grid.SetColumnSpan(timeStack, 2);
            var lblTime = new Label();
            lblTime.SetBinding(Label.TextProperty, new Binding("TimeText"));
            timeStack.Children.Add(lblTime);
            grid.Children.Add(timeStack);

            // separator
            var separatorStack = new StackLayout { VerticalOptions = LayoutOptions.EndAndExpand };
            Grid.SetRow(separatorStack, 3);
            Grid.SetColumn(separatorStack, 0);
            Grid.SetColumnSpan(separatorStack, 4);
            var separator = new BoxView();
            separator.SetDynamicResource(VisualElement.StyleProperty, "boxListSeperator");
            separatorStack.Children.Add(separator);
            grid.Children.Add(separatorStack);

            row.Children.Add(grid);
            cell.View = row;

            // Each cell gets its own name scope so names stay unique per row.
            // lvCalendar_BindingContextChanged relies on this to find "imgCheck" with FindByName
            // on the cell it was given.
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);
            nameScope.RegisterName("Row", row);
            nameScope.RegisterName("imgCheck", imgCheck);
            nameScope.RegisterName("lblTiming", lblTiming);
            nameScope.RegisterName("lblId", lblId);

            return cell;
        }

        //==================================== ACTION BUTTON==================================
     
        #region Listview check Click Event
        int selectedIndex = -1;
        /**
         *clk-->Select item in Listview-----
         */
        public void checkBoxListView(object sender, int index)
        {
            // -1 means nothing is selected and leaves selectedIndex unchanged.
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
			// Returning true consumes the hardware back button, so this page is never popped that
			// way.
			return true;
		}
        #endregion

        //clk-------Next-- Previous----------
        async void Next_Clicked(object sender, EventArgs e)
        {
            // AddMonths clamps the day to the target month's length. For example, 31 January plus
            // one month gives 28 or 29 February, and that day carries into later moves.
            this.currentMonth = this.currentMonth.AddMonths(1);
            DutyFilterView();
        }
        async void Previous_Clicked(object sender, EventArgs e)
        {
            // Same day clamping as Next_Clicked, so 31 March minus one month gives the last day of
            // February.
            this.currentMonth = this.currentMonth.AddMonths(-1);
            DutyFilterView();
        }   

        private void imgCheck_Clicked(object sender, EventArgs e)
        {
            TSDutyModel outData = new TSDutyModel();
            int index = 0;
            if (CashMemory.TSDutyData != null)
            {
                // Flips every cached entry between "IN" and "OUT", not just the tapped row.
                // outData ends up as the last entry in the cache. With no cache it stays a new,
                // empty TSDutyModel.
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
            // Always 0 here, because index is never changed above.
            page.Dutydetail_Activate_Fromindex_MonthSummary = index;
            page.totalMonthly = 0;

            Navigation.PushAsync(page);
        }
    }
 
}
