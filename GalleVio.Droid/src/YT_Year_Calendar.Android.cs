/*
 * Renders a YTYearCalendar on Android as a whole year: twelve months in four rows of three, each
 * drawn on the canvas as a name above a Monday-first grid of day numbers. The native control is a
 * vertical layout of four horizontal rows of three touch_month views, whose clicks pass month
 * numbers 1 to 12 to the element's OnSelectedMonth. Draw recomputes all sizes from the canvas on
 * every pass. It asks the element for per-month day info to choose background shapes and text
 * colours, falling back to its weekday and weekend defaults. RoundDrawable is a GradientDrawable
 * with a solid or bitmap-sampled fill, a border and optional corner rounding.
 */
using Android.Content;
using Core.UI;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using GalleVio.Droid;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;
using Image = Xamarin.Forms.Image;
using Rectangle = Xamarin.Forms.Rectangle;
[assembly: ExportRenderer(typeof(YTYearCalendar), typeof(YTYearCalendarRenderer))]
namespace GalleVio.Droid
{
  class YTYearCalendarRenderer : ViewRenderer<YTYearCalendar, LinearLayout>
  {
    public YTYearCalendarRenderer(Context context) : base(context)
    {

    }
    Android.Views.View touch;
    protected override void OnElementChanged(ElementChangedEventArgs<YTYearCalendar> e)
    {
      base.OnElementChanged(e);
      // Rows are built only for the first element; a replacement element keeps the existing
      // layout.
      if (e.OldElement == null)
      {
        var layout = new LinearLayout(Context);
        layout.Orientation = Orientation.Vertical;
        SetNativeControl(layout);
        for (int i = 0; i < 4; i++)
        {
          var layout_item = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
          // Weight 1 on each row makes the four rows share the layout's height equally.
          layout_item.LayoutParameters = new TableLayout.LayoutParams() { Weight = 1 };
          // Row i holds months i*3+1 to i*3+3, for example row 2 holds 7, 8 and 9. Each handler
          // reads the month from the clicked view and uses the Element current at click time.
          layout_item.AddView(new touch_month(Context) { month = i * 3 + 1, ActiveClick = (o, ee) => { Element.OnSelectedMonth(((touch_month)o).month); } });
          layout_item.AddView(new touch_month(Context) { month = i * 3 + 2, ActiveClick = (o, ee) => { Element.OnSelectedMonth(((touch_month)o).month); } });
          layout_item.AddView(new touch_month(Context) { month = i * 3 + 3, ActiveClick = (o, ee) => { Element.OnSelectedMonth(((touch_month)o).month); } });
          Control.AddView(layout_item);
        }
      }
    }
    public override bool OnTouchEvent(MotionEvent e)
    {
      if (Control.ChildCount == 0)
      {
        touch = new Android.Views.View(Context);
        touch.Background = new RoundDrawable(Color.Transparent, Color.Black, 3, ERoundCorner.all, 10f);
        Control.AddView(touch);
      }
      return base.OnTouchEvent(e);
    }

    /// <summary>
    /// These layout metrics are recomputed at the start of each Draw pass and used throughout it.
    /// </summary>
    float sizetext, border;
    float dx, dy, ddx, ddy;
    float radius;
    /// <summary>
    /// Draws text vertically centred in bound, starting at bound's left edge unless align_center is
    /// set.
    /// </summary>
    void DrawText(Canvas g, string text, Rectangle bound, Xamarin.Forms.Color color, float fontsize, bool Bold, bool align_center = false)
    {
      using (Paint paint = new Paint())
      {
        paint.SetTypeface(Typeface.Create("Verdana", Bold ? TypefaceStyle.Bold : TypefaceStyle.Normal));
        paint.TextSize = fontsize;
        paint.Color = color.ToAndroid();
        Android.Graphics.Rect r = new Android.Graphics.Rect();
        paint.GetTextBounds(text, 0, text.Length, r);
        // Multiplying by 1 or 0 turns centring on or off: width 40 with a measured right edge of
        // 20 gives left = X + 10.
        float left = (float)(bound.X + (align_center ? 1 : 0) * (bound.Width - r.Right) / 2);
        // The baseline sits at the bound's middle plus half the measured text height, using
        // integer division on that height.
        g.DrawText(text, left, (float)(bound.Y + bound.Height / 2 + (r.Bottom - r.Top) / 2), paint);
      }
    }

