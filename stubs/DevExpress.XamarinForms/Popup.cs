// Stands in for the DevExpress Xamarin.Forms controls: the popup, a ContentView shown while IsOpen is true.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/xamarin/2014/forms/popup", "DevExpress.XamarinForms.Popup")]

namespace DevExpress.XamarinForms.Popup
{
    public static class Initializer
    {
        public static void Init() { }
    }

    public class DXPopup : ContentView
    {
        /// <summary>
        /// Opening only shows the view in place; AllowScrim, alignment and CornerRadius go unused,
        /// unlike DevExpress.
        /// </summary>
        public static readonly BindableProperty IsOpenProperty = BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(DXPopup), false,
            BindingMode.TwoWay, propertyChanged: (b, o, n) => ((DXPopup)b).IsVisible = (bool)n);

        public DXPopup() { IsVisible = false; }

        public bool IsOpen { get => (bool)GetValue(IsOpenProperty); set => SetValue(IsOpenProperty, value); }
        public bool AllowScrim { get; set; }
        public LayoutAlignment VerticalAlignment { get; set; }
        public LayoutAlignment HorizontalAlignment { get; set; }
        public float CornerRadius { get; set; }
    }
}
