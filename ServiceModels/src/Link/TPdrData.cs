/*
 * Holds one flat TPdrData row keyed by TPdrDataId. It has dates, names in several length-limited
 * string columns, a run of nullable numeric fields, and five non-nullable long fields at the end.
 * Nothing here checks values beyond the length limits.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Service.Models.Link
{
    public class TPdrData : ModelObject
    {
        #region TPdrData

        [Key]
        public int TPdrDataId { get; set; }

        public DateTime Dt { get; set; }
        public DateTime DatN { get; set; }
        public DateTime DatK { get; set; }
        /// <summary>
        /// DBeg is the only nullable date. When unset, Dt, DatN and DatK read as DateTime.MinValue,
        /// while DBeg reads as null.
        /// </summary>
        public DateTime? DBeg { get; set; }
        public string Pd { get; set; }

        /// <summary>
        /// Each MaxLength caps validation and the mapped column, so a Pos or KlCd over 20
        /// characters, or an Nm over 50, fails validation. Pd has no limit.
        /// </summary>
        [MaxLength(20)]
        public string Pos { get; set; }

        [MaxLength(20)]
        public string PdLoc { get; set; }

        [MaxLength(50)]
        public string Nm { get; set; }

        [MaxLength(255)]
        public string NmFull { get; set; }

        [MaxLength(255)]
        public string RodPd { get; set; }

        [MaxLength(255)]
        public string DatPd { get; set; }

        [MaxLength(255)]
        public string VinPd { get; set; }

        [MaxLength(255)]
        public string NmLat { get; set; }

        /// <summary>
        /// From Rcd to Flg every number is nullable, so a missing value stays null instead of
        /// becoming 0. sListSteAcc through bookmark are non-nullable and default to 0.
        /// </summary>
        public long? Rcd { get; set; }
        public long? PRcd { get; set; }
        public byte? Lev { get; set; }
        public byte? IsSTE { get; set; }
        public long? SteRcd { get; set; }
        public long? RcdLoc { get; set; }
        public long? Grp { get; set; }
        public byte? Typ { get; set; }
        public long? Work { get; set; }
        public byte? TypEd { get; set; }
        public long? Pat { get; set; }

        [MaxLength(20)]
        public string TelPat { get; set; }

        public long? EscRcd { get; set; }
        public long? CntRcd { get; set; }

        [MaxLength(20)]
        public string KlCd { get; set; }

        public long? KlRcd { get; set; }
        public long? TTUP { get; set; }
        public int? Flg { get; set; }

        [MaxLength(160)]
        public string Com { get; set; }

        [MaxLength(20)]
        public string sSP_EscCd { get; set; }

        [MaxLength(50)]
        public string sSP_EscNm { get; set; }

        public long sListSteAcc { get; set; }
        public long sFullSteAcc { get; set; }
        public long tAccPdr { get; set; }
        public long tAccPdr_NotSel { get; set; }
        public long bookmark { get; set; }

        #endregion TPdrData
    }
}
