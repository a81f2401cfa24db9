/*
 * Replaces the Android renderer for every Forms Button and reapplies the element's font size to
 * the native control in device-independent units. This happens both when an element is attached
 * and whenever its Font property changes.
 */
using Android.Content;
using GalleVio.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using System.ComponentModel;
using Android.Util;

[assembly: ExportRenderer(typeof(Button), typeof(ISButtonRenderer))]
namespace GalleVio.Droid.Renderers
{
    public class ISButtonRenderer : ButtonRenderer
    {
        public ISButtonRenderer(Context context) : base(context)
        {
        }

        protected void setFontSizeAgain()
        {
            var control = Control;
            var element = Element;
            if (control != null && element != null)
            {
                // Using Dip rather than Sp means the Android system font-scale setting does not
                // enlarge the text.
                control.SetTextSize(ComplexUnitType.Dip, element.Font.ToScaledPixel());
            }
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)

        {
            base.OnElementChanged(e);
            setFontSizeAgain();
            
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Only a change to the Font property reapplies the size here.
            if (e.PropertyName == Button.FontProperty.PropertyName) setFontSizeAgain();
        }
    }
}
