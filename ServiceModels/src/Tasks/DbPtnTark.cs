using System;
using System.ComponentModel.DataAnnotations;

namespace Service.Models.Tasks
{
    /// <summary>
    /// Справочник тарифов. Для 5.11. соответствует полю CR_PTNTARK 
    /// </summary>
    public class DbPtnTark
    {
        /// <summary>
        /// Сетевой сегмент владельца
        /// </summary>
        [Key]
        public long Ptn_Rcd { get; set; }

        /// <summary>
        /// Дата тарифа
        /// </summary>
        public DateTime PtnTr_Date { get; set; }

        /// <summary>
        /// Вид тарифа: «SKIDKA», «DISM», «SROK», «SUMMA», «PORUCH», «MAXPORUCH»,
        /// </summary>
        public string PtnTr_Type { get; set; }

        /// <summary>
        /// Процент для типов SKIDKA, DISM, MAXPORUCH или сумма для SUMMA и SROK, PORUCH
        /// </summary>
        public double PtnTr_Val { get; set; }

    }
}
