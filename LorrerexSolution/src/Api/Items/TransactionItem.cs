using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Lorrerex.Solution.Api.Items
{
    /// <summary>
    /// Base of the rows that the approval lists show. Title and ShortTitle name the group a row
    /// belongs to; the tick box and the row layout are set after the row is bound, so they notify.
    /// </summary>
    public class TransactionItem : INotifyPropertyChanged
    {
        private string _checkBoxImageSource = "checked_none.png";
        private bool _checkBoxVisible;
        private string _empNameRowHeight = "0";
        private string _checkDtlColWidth = "0";

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title { get; set; }
        public string ShortTitle { get; set; }

        public string CheckBoxImageSource
        {
            get => _checkBoxImageSource;
            set => SetField(ref _checkBoxImageSource, value);
        }

        public bool CheckBoxVisible
        {
            get => _checkBoxVisible;
            set => SetField(ref _checkBoxVisible, value);
        }

        public string EmpNameRowHeight
        {
            get => _empNameRowHeight;
            set => SetField(ref _empNameRowHeight, value);
        }

        public string CheckDtlColWidth
        {
            get => _checkDtlColWidth;
            set => SetField(ref _checkDtlColWidth, value);
        }

        private void SetField<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            if (Equals(field, value)) return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
