using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Lorrerex.Solution.Api.Items;

namespace Lorrerex.Solution.Leave.Api.Items
{
    /// <summary>
    /// One day of a leave application with its unit and AM/PM choices; the selections notify, so
    /// the pickers follow when one choice corrects the other.
    /// </summary>
    public class LeaveDetailItem : INotifyPropertyChanged
    {
        public DateTime Date { get; set; }
        public List<OptionItem> DdlUnit { get; set; }
        public List<OptionItem> DdlAmPm { get; set; }

        private OptionItem _selectedUnit;
        public OptionItem SelectedUnit
        {
            get { return _selectedUnit; }
            set
            {
                _selectedUnit = value;
                OnPropertyChanged();
            }
        }

        private OptionItem _selectedAmPm;
        public OptionItem SelectedAmPm
        {
            get { return _selectedAmPm; }
            set
            {
                _selectedAmPm = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Called without an argument, the name is the calling member's.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
