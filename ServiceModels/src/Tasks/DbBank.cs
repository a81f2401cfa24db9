using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Service.Models.Tasks
{
    /// <summary>
    /// Справочник банков
    /// </summary>
    public class DbBank
    {
        /// <summary>
        /// Уникальный идентификатор
        /// </summary>
        [Key]
        public int Bank_Rcd { get; set; }

        /// <summary>
        /// МФО
        /// </summary>
        public string Bank_MFO { get; set; }

        /// <summary>
        /// Наименование
        /// </summary>
        public string Bank_Nm { get; set; }

        /// <summary>
        /// БИК
        /// </summary>
        public string Bank_Bik { get; set; }

        /// <summary>
        /// Индекс
        /// </summary>
        public string Bank_Index { get; set; }

        /// <summary>
        /// Адрес
        /// </summary>
        public string Bank_Adr { get; set; }

        /// <summary>
        /// Телефон и коды города
        /// </summary>
        public string Bank_Telekc { get; set; }

        /// <summary>
        /// Код банка (ASWIFT)
        /// </summary>
        public string Bank_Aswift { get; set; }

        /// <summary>
        /// Код по CHIPS
        /// </summary>
        public string Bank_Chips { get; set; }
        /// <summary>
        /// почта
        /// </summary>
        public string Bank_Mail { get; set; }

        /// <summary>
        /// округление распределения
        /// </summary>
        public int Bank_Round { get; set; }
        /// <summary>
        /// кор. счет
        /// </summary>
        public string Bank_KorShc { get; set; }
        /// <summary>
        /// Резервный счет
        /// </summary>
        public int Bank_PerSb { get; set; }
        /// <summary>
        /// Название отчета
        /// </summary>
        public string Bank_RepNm { get; set; }
        /// <summary>
        /// Undocumented integer columns are kept so that a round trip to the server does not lose
        /// them.
        /// </summary>
        public int Bank_RcdOsn { get; set; }
        public int Bank_Filia { get; set; }
        public int Bank_Cfg { get; set; }
        /// <summary>
        /// The tariff and post office lists are nested children of the bank. They stay null unless
        /// the loader or the JSON fills them, so callers must check before enumerating.
        /// </summary>
        public List<DbBankTrf> Banktrf { get; set; }

        /// <summary>
        /// The Bank_CdSte and Bank_NmEx values below repeat the fields of DbBankSte at the bank
        /// level.
        /// </summary>
        public List<DbBankSte> Bankste { get; set; }
        /// <summary>
        /// Код почтового отделения 
        /// </summary>
        public long Bank_CdSte { get; set; }
        /// <summary>
        /// Почтовое отделение
        /// </summary>
        public string Bank_NmEx { get; set; }
    }
}
