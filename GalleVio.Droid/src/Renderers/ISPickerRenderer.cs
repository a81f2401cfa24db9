/*
 * Replaces the Android renderer for every Forms Picker. When an element is attached, it sets the
 * text locale from the app's language, 20-pixel padding and multi-line text. After every property
 * change it reapplies the dip font size, the text colour and multi-line mode, with the colour
 * faded for a disabled ISPicker.
 */
using Android.Content;
using GalleVio.Components;
using GalleVio.Droid.Renderers;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Util;
[assembly: ExportRenderer(typeof(Picker), typeof(ISPickerRenderer))]
namespace GalleVio.Droid.Renderers
{
    public class ISPickerRenderer : PickerRenderer
    {
        public ISPickerRenderer(Context context) : base(context)
        {
        }

        protected void setFontSizeAgain()
        {
            var control = Control;
            var element = Element;
            var iselement = Element as ISPicker;

            if (control != null && element != null)
            {
                control.SetTextSize(ComplexUnitType.Dip, (float)element.FontSize);
            }
            // Alpha is 155 for a disabled ISPicker and 255 otherwise; a plain Picker counts as
            // enabled.
            if (iselement != null && iselement.IsDisabled)
                control.SetTextColor(Color.FromRgba(1, 135, 170, 155).ToAndroid());
            else if (iselement != null && iselement.IsDisabled == false || iselement == null)
                control.SetTextColor(Color.FromRgba(1, 135, 170, 255).ToAndroid());
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            Java.Util.Locale locale = new Java.Util.Locale(Language.Settings.CurrentCulture.TwoLetterISOLanguageName);
            if (Control != null)
                Control.TextLocale = locale;
            // SetPadding takes raw pixels, so the 20 is not scaled for screen density.
            Control?.SetPadding(20, 20, 20, 20);
            Control?.SetSingleLine(false);
            Resources.Configuration.SetLocale(locale);
            setFontSizeAgain();
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            setFontSizeAgain();
            Control.SetSingleLine(false);
        }
    }
}
