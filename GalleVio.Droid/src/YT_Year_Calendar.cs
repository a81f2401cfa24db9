using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace GalleVio.Droid
{
    /// <summary>
    /// A year of twelve month grids, drawn by YTYearCalendarRenderer; a tapped month is reported
    /// through SelectedMonth (1..12).
    /// </summary>
    public class YTYearCalendar : View
    {
        public int Year { get; set; } = DateTime.Today.Year;
        /// <summary>Weekday look; its TextColor must be set, as Draw falls back to it.</summary>
        public YTCalDayInfo DefaultDay { get; set; } = new YTCalDayInfo { TextColor = Color.Black };
        public YTCalDayInfo DefaultWeekend { get; set; } = new YTCalDayInfo { TextColor = Color.Red };
        /// <summary>Per-month day marks.</summary>
        public List<YTCalMonthInfo> Months { get; } = new List<YTCalMonthInfo>();

        public event EventHandler<int> SelectedMonth;

        /// <summary>The marks of the date's month, or null.</summary>
        public YTCalMonthInfo GetMonthInfo(DateTime date) => Months.Find(m => m.Year == date.Year && m.Month == date.Month);

        public void OnSelectedMonth(int month) => SelectedMonth?.Invoke(this, month);
    }

    /// <summary>How one day is drawn; unset members fall back to the calendar's defaults.</summary>
    public class YTCalDayInfo
    {
        public int Day { get; set; }
        public Image BackgroundImage { get; set; }
        public Color? BackgroundColor { get; set; }
        /// <summary>The right half of the day's circle.</summary>
        public Color? BackgroundColorHalf { get; set; }
        public Color? TextColor { get; set; }
    }

    public class YTCalMonthInfo
    {
        public int Year { get; set; }
        public int Month { get; set; }
        public List<YTCalDayInfo> Days { get; set; } = new List<YTCalDayInfo>();
    }
}

namespace GalleVio.Language
{
    public static class DateTimes
    {
        /// <summary>Month names of the app's culture, January first.</summary>
        public static string[] Months => Settings.CurrentCulture.DateTimeFormat.MonthNames;
    }
}
