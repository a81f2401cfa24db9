/*
 * Carries one flat record of reference data as plain auto-properties with no validation or logic;
 * each field is read and written on its own, and any field left unset keeps its C# default (null
 * strings, zero numbers, DateTime.MinValue dates).
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Service.Models.Profile
{
    /// <summary>
    /// Справочник метрических справочной информации о клиенте. Для 5.11. соответствует полю B_PCAB20A.sPayCab__* 
    /// </summary>
    public class DbPCabOsn
    {
        public DateTime sPayCab_DtRoj { get; set; }
        /// <summary>
        /// Byte-typed, so it holds only 0 to 255.
        /// </summary>
        public byte sPayCab_PolCd { get; set; }
        public string sPayCab_PolNm { get; set; }
        /// <summary>
        /// Typed long, so it is wider than the byte and short fields here.
        /// </summary>
        public long sPayCab_TypDoc { get; set; }
        public string sPayCab_NamDoc { get; set; }
        public string sPayCab_PspSer { get; set; }
        public string sPayCab_PspNmr { get; set; }
        public string sPayCab_PspWho { get; set; }
        public string sPayCab_PspPdr { get; set; }
        /// <summary>
        /// Like the other DateTime fields here, it cannot be null, so an unset date reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime sPayCab_PspDat { get; set; }
        public DateTime sPayCab_PspTrm { get; set; }
        public DateTime sPayCab_PspReg { get; set; }
        /// <summary>
        /// Short-typed, with a range of -32768 to 32767.
        /// </summary>
        public short sPayCab_RezCd { get; set; }
        public string sPayCab_RezNm { get; set; }
        public string sPayCab_NOrg { get; set; }
        public string sPayCab_NOrgN { get; set; }
        public string sPayCab_CdPlPf { get; set; }
        public string sPayCab_NmrFSS { get; set; }
        public short sPayCab_KatChr { get; set; }
        public string sPayCab_NamChr { get; set; }
        public DateTime sPayCab_DtUChr { get; set; }
        public string sPayCab_SerUCh { get; set; }
        public string sPayCab_NmrUCh { get; set; }
        public string sPayCab_VklUCh { get; set; }
        public DateTime sPayCab_DtKChr { get; set; }
        public DateTime sPayCab_DtPns { get; set; }
        public short sPayCab_EntPns { get; set; }
        public string sPayCab_EntPNm { get; set; }
        public DateTime sPayCab_DtUPns { get; set; }
        public string sPayCab_NmrPns { get; set; }
    }
}
