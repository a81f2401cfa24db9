/*
 * Keeps a base nomenclature entry. Its group is stored as RcdGrup and NameGrup, and the Grup
 * object is unmapped and stays null unless set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Core;

namespace Service.Models.InStock
{
    public class NomBase : ModelObject
    {
        public long NomBaseId { get; set; }
        public long Rcd { get; set; }
        public long RcdGrup { get; set; }
        public string NameGrup { get; set; }
        [NotMapped]
        public NomGroup Grup { get; set; }
        public string Cod { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
        public byte CnAcc { get; set; }
        /// <summary>
        /// Builds ShortName + " / " + Cod, so ShortName "Bolt" and Cod "A1" give "Bolt / A1". A
        /// null part concatenates as empty, so a null ShortName gives " / A1".
        /// </summary>
        [NotMapped]
        public String NameWidthCod
        {
            get
            {
                return ShortName + " / " + Cod;
            }
        }
    }
    /// <summary>
    /// Keys only on Rcd, so NomBaseId, Cod and names play no part. Null arguments throw.
    /// </summary>
    class DistinctSklNomBaseComparer : IEqualityComparer<NomBase>
    {
        public bool Equals(NomBase x, NomBase y)
        {
            return x.Rcd == y.Rcd;
        }

        public int GetHashCode(NomBase obj)
        {
            return obj.Rcd.GetHashCode();
        }
    }
}
