namespace Lorrerex.Solution.Mobile.TimeSheet
{
    public partial class Duty2 : TimeSheetContentPage, System.ComponentModel.INotifyPropertyChanged
    {
    }
}
