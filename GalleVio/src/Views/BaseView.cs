using Xamarin.Forms;

namespace GalleVio.Views
{
    /// <summary>
    /// A view hosted by a page, which forwards its appearing and disappearing.
    /// </summary>
    public class BaseView : ContentView
    {
        public virtual void OnAppearing() { }

        public virtual void OnDisappearing() { }
    }
}
