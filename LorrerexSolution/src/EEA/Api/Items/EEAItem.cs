/*
 * Holds year and period string lists, two byte arrays, two status flags, a message and item types,
 * with a PropertyChanged event for data binding.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Lorrerex.Solution.EEA.Api.Items
{
    public class EEAItem : INotifyPropertyChanged
    {
        public List<string> Years { get; set; }
        public List<string> Periods { get; set; }
        public byte[] EEA { get; set; }
        public byte[] EEAImage { get; set; }
        public bool IsPasswordCorrect { get; set; }
        public bool TempELogin { get; set; }
        public string msg { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The compiler fills in the calling member's name automatically, and the null-conditional
        /// invoke does nothing when no handler is subscribed.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public List<ItemType> itemTypes { get; set; }
    }
}
