/*
 * Collects a free-text reason for an action on a set of ids, then hands the result back to the
 * caller. The caller subscribes to OnAction before the page is shown. Typing is filtered as it
 * happens, and a length limit and placeholder are set each time the page appears. Pressing the
 * button turns the text into an ActionRequest, raises OnAction, and then closes the page.
 */
using System;
using System.Collections.Generic;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Mobile.App.Behaviors;
using Lorrerex.Solution.Mobile.Shared;
using Lorrerex.Misc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Reason : BaseContentPage
    {

        /// <summary>
        /// Default limit, used when Init gets no maxLength; it sets both the placeholder and the
        /// EntryValidator limit.
        /// </summary>
        int _maxLength = 40;

        public event EventHandler OnAction;

        protected Service BaseService => new Service(Helpers.AppSetting.ServerUrl);

        List<int> _ids = new List<int>();
        string _action = string.Empty;
        public Reason ()
		{
			InitializeComponent ();
		}

        /// <summary>
        /// InitializeComponent runs inside Init, so a page built here has its controls ready before
        /// btnAction.Text is set.
        /// </summary>
        public Reason(string action, List<int> ids)
		{
            Init(action,ids);
		}

        public Reason(string action, List<int> ids,int maxLength)
        {
            Init(action, ids,maxLength);
        }

        /// <summary>
        /// The parameterless constructor skips this method, which leaves _action empty and _ids as
        /// an empty list.
        /// </summary>
        public void Init(string action, List<int> ids, int? maxLength = null)
        {
            InitializeComponent();
            
            _action = action;
            _ids = ids;
            if (maxLength.HasValue)
            {
                _maxLength = maxLength.ToInt();
            }
            btnAction.Text = _action;
        }
       
        protected override void OnAppearing()
        {
            base.OnAppearing();
            InitControls();
        }
            
        private async void btnAction_Clicked(object sender, EventArgs e)
        {

            if (string.IsNullOrEmpty(txtReason.Text))
            {
                await DisplayAlert("Alert", string.Format("Please input {0}.", "Reason"), "OK");
                return;
            }
            var request = new ActionRequest
            {
                Ids = _ids,
                Reason = txtReason.Text,
                Action = _action
            };
            
            // The request is passed as the sender, so handlers must cast sender to ActionRequest.
            // It is raised before PopAsync, so the handler runs while this page is still on the
            // stack.
            OnAction?.Invoke(request, EventArgs.Empty);            
            await Navigation.PopAsync();
        }

        private void txtReason_TextChanged(object sender, TextChangedEventArgs e)
        {
           
            var text = ((Entry)sender).Text;
            if (!string.IsNullOrEmpty(text))
            {
                if (Shared.Extensions.IsUnicode(text))
                {
                    // Text containing Unicode is rejected by going back to the previous value. On
                    // the first change that value may be null.
                    text = e.OldTextValue;
                }
            }
            if (!string.IsNullOrEmpty(text))
            {
                if (Shared.Extensions.ContainEmoji(text))
                {
                    text = e.OldTextValue;
                }
            }
            ((Entry)sender).Text = text;
            // Reads txtReason.Text after the filtered value is written back, so a rejected edit
            // does not enable the button.
            btnAction.IsEnabled = !string.IsNullOrEmpty(txtReason.Text);
        }

        void InitControls()
        {
            txtReason.Placeholder = string.Format("Max. Length {0}", _maxLength);
            txtReason.Behaviors.Add(new EntryValidator { MaxLength = _maxLength });
        }
    }
}
