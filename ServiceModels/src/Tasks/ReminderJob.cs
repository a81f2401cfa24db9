using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.Tasks
{
    /// <summary>
    /// Сигнал (напоминание) для использования в задачах и заданиях. Для 5.11. соответствует hlpAlarm
    /// </summary>
    public class ReminderJob
    {
        /// <summary>
        /// The local key is JsonIgnore, so only Rcd identifies the reminder to the server. JobId
        /// ties it to the task it belongs to.
        /// </summary>
        [JsonIgnore]
        public long ReminderJobId { get; set; }

        /// <summary>уникальный идентификатор строки для определения объекта сервером</summary>
        public long Rcd { get; set; }

        /// <summary>Задача с которой связана строка</summary>
        public long JobId { get; set; }

        /// <summary>Код сотрудника системы (оператора)</summary>
        public long UserId { get; set; }

        /// <summary>Тип напоминания</summary>
        public int ReminderType { get; set; }

        // расширение для состояние
        public StateTask State { get; set; }

        #region Внешний ключ
        // внешний ключ для обратной связи
        [JsonIgnore]
        public TaskJob TaskJob { get; set; }
        #endregion
    }
}
