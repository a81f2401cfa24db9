using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.Tasks
{
    /// <summary>
    /// Повторения по задаче для использования в задачах и заданиях. Для 5.11. соответствует hlpTaskRepeat
    /// </summary>
    public class RepeatJob
    {
        /// <summary>идентификатор Повторенич Задач</summary>
        [JsonIgnore]
        public long RepeatJobId { get; set; }

        /// <summary>уникальный идентификатор строки для определения объекта сервером</summary>
        public long Rcd { get; set; }

        /// <summary>Задача с которой связана строка</summary>
        public long JobId { get; set; }

        /// <summary>Режим</summary>
        public int RepeatMode { get; set; }

        /// <summary>Интервал повторений; задается пользователем</summary>
        public int Each1 { get; set; }

        /// <summary>Флаги;</summary>
        public long Flags { get; set; }

        /// <summary>Тип повторения задачи</summary>
        public int MonthYearType { get; set; }

        /// <summary>Все будни, Каждый понедельник, вторник и т. д.,
        /// Каждый день 1-го числа последующей серии и т. д., Каждое 1-ое число после выполнения,  - определяет день</summary>
        public int MonthYearDay { get; set; }

        /// <summary>Выбор дня задается пользователем, но может быть равен 4, 5, 6</summary>
        public int MonthYearDayType { get; set; }

        /// <summary>(1-7: 1 - понедельник,..н, 7 - воскресение),</summary>
        public int MonthYearDayOfWeek { get; set; }

        /// <summary>(1-31; только 29-31 записываются в автомат.порядке в uppDay)</summary>
        public int MonthYearDayOfMonth { get; set; }

        /// <summary>1 - ежедневные,2 - каждую неделю,3 - каждый месяц,4 - раз в год,* РАСШИРЕНИЕ БД *</summary>
        public int RepeatType { get; set; }

        /// <summary>Дата начала повторения</summary>
        public DateTime StartDate { get; set; }

        /// <summary>Дата окончания повторения</summary>
        public DateTime FinishDate { get; set; }

        /// <summary>Кол-во повторений</summary>
        public int RepeatCount { get; set; }

        // расширение для состояние
        public StateTask State { get; set; }

        #region Внешний ключ
        // внешний ключ для обратной связи
        [JsonIgnore]
        public TaskJob TaskJob { get; set; }
        #endregion
    }
}
