using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.Tasks
{
    /// <summary>
    /// Контактное лицо организации для использования в задачах и заданиях. Для 5.11. соответствует todo1PerfLPK
    /// </summary>
    public class JobClientContactPerson
    {
        /// <summary>идентификатор Контактное лицо организации</summary>
        [Key]
        [JsonIgnore]
        public long JobclientContactPersonId { get; set; }

        /// <summary>уникальный идентификатор строки для определения объекта сервером</summary>
        public long Rcd { get; set; }

        /// <summary>Имя</summary>
        public string Name { get; set; }

        /// <summary>Адрес</summary>
        public long AddressId { get; set; }

        /// <summary>Имя адреса</summary>
        public string AddressName { get; set; }

        /// <summary>Контрагент</summary>
        public long CounterpartyId { get; set; }

        /// <summary>Телефон</summary>
        public string Phone { get; set; }

        /// <summary>Факс</summary>
        public string Fax { get; set; }

        /// <summary>Эл. почта</summary>
        public string EMail { get; set; }

        /// <summary>is Телефон</summary>
        public long PhoneId { get; set; }

        #region Внешний ключ
        // внешний ключ для обратной связи
        [JsonIgnore]
        public TaskJob TaskJob { get; set; }
        #endregion
    }
}
