using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.Tasks
{
    /// <summary>
    /// Клиент (контрагент) для использования в задачах и заданиях. Для 5.11. соответствует todo1Client-3
    /// </summary>
    public class ClientShortInfo
    {
        /// <summary>уникальный идентификатор строки</summary>
        public long Rcd { get; set; }

        /// <summary>Код контрагента</summary>
        public string Code { get; set; }

        /// <summary>Наименование контрагента</summary>
        public string Name { get; set; }
    }
}
