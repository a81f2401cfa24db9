using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.Tasks
{
    /// <summary>
    /// Сотрудник, вид работ, время по задаче. Для 5.11. соответствует fin_perf
    /// </summary>
    public class PerformerJob: ModelObject, IEquatable<PerformerJob>
    {
        /// <summary>
        /// идентификатор Сотрудник, вид работ, время по задаче
        /// </summary>
        [JsonIgnore]
        public long PerformerJobId { get; set; }
        
        /// <summary>
        /// уникальный идентификатор строки для определения объекта сервером
        /// </summary>
        public long Rcd { get; set; }

        
        /// <summary>
        /// Документ, который связан задача
        /// </summary>
        public long DocumentId { get; set; }
        /// <summary>
        /// id вид работ
        /// </summary>
        [JsonIgnore]
        public long PerformerTypeId { get; set; }
        /// <summary>
        /// Вид работ
        /// </summary>
        public JobPerformerType PerformerType { get; set; }
        /// <summary>
        /// id Исполнитель
        /// </summary>
        [JsonIgnore]
        public long PerformerId { get; set; }
        /// <summary>
        /// исполнитель
        /// </summary>
        public JobPerformer Performer { get; set; }
        /// <summary>Планируемая дата и время  начала выполнения работ</summary>
        public DateTime StartDate { get; set; }

        /// <summary>Планируемая дата и время окончания выполнения работ</summary>
        public DateTime FinishDate { get; set; }

        /// <summary>Плановая трудоемкость работ</summary>
        public DateTime Finished { get; set; }

        /// <summary>
        /// id Состояние выполнения 
        /// </summary>
        [JsonIgnore]
        public long StatusId { get; set; }
        /// <summary>
        /// Состояние выполнения
        /// </summary>
        public JobStatus Status { get; set; }

        /// <summary>
        /// Комментарий
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Процент выполнения
        /// </summary>
        public int ComplyPercentage { get; set; }
        /// <summary>
        /// Фактические затраты времени
        /// </summary>
        public double ComplySpentHours { get; set; }

        #region Дополнительные
        // расширение для состояние
        public StateTask State { get; set; }
        #endregion

        #region Внешний ключ
        // внешний ключ для обратной связи
        [JsonIgnore]
        public TaskJob TaskJob { get; set; }
        #endregion

        #region Дополнительная функция
        /// <summary>
        /// The property is NotMapped and JsonIgnore, so it is neither stored nor sent. It is
        /// rebuilt from StartDate and FinishDate on every read.
        /// </summary>
        [JsonIgnore]
        [NotMapped]
        public string DateStartWidthEnd {
            get {
                // The format is "dd.MM.yy, HH:mm - dd.MM.yy, HH:mm" with a 24-hour clock and
                // two-digit years. An unset date prints as 01.01.01, 00:00.
                return this.StartDate.ToString("dd.MM.yy, HH:mm") + " - " + this.FinishDate.ToString("dd.MM.yy, HH:mm");
            }
        }
        #region Дополнительные функции

        /// <summary>
        /// Для запросов через where in (Склеивание rcd задание через ",", так как для 5.11 нет другой возможности выбрать задание на своем устройстве)
        /// </summary>
        public bool Equals(PerformerJob other)
        {
            // Performers are matched by server Rcd, not by local PerformerJobId, because a
            // download can leave several local rows for one server row.
            if (other == null)
                return false;

            //Достаточно убедиться, что Id Проекта на сервере одинаковы, так как после выгрузки их может быть несколько на устройстве
            if (this.Rcd == other.Rcd)
                return true;
            else
                return false;
        }
        #endregion
        #endregion
    }
}
