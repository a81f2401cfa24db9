/*
 * Maps a store record to the Stores table, builds a display name from Nm and Sh, and treats
 * records with the same Rcd as equal in Equals, GetHashCode and the comparer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.InStock
{
    [Table("Stores")]
    public class SklSelStorM : ModelObject, IEquatable<SklSelStorM>, INotifyPropertyChanged
    {
        [Key]
        public int SklSelStorMId { get; set; }

        public bool IsLogicDel { get; set; }

        public int Rcd { get; set; }

        public string Sh { get; set; }

        public byte Type { get; set; }

        public string NmType { get; set; }

        public string Nm { get; set; }

        public long MOL { get; set; }

        public long CdSte { get; set; }

        /// <summary>
        /// Not mapped and read-only: Nm "Main" with Sh "01" and Rcd 3 gives "Main / 01", while Rcd
        /// -1 gives just "Main"; Sh must be non-null unless Rcd is -1.
        /// </summary>
        [NotMapped]
        public string NameWidthRCD
        {
            get => Nm + ((Rcd != -1) ? (" / " + Sh.ToString()) : "");
        }

        public bool Equals(SklSelStorM other)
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

    public class DistinctSklSelStorMComparer : IEqualityComparer<SklSelStorM>
    {
        public bool Equals(SklSelStorM x, SklSelStorM y)
        {
            return x.Rcd == y.Rcd;
        }
        public int GetHashCode(SklSelStorM obj)
        {
            return obj.Rcd.GetHashCode();
        }
    }
}
