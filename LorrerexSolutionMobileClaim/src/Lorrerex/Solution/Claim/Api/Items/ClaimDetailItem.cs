using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Lorrerex.Misc.Attributes;
using Lorrerex.Solution.Api.Items;

namespace Lorrerex.Solution.Claim.Api.Items {
    /// <summary>
    /// Each FieldAttribute names the column a property is loaded from.
    /// </summary>
    public class ClaimDetailItem : INotifyPropertyChanged {
        [FieldAttribute("ColNum")]
        public int SortNo { get; set; }
        [FieldAttribute("HeaderText")]
        public string Label { get; set; }
        // FieldName Column
        [FieldAttribute("UseField")]
        public string FieldName { get; set; }
        // FieldType Column
        [FieldAttribute("FieldType")]
        public string FieldType { get; set; }
        // Selection Category Column
        [FieldAttribute("SelectCat")]
        public string Category { get; set; }
        // Expression Column
        [FieldAttribute("Expression")]
        public string Expression { get; set; }
        // DefaultValue Column

        // This should match up with the Entry.Text field
        private string _value;
        /// <summary>
        /// Starts as the field's default from this column until the user or SelectedItem replaces
        /// it.
        /// </summary>
        [FieldAttribute("DefaultValue")]
        public string Value
        {
            get { return _value; }
            set
            {
                // Raises PropertyChanged on every set, even when the new string equals the old
                // one.
                _value = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
            }
        }
        // Align Column
        [FieldAttribute("Align")]
        public string Alignment { get; set; }
        // Width Column
        [FieldAttribute("Width")]
        public int Width { get; set; }
        // Length Column
        [FieldAttribute("Length")]
        public int Length { get; set; }
        // ViewFolder Column
        [FieldAttribute("ViewFolder")]
        public bool Visible { get; set; }
        // EditForm Column
        [FieldAttribute("EditForm")]
        public bool Editable { get; set; }
        // Required Column
        [FieldAttribute("Required")]
        public bool Mandatory { get; set; }
        // Sum Total Column
        [FieldAttribute("SumTotal")]
        public bool ShowTotal { get; set; }

        // Additional properties for uses in our XAML
        public bool ShowText { get; set; }
        public bool ShowAttachment { get; set; } // At each header item
        public int DecimalPoints { get; set; }
        public bool DisableFutureDate { get; set; }
        public string GstFormula { get; set; }
        public string Text { get; set; }
        private OptionItem _selectedItem;
        public OptionItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // Only a different instance gets past this; reassigning the same option raises
                // nothing and leaves Value alone, while an equal but separate instance still does.
                if (ReferenceEquals(_selectedItem, value))
                    return;

                _selectedItem = value;
                // Value follows before the SelectedItem notification, so listeners already read
                // the new value; clearing the selection sets Value to null.
                Value = _selectedItem?.Value;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }
        public ObservableCollection<OptionItem> Codes { get; set; } // Should be filled DDL options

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
