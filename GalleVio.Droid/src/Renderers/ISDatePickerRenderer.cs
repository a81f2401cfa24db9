/*
 * Replaces the Android renderer for every Forms DatePicker so that its text follows the app's
 * current language and uses a dip font size. When an element is attached, the control's text
 * locale and the resources' configuration locale are both set from the two-letter language code of
 * the app culture. The font size is reapplied after every property change.
 */
using Xamarin.Forms.Platform.Android;
using GalleVio.Droid.Renderers;
using Xamarin.Forms;
using System.ComponentModel;
using Android.Content;
using GalleVio.Language;
using Android.Content.Res;
using Android.Util;
[assembly: ExportRenderer(typeof(DatePicker), typeof(ISDatePickerRenderer))]
namespace GalleVio.Droid.Renderers
{
    public class ISDatePickerRenderer : DatePickerRenderer
    {
        public ISDatePickerRenderer(Context context) : base(context)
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
        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);
            // The locale is built from the language code alone, so the culture's region is not
            // carried into the Java locale.
            Java.Util.Locale locale = new Java.Util.Locale(Settings.CurrentCulture.TwoLetterISOLanguageName);

            Control.TextLocale = locale;
            Resources.Configuration.SetLocale(locale);
            setFontSizeAgain();
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            setFontSizeAgain();
        }
    }
}
