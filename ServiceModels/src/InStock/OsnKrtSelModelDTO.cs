/*
 * Describes a card record with decimal amounts, many long codes, a barcode and a photo, plus a MOL
 * and a territorial division that are held only in memory. Identity rests on RcdCrd: Equals,
 * GetHashCode and DistinctOsnKrtSelModelDTOComparer all use it, so hashed sets and Distinct agree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.InStock
{
    public class OsnKrtSelModelDTO : ModelObject, IEquatable<OsnKrtSelModelDTO>
    {
        [Key]
        public int OsnKrtSelModelDTOId { get; set; }

        public string Name { get; set; }

        public long NumCrd { get; set; }

        public string InvNum { get; set; }

        public long RcdMolO { get; set; }

        public long RcdCrd { get; set; }

        public decimal PStmO { get; set; }

        public long AnlCrdO { get; set; }

        public long IAnlCrdO { get; set; }

        public long ZAnlCrdO { get; set; }

        public string CdPdrO { get; set; }

        public decimal KolO { get; set; }

        public long SchUchO { get; set; }

        public long SchIznO { get; set; }

        public long SchZatO { get; set; }

        public long StpRcdO { get; set; }

        public long OptRcdO { get; set; }

        public long OtlRcdO { get; set; }

        public long ZptRcdO { get; set; }

        public bool IsSyncServer { get; set; }

        /// <summary>
        /// MOL and TerritorialDivision are not mapped, so a loaded record has them null until code
        /// assigns them.
        /// </summary>
        [NotMapped]
        public OSMol MOL { get; set; }

        [NotMapped]
        public OSTerritorialDivision TerritorialDivision { get; set; }

        public string CrdEI { get; set; }

        public double AllIznos { get; set; }

        public double OstStm { get; set; }

        public long CrdType { get; set; }

        /// <summary>
        /// Barcode is capped at 20 characters; Photo has no size limit here.
        /// </summary>
        [MaxLength(20)]
        public string Barcode { get; set; }
        public byte[] Photo { get; set; }
        /// <summary>
        /// Two objects with RcdCrd 42 are equal even when NumCrd, InvNum or the key
        /// OsnKrtSelModelDTOId differ.
        /// </summary>
        public bool Equals(OsnKrtSelModelDTO other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            return RcdCrd.Equals(other.RcdCrd);
        }

        /// <summary>
        /// Hashing RcdCrd keeps GetHashCode consistent with Equals.
        /// </summary>
        public override int GetHashCode() => RcdCrd.GetHashCode();
    }

    public class DistinctOsnKrtSelModelDTOComparer : IEqualityComparer<OsnKrtSelModelDTO>
    {
        public bool Equals(OsnKrtSelModelDTO x, OsnKrtSelModelDTO y)
        {
            return x.RcdCrd == y.RcdCrd;
        }
        public int GetHashCode(OsnKrtSelModelDTO obj)
        {
            return obj.RcdCrd.GetHashCode();
        }
    }
}
