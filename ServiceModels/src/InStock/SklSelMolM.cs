/*
 * Holds a record with a logical-delete flag, Rcd, Tn, Nm and CdSte, whose identity is Rcd alone in
 * Equals, GetHashCode and DistinctSklSelMolMComparer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Service.Models.InStock
{
    public class SklSelMolM : ModelObject, IEquatable<SklSelMolM>
    {
        [Key]
        public int SklSelMolMId { get; set; }

        /// <summary>
        /// IsLogicDel is a plain flag; equality and hashing ignore it, so a deleted and a live
        /// record with the same Rcd compare equal.
        /// </summary>
        public bool IsLogicDel { get; set; }

        public long Rcd { get; set; }

        public long Tn { get; set; }

        public string Nm { get; set; }

        public long CdSte { get; set; }

        public bool Equals(SklSelMolM other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            return Rcd.Equals(other.Rcd);
        }

        public override int GetHashCode() => Rcd.GetHashCode();
    }

    public class DistinctSklSelMolMComparer : IEqualityComparer<SklSelMolM>
    {
        public bool Equals(SklSelMolM x, SklSelMolM y)
        {
            return x.Rcd == y.Rcd;
        }
        public int GetHashCode(SklSelMolM obj)
        {
            return obj.Rcd.GetHashCode();
        }
    }
}
