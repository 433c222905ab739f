namespace Lorrerex.Solution.Mobile.Purchase
{
    /// <summary>
    /// Purchase screens derive from this so each one assigns the default role when constructed.
    /// </summary>
    public class BaseContentPage : App.BaseContentPage
    {
        public BaseContentPage()
        {
            // Roles that are null or empty get "emp"; an existing role is left unchanged.
            if (BaseApp.SignIn.Current != null && string.IsNullOrEmpty(BaseApp.SignIn.Current.Role))
            {
                BaseApp.SignIn.Current.Role = "emp";
            }
        }
    }
}
