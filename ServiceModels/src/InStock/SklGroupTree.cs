/*
 * Models a group tree over NomGroup. Each SklGrMBaseTree node is stored in table NomGroupTree and
 * holds a GroupRcd, a Level, and unmapped Group and Childs members; NomGroup is stored in table
 * NomGroup. Tree nodes compare by GroupRcd and groups by Rcd.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Service;
using Core;

namespace Service.Models.InStock
{
    [Table("NomGroupTree")]
    public class SklGrMBaseTree : ModelObject, IEquatable<SklGrMBaseTree>
    {
        [Key]
        public int SklGrMBaseTreeId { get; set; }
        public long GroupRcd { get; set; }
        [NotMapped]
        public NomGroup Group { get; set; }
        public byte Level { get; set; }
        [NotMapped]
        public List<SklGrMBaseTree> Childs { get; set; }
        /// <summary>
        /// Group must be assigned before this is read, or a NullReferenceException follows. Rcd 12
        /// with Name "Tools" gives "12 / Tools", while Rcd -1 gives only "Tools".
        /// </summary>
        [NotMapped]
        public string NameWidthRCD
        {
            get
            {
                return (Group.Rcd != -1 ? Group.Rcd.ToString() + " / " : "") + Group.Name;
            }
        }
        /// <summary>
        /// Hashes GroupRcd, matching Equals, so nodes that share GroupRcd land in one bucket
        /// whatever their Level or Childs.
        /// </summary>
        public override int GetHashCode()
        {
            return GroupRcd.GetHashCode();
        }
        public bool Equals(SklGrMBaseTree other)
        {
            if (other == null)
            {
                return false;
            }
            if (this == other)
            {
                return true;
            }
            return GroupRcd.Equals(other.GroupRcd);
        }
    }
    [Table("NomGroup")]
    public class NomGroup : ModelObject
    {
        [Key]
        public long NomGroupId { get; set; }
        public int Rcd { get; set; }
        public string Cod { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// A null or empty Cod drops the prefix: Cod "07" with Name "Tools" gives "07 / Tools", and
        /// Cod "" gives "Tools".
        /// </summary>
        [NotMapped]
        public string NameWidthRCD
        {
            get
            {
                return (!string.IsNullOrEmpty(Cod) ? Cod + " / " : "") + Name;
            }
        }
    }
    /// <summary>
    /// Compares the int Rcd, not the long NomGroupId key. Null arguments throw.
    /// </summary>
    public class DistinctNomGroupComparer : IEqualityComparer<NomGroup>
    {
        public bool Equals(NomGroup x, NomGroup y)
        {
            return x.Rcd == y.Rcd;
        }

        public int GetHashCode(NomGroup obj)
        {
            return obj.Rcd.GetHashCode();
        }
    }
}
