/*
 * Collects a reason for an action on a list of transaction numbers. The constructor stores the
 * action, numbers and length limit; appearing sets the placeholder and a length validator; the
 * button builds an ActionRequest, raises OnAction and closes the page.
 */
using System.Collections.Generic;
using Lorrerex.Solution.Claim.Api.Request;
using Lorrerex.Solution.Mobile.App.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.Claim
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Reason : BaseContentPage
    {
        private int _maxLength;
        private List<string> _transNos = new List<string>();
        private string _action = string.Empty;

        public event System.EventHandler OnAction;

        public Reason(string action, List<string> transNos, int maxLength)
        {
            InitializeComponent();

            _action = action;
            _transNos = transNos;
            _maxLength = maxLength;

            btnAction.Text = _action;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            InitControls();
        }

        private async void btnAction_Clicked(object sender, System.EventArgs e)
        {
            var request = new ActionRequest()
            {
                Action = _action,
                TransNos = _transNos,
                Reason = txtReason.Text
            };

            // The request goes out as the sender argument, so handlers must cast sender to read
            // it; with no subscriber the page still closes.
            OnAction?.Invoke(request, e);

            await Navigation.PopAsync();
        }

        private void txtReason_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Whitespace-only text still counts as non-empty here.
            btnAction.IsEnabled = !string.IsNullOrEmpty(txtReason.Text);
        }

        private void InitControls()
        {
            // With maxLength 200 this shows "Max. Length 200".
            txtReason.Placeholder = $"Max. Length {_maxLength}";
            txtReason.Behaviors.Add(new EntryValidator()
            {
                MaxLength = _maxLength
            });
        }
    }
}
