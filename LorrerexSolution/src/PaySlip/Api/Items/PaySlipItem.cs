/*
 * Carries pay slip data as plain auto-properties: string lists of years and periods, raw byte
 * arrays for the slip and its image, two flags and a message.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Lorrerex.Solution.PaySlip.Api.Items
{
    public class PaySlipItem : INotifyPropertyChanged
    {
        public List<string> Years { get; set; }
        public List<string> Periods { get; set; }
        public byte[] PaySlip { get; set; }
        public byte[] PaySlipImage { get; set; }
        //for specific case
        public bool IsPasswordCorrect { get; set; }
        public bool TempELogin { get; set; }
        public string msg { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills propertyName with the calling member's name when no argument is
        /// passed, so a call from inside a property setter raises PropertyChanged naming that
        /// property.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
