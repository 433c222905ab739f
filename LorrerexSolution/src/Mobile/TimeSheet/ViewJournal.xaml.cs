/*
 * Shows one employee's journal entries for a single day and lets the user open an entry's image.
 * The constructor stores the journal item. The first time the page appears, it fills in the
 * employee name, then asks for the journals from that item's date (or today if it has none) up to
 * the next day, and lists them newest first. Tapping a row's button pushes the image page for that
 * row.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Lorrerex.Misc;
using Lorrerex.Solution.TimeSheet.Api.Items;
using Lorrerex.Solution.TimeSheet.Api.Params;
using Lorrerex.Solution.TimeSheet.Api.Response;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewJournal : TimeSheetContentPage
    {
        public ObservableCollection<string> Items { get; set; }
        JournalItem _journal;

        public ViewJournal(JournalItem journal)
        {
            InitializeComponent();
            _journal = journal;
            OnFirstLoad = true;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Returning from the image page raises OnAppearing again, and this flag stops the list
            // from being queried a second time.
            if (OnFirstLoad == true)
            {
                InitControls();
                await BindData();

                OnFirstLoad = false;
            }
        }

        private async void btnNext_Clicked(object sender, EventArgs e)
        {
            var img = (Button)sender;
            // The button's parent must hold a label named lblImageId. Its trimmed text is the
            // image id.
            var lbl = img.Parent.FindByName<Label>("lblImageId");
            await Navigation.PushAsync(new ViewJournalImage(lbl.Text.ToTrim()));
        }

        void InitControls()
        {
            lblEmpName.Text = _journal.EmpName;
        }

        public async Task BindData()
        {
            try
            {
                DateTime? startDate = _journal.DateTime.HasValue ? _journal.DateTime.ToDate() : DateTime.Now.ToDate();
                // For example, a start of 5 March gives an end of 6 March.
                DateTime? endDate = startDate.ToDateTime().AddDays(1).ToDate();

                JournalParam prm = new JournalParam()
                {
                    Query =
                    {
                        GreaterEqualDateTime = startDate.Value,
                        LesserEqualDateTime = endDate.Value,
                        EmpNo = _journal.EmpNo
                    }
                };

                JournalResponse response = await GetJournal(prm);
                lvJournalTime.ItemsSource = response.Journals.OrderByDescending(x=>x.DateTime);
            }
            catch (Exception ex)
            {
                // Failures show as an alert instead of escaping the async void OnAppearing.
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }
    }
}
