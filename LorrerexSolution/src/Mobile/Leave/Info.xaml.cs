/*
 * Xamarin.Forms page that displays a supplied text in lblInfo and closes by popping itself from
 * the navigation stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.Leave
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Info : BaseContentPage
    {

        public Info()
        {
            InitializeComponent();
        }

        public Info(string info)
        {
            InitializeComponent();
            // lblInfo is created by InitializeComponent, so this assignment must come after it.
            lblInfo.Text = info;
        }

        void OnClose(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

    }

}
