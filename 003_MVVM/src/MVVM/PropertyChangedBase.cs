/*
 * Raises PropertyChanged for any property name passed to NotifyChange.
 */
using System.ComponentModel;

namespace Groundwork.MVVM
{
    public class PropertyChangedBase : INotifyPropertyChanged
    {
        /// <summary>
        /// The empty delegate keeps the event non-null, so NotifyChange works without a null check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        public void NotifyChange(string name)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
