/*
 * Shows a searchable list of employees and returns the chosen one to the page that opened it. The
 * list is loaded once when the page is built, through the shared Init path. Typing filters it by
 * name. Tapping a row copies its number and name into any labels the caller passed in, raises
 * ItemTapped, then closes the page.
 */
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Lorrerex.Solution.Api.Items;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmpSearch : BaseContentPage
    {
        public ObservableCollection<EmpItem> _emps;

        public Label LabelEmpNo { get; set; }
        public Label LabelEmpName { get; set; }
        public event EventHandler ItemTapped;

        public EmpSearch()
        {
            Init();
        }

        public EmpSearch(Label lblEmpNo, Label lblEmpName)
        {
            Init(lblEmpNo, lblEmpName);
        }

        /// <summary>
        /// InitializeComponent has to run before BindData, because BindData sets
        /// lvView.ItemsSource.
        /// </summary>
        public void Init(Label lblEmpNo = null, Label lblEmpName = null)
        {
            InitializeComponent();

            if (lblEmpNo != null)
            {
                LabelEmpNo = lblEmpNo;
            }

            if (lblEmpName != null)
            {
                LabelEmpName = lblEmpName;
            }

            BindData();
        }

        private async Task OnItemTapped(string empNo)
        {
            // The employee number travels as the sender argument, so handlers must cast sender to
            // string.
            ItemTapped?.Invoke(empNo, EventArgs.Empty);
        }

        private void OnSearchTextChanged(object sender, TextChangedEventArgs e)
        {
            // Until the load finishes, _emps is null and typing does nothing.
            if (_emps == null)
            {
                return;
            }
            // Upper-casing both sides makes the match case-insensitive, so "an" matches "JOHANNA".
            var searched = _emps.Where<EmpItem>(s => s.EmpName.ToUpper().Contains(searchBar.Text.ToUpper()));
            lvView.ItemsSource = searched;
        }

        private void lvView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            EmpItem e1 = e.Item as EmpItem;

            if (LabelEmpNo != null)
            {
                LabelEmpNo.Text = e1.EmpNo;
            }

            if (LabelEmpName != null)
            {
                LabelEmpName.Text = e1.EmpName;
            }

            OnItemTapped(e1.EmpNo);

            Navigation.PopAsync();
        }

        private async void BindData()
        {
            try
            {
                // The constructor does not wait for this load, and any failure is shown as an
                // alert.
                _emps = (await GetEmpByRole()).Emps;
                lvView.ItemsSource = _emps;
                
            }
            catch (Exception e)
            {
                await DisplayAlert("Alert", e.Message, "OK");
            }

        }
    }
}
