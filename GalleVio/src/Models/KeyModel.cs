/*
 * Plain data for one key entry in a list: a numeric id, a name, a path and a delete-icon image.
 * Its four properties are auto-properties, so they raise no change events. The notification
 * helpers work only when called directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace GalleVio.Models
{
    public class KeyModel : INotifyPropertyChanged
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
        public ImageSource IconDel { get; set; }

        #region INotifyPropertyChanged implementation
        /// <summary>
        /// Stores the value and raises PropertyChanged only when the default comparer reports a
        /// difference. The optional onChanged callback runs just before the event.
        /// </summary>
        protected bool SetProperty<T>(
            ref T backingStore, T value,
            [CallerMemberName] string propertyName = "",
            Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
