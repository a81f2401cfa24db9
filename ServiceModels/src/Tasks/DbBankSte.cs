using System.ComponentModel.DataAnnotations;

namespace Service.Models.Tasks
{
    /// <summary>
    /// Справочник банков. Для 5.11. соответствует полю CR_BANKSTE 
    /// </summary>
    public class DbBankSte
    {
        /// <summary>
        /// Сетевой сегмент владельца
        /// </summary>
        [Key]
        public int Bank_Rcd { get; set; }

        /// <summary>
        /// Код в справочнике почтовых отделений
        /// </summary>
        public long Bank_CdSte { get; set; }

        /// <summary>
        /// Почтовое отделение (//rcd_ste_64) Вычисл. - Для пополнения и оплаты внутри сети
        /// </summary>
        public string Bank_NmEx { get; set; }
    }
}
