/*
 * View that draws a rounded black border while a finger is on it and raises ActiveClick when the
 * finger lifts while the border is shown. The static down flag is shared by all instances, so only
 * one of them can show the border at a time.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Core.UI;

namespace GalleVio.Droid
{
	public class touch_month : View, View.IOnTouchListener
	{
        public int month { get; set; }
        public static bool down { get; set; }
		bool _Visible;
        public System.EventHandler ActiveClick;

		public touch_month(Context ctx) : base(ctx)
        {
            this.SetOnTouchListener(this);
            // Weight 1 makes the cells share their row equally.
            this.LayoutParameters = new TableLayout.LayoutParams() { Weight = 1 };
		}

        public bool Visible
        {
            get { return _Visible; }
            set
            {
                // Same as value != down. When another instance already holds down, setting true
                // here does nothing.
                if ((!down && value) || (down && !value))
                {
                    down = value;
                    _Visible = value;

                    Background = new RoundDrawable(Android.Graphics.Color.Transparent, Android.Graphics.Color.Black, value ? 1 : 0, ERoundCorner.all, 10);
                }
            }
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Up:
                    // A Cancel, or a release after Visible was refused, never fires the click.
                    if (ActiveClick != null && Visible)
                        ActiveClick(this, null);
                    Visible = false;
                    break;
                case MotionEventActions.Cancel:
                    Visible = false;
                    break;
                case MotionEventActions.Down:
                case MotionEventActions.Move:
                    Visible = true;
                    break;
            }
            // Every touch is consumed, so the view keeps receiving the Move and Up that follow a
            // Down.
            return true;
        }
    }
}
