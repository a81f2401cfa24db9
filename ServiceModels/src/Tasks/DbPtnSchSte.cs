using System.ComponentModel.DataAnnotations;

namespace Service.Models.Tasks
{
    /// <summary>
    /// Справочник контактных лиц. Для 5.11. соответствует полю CR_PTNSCH.STE 
    /// </summary>
    public class DbPtnSchSte
    {

        /// <summary>
        /// Сетевой сегмент владельца
        /// </summary>
        [Key]
        public long Ptn_Rcd { get; set; }

        /// <summary>
        /// Внутренний уникальный идентификатор агента
        /// </summary>
        public long PtnSch_Rcd { get; set; }

        /// <summary>
        /// Код в справочнике почтовых отделений. 
        /// </summary>
        public long PtnSch_CdSte { get; set; }

        /// <summary>
        /// Признак филиала "Главный" или нет  
        /// </summary>
        public int PtnSchSte_Main { get; set; }
    }
}
