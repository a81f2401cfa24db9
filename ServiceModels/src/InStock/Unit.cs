/*
 * Stores a unit keyed by its Rcd, with a comparer that also matches on Rcd.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Core;

namespace Service.Models.InStock
{
    public class Unit : ModelObject
    {
        [Key]
        public long Rcd { get; set; }
        public bool IsLogicDel { get; set; }
        public string ShName { get; set; }
        public string Name { get; set; }
        public byte Acc { get; set; }

        /// <summary>
        /// Returns Name alone with no Rcd added, unlike the NameWidthRCD members of the group
        /// classes.
        /// </summary>
        [NotMapped]
        public string NameWidthRCD
        {
            get
            {
                return Name;
            }
        }
    }
    /// <summary>
    /// Because it matches on the key Rcd, duplicate loads of one unit collapse to a single entry
    /// under Distinct. Null arguments throw.
    /// </summary>
    public class DistinctEIBaseMComparer : IEqualityComparer<Unit>
    {
        public bool Equals(Unit x, Unit y)
        {
            return x.Rcd == y.Rcd;
        }

        public int GetHashCode(Unit obj)
        {
            return obj.Rcd.GetHashCode();
        }
    }
}
