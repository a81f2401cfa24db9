/*
 * Replaces the Android renderer for every Forms SearchBar, tinting the magnifier icon with the
 * app's black text colour and setting the query text size in dip units. The query text view is not
 * found by id but by walking a fixed chain of child indexes in the native search view, so the size
 * step depends on that view's internal layout.
 */
using Android.Content;
using GalleVio.Droid.Renderers;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using GalleVio.Style;
using Android.Util;
using Graphics = Android.Graphics;
[assembly: ExportRenderer(typeof(SearchBar), typeof(ISSearchBarRenderer))]
namespace GalleVio.Droid.Renderers
{
    public class ISSearchBarRenderer : SearchBarRenderer
    {
        public ISSearchBarRenderer(Context context) : base(context)
        {

        }
        protected void setFontSizeAgain()
        {
            var control = Control;
            // Path: first child, then its third child, then that view's second child, then its
            // first child, each cast to the expected widget type; a view of another type at any
            // step makes the cast throw.
            var textView = (global::Android.Widget.AutoCompleteTextView)((global::Android.Widget.LinearLayout)((global::Android.Widget.LinearLayout)((global::Android.Widget.LinearLayout)control.GetChildAt(0)).GetChildAt(2)).GetChildAt(1)).GetChildAt(0);
            var element = Element;
            if (control != null && element != null && textView != null)
            {
                textView.SetTextSize(ComplexUnitType.Dip, (float)element.FontSize);
            }
        }
        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                var view = Control;
                // Looks up the platform's magnifier icon id by its qualified name; GetIdentifier
                // returns 0 when there is no such resource, and the tint is then skipped.
                var searchIcon = view.Resources.GetIdentifier("android:id/search_mag_icon", null, null);
                if (searchIcon > 0)
                {
                    var searchViewIcon = view.FindViewById(searchIcon) as global::Android.Widget.ImageView;
                    // SrcIn keeps the icon's shape and replaces its colour with the tint.
                    searchViewIcon.SetColorFilter(StyleColor.BlackText.ToAndroid(), Graphics.PorterDuff.Mode.SrcIn);
                }
            }
            setFontSizeAgain();
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            setFontSizeAgain();
        }

    }
}
