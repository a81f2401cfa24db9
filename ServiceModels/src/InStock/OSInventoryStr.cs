/*
 * Holds one row of an inventory document. It has NumCrd, InvNum and RcdCrd, values in N and O
 * pairs such as PStmN/PStmO and KolN/KolO, unmapped Card and MOL objects, and a Barcode capped at
 * 20 characters. Rows are identified by the pair RcdCrd and Rcd, both in Equals and in
 * DistinctOSInventoryStrComparer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Service;
using Core;

namespace Service.Models.InStock
{
    public class OSInventoryStr : IEquatable<OSInventoryStr>
    {
        [Key]
        public int OSInventoryStrId { get; set; }
        public long Rcd { get; set; }
        public long Bookmark { get; set; }
        public long NumCrd { get; set; }
        public string InvNum { get; set; }
        public long RcdMolO { get; set; }
        public long RcdCrd { get; set; }
        public byte Prz { get; set; }
        public decimal PStmO { get; set; }
        public decimal PStmN { get; set; }
        public long AnlCrdN { get; set; }
        public long AnlCrdO { get; set; }
        public long IAnlCrdN { get; set; }
        public long IAnlCrdO { get; set; }
        public long ZAnlCrdN { get; set; }
        public long ZAnlCrdO { get; set; }
        public string CdPdrN { get; set; }
        public string CdPdrO { get; set; }
        public decimal KolN { get; set; }
        public decimal KolO { get; set; }
        public long SchUchN { get; set; }
        public long SchUchO { get; set; }
        /// <summary>
        /// SchUch is an unmapped string beside the stored long SchUchN and SchUchO, and nothing
        /// here derives it from them.
        /// </summary>
        [NotMapped]
        public string SchUch { get; set; }
        public int SchIznN { get; set; }
        public int SchIznO { get; set; }
        public int SchZatN { get; set; }
        public int SchZatO { get; set; }
        public long RcdMolN { get; set; }
        public long StpRcdN { get; set; }
        public long StpRcdO { get; set; }
        public long OptRcdN { get; set; }
        public long OptRcdO { get; set; }
        public long OtlRcdN { get; set; }
        public long OtlRcdO { get; set; }
        public long ZptRcdN { get; set; }
        public long ZptRcdO { get; set; }
        public byte Stt { get; set; }
        public bool IsSyncServer { get; set; }
        [NotMapped]
        public OsnKrtSelModelDTO Card { get; set; }
        [NotMapped]
        public OSMol MOL { get; set; }
        /// <summary>
        /// MaxLength(20) limits validation and the mapped column, so a 21-character bar code fails
        /// validation.
        /// </summary>
        [MaxLength(20)]
        public string Barcode { get; set; }
        /// <summary>
        /// Returns false for null. Otherwise both RcdCrd and Rcd must match, so rows (RcdCrd 5, Rcd
        /// 7) and (5, 8) differ.
        /// </summary>
        public bool Equals(OSInventoryStr other)
        {
            if (other == null)
            {
                return false;
            }
            if (RcdCrd == other.RcdCrd && Rcd == other.Rcd)
            {
                return true;
            }
            return false;
        }
    }
    public class DistinctOSInventoryStrComparer : IEqualityComparer<OSInventoryStr>
    {
        public bool Equals(OSInventoryStr x, OSInventoryStr y)
        {
            return x.RcdCrd == y.RcdCrd && x.Rcd == y.Rcd;
        }

        /// <summary>
        /// Adds the two long hashes. A small non-negative long hashes to itself, so (5, 7) and (7,
        /// 5) both hash to 12, yet Equals still tells them apart. In the default unchecked context
        /// the sum wraps instead of throwing.
        /// </summary>
        public int GetHashCode(OSInventoryStr obj)
        {
            return obj.RcdCrd.GetHashCode() + obj.Rcd.GetHashCode();
        }
    }
}
