/*
 * Hosts a Xamarin.Forms master-detail shell: the master is a menu page and the detail page is
 * picked from the signed-in user's current module and the menu item tapped. Control reaches
 * LoadDetailPage from four places: OnAppearing through InitControls, the menu list's ItemSelected
 * event, and two MessagingCenter subscriptions. State is shared through BaseApp.SignIn.Current.
 * Module chooses the routing branch, and Role is overwritten on every load. When a module is
 * switched or first shown, the menus are awaited through menuPage.LoadMenus before the default
 * detail page is set.
 */
using System;
using System.Collections.Generic;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Mobile.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MenuItem = Lorrerex.Solution.Api.Items.MenuItem;

namespace Lorrerex.Solution.Mobile.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Index : MasterDetailPage
    {
        /// <summary>
        /// When true, InitControls still loads the menus but leaves the current Detail page in
        /// place instead of replacing it with the module's default page.
        /// </summary>
        public bool SkipLoadDetailPage { get; set; }

        public Menu MenuPage
        {
            get { return menuPage; }
        }

        protected List<ModuleResponse> Modules;
        /// <summary>
        /// Running App instance whose SignIn.Current module and role drive every routing decision
        /// below.
        /// </summary>
        public App BaseApp = Application.Current as App;
        public Service BaseService = new Service();
        public Index()
        {
            InitializeComponent();

            // Taps in the master's menu list go to OnMenuSelected, which records the role, loads
            // the page and closes the drawer.
            menuPage.MenuList.ItemSelected += OnMenuSelected;


            // A module tap from a Menu sender with a non-empty name switches the current module,
            // waits for that module's menus to load, then shows its default page by passing a null
            // item.
            MessagingCenter.Subscribe<Menu, string>(
            this, "ModuleItemTapped", async (sender, arg) =>
            {
                if (!string.IsNullOrEmpty(arg))
                {
                    BaseApp.SignIn.Current.Module = arg;
                    await menuPage.LoadMenus();
                    LoadDetailPage(null);
                }
            });

            // Only messages sent with an Index as sender and a non-null MenuItem reach this
            // handler, which then loads that item's page without touching the drawer.
            MessagingCenter.Subscribe<Index, MenuItem>(
            this, "MenuItemTapped", (sender, arg) =>
            {
                if (arg != null)
                {
                    LoadDetailPage(arg);
                }
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // An empty module leaves whatever master title was already set.
            if (!string.IsNullOrEmpty(BaseApp.SignIn.Current.Module))
            {
                Master.Title = BaseApp.SignIn.Current.Module;
            }

            // InitControls is async void, so OnAppearing returns before the menus finish loading.
            InitControls();
        }
        private void OnMenuSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as MenuItem;
            if (item != null)
            {
                // The role set here is replaced by the trimmed role inside LoadDetailPage.
                BaseApp.SignIn.Current.Role = item.Role;
                // The returned task is not awaited, so the page load below runs while the
                // properties are being saved.
                BaseApp.SavePropertiesAsync();
                LoadDetailPage(item);
                // Hides the master drawer so the newly chosen detail page is visible.
                IsPresented = false;
            }
        }

        /// <summary>
        /// A blank module or the "System" module shows the module chooser page. Any other module
        /// loads its menus first and then its default page, unless SkipLoadDetailPage is set.
        /// </summary>
        protected async void InitControls()
        {
            if (string.IsNullOrWhiteSpace(BaseApp.SignIn.Current.Module) || BaseApp.SignIn.Current.Module == "System")
            {
                Detail = new NavigationPage(new Modules { Title = "Modules" });
            }
            else
            {
                await menuPage.LoadMenus();
                if (!SkipLoadDetailPage)
                {
                    LoadDetailPage(null);
                }
            }
        }

        /// <summary>
        /// Routes to a detail page. With a null item, the role becomes "emp" and the module's
        /// default page is shown. Otherwise the role is taken from the item and the page is chosen
        /// by substring tests on its Tag. Each branch wraps the page in a new NavigationPage, which
        /// replaces Detail and drops its back stack.
        /// </summary>
        public void LoadDetailPage(MenuItem selectedMenu)
        {
            var module = BaseApp.SignIn.Current.Module;
            var menuName = "";
            if (selectedMenu != null)
            {
                menuName = selectedMenu.ItemName;
                BaseApp.SignIn.Current.Role = selectedMenu.Role.Trim();
            }
            else
            {
                BaseApp.SignIn.Current.Role = "emp";//default to emp
            }

            // The master title is reset from the module on every load, including loads that end
            // without changing Detail.
            Master.Title = BaseApp.SignIn.Current.Module;
            switch (module)
            {
                case "Leave":
                    if (selectedMenu != null)
                    {
                        // Tags are matched with Contains in the order written, so the first
                        // matching substring wins, not an exact tag.
                        if (selectedMenu.Tag.Contains("ViewLeave"))
                        {
                            // An item with no employee number opens the plain view. With one, the
                            // view is opened for that employee and the item's status.
                            if (string.IsNullOrEmpty(selectedMenu.EmpNo))
                            {
                                Detail = new NavigationPage(new Leave.View { Title = menuName });
                            }
                            else
                            {
                                Detail = new NavigationPage(new Leave.View(selectedMenu.EmpNo, selectedMenu.Status) { Title = menuName });
                            }
                        }
                        else if (selectedMenu.Tag.Contains("ApproveLeave"))
                        {
                            // The approve tag opens the same Leave.View through its bool overload.
                            Detail = new NavigationPage(new Leave.View(true) { Title = menuName });
                        }
                        else if (selectedMenu.Tag.Contains("ApplyLeave"))
                        {
                            Detail = new NavigationPage(new Leave.Apply { Title = menuName });
                        }
                        else if (selectedMenu.Tag.Contains("Entitlement"))
                        {
                            Detail = new NavigationPage(new Leave.Entitlement { Title = menuName });
                        }
                        else if (selectedMenu.Tag.Contains("Calendar"))
                        {
                            Detail = new NavigationPage(new Leave.Calendar { Title = menuName });
                        }
                        else
                        {
                            // A Leave tag matching none of the tests above still replaces Detail,
                            // with an empty page titled after the item.
                            Detail = new NavigationPage(new Leave.EmptyPage { Title = menuName });
                        }
                    }
                    else
                    {
                        Detail = new NavigationPage(new Leave.View { Title = "View Leave" });
                    }
                    break;
                case "PaySlip":
                    if (selectedMenu != null)
                    {
                        // An empty tag returns early, so Detail stays as it was even though Role
                        // and the master title were already updated above.
                        if (string.IsNullOrEmpty(selectedMenu.Tag))
                        {
                            return;
                        }
                        Detail = new NavigationPage(new PaySlip.View { Title = menuName });
                    }
                    else
                    {
                        Detail = new NavigationPage(new PaySlip.View { Title = "View Payslip" });
                    }
                    break;
                case "EEA":
                    if (selectedMenu != null)
                    {
                        if (string.IsNullOrEmpty(selectedMenu.Tag))
                        {
                            return;
                        }
                        Detail = new NavigationPage(new EEA.View { Title = menuName });
                    }
                    else
                    {
                        Detail = new NavigationPage(new EEA.View { Title = "View EA" });
                    }
                    break;
                case "TimeSheet":
                    // The suffixes tell employee-based and date-based variants apart in the title.
                    // For example, an item named "Weekly" with tag "WeeklySheet2" gets the title
                    // "Weekly (Date)".
                    var suffixEmp = " (Emp)";
                    var suffixDate = " (Date)";
                    if (selectedMenu != null)
                    {
                        // Order matters here. A tag such as "TimeSheet2" or "ApproveTimeSheet"
                        // also contains "TimeSheet", and "ApproveOTReq" and "OTReq2" both contain
                        // "OTReq". The longer tags must therefore be tested first, or they would
                        // open the employee-based view. A tag that matches none of these has no
                        // else branch, so Detail is left unchanged.
                        if (selectedMenu.Tag.Contains("ClockInOut"))
                        {
                            var scan = new TimeSheet.Scan { Title = menuName };
                            Detail = new NavigationPage(scan);
                        }
                        else if (selectedMenu.Tag.Contains("ApproveTimeSheet"))
                        {
                            // The approve tag uses the two-argument constructor with true and
                            // null, unlike the parameterless employee view further down.
                            var tsView = new TimeSheet.View(true, null) { Title = menuName };
                            Detail = new NavigationPage(tsView);
                        }
                        else if (selectedMenu.Tag.Contains("TimeSheet2"))
                        {
                            var tsView = new TimeSheet.View2() { Title = menuName + suffixDate };
                            Detail = new NavigationPage(tsView);
                        }
                        else if (selectedMenu.Tag.Contains("TimeSheet"))
                        {
                            var tsView = new TimeSheet.View() { Title = menuName + suffixEmp };
                            Detail = new NavigationPage(tsView);
                        }
                        else if (selectedMenu.Tag.Contains("ApproveOTReq"))
                        {
                            var tsView = new TimeSheet.ViewOtReq(true, null) { Title = menuName };
                            Detail = new NavigationPage(tsView);
                        }
                        else if (selectedMenu.Tag.Contains("OTReq2"))
                        {
                            var tsView = new TimeSheet.ViewOtReq2() { Title = menuName };
                            Detail = new NavigationPage(tsView);
                        }
                        else if (selectedMenu.Tag.Contains("OTReq"))
                        {
                            var tsView = new TimeSheet.ViewOtReq() { Title = menuName };
                            Detail = new NavigationPage(tsView);
                        }
                        else if (selectedMenu.Tag.Contains("WeeklySheet2"))
                        {
                            // "WeeklySheet2" is tested before "WeeklySheet" for the same reason,
                            // and "DutyRoster2" before "DutyRoster" below.
                            var wsView = new TimeSheet.ViewWeek2() { Title = menuName + suffixDate };
                            Detail = new NavigationPage(wsView);
                        }
                        else if (selectedMenu.Tag.Contains("WeeklySheet"))
                        {
                            var wsView = new TimeSheet.ViewWeek() { Title = menuName + suffixEmp };
                            Detail = new NavigationPage(wsView);
                        }
                        else if (selectedMenu.Tag.Contains("DutyRoster2"))
                        {
                            var drView = new TimeSheet.Duty2() { Title = menuName + suffixDate };
                            Detail = new NavigationPage(drView);
                        }
                        else if (selectedMenu.Tag.Contains("DutyRoster"))
                        {
                            var drView = new TimeSheet.Duty() { Title = menuName + suffixEmp };
                            Detail = new NavigationPage(drView);
                        }
                    }
                    else
                    {
                        // With no item, TimeSheet defaults to the employee-based sheet, titled
                        // "TimeSheet (Emp)".
                        var tsView = new TimeSheet.View() { Title = "TimeSheet" + suffixEmp };
                        Detail = new NavigationPage(tsView);
                    }
                    break;
                case "Claim":
                    if (selectedMenu != null)
                    {
                        // Claim routing follows the Leave pattern. View and approve share
                        // Claim.View and differ by the bool argument, and unmatched tags get an
                        // empty page.
                        if (selectedMenu.Tag.Contains("ClaimView"))
                        {
                            Detail = new NavigationPage(new Claim.View() { Title = menuName });
                        }
                        else if (selectedMenu.Tag.Contains("ClaimApprove"))
                        {
                            Detail = new NavigationPage(new Claim.View(true) { Title = menuName });
                        }
                        else if (selectedMenu.Tag.Contains("ClaimSubmit"))
                        {
                            Detail = new NavigationPage(new Claim.Submit { Title = menuName });
                        }
                        else if (selectedMenu.Tag.Contains("Entitlement"))
                        {
                            // Both Leave and Claim test "Entitlement", but each reaches only its
                            // own module's entitlement page because the switch has already chosen
                            // the module.
                            Detail = new NavigationPage(new Claim.Entitlement { Title = menuName });
                        }
                        else
                        {
                            Detail = new NavigationPage(new Claim.EmptyPage { Title = menuName });
                        }
                    }
                    else
                    {
                        Detail = new NavigationPage(new Claim.View { Title = "View Claim" });
                    }
                    break;
                case "Hris":
                    if (selectedMenu != null)
                    {
                        // The approve tag reuses FestivalLoanView through its bool overload, and
                        // unmatched tags fall back to an empty page.
                        if (selectedMenu.Tag.Contains("ViewFestivalLoan"))
                        {
                            Detail = new NavigationPage(new Hris.FestivalLoanView { Title = menuName });
                        }
                        else if (selectedMenu.Tag.Contains("ApproveFestivalLoan"))
                        {
                            Detail = new NavigationPage(new Hris.FestivalLoanView(true) { Title = menuName });
                        }
                        else if (selectedMenu.Tag.Contains("SubmitFestivalLoan"))
                        {
                            Detail = new NavigationPage(new Hris.FestivalLoanSubmit { Title = menuName });
                        }
                        else
                        {
                            Detail = new NavigationPage(new Hris.EmptyPage { Title = menuName });
                        }
                    }
                    else
                    {
                        Detail = new NavigationPage(new Hris.FestivalLoanView { Title = "View Festival Loan" });
                    }
                    break;
                case "Purchase":
                    if (selectedMenu != null)
                    {
                        if (selectedMenu.Tag.Contains("ViewRequest"))
                        {
                            Detail = new NavigationPage(new Purchase.ViewPurchase { Title = menuName });
                        }
                        else if (selectedMenu.Tag.Contains("SubmitRequest"))
                        {
                            // Opens the list-detail purchase page in its "add" form with no
                            // existing item, passing this page's type as the second argument.
                            Detail = new NavigationPage(new Purchase.ListDetailPurchase(null, typeof(Index), "add") { Title = menuName });
                        }
                        else
                        {
                            Detail = new NavigationPage(new Purchase.EmptyPage { Title = menuName });
                        }
                    }
                    else
                    {
                        // With no item, Purchase defaults to the request list.
                        Detail = new NavigationPage(new Purchase.ViewPurchase { Title = "View Request" });
                    }
                    break;
                // Any other module name shows an alert and leaves Detail unchanged, although Role
                // and the master title have already been updated. The alert's task is not awaited.
                default:
                    DisplayAlert("Alert", "Selected module is not ready yet.", "OK");
                    break;

            }

        }

    }
}
