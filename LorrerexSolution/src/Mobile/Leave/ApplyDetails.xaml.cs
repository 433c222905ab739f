/*
 * Shows a list of leave detail items where each item's unit and AM/PM choice can be edited, keeps
 * those two choices consistent, and passes the edited items back through the Succeeded event. The
 * constructor turns the incoming list into an observable collection and binds it to the page and
 * list view. On the first appearance, each selection is swapped for the matching entry of that
 * item's own dropdown list, and the list is bound again. Succeeded fires on every disappearance.
 */
using Microsoft.CSharp.RuntimeBinder;
using Plugin.Share;
using Plugin.Share.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Leave.Api.Items;
using Lorrerex.Solution.Leave.Api.Request;
using Lorrerex.Solution.Mobile.App.CustomRenderer;
using Lorrerex.Solution.Mobile.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.Leave
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplyDetails : BaseContentPage
    {
        private ObservableCollection<LeaveDetailItem> _details;

        public event EventHandler Succeeded;

        public ApplyDetails(List<LeaveDetailItem> details)
        {
            InitializeComponent();
            base.OnFirstLoad = true;
            _details = details.ToObservableCollection();
            BindDetails();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            base.IsLoading = true;
            if (base.OnFirstLoad)
            {
                InitControls();
                BindDetails();
                base.OnFirstLoad = false;
            }
            base.IsLoading = false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            this.OnSucceeded(_details.ToList());
        }

        void ddlUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (var detail in _details)
            {
                // A half-day unit ("0.5") needs AM or PM, and a full day ("1") needs the empty
                // choice. For example, switching to 0.5 while AM/PM is empty picks "AM". Every
                // item is checked, not only the one that raised the event.
                if (detail.SelectedUnit.Value == "0.5" && detail.SelectedAmPm.Value == "")
                {
                    detail.SelectedAmPm = detail.DdlAmPm.FirstOrDefault(a => a.Value == "AM");
                }
                if (detail.SelectedUnit.Value == "1" && detail.SelectedAmPm.Value != "")
                {
                    detail.SelectedAmPm = detail.DdlAmPm.FirstOrDefault(a => a.Value == "");
                }
            }
        }

        void ddlAmPm_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (var detail in _details)
            {
                // Here the unit gives way instead: clearing AM/PM on a half day makes it a full
                // day, and picking AM on a full day makes it 0.5.
                if (detail.SelectedUnit.Value == "0.5" && detail.SelectedAmPm.Value == "")
                {
                    detail.SelectedUnit = detail.DdlUnit.FirstOrDefault(a => a.Value == "1");
                }
                if (detail.SelectedUnit.Value == "1" && detail.SelectedAmPm.Value != "")
                {
                    detail.SelectedUnit = detail.DdlUnit.FirstOrDefault(a => a.Value == "0.5");
                }
            }
        }

        private void InitControls()
        {
            if (_details.Count > 0)
            {
                foreach (var detail in _details)
                {
                    // This makes the selection an actual element of DdlUnit or DdlAmPm. If no
                    // entry has the same value, the selection becomes null.
                    detail.SelectedUnit = detail.DdlUnit.FirstOrDefault(a => a.Value == detail.SelectedUnit.Value);
                    detail.SelectedAmPm = detail.DdlAmPm.FirstOrDefault(a => a.Value == detail.SelectedAmPm.Value);
                }
            }
        }

        protected void BindDetails()
        {
            if (_details != null)
            {
                this.BindingContext = _details;
                this.lvDetails.ItemsSource = _details;
            }
        }

        private void OnSucceeded(List<LeaveDetailItem> details)
        {
            // The sender is a new list of the edited items, not the page.
            Succeeded?.Invoke(details, EventArgs.Empty);
        }
    }
}
