/*
 * Day codes for a timesheet. Zero means unknown. Negative values mark days without work: absence,
 * holiday, weekend, or not tracked. Positive values mark work, vacation, sick leave and business
 * trips.
 */
namespace Service.Models.Profile
{
    public enum TPCabDayType
    {
        /// <summary>Неизвестно</summary>
        dt_unknown = 0,
        /// <summary>Прогул</summary>
        dt_absent = -1,
        /// <summary>Праздник</summary>
        dt_holiday = -2,
        /// <summary>Выходной</summary>
        dt_weekend = -3,
        /// <summary>Не табелируется</summary>
        dt_untab = -4,
        /// <summary>Явка</summary>
        dt_wrk = 1,
        /// <summary>Отпуск</summary>
        dt_vacation = 2,
        /// <summary>Больничный</summary>
        dt_ill = 3,
        /// <summary>Командировка</summary>
        dt_mission = 4
    }
}
