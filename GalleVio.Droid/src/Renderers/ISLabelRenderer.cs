/*
 * Replaces the Android renderer for every Forms Label so the native text size is set from the
 * element's FontSize in device-independent units. The size is applied when the element is attached
 * and again after every property change, so the system font-scale setting does not change it.
 */
using Android.Content;
using GalleVio.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using System.ComponentModel;
using Android.Util;

[assembly:ExportRenderer(typeof(Label), typeof(ISLabelRenderer))]
namespace GalleVio.Droid.Renderers
{
    public class ISLabelRenderer : LabelRenderer
    { 
        public ISLabelRenderer(Context context) : base(context)
        {
        }

        protected void setFontSizeAgain()
        {
            var control = Control;
            var element = Element;
            if (control != null && element != null)
            {
                control.SetTextSize(ComplexUnitType.Dip, (float)element.FontSize);
            }
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            setFontSizeAgain();
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            setFontSizeAgain();
        }
    }
}
