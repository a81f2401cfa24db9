using System;

namespace Service.Models.Request
{
    /// <summary>
    /// Заявка
    /// </summary>
    public class Order
    {
        /// <summary>
        /// Сетевой адрес заявки
        /// </summary>
        public long Rcd { get; set; }

        /// <summary>
        /// Номер заявки
        /// </summary>
        public long Number { get; set; }

        /// <summary>
        /// Дата заявки
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Возможные адреса груза.
        /// </summary>
        public string Addr { get; set; }

        /// <summary>
        /// Сумма заявки
        /// </summary>
        public decimal Summ { get; set; }

        /// <summary>
        /// Состояние заявки
        /// </summary>
        public OrdewrStatus Status { get; set; }
    }
}
