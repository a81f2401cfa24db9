using Newtonsoft.Json;
using System;

namespace Service.Models.Tasks
{
    /// <summary>
    /// История задачи для использования в задачах и заданиях
    /// </summary>
    public class HistoryJob
    {
        /// <summary>идентификатор История</summary>
        [JsonIgnore]
        public long HistoryJobId { get; set; }

        /// <summary>уникальный идентификатор строки для определения объекта сервером</summary>
        public long Rcd { get; set; }

        /// <summary>Задача с которой связана строка</summary>
        public long JobId { get; set; }

        /// <summary>Дата изменения</summary>
        public DateTime ChangeDate { get; set; }

        /// <summary>Тип изменений</summary>
        public int HistoryType { get; set; }

        /// <summary>Идентификатор группы изменений</summary>
        public long HistoryGroupId { get; set; }

        /// <summary>Код документа во внешней системе</summary>
        public string Code2 { get; set; }

        /// <summary>Дата документа во внешней системе</summary>
        public DateTime Date2 { get; set; }

        /// <summary>Код сотрудника системы (оператора)</summary>
        public long UserId { get; set; }

        /// <summary>Комментарий</summary>
        public string Comment { get; set; }

        /// <summary>Сериализованная трудозатрат</summary>
        public string Content { get; set; }

        // расширение для состояние
        public StateTask State { get; set; }

        #region Внешний ключ
        // внешний ключ для обратной связи
        [JsonIgnore]
        public TaskJob TaskJob { get; set; }
        #endregion
    }
}
