/*
 * Base page for payslip screens: when someone is signed in without a role, it sets that user's
 * role to "emp".
 */
using Xamarin.Forms;

namespace Lorrerex.Solution.Mobile.PaySlip
{
    public class BaseContentPage : App.BaseContentPage
    {
        public BaseContentPage():base()
        {
            if(BaseApp.SignIn.Current != null)
            {
                if(string.IsNullOrEmpty(BaseApp.SignIn.Current.Role))
                {
                    BaseApp.SignIn.Current.Role = "emp";
                }
            }
        }
    }
}
