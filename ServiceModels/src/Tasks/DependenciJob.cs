using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.Tasks
{
    /// <summary>
    /// Зависимая задача для использования в задачах и заданиях. Для 5.11. соответствует hlpTaskDepend
    /// </summary>
    public class DependenciJob
    {
        /// <summary>идентификатор Зависимая задача</summary>
        public long DependenciJobId { get; set; }

        /// <summary>уникальный идентификатор строки для определения объекта сервером</summary>
        public long Rcd { get; set; }

        /// <summary>Задача с которой связана строка</summary>
        public long JobId { get; set; }

        /// <summary>Задача на которую ссылаемся</summary>
        public long DependentJobId { get; set; }

        /// <summary>Дата записи</summary>
        public DateTime CreateDate { get; set; }

        /// <summary>Код сотрудника системы (оператора)</summary>
        public long UserId { get; set; }

        /// <summary>Комментарий</summary>
        public string Comment { get; set; }

        // расширение для состояние
        public StateTask State { get; set; }

        #region Внешний ключ
        // внешний ключ для обратной связи
        [JsonIgnore]
        public TaskJob TaskJob { get; set; }
        #endregion
    }
}
