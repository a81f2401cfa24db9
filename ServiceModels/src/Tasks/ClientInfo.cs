/*
 * Describes one record as a flat set of Ptn_ scalar fields keyed by Rcd, plus three single related
 * objects and five lists of related rows. The class holds data only. None of its properties has an
 * initializer, so the lists and object references stay null and every DateTime stays
 * DateTime.MinValue until code assigns them. DistinctClientInfoComparer looks only at Rcd, so the
 * other fields play no part in identity.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Service.Models.Tasks
{
    public class ClientInfo
    {
        /// <summary>
        /// Rcd, not Ptn_Rcd, is the key. Two records with Ptn_Rcd 5 and Rcd 1 and 2 are distinct,
        /// while two with Rcd 1 count as the same record whatever else they hold.
        /// </summary>
        [Key]
        public long Rcd { get; set; }
        public string Addr { get; set; }
        public long Ptn_Rcd { get; set; }
        public long PtnGrpk_Rcd { get; set; }
        public string Ptn_CdSrt { get; set; }
        public string Ptn_Cd { get; set; }
        public string Ptn_NmUp { get; set; }
        public string Ptn_Inn { get; set; }
        public string Ptn_CdOKPO { get; set; }
        public string Ptn_OKONX { get; set; }
        public string Ptn_OKOPF { get; set; }
        public string Ptn_KPP { get; set; }
        public string Ptn_NmSh { get; set; }
        public string Ptn_Nm { get; set; }
        public int Ptn_Type { get; set; }
        public long Ptn_MainCd { get; set; }
        public long Ptn_CdCtr { get; set; }
        public long Ptn_CdRgn { get; set; }
        public string Ptn_SchRch { get; set; }
        public string Ptn_SchSSN { get; set; }
        public string Ptn_SchKor { get; set; }
        public int Ptn_Val { get; set; }
        public int Ptn_ValC { get; set; }
        public double Ptn_Lim { get; set; }
        public long Ptn_Ind { get; set; }
        public int Ptn_Flg { get; set; }
        public string Ptn_RepNm { get; set; }
        public long Ptn_Prc { get; set; }
        public long Ptn_PrcYsl { get; set; }
        public long Ptn_RcdPlat { get; set; }
        public long Ptn_RcdAgn { get; set; }
        public int Ptn_LimKred { get; set; }
        public int Ptn_Opl { get; set; }
        public int Ptn_Del { get; set; }
        public string Ptn_FioR { get; set; }
        public string Ptn_FioD { get; set; }
        public int Ptn_TypeN { get; set; }
        public DateTime Ptn_DtBirth { get; set; }
        public int Ptn_NeRez { get; set; }
        public string Ptn_OGRN { get; set; }
        public string Ptn_NalKCd { get; set; }
        public string Ptn_NalKReg { get; set; }
        public int Ptn_NalSys { get; set; }
        public int Ptn_Maker { get; set; }
        public string Ptn_LicSr { get; set; }
        public string Ptn_LicNmr { get; set; }
        public DateTime Ptn_LicDtE { get; set; }
        public string Ptn_GNL { get; set; }
        public string Ptn_StNlp { get; set; }
        public DateTime Ptn_DtNlp { get; set; }
        public string Ptn_CdFil { get; set; }
        public string Ptn_Cmtk { get; set; }
        public int Ptn_IsZvk { get; set; }
        public long Ptn_RcdNmr { get; set; }
        public int Ptn_IsFOP { get; set; }
        public DateTime Ptn_PspDt { get; set; }
        /// <summary>
        /// PtnSchMain and PtnAdrMain use the same types as the PtnSchk and PtnFilk list items.
        /// Nothing here requires either one to be a member of its list or to carry a nonzero
        /// PtnSch_Main or Filia_Main.
        /// </summary>
        public DbPtnSchk PtnSchMain { get; set; }
        public DbPtnFilk PtnAdrMain { get; set; }
        public DbPtnFilCPk PtnPioplMain { get; set; }

        public List<DbPtnSchk> PtnSchk { get; set; }
        public List<DbPtnSchSte> PtnSchSte { get; set; }
        public List<DbPtnTark> PtnTark { get; set; }
        public List<DbPtnFilk> PtnFilk { get; set; }
        public List<DbPtnHist> PtnHist { get; set; }
    }
}
