/*
 * Stores a bar code tied to an Rcd and an Ei, with a comparer that treats bar codes sharing an Rcd
 * as one.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Core;

namespace Service.Models.InStock
{
    public class NomBarCode : ModelObject
    {
        public long NomBarCodeId { get; set; }
        public long Rcd { get; set; }
        public int Ei { get; set; }
        public string BarCode { get; set; }
    }
    /// <summary>
    /// Ignores Ei and BarCode, so several bar codes of one Rcd collapse to one. Both arguments must
    /// be non-null.
    /// </summary>
    class DistinctBarCodeBaseMComparer : IEqualityComparer<NomBarCode>
    {
        public bool Equals(NomBarCode x, NomBarCode y)
        {
            return x.Rcd == y.Rcd;
        }

        public int GetHashCode(NomBarCode obj)
        {
            return obj.Rcd.GetHashCode();
        }
    }
}
