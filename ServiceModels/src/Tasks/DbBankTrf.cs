using System;
using System.ComponentModel.DataAnnotations;

namespace Service.Models.Tasks
{
    /// <summary>
    /// Справочник тарифов банка. Для 5.11. соответствует полю CR_BANKTRF
    /// </summary>
    public class DbBankTrf
    {
        /// <summary>
        /// Источник
        /// </summary>
        [Key]
        public int BankTrf_Bnk { get; set; }

        /// <summary>
        /// Дата действия тариф
        /// </summary>
        public DateTime BankTrf_Dat { get; set; }

        /// <summary>
        /// Доплата к сумме
        /// </summary>
        public double BankTrf_Sum { get; set; }

        /// <summary>
        /// Доплата в процентах к сумме
        /// </summary>
        public double BankTrf_Prc { get; set; }

        /// <summary>
        /// Размер страховки в проц.
        /// </summary>
        public double BankTrf_Size { get; set; }

        /// <summary>
        /// BankTrf_Cfg is passed through as received. The sum, percent and insurance values above
        /// are doubles, so comparisons need a tolerance rather than equality.
        /// </summary>
        public int BankTrf_Cfg { get; set; }
    }
}
