/*
 * DatePicker that shows a placeholder format until it is first used, then mirrors its Date into a
 * bindable string formatted as dd/MM/yyyy.
 */
using Xamarin.Forms;

namespace Lorrerex.Solution.Mobile.App.CustomRenderer
{
    public class DatePickerNullable : DatePicker
    {
        /// <summary>
        /// Stays null until the picker gains focus or its Date changes.
        /// </summary>
        public static readonly BindableProperty NullableDateProperty =
            BindableProperty.Create<DatePickerNullable, string>(p => p.NullableDate, null,BindingMode.OneWay);

        private string _format = "dd/MM/yyyy";

        public string NullableDate
        {
            get { return (string)GetValue(NullableDateProperty); }
            set { SetValue(NullableDateProperty, value); }
        }

        public DatePickerNullable()
        {
            this.NullableDate = null;
            // The literal "None" is used as the format until the first focus or date change
            // replaces it with _format.
            this.Format = "None";
            
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Focusing alone fills NullableDate from the current Date, even if the user then picks
            // nothing.
            if (propertyName == "IsFocused" || propertyName == "Date")
            {
                this.Format = this._format;
                this.NullableDate = this.Date.ToString("dd/MM/yyyy");
            }
        }

    }
}
