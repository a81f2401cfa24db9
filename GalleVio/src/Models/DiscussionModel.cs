/*
 * Describes one message in a discussion thread, in a form that System.Text.Json can serialize. Id,
 * FIO, Message, IsAnswer and Date are written out. The JsonIgnore members are local or view-only
 * values derived from the app's style, and are never serialized. FIO, Message and Date go through
 * SetProperty, so a bound view updates when they change. The other properties are plain
 * auto-properties or computed getters that send no change notifications.
 */
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using Xamarin.Forms;
using Core;
using GalleVio.Style;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace GalleVio.Models
{
    public class DiscussionModel : INotifyPropertyChanged
    {
        private string _fio;
        private string _message;
        private string _date;

        public long Id { get; set; }

        /// <summary>
        /// Starts at -1 for every new instance and is excluded from JSON, so a deserialized message
        /// also gets -1.
        /// </summary>
        [JsonIgnore]
        public int Iterator { get;set; } = -1;

        public string FIO { get => _fio; set => SetProperty(ref _fio, value); }
        public string Message { get => _message; set => SetProperty(ref _message, value); }

        public bool IsAnswer { get; set; }

        [JsonIgnore]
        public ImageSource Photo { get; set; }
        public string Date { get => _date; set => SetProperty(ref _date, value); }


        /// <summary>
        /// The theme is read once, when the instance is built, because this is a get-only property
        /// with an initializer. A message created under the light theme keeps the light image even
        /// after the theme changes.
        /// </summary>
        [JsonIgnore]
        public ImageSource BackPhoto { get; } = (StyleColor.DeviceTheme == Theme.Light) ? ImageSource.FromResource("GalleVio.Images.photo_back.png") : ImageSource.FromResource("GalleVio.Images.photo_back_d.png");

        [JsonIgnore]
        public Color ButtonColor 
        {
            get => StyleColor.TurquoiseText;
        }

        [JsonIgnore]
        public Thickness Padding
        {
            // Indents answers: IsAnswer true gives a 30-unit left margin, Thickness(30,0,0,0).
            // False gives zero on every side. The value is recomputed on each read.
            get => IsAnswer == false ? new Thickness(0, 0) : new Thickness(30, 0, 0, 0);
        }

        [JsonIgnore]
        public Color BorderColor
        {
            get => StyleColor.BorderColor;
        }

        #region INotifyPropertyChanged implementation
        /// <summary>
        /// Returns false and raises nothing when the default comparer finds the values equal.
        /// Otherwise it stores the value, runs onChanged, raises PropertyChanged with the caller's
        /// property name, and returns true.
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
