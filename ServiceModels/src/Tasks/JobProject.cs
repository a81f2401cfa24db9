using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.Tasks
{
    /// <summary>
    /// Проект для использования в задачах и заданиях Для 5.11. соответствует todo1StructAcc
    /// </summary>
    public class JobProject
    {
        /// <summary>идентификатор Проекты</summary>
        [Key]
        [JsonIgnore]
        public long JobProjectId { get; set; }

        /// <summary>уникальный идентификатор строки для определения объекта сервером</summary>
        public long Rcd { get; set; }

        /// <summary>Код</summary>
        public string Code { get; set; }

        /// <summary>Наименование</summary>
        public string Name { get; set; }

        /// <summary>Дата</summary>
        public DateTime Date { get; set; }

        /// <summary>Номер</summary>
        public string Number { get; set; }

        #region Внешний ключ
        // внешний ключ для обратной связи
        [JsonIgnore]
        public TaskJob TaskJob { get; set; }
        #endregion
    }
}
