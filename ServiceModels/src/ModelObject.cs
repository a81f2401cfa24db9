/*
 * Base class whose RaisePropertyChanged fires PropertyChanged with the given name, doing nothing
 * when no handler is attached.
 */
using System.ComponentModel;

namespace Service.Models
{
    public class ModelObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string name)
        {
            if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs(name)); }
        }
    }
}
