using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Service.Models.Tasks
{
    /// <summary>
    /// Поля пользователя для использования в задачах и заданиях. Для 5.11. соответствует B_LISTDIC
    /// </summary>
    public class JobUserField
    {
        /// <summary>идентификатор Поля пользователя</summary>
        [Key]
        [JsonIgnore]
        public long JobUserFieldId { get; set; }

        public string SysSchemaName { get; set; }

        public long SysSchemaId { get; set; }

        public long DocumentId { get; set; }

        public long RequisiteId { get; set; }

        public string RequisiteIdString { get; set; }

        public string ValueString { get; set; }

        /// <summary>
        /// ValueDate and ValueTime are both DateTime. An unset value is DateTime.MinValue, not
        /// null.
        /// </summary>
        public DateTime ValueDate { get; set; }

        public DateTime ValueTime { get; set; }

        /// <summary>
        /// ValueNumeric is decimal, so amounts keep their exact decimal digits.
        /// </summary>
        public decimal ValueNumeric { get; set; }

        public long Bookmark { get; set; }

        #region Внешний ключ
        // внешний ключ для обратной связи
        [JsonIgnore]
        public TaskJob TaskJob { get; set; }
        #endregion
    }
}
