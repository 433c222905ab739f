namespace Lorrerex.Solution.Mobile.Leave {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class View : BaseContentPage {
        
        private global::Xamarin.Forms.AbsoluteLayout alContent;
        
        private global::Xamarin.Forms.StackLayout slHeader;
        
        private global::Xamarin.Forms.Label lblViewLeave;
        
        private global::Xamarin.Forms.Label lblEmp;
        
        private global::Xamarin.Forms.Label lblEmpName;
        
        private global::Xamarin.Forms.Label lblEmpNo;
        
        private global::Xamarin.Forms.Button btnEmp;
        
        private global::Xamarin.Forms.StackLayout slFilter;
        
        private global::Xamarin.Forms.Label lblLeave;
        
        private Lorrerex.Solution.Mobile.App.CustomRenderer.PickerBorderless ddlLeave;
        
        private global::Xamarin.Forms.StackLayout slDateRange;
        
        private global::Xamarin.Forms.Label lblDate;
        
        private Lorrerex.Solution.Mobile.App.CustomRenderer.DatePickerBorderless dpFrom;
        
        private Lorrerex.Solution.Mobile.App.CustomRenderer.DatePickerBorderless dpTo;
        
        private global::Xamarin.Forms.Label lblStatus;
        
        private global::Xamarin.Forms.Button btnSearch;
        
        private global::Xamarin.Forms.StackLayout slData;
        
        private global::Xamarin.Forms.Button imgCheckAll;
        
        private global::Xamarin.Forms.Button btnAdd;
        
        private global::Xamarin.Forms.Label valInboxCount;
        
        private global::Xamarin.Forms.StackLayout slStatus;
        
        private global::Xamarin.Forms.Label valCount;
        
        private global::Xamarin.Forms.StackLayout slFilterBtn;
        
        private global::Xamarin.Forms.Button ibtnFilter;
        
        private global::Xamarin.Forms.StackLayout slApprove;
        
        private global::Xamarin.Forms.Button btnApprove;
        
        private global::Xamarin.Forms.Button btnReject;
        
        private global::Xamarin.Forms.ListView lvLeave;
        
        private global::Xamarin.Forms.Label valResult;
        
        private void __InitComponentRuntime() {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(View));
            alContent = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.AbsoluteLayout>(this, "alContent");
            slHeader = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.StackLayout>(this, "slHeader");
            lblViewLeave = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Label>(this, "lblViewLeave");
            lblEmp = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Label>(this, "lblEmp");
            lblEmpName = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Label>(this, "lblEmpName");
            lblEmpNo = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Label>(this, "lblEmpNo");
            btnEmp = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Button>(this, "btnEmp");
            slFilter = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.StackLayout>(this, "slFilter");
            lblLeave = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Label>(this, "lblLeave");
            ddlLeave = Xamarin.Forms.NameScopeExtensions.FindByName<Lorrerex.Solution.Mobile.App.CustomRenderer.PickerBorderless>(this, "ddlLeave");
            slDateRange = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.StackLayout>(this, "slDateRange");
            lblDate = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Label>(this, "lblDate");
            dpFrom = Xamarin.Forms.NameScopeExtensions.FindByName<Lorrerex.Solution.Mobile.App.CustomRenderer.DatePickerBorderless>(this, "dpFrom");
            dpTo = Xamarin.Forms.NameScopeExtensions.FindByName<Lorrerex.Solution.Mobile.App.CustomRenderer.DatePickerBorderless>(this, "dpTo");
            lblStatus = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Label>(this, "lblStatus");
            btnSearch = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Button>(this, "btnSearch");
            slData = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.StackLayout>(this, "slData");
            imgCheckAll = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Button>(this, "imgCheckAll");
            btnAdd = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Button>(this, "btnAdd");
            valInboxCount = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Label>(this, "valInboxCount");
            slStatus = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.StackLayout>(this, "slStatus");
            valCount = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Label>(this, "valCount");
            slFilterBtn = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.StackLayout>(this, "slFilterBtn");
            ibtnFilter = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Button>(this, "ibtnFilter");
            slApprove = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.StackLayout>(this, "slApprove");
            btnApprove = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Button>(this, "btnApprove");
            btnReject = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Button>(this, "btnReject");
            lvLeave = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.ListView>(this, "lvLeave");
            valResult = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Label>(this, "valResult");
        }
    }
}