    private void DrawImage(Canvas g, RectF bound, Image image)
    {
      Bitmap bitmap = null;
      try
      {

      }
      finally
      {
        if (bitmap != null) bitmap.Dispose();
      }
    }
    /// <summary>
    /// Fills a half disc. Android angles run clockwise from 3 o'clock, so starting at 90 and
    /// sweeping 180 covers the left half, and starting at 270 covers the right half. With useCenter
    /// true the result is a filled sector.
    /// </summary>
    private void DrawShapeHalf(Canvas g, RectF bound, Xamarin.Forms.Color color, bool is_left)
    {
      using (Paint paint = new Paint())
      {
        paint.Color = color.ToAndroid();
        // The caller stores the circle's size in the right and bottom slots, so adding left and
        // top back gives the real edges: left 44 and size 12 give an oval from 44 to 56.
        g.DrawArc(new RectF(bound.Left, bound.Top, bound.Right + bound.Left, bound.Bottom + bound.Top), is_left ? 90 : 270, 180, true, paint);
      }
    }

    public override void Draw(Canvas canvas)
    {
      base.Draw(canvas);
      // Text size is 1/60 of the canvas height, and border, the gap between month columns, is 1/27
      // of the view width.
      sizetext = canvas.Height / 60f;
      border = Width / 27f;
      // Three month columns share the width minus two gaps: a width of 540 gives border 20 and dx
      // = (540 - 40) / 3, about 166.7.
      dx = (canvas.Width - border * 2) / 3f;
      // The vertical border term is multiplied by zero, so each month is exactly a quarter of the
      // canvas height.
      dy = (canvas.Height - border * 3 * 0) / 4f;
      // ddx splits a month's width into 28 parts, four per weekday column, and ddy splits its
      // height into seven row heights.
      ddx = dx / 28;
      ddy = dy / 7;
      // The radius is 30% of the larger of a day cell's width (4·ddx) and height (ddy); cells 23.8
      // wide and 28.6 high give about 8.6.
      radius = Math.Max(ddx * 4, ddy) * 0.3f;
      Control.SetBackgroundColor(Element.BackgroundColor.ToAndroid());
      for (int m = 0; m < 12; m++)
      {
        // Month m sits in column m % 3 and row m / 3, so m = 7 (August) is column 1, row 2.
        var xm = (m % 3) * (dx + border);
        var ym = (border * 0 + dy) * (m / 3);
        DrawText(canvas, GalleVio.Language.DateTimes.Months[m], new Xamarin.Forms.Rectangle(xm, ym, dx, ddy), GalleVio.Style.StyleColor.BlackText, sizetext, true);
        var date = new DateTime(Element.Year, m + 1, 1);
        // Counts the days as the last day of the month, so February in a leap year gives 29.
        var count = date.AddMonths(1).AddDays(-1).Day;
        // Turns .NET's Sunday-first DayOfWeek into Monday-first columns: Monday 0 through Saturday
        // 5, and Sunday 6.
        var Frist_dayOfWeek = (int)date.DayOfWeek - 1 < 0 ? 6 : (int)date.DayOfWeek - 1;
        var month = Element.GetMonthInfo(date);
        for (int d = 0; d < count; d++)
        {
          // dw is the cell index in the month grid. A month starting on Wednesday (offset 2) puts
          // day 10 (d = 9) at dw 11, which is column 4 of week row 1.
          var dw = d + Frist_dayOfWeek;
          var x = xm + (dw % 7) * ddx * 4;
          var y = ym + sizetext / 0.6f + (dw / 7) * ddy;
          var x1 = x + ddx * 2;
          var y1 = y + ddy / 2;
          // Columns 5 and 6, Saturday and Sunday, use the weekend defaults.
          YTCalDayInfo info = (dw % 7) > 4 ? Element.DefaultWeekend : Element.DefaultDay;
          if (month != null && month.Days != null)
          {
            // A matching entry in the element's month info replaces the default, and if several
            // share the day the first one wins.
            var ListDays = month.Days.Where(day => day.Day == d + 1);
            if (ListDays.Count() > 0) info = ListDays.First();
          }
          if (info.BackgroundImage != null || info.BackgroundColor != null || info.BackgroundColorHalf != null)
          {
            // The circle is centred on the cell centre (x1, y1); its size goes into the right and
            // bottom slots, which DrawShapeHalf expects.
            RectF bound = new RectF(x1 - radius, y1 - radius, radius * 2, radius * 2);
            if (info.BackgroundImage != null) DrawImage(canvas, bound, info.BackgroundImage);
            else
            {
              // With a half colour, the right half takes it and the left half takes
              // BackgroundColor, giving a split circle. Without one, both halves use
              // BackgroundColor. With only the half colour, just the right half is drawn.
              if (info.BackgroundColorHalf != null) DrawShapeHalf(canvas, bound, info.BackgroundColorHalf.Value, false);
              if (info.BackgroundColor != null)
              {
                DrawShapeHalf(canvas, bound, info.BackgroundColor.Value, true);
                if (info.BackgroundColorHalf == null) DrawShapeHalf(canvas, bound, info.BackgroundColor.Value, false);
              }
            }
          }
          // A day-specific TextColor wins; otherwise the default weekday or weekend TextColor is
          // used, and that default must have a value.
          var textcolor = info != null && info.TextColor != null ?
                 info.TextColor.Value :
                 ((dw % 7) <= 4 ?
                 Element.DefaultDay.TextColor.Value :
                 Element.DefaultWeekend.TextColor.Value);
          // The day number is centred in its 4·ddx-wide cell at 70% of the month-name text size.
          DrawText(canvas, (d + 1) + "", new Xamarin.Forms.Rectangle(x, y, ddx * 4, ddy), textcolor, sizetext * 0.7f, false, true);
        }
      }
    }
  }
  /// <summary>
  /// A GradientDrawable filled either with a solid colour or with a top-to-bottom gradient sampled
  /// from a bitmap. It has a border stroke, 1 pixel unless a width is given, and optional corner
  /// rounding.
  /// </summary>
  public class RoundDrawable : GradientDrawable
  {
    /// <summary>
    /// This is the fallback corner radius when rounding is requested with a radius of 0.
    /// </summary>
    float RADIUS = 3;
    public RoundDrawable(Android.Graphics.Drawables.BitmapDrawable gradient
      , ERoundCorner round = ERoundCorner.none, float radius = 0f) : base(
         GradientDrawable.Orientation.TopBottom, get_gradiend(gradient))
    {
      SetRound(radius, round);
    }
    public RoundDrawable(Android.Graphics.Drawables.BitmapDrawable gradient,
     Android.Graphics.Color border_color, ERoundCorner round = ERoundCorner.none,
      float radius = 0f) : base(
         GradientDrawable.Orientation.TopBottom, get_gradiend(gradient))
    {
      SetStroke(1, border_color);
      SetRound(radius, round);
    }
    public RoundDrawable(
       Android.Graphics.Drawables.BitmapDrawable gradient,
         Android.Graphics.Color border_color
        , int border_width, ERoundCorner round = ERoundCorner.none, float radius = 0f)
        : base(
            GradientDrawable.Orientation.TopBottom, get_gradiend(gradient))
    {
      SetStroke(border_width, border_color);
      SetRound(radius, round);

    }
    public RoundDrawable(
       Android.Graphics.Color color,
         Android.Graphics.Color border_color
        , ERoundCorner round = ERoundCorner.none, float radius = 0f)
    {
      SetColor(color.ToArgb());
      SetStroke(1, border_color);
      SetRound(radius, round);
    }
    public RoundDrawable(
       Android.Graphics.Color color,
         Android.Graphics.Color border_color
        , int border_width, ERoundCorner round = ERoundCorner.none, float radius = 0f)
    {
      SetColor(color.ToArgb());
      SetStroke(border_width, border_color);
      SetRound(radius, round);
    }
    /// <summary>
    /// none leaves the corners square. Each array gives x,y radius pairs for top-left, top-right,
    /// bottom-right and bottom-left, so left rounds only the first and last pairs.
    /// </summary>
    private void SetRound(float radius, ERoundCorner round)
    {
      if (round == ERoundCorner.none) return;
      if (radius == 0f) radius = RADIUS;
      switch (round)
      {
        case ERoundCorner.all:
          SetCornerRadius(radius);
          break;
        case ERoundCorner.top:
          SetCornerRadii(new float[] { radius, radius, radius, radius, 0, 0, 0, 0 });
          break;
        case ERoundCorner.right:
          SetCornerRadii(new float[] { 0, 0, radius, radius, radius, radius, 0, 0 });
          break;
        case ERoundCorner.left:
          SetCornerRadii(new float[] { radius, radius, 0, 0, 0, 0, radius, radius });
          break;
        case ERoundCorner.bottom:
          SetCornerRadii(new float[] { 0, 0, 0, 0, radius, radius, radius, radius });
          break;
      }
    }
    /// <summary>
    /// Produces one colour stop per bitmap row, read from pixel column 0, so a bitmap 100 pixels
    /// high yields 100 stops running top to bottom.
    /// </summary>
    static int[] get_gradiend(Android.Graphics.Drawables.BitmapDrawable img)
    {
      int[] result = new int[img.Bitmap.Height];
      for (int i = 0; i < result.Length; i++)
      {
        result[i] = img.Bitmap.GetPixel(0, i);
      }
      return result;
    }

  }
}
