using System;
using System.ComponentModel.DataAnnotations;

namespace Service.Models.Tasks
{
    /// <summary>
    /// Справочник контактных лиц. Для 5.11. соответствует полю CR_PTNHIST 
    /// </summary>
    public class DbPtnHist
    {
        /// <summary>
        /// Сетевой сегмент владельца в 5.12.х равен SYSEVENTS.BOOKMARK
        /// </summary>
        [Key]
        public long Bookmark { get; set; }

        /// <summary>
        /// Сетевой сегмент владельца
        /// </summary>
        public long Ptn_Rcd { get; set; }

        /// <summary>
        /// Дата действия
        /// </summary>
        public DateTime PtnHist_Dat { get; set; }

        /// <summary>
        /// Код типа действия («ADDR» - адрес, «BNK» - банковские реквизиты, «DOV» - доверенность, «RSCH» - договор,
        /// «DOL»/«MAN»/«PHN»/«FIO» - ФИО и должностные лица, «FIL»/«TRS»/«FRS»/«ACP» - разрешенные сделки,
        /// «INI» - добавлен, «CHG» - отредактирован)
        /// </summary>
        public string PtnHist_Cd { get; set; }

        /// <summary>
        /// Что изменилось
        /// </summary>
        public string PtnHist_Str { get; set; }

        /// <summary>
        /// Комментарий к изменению
        /// </summary>
        public string PtnHist_Cmt { get; set; }
    }
}
