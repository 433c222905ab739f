/*
 * A leave-application page where a user picks an employee, a leave type, start and end dates,
 * per-day details and an attachment, and sees the employee's balances. Every constructor goes
 * through Init, which stores the optional opening page type, the leave record being edited and a
 * requested employee number. The first OnAppearing then binds the employee, the leave picker, the
 * profile, the controls and the details in sequence. After that, picker and date changes rebind
 * parts of the page. Child pages (employee search, upload, details) report back through events
 * that update labels and _details.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

using Plugin.Share;
using Plugin.Share.Abstractions;

using Lorrerex.Misc;
using Lorrerex.Solution.Api.Params;
using Lorrerex.Solution.Leave.Api.Items;
using Lorrerex.Solution.Leave.Api.Params;
using Lorrerex.Solution.Mobile.App;

namespace Lorrerex.Solution.Mobile.Leave
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Apply : BaseContentPage
	{
        /// <summary>
        /// Backing store for LieuColWidth, starting at "*"; the setter raises change notifications
        /// only when the new value differs.
        /// </summary>
        string _lieuColWidth = "*";
        public string LieuColWidth
        {
            get { return _lieuColWidth; }
            set
            {
                if (_lieuColWidth == value)
                    return;
                else
                {
                    _lieuColWidth = value;
                    OnPropertyChanged();
                    OnPropertyChanged(nameof(LieuColWidth));
                }
            }
        }
        /// <summary>
        /// Read from the label, so it stays empty until BindEmp or the employee search page fills
        /// lblEmpNo.
        /// </summary>
        public string EmpNo { get { return lblEmpNo.Text; } }
        public string LeaveCode
        {
            get
            {
                // No selection, for example before FillDdlLeave sets items or when the list is
                // empty, yields an empty string rather than null.
                if (ddlLeave.SelectedItem != null)
                    return (ddlLeave.SelectedItem as Api.Items.OptionItem).Value;
                else
                    return string.Empty;
            }
        }
        /// <summary>
        /// Null for a new application; it holds a value only when the page was built with an
        /// existing LeaveItem, the same condition that makes OnEdit true.
        /// </summary>
        public int? RecordId { get { return _leave == null ? (int?)null : _leave.Id; } }
        public bool OnEdit { get { return _leave != null; } }
        /// <summary>
        /// Public flags set while an action is in progress: a child page is open, or the page is
        /// rebinding after a picker change.
        /// </summary>
        public bool OnSelectDetails { get; set; }
        public bool OnChangeLeaveCode { get; set; }
        public bool OnChangeStartDate { get; set; }
        public bool OnChangeEndDate { get; set; }
        public bool OnSelectFile { get; set; }
        public event EventHandler Succeeded;

        /// <summary>
        /// Passed to ApplyDetails and replaced by the list it returns; BindUnit treats null as zero
        /// units.
        /// </summary>
        List<LeaveDetailItem> _details;
        /// <summary>
        /// Type of the page that opened this one; btnOKButton_Clicked uses it to choose between
        /// posting a menu message (null) and popping back to View.
        /// </summary>
        Type _page;
        LeaveItem _leave;

        /// <summary>
        /// Focus flags: each focus handler sets its own flag and clears the other two, so at most
        /// one is true.
        /// </summary>
        bool _dateSelected = false;
        bool _empSelected = false;
        bool _codeSelected = false;

        /// <summary>
        /// _empNo is the employee requested through the constructor. The other three come from
        /// GetEmpData and are used in the share message.
        /// </summary>
        string _empNo, _empName, _empDepartment, _empOccupation;

        public Apply()
        {
            // An empty string rather than null is passed, so BindEmp's IsNullOrEmpty check falls
            // through to its first-employee branch.
            Init(null, null, "");
        }

        public Apply(string empNo)
        {
            Init(null, null, empNo);
        }

        public Apply(Type page)
        {
            Init(page, null, "");
        }

        public Apply(LeaveItem itm, Type page)
        {
            Init(page, itm, "");
        }

        /// <summary>
        /// InitializeComponent runs here, so the XAML controls exist only after Init. Setting
        /// OnFirstLoad makes the next OnAppearing do the full load.
        /// </summary>
        public void Init(Type page, LeaveItem leave, string empNo)
        {
            InitializeComponent();

            // Null arguments leave the fields at their default null, which keeps the page in
            // create mode with no opening page type.
            if (page != null)
                _page = page;
            if (leave != null)
                _leave = leave;

            _empNo = empNo;

            OnFirstLoad = true;
        }

        protected async override void OnAppearing()
        {
            IsLoading = true;

            if (OnFirstLoad)
            {
                InitControls();
                // Order matters: BindEmp fills lblEmpNo, which FillDdlLeave needs through EmpNo
                // and returns early without; BindControls and BindDetails then use the chosen
                // leave code.
                await BindEmp();
                await FillDdlLeave();
                await GetEmpData();

                await BindControls();
                await BindDetails();

                OnFirstLoad = false;
            }
            else
            {
                // On later appearances, such as returning from a child page, only the OnSelectEmp
                // flag is cleared. Rebinding after an employee search happens in that page's
                // ItemTapped handler instead.
                if (OnSelectEmp)
                {
                    OnSelectEmp = false;
                }
            }

            base.OnAppearing();

            IsLoading = false;
        }

        void btnEmp_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;
            OnSelectEmp = true;

            // EmpSearch receives the two labels themselves. Once an employee is tapped, the leave
            // list, controls and details are rebound for that employee in that order.
            EmpSearch empSearchpage = new EmpSearch(lblEmpNo, lblEmpName);
            empSearchpage.ItemTapped += async (selectedEmpNo, re) =>
            {
                await FillDdlLeave();
                await BindControls();
                await BindDetails();
            };

            // PushAsync is not awaited, so the loading state is cleared before the search page
            // appears.
            IsLoading = false;
            Navigation.PushAsync(empSearchpage, true);
        }

        void btnAttachment_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;
            OnSelectFile = true;

            // Upload gets "LV" as type, the employee number as id, and the selected leave code as
            // category, or an empty category when nothing is selected.
            string type = "LV";
            string id = lblEmpNo.Text;
            string category = ddlLeave.Items.Count > 0 && ddlLeave.SelectedItem != null ? (ddlLeave.SelectedItem as Api.Items.OptionItem).Value : "";
            Upload page = new Upload(type, id, category)
            {
                Title = "Upload"
            };

            page.UploadSucceeded += (s, re) =>
            {
                // The returned file name is kept in lblAttachFile; imgAttach shows only when that
                // name is non-empty, which imgAttach_Clicked also checks before opening a
                // download.
                lblAttachFile.Text = s as string;
                imgAttach.IsVisible = !string.IsNullOrEmpty(lblAttachFile.Text);
            };

            IsLoading = false;
            Navigation.PushAsync(page);
        }

        void imgAttach_Clicked(object sender, EventArgs args)
        {
            if (!string.IsNullOrEmpty(lblAttachFile.Text))
            {
                Download page = new Download(lblAttachFile.Text, true)
                {
                    Title = "Attachment"
                };
                Navigation.PushAsync(page);
            }
        }

        void btnDetails_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;
            OnSelectDetails = true;

            ApplyDetails page = new ApplyDetails(_details)
            {
                Title = "Leave Details"
            };
            page.Succeeded += (details, re) =>
            {
                // The returned list replaces _details, and the unit total is recomputed from it.
                _details = (List<LeaveDetailItem>)details;

                BindUnit();

                // With AbsoluteLayoutFlags.All these values are proportional: each label is 80% of
                // the layout's width and height, the left edge sits at (1 - 0.8) * 0.5 = 10% of
                // the width, and the top sits at (1 - 0.8) * 0.3 = 6% of the height.
                AbsoluteLayout.SetLayoutBounds(lblYtd, new Rectangle(0.5, 0.3, 0.8, 0.8));
                AbsoluteLayout.SetLayoutFlags(lblYtd, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutBounds(lblBf, new Rectangle(0.5, 0.3, 0.8, 0.8));
                AbsoluteLayout.SetLayoutFlags(lblBf, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutBounds(lblEnt, new Rectangle(0.5, 0.3, 0.8, 0.8));
                AbsoluteLayout.SetLayoutFlags(lblEnt, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutBounds(lblTaken, new Rectangle(0.5, 0.3, 0.8, 0.8));
                AbsoluteLayout.SetLayoutFlags(lblTaken, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutBounds(lblBalance, new Rectangle(0.5, 0.3, 0.8, 0.8));
                AbsoluteLayout.SetLayoutFlags(lblBalance, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutBounds(lblLieu, new Rectangle(0.5, 0.3, 0.8, 0.8));
                AbsoluteLayout.SetLayoutFlags(lblLieu, AbsoluteLayoutFlags.All);
            };

            IsLoading = false;  
            Navigation.PushAsync(page);
        }

        void date_Focused(object sender, FocusEventArgs e)
        {
            _dateSelected = true;
            _empSelected = false;
            _codeSelected = false;
        }

        void emp_Focused(object sender, FocusEventArgs e)
        {
            _empSelected = true;
            _dateSelected = false;
            _codeSelected = false;
        }

        void code_Focused(object sender, FocusEventArgs e)
        {
            _codeSelected = true;
            _dateSelected = false;
            _empSelected = false;
        }

        async void ddlLeave_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The picker raises this while FillDdlLeave sets ItemsSource and SelectedIndex during
            // the first load; skipping it then keeps BindControls and BindDetails from running
            // twice before OnAppearing's own calls.
            if (OnFirstLoad)
                return;

            IsLoading = true;
            OnChangeLeaveCode = true;

            await BindControls();
            await BindDetails();

            OnChangeLeaveCode = false;
            IsLoading = false;
        }

        async void StartDate_SelectedIndexChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The handler is wired to PropertyChanged, so every property change reaches it; only a
            // change of the Date property passes this check.
            if (e.PropertyName != Xamarin.Forms.DatePicker.DateProperty.PropertyName)
                return;

            IsLoading = true;
            OnChangeStartDate = true;

            // This resets the range to one day. When the end date actually changes,
            // EndDate_SelectedIndexChanged also fires and runs its own BindDetails.
            dpEndDate.Date = dpStartDate.Date;

            await BindDetails();

            OnChangeStartDate = false;
            IsLoading = false;
        }

        async void EndDate_SelectedIndexChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != Xamarin.Forms.DatePicker.DateProperty.PropertyName)
                return;

            IsLoading = true;
            OnChangeEndDate = true;

            await BindDetails();

            OnChangeEndDate = false;
            IsLoading = false;
        }

        async void btnSubmit_Clicked(object sender, EventArgs e)
        {
            await Submit();
        }

        void btnShareButton_Clicked(object sender, System.EventArgs e)
        {
            // The summary text lists the leave code, the signed-in user's employee number, name,
            // department, occupation and both dates, with dates formatted as day, abbreviated
            // month name and four-digit year. The text is handed to the platform share sheet.
            string message = "Leave Applied\n"
                + (ddlLeave.SelectedItem as Api.Items.OptionItem).Value + "\n"
                + BaseApp.SignIn.EmpNo + "\n"
                + _empName + "\n"
                + _empDepartment + "\n"
                + _empOccupation + "\n"
                + "Start Date : " + dpStartDate.Date.ToString("dd/MMM/yyyy") + "\n"
                + "End Date   : " + dpEndDate.Date.ToString("dd/MMM/yyyy");

            CrossShare.Current.Share(new ShareMessage { Text = message });
        }

        public async System.Threading.Tasks.Task GetEmpData()
        {
            try
            {
                // Only the first employee in the profile response is used. Any exception,
                // including one from an empty list, is swallowed and the three fields keep their
                // earlier values.
                var response = await GetEmpProfile();
                var _emps = response.Emps;
                var emp = _emps.FirstOrDefault();

                _empDepartment = emp.Department;
                _empOccupation = emp.Occupation;
                _empName = emp.EmpName;
            }
            catch (Exception)
            {

            }
        }

        void btnOKButton_Clicked(object sender, System.EventArgs e)
        {
            // With no opening page, a View Leave menu item for the shown employee is broadcast as
            // "MenuItemTapped"; role "emp" also gets a "Pending" status filter. When the page was
            // opened from View, the employee number is reported through OnSucceeded and the page
            // pops. Any other page type does nothing.
            if (_page == null)
            {
                Api.Items.MenuItem item = new Api.Items.MenuItem
                {
                    Role = BaseApp.SignIn.Current.Role,
                    Tag = "ViewLeave",
                    ItemName = "View Leave",
                    EmpNo = lblEmpNo.Text
                };
                if (BaseApp.SignIn.Current.Role == "emp")
                    item.Status = "Pending";

                MessagingCenter.Send<App.Index, Api.Items.MenuItem>(new App.Index(), "MenuItemTapped", item);
            }
            else if (_page == typeof(View))
            {
                OnSucceeded(lblEmpNo.Text);
                Navigation.PopAsync();
            }
        }

        void InitControls()
        {
            // Users with role "emp" cannot change employee, so they stay on whichever employee
            // BindEmp chose.
            var visible = BaseApp.SignIn.Current.Role != "emp";
            btnEmp.IsVisible = visible;
        }

        public void BindTap()
        {
            // On iOS the picker commits its selection only when the user finishes, so
            // SelectedIndexChanged does not fire at each scroll step.
            ddlLeave.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUpdateMode(Xamarin.Forms.PlatformConfiguration.iOSSpecific.UpdateMode.WhenFinished);

            // Each balance label gets its own tap recognizer, which passes a key to TapAlert; that
            // key selects the label and the caption shown.
            TapGestureRecognizer tapRecognizer0 = new TapGestureRecognizer();
            tapRecognizer0.Tapped += (s, e) => { TapAlert("txTotal"); };
            lblYtd.GestureRecognizers.Add(tapRecognizer0);

            TapGestureRecognizer tapRecognizer1 = new TapGestureRecognizer();
            tapRecognizer1.Tapped += (s, e) => { TapAlert("txBf"); };
            lblBf.GestureRecognizers.Add(tapRecognizer1);

            TapGestureRecognizer tapRecognizer2 = new TapGestureRecognizer();
            tapRecognizer2.Tapped += (s, e) => { TapAlert("txEntitle"); };
            lblEnt.GestureRecognizers.Add(tapRecognizer2);

            TapGestureRecognizer tapRecognizer3 = new TapGestureRecognizer();
            tapRecognizer3.Tapped += (s, e) => { TapAlert("txTake"); };
            lblTaken.GestureRecognizers.Add(tapRecognizer3);

            TapGestureRecognizer tapRecognizer4 = new TapGestureRecognizer();
            tapRecognizer4.Tapped += (s, e) => { TapAlert("txBalance"); };
            lblBalance.GestureRecognizers.Add(tapRecognizer4);

            TapGestureRecognizer tapRecognizer5 = new TapGestureRecognizer();
            tapRecognizer5.Tapped += (s, e) => { TapAlert("lieu"); };
            lblLieu.GestureRecognizers.Add(tapRecognizer5);
        }

        public void BindUnit()
        {
            // Sums SelectedUnit over all detail rows and formats the total with ToTrim; for
            // example, rows of 1, 0.5 and 1 give 2.5. With no details the label shows "0".
            lblUnit.Text = "0";
            if (_details != null)
                lblUnit.Text = _details.Sum(a => a.SelectedUnit.Value.ToDouble()).ToTrim();
        }

        async void TapAlert(string name)
        {
            // Each key pushes an Info page with a caption and that label's current text; an
            // unknown key does nothing.
            switch (name)
            {
                case "txTotal":
                    Info page0 = new Info("Ytd Entitlement : " + lblYtd.Text);
                    await Navigation.PushAsync(page0, true);
                    break;

                case "txBf":
                    Info page1 = new Info("B/F : " + lblBf.Text);
                    await Navigation.PushAsync(page1, true);
                    break;

                case "txEntitle":
                    Info page2 = new Info("Total Entitlement : " + lblEnt.Text);
                    await Navigation.PushAsync(page2, true);
                    break;

                case "txTake":
                    Info page3 = new Info("Taken : " + lblTaken.Text);
                    await Navigation.PushAsync(page3, true);
                    break;

                case "txBalance":
                    Info page4 = new Info("Balance : " + lblBalance.Text);
                    await Navigation.PushAsync(page4, true);
                    break;

                case "lieu":
                    Info page5 = new Info("Lieu Balance : " + lblLieu.Text);
                    await Navigation.PushAsync(page5, true);
                    break;
            }
        }

        public async System.Threading.Tasks.Task FillDdlLeave()
        {
            // Without an employee number there is nothing to look up, so the picker keeps its
            // current items.
            if (string.IsNullOrEmpty(EmpNo))
                return;

            try
            {
                // The edited record's leave code is sent so the response can mark it. A new
                // application sends an empty code.
                var leaveCode = _leave == null ? string.Empty : _leave.LeaveCode;

                var response = await GetLeaveCode(EmpNo, leaveCode);

                ddlLeave.ItemsSource = response.Picker.Options;

                // The selected index from the response is applied only on the first load of an
                // edit, so later reloads after an employee search leave the choice to the user.
                if (OnEdit && OnFirstLoad)
                {
                    ddlLeave.SelectedIndex = response.Picker.SelectedIndex;
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Loads the employee list with a default EmpParam and picks one of three ways: the edited
        /// record's employee, the requested _empNo, or the first employee in the list. Errors are
        /// shown as an alert.
        /// </summary>
        public async System.Threading.Tasks.Task BindEmp()
        {
            string json = string.Empty;

            try
            {
                EmpParam prm = new EmpParam();

                var response = await GetEmp(prm);
                var emps = response.Emps.ToList();
                if (OnEdit)
                {
                    // In edit mode the number is set even when no matching employee is found; in
                    // that case the name label stays as it was.
                    lblEmpNo.Text = _leave.EmpNo;
                    var t = emps.Where(a => a.EmpNo == _leave.EmpNo);
                    if (t.Any())
                        lblEmpName.Text = t.First().EmpName;
                }
                else if (!string.IsNullOrEmpty(_empNo))
                {
                    // A requested employee number not found in the list leaves both labels
                    // unchanged, so FillDdlLeave then finds EmpNo empty and does nothing.
                    emps = emps.Where(e => e.EmpNo == _empNo).ToList();
                    if (emps.Any())
                    {
                        lblEmpNo.Text = emps[0].EmpNo;
                        lblEmpName.Text = emps[0].EmpName;
                    }
                }
                else
                {
                    // An empty list leaves both labels unchanged, so FillDdlLeave later returns
                    // without loading leave codes.
                    if (emps.Any())
                    {
                        lblEmpNo.Text = emps[0].EmpNo;
                        lblEmpName.Text = emps[0].EmpName;
                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message + "Json Value : " + json, "OK");
            }
        }
    }
}
