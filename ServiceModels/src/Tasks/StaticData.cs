/*
 * Defines two row types attached to a ClientInfo: DbPtnSchk, used in its PtnSchk list and
 * PtnSchMain, and DbPtnFilk, used in its PtnFilk list and PtnAdrMain. Each has its own key and
 * carries Ptn_Rcd as a plain field. Neither type has logic or initializers, so its references and
 * lists are null until set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Service.Models.Tasks
{
    public class DbPtnSchk
    {
        /// <summary>
        /// The key is the account's own PtnSch_Rcd; Ptn_Rcd names the owning counterparty, which
        /// several accounts share.
        /// </summary>
        public long Ptn_Rcd { get; set; }
        [Key]
        public long PtnSch_Rcd { get; set; }
        public string PtnSch_Nsc { get; set; }
        public string PtnSch_SSN { get; set; }
        public int PtnSch_Bcd { get; set; }
        public string PtnSch_NscKor { get; set; }
        public int PtnSch_BcdK { get; set; }
        public string PtnSch_Kom { get; set; }
        public long PtnSch_Npp { get; set; }
        public DateTime PtnSch_Dt { get; set; }
        public int PtnSch_Del { get; set; }
        public int PtnSch_Main { get; set; }
        public long PtnSch_SerialNumber { get; set; }
        /// <summary>
        /// PtnBcdK and PtnBcd are full DbBank objects beside the int codes PtnSch_BcdK and
        /// PtnSch_Bcd; nothing in the class keeps an object and its code in agreement.
        /// </summary>
        public DbBank PtnBcdK { get; set; }
        public DbBank PtnBcd { get; set; }
        /// <summary>
        /// Ptn_Cd and Ptn_NmSh have the same names and types as ClientInfo fields, but nothing here
        /// keeps them equal to the owning ClientInfo's values.
        /// </summary>
        public string Ptn_Cd { get; set; }
        public string Ptn_NmSh { get; set; }
    }

    public class DbPtnFilk
    {
        /// <summary>
        /// The key is the branch's own Filia_Rcd; Ptn_Rcd names the owning counterparty, which
        /// several branches share.
        /// </summary>
        public long Ptn_Rcd { get; set; }
        [Key]
        public long Filia_Rcd { get; set; }
        public string Filia_Nm { get; set; }
        public long Filia_Cnt { get; set; }
        public long Filia_Rgn { get; set; }
        public string Filia_Index { get; set; }
        public string Filia_Adr { get; set; }
        public string Filia_Phn { get; set; }
        public string Filia_Fax { get; set; }
        public string Filia_Telex { get; set; }
        public string Filia_Email { get; set; }
        public string Filia_Internet { get; set; }
        public long Filia_RcdAgn { get; set; }
        public int Filia_Flg { get; set; }
        public string Filia_CntCd { get; set; }
        public string Filia_CntNm { get; set; }
        public string Filia_RegCd { get; set; }
        public string Filia_RegNm { get; set; }
        public string Filia_RaiCd { get; set; }
        public string Filia_RaiNm { get; set; }
        public string Filia_TowCd { get; set; }
        public string Filia_TowNm { get; set; }
        public string Filia_NasCd { get; set; }
        public string Filia_NasNm { get; set; }
        public string Filia_StrCd { get; set; }
        public string Filia_StrNm { get; set; }
        public string Filia_House { get; set; }
        public string Filia_NumKor { get; set; }
        public string Filia_NumKv { get; set; }
        public string Filia_GLN { get; set; }
        public int Filia_Main { get; set; }
        public int Filia_Typ { get; set; }
        public long Filia_Pos { get; set; }

        /// <summary>
        /// Uses the same element type as ClientInfo.PtnPioplMain; nothing ties that property to any
        /// branch's list.
        /// </summary>
        public List<DbPtnFilCPk> PtnFilCPk { get; set; }
    }
}
