using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.Link
{
    /// <summary>
    /// Модель последних контактов
    /// </summary>
    public class LastContactsInfo : ModelObject
    {
        /// <summary>
        /// Внутренний ключ избранного
        /// </summary>
        [Key]
        public int LastContactsInfoId { get; set; }

        /// <summary>
        /// Код сотрудника
        /// </summary>
        public long Rcd { get; set; }

        /// <summary>
        /// Код сотрудника, которому звонили
        /// </summary>
        public long ContactRcd { get; set; }

        /// <summary>
        /// Дата звонка
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Количество звонков
        /// </summary>
        public long CountCall { get; set;}

        /// <summary>
        /// Contact is left out of the database mapping, so it is empty after loading and must be
        /// resolved from ContactRcd separately.
        /// </summary>
        [NotMapped]
        public ContactDetailInfo Contact { get; set; }
    }
}
