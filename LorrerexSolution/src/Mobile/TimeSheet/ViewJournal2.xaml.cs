/*
 * Shows one summary row per employee for a single day's journal entries, starting from today or
 * from a given entry's date. Construction stores the optional entry and arms the first-load flag.
 * The first time the page appears, the date label is set and BindData loads that day's entries and
 * the employee list, then merges each employee's entries into one row. Tapping a row opens the
 * detail page for that merged row.
 */
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Lorrerex.Misc;
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Params;
using Lorrerex.Solution.TimeSheet.Api.Items;
using Lorrerex.Solution.TimeSheet.Api.Params;
using Lorrerex.Solution.TimeSheet.Api.Response;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewJournal2 : TimeSheetContentPage
    {
        private JournalItem _journal;
        public ObservableCollection<string> Items { get; set; }

        /// <summary>
        /// With no entry to start from, the page shows today for all employees, and hideNav removes
        /// the back button.
        /// </summary>
        public ViewJournal2(bool hideNav)
        {
            Init(hideNav, null);
        }

        public ViewJournal2(JournalItem journal)
        {
            Init(false, journal);
        }

        private void Init(bool hideNav, JournalItem journal)
        {
            InitializeComponent();

            // The back button is shown unless hideNav is true, so the entry-based constructor
            // always keeps it.
            NavigationPage.SetHasBackButton(this, !hideNav);

            _journal = journal;

            // Makes OnAppearing load data only once, so returning from the detail page does not
            // query again.
            OnFirstLoad = true;
        }

        private void lvJournal_BindingContextChanged(object sender, EventArgs e)
        {
            base.OnBindingContextChanged();
            // The row height is set only after both the page binding context and the list source
            // exist.
            if (this.BindingContext == null || this.lvJournal.ItemsSource == null) return;
            ViewCell vItem = (ViewCell)sender;

            vItem.Height = 110;
        }

        private void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            JournalItem item = (JournalItem)e.Item;

            // The tapped item is the merged row built in BindData, carrying the employee, the day
            // and the first entry Id.
            var page = new ViewJournal(item);
            this.Navigation.PushAsync(page);
        }

        /// <summary>
        /// async void because this is a lifecycle override; errors inside BindData are turned into
        /// an alert there.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (OnFirstLoad)
            {
                InitControls();
                await BindData();
                OnFirstLoad = false;
            }
        }

        private void InitControls()
        {
            if (_journal != null)
                this.lblCurrentDate.Text = _journal.DateTime.Value.Date.ToString("dd/MM/yyyy");
            else
                this.lblCurrentDate.Text = DateTime.Now.Date.ToString("dd/MM/yyyy");
        }

        public async Task BindData()
        {
            try
            {
                // The default range runs from today's startDate to one day later.
                DateTime? startDate = DateTime.Now.ToDate();
                DateTime? endDate = startDate.ToDateTime().AddDays(1).ToDate();
                JournalParam prmJournal = new JournalParam()
                {
                    Query =
                    {
                        GreaterEqualDateTime = startDate.Value,
                        LesserEqualDateTime = endDate.Value
                    }
                };

                // With a starting entry, the range moves to that entry's day and is limited to its
                // employee. Rows can then appear only for that employee, although all employees
                // are fetched.
                if (_journal != null)
                {
                    startDate = _journal.DateTime.ToDate();
                    prmJournal.Query.GreaterEqualDateTime = _journal.DateTime.ToDate();
                    prmJournal.Query.LesserEqualDateTime = _journal.DateTime.ToDateTime().AddDays(1).ToDate();
                    prmJournal.Query.EmpNo = _journal.EmpNo;
                }

                JournalResponse response = await GetJournal(prmJournal);
                ObservableCollection<JournalItem> journals = response.Journals;
                var prmEmp = new EmpParam();
                var response2 = await GetEmp(prmEmp);
                ObservableCollection<EmpItem> emps = response2.Emps;
                var source = new List<JournalItem>();
                var employees = emps.ToList().OrderBy(e => e.EmpName);
                foreach (var emp in employees)
                {
                    var timing = new List<string>();
                    var ids = new List<int>();
                    var itms = journals.Where(j => j.EmpNo == emp.EmpNo);

                    // Each entry becomes "InOut:HH:mm", so an entry with InOut "X" at 08:05 gives
                    // "X:08:05", and the texts are joined with commas.
                    foreach (var itm in itms)
                        timing.Add(String.Format("{0}:{1:HH:mm}", itm.InOut, itm.DateTime.Value));

                    foreach (var itm in itms)
                        ids.Add(itm.Id.Value);

                    // Employees with no entries that day get no row.
                    if (timing.Any())
                    { 
                    var itm = new JournalItem()
                    {
                        EmpNo = emp.EmpNo,
                        EmpName = emp.EmpName,
                        Text = String.Join(",", timing),
                        Id = ids.First(),
                        DateTime = startDate.Value
                    };
                    source.Add(itm);
                    }
                }

                this.lvJournal.ItemsSource = source;
            }
            catch (Exception ex)
            {
                await this.DisplayAlert("Alert", ex.Message, "OK");
            }
        }
    }
}
