using System;
using System.ComponentModel.DataAnnotations;

namespace Service.Models.Tasks
{
    /// <summary>
    /// Справочник контактных лиц. Для 5.11. соответствует полю CR_PTNFILC.PK 
    /// </summary>
    public class DbPtnFilCPk
    {
        /// <summary>
        /// Сетевой сегмент владельца
        /// </summary>
        public long Ptn_Rcd { get; set; }

        /// <summary>
        /// Филиал владелец
        /// </summary>
        public long Filia_Rcd { get; set; }

        /// <summary>
        /// Внутренний уникальный идентификатор Прочие ФИО и должностные лица контрагента
        /// </summary>
        [Key]
        public long Piopl_Rcd { get; set; }

        /// <summary>
        /// ФИО одного из должностных лиц (полное, в именительном падеже)
        /// </summary>
        public string Piopl_Man { get; set; }

        /// <summary>
        /// Должность
        /// </summary>
        public string Piopl_Dol { get; set; }

        /// <summary>
        /// Прочие обязанности (телефоны, факсы)
        /// </summary>
        public string Piopl_Phn { get; set; }
        
        /// <summary>
        /// Телефон рабочий
        /// </summary>
        public string Piopl_TlfDm { get; set; }

        /// <summary>
        /// Телефон дополнительный
        /// </summary>
        public string Piopl_TlfMb { get; set; }

        /// <summary>
        /// Fields without a summary carry the CR_PTNFILC column of the same suffix and are passed
        /// through unchanged.
        /// </summary>
        public string Piopl_Fax { get; set; }

        public string Piopl_Email { get; set; }

        public string Piopl_Cmt { get; set; }

        /// <summary>
        /// Дата рождения
        /// </summary>
        public DateTime Piopl_DtBirth { get; set; }

        /// <summary>
        /// ICQ
        /// </summary>
        public string Piopl_ICQ { get; set; }

        public long Piopl_OtdRcd { get; set; }

        public string Piopl_SrPsp { get; set; }

        public string Piopl_NmrPsp { get; set; }

        public string Piopl_KemVdn { get; set; }

        /// <summary>
        /// Passport, power of attorney and birth dates are non-nullable. A missing value shows up
        /// as DateTime.MinValue, not null, and must be checked that way before display.
        /// </summary>
        public DateTime Piopl_DtPsp { get; set; }

        public string Piopl_NmrDov { get; set; }

        public DateTime Piopl_DtDov { get; set; }

        public string Piopl_ManR { get; set; }

        public string Piopl_ManD { get; set; }

        public string Piopl_ManT { get; set; }

        /// <summary>
        /// Piopl_Pol is a plain int code with no enum, so any value the server sends is accepted as
        /// is.
        /// </summary>
        public int Piopl_Pol { get; set; }

        public string Piopl_RegPl { get; set; }

        /// <summary>
        /// Признак возможности подключения прав через ПДП без распоряжения
        /// </summary>
        public int Piopl_PrPdp { get; set; }
        
        /// <summary>
        /// Признак ликвидации контрагента
        /// </summary>
        public int Piopl_LDel { get; set; }
        /// <summary>
        /// kod Лицо на связи
        /// </summary>
        public long Piopl_CtLc { get; set; }

        /// <summary>
        /// The property name is spelled Piopl_Skipe. JSON and column mapping go by this exact name,
        /// so renaming it breaks binding.
        /// </summary>
        public string Piopl_Skipe { get; set; }
    }
}
