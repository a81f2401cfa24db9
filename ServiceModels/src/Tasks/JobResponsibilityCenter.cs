using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.Tasks
{
    /// <summary>
    /// Центр ответственности для использования в задачах и заданиях. Для 5.11. соответствует todo1structOrg
    /// </summary>
    public class JobResponsibilityCenter
    {
        /// <summary>идентификатор Центр ответственности</summary>
        [Key]
        [JsonIgnore]
        public long JobResponsibilityCenterId { get; set; }
        
        /// <summary>уникальный идентификатор строки для определения объекта сервером</summary>
        public long Rcd { get; set; }

        /// <summary>Код</summary>
        public string Code { get; set; }

        /// <summary>Наименование</summary>
        public string Name { get; set; }

        #region Внешний ключ
        // внешний ключ для обратной связи
        [JsonIgnore]
        public TaskJob TaskJob { get; set; }
        #endregion
    }
}
