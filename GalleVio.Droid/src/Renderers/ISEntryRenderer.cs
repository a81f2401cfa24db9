/*
 * Replaces the Android renderer for every Forms Entry, reapplying a dip font size, text alignment
 * and a teal text colour on each property change. For an ISEntry it also reports native focus
 * changes back to the element. With a numeric keyboard it limits input to digits and the invariant
 * decimal separator. The focus handler is subscribed when an element is attached and removed on
 * element replacement and on disposal.
 */
using Android.Content;
using GalleVio.Droid.Renderers;
using system = System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using System.ComponentModel;
using Components;
using Android.Util;
[assembly: ExportRenderer(typeof(Entry), typeof(ISEntryRenderer))]
namespace GalleVio.Droid.Renderers
{
    public class ISEntryRenderer : EntryRenderer
    {
        public ISEntryRenderer(Context context) : base(context)
        {

        }
        /// <summary>
        /// Unhooks the focus handler before base disposal so the native view no longer calls back
        /// into this renderer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (Control != null)
                Control.FocusChange -= Control_FocusChange;

            base.Dispose(disposing);
        }
        /// <summary>
        /// Mirrors the native focus state into the element's IsSetFocus and raises its Android
        /// focus hook; plain Entry elements are ignored.
        /// </summary>
        void Control_FocusChange(object sender, Android.Views.View.FocusChangeEventArgs e)
        {
            if (Element is ISEntry formsElement)
            {
                formsElement.IsSetFocus = e.HasFocus;
                formsElement.OnAndroidFocused(formsElement, e.HasFocus);
            }
        }
        protected void setFontSizeAgain()
        {
            var control = Control;
            var element = Element;
            ISEntry iselement = Element as ISEntry;
            if (control != null && element != null)
            {
                control.SetTextSize(ComplexUnitType.Dip, (float)element.FontSize);
                // Maps the Forms alignment to the matching Android gravity, centred vertically as a
                // Forms entry is.
                control.Gravity = (element.HorizontalTextAlignment == TextAlignment.Center ? Android.Views.GravityFlags.CenterHorizontal
                    : element.HorizontalTextAlignment == TextAlignment.End ? Android.Views.GravityFlags.End : Android.Views.GravityFlags.Start) | Android.Views.GravityFlags.CenterVertical;
            }
            // A disabled ISEntry gets the same colour with alpha 155 instead of 255, so it appears
            // faded; a plain Entry counts as enabled and gets the opaque colour.
            if (iselement != null && iselement.IsDisabled) control.SetTextColor(Color.FromRgba(1, 135, 170, 155).ToAndroid());
            else if (iselement != null && iselement.IsDisabled == false || iselement == null) control.SetTextColor(Color.FromRgba(1, 135, 170, 255).ToAndroid());
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            setFontSizeAgain();
            var iselement = Element as ISEntry;
            if (iselement?.Keyboard == Keyboard.Numeric)
                if (Control != null)
                {
                    // The invariant culture's decimal separator is always '.', so the accepted
                    // characters are "1234567890." whatever the app language.
                    Control.KeyListener = global::Android.Text.Method.DigitsKeyListener.GetInstance($"1234567890{system.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator}");
                    // Without NumberFlagSigned, the numeric keyboard offers a decimal point but no
                    // minus sign.
                    Control.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal;
                }

            // Removes the handler hooked for the previous element before subscribing again, so the
            // same control does not fire it twice.
            if (e.OldElement != null)
                Control.FocusChange -= Control_FocusChange;
            if (Control != null)
                Control.FocusChange += Control_FocusChange;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            setFontSizeAgain();
        }
    }
}
