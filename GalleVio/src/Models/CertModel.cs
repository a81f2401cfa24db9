/*
 * Holds the display data for one certificate entry: an id, a name, a path, a delete-icon image
 * with a flag for showing it, and the related KeyItem. All six properties are plain
 * auto-properties, so assigning them raises no PropertyChanged event. Only code that calls
 * SetProperty or OnPropertyChanged would notify bound views.
 */
using CryptoIO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace GalleVio.Models
{
    public class CertModel : INotifyPropertyChanged
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
        public ImageSource IconDel { get; set; }
        public bool IsIconDel { get; set; }
        public KeyItem Item { get; set; }

        #region INotifyPropertyChanged implementation
        /// <summary>
        /// Uses the type's default equality comparer to check the new value. An equal value (for
        /// example, the same string again) returns false with no store, no callback and no event.
        /// Otherwise the value is stored, onChanged runs, and only then PropertyChanged fires, so
        /// handlers already see the new value; it returns true.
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
            // Copying the delegate to a local first means a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }

}
