/*
 * Reports raw touches on an ISCarouselViewsContent as pan updates to the element and still passes
 * every event on to normal dispatch, so gestures work inside a dialog. A Down stores the start
 * point in pixels. Each event, the Down included, then sends its offset from that point, converted
 * to the shared screen units.
 */
using Android.Content;
using Android.Views;
using GalleVio.Components;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
[assembly: ExportRenderer(typeof(GalleVio.Components.ISCarouselViewsContent), typeof(GalleVio.Droid.ISCarouselViewsContentRenderer))]
namespace GalleVio.Droid
{
    /// <summary>
    /// Для обработки в диалоге жестов
    /// </summary>
    // https://stackoverflow.com/questions/40600745/label-gesture-recognizers-not-working-in-xamarin-created-dialog-device-specific
    public class ISCarouselViewsContentRenderer : VisualElementRenderer<ISCarouselViewsContent>
    {
        /// <summary>
        /// Pixel position of the last Down. Offsets of later Move, Up and Cancel events are
        /// measured from it.
        /// </summary>
        private double startX;
        private double startY;

        public ISCarouselViewsContentRenderer(Context context) : base(context)
        {
        }

        public override bool DispatchTouchEvent(MotionEvent e)
        {
            if (Element.GestureRecognizers.Count == 0)
                return base.DispatchTouchEvent(e);

            // Actions not handled below, such as a second pointer going down, keep Started.
            GestureStatus status = GestureStatus.Started;
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    startX = e.GetX();
                    startY = e.GetY();
                    break;
                case MotionEventActions.Cancel:
                case MotionEventActions.Up:
                    status = GestureStatus.Completed;
                    break;
                case MotionEventActions.Move:
                    status = GestureStatus.Running;
                    break;
            }

            // Pixels per screen unit. For example, 1080 pixels over a width of 360 gives 3, so a
            // 90 pixel drag reports as 30.
            double fx = Context.Resources.DisplayMetrics.WidthPixels / Style.StyleSize.ScreenSize.Width;
            double fy = Context.Resources.DisplayMetrics.HeightPixels / Style.StyleSize.ScreenSize.Height;
            Element.OnPanUpdated(Element, new PanUpdatedEventArgs(status, -1, ((e.GetX() - startX) / fx), (e.GetY() - startY) / fy));

            return base.DispatchTouchEvent(e);
        }
    }
}
