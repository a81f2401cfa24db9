/*
 * Describes one nomenclature entry. Its stored fields cover Rcd, group, codes, OsnEiRcd, and a
 * single Ei and BarCode. BaseNom, Grup, OsnEi, DopEi, OsnBarCode and DopBarCode are unmapped and
 * stay null until assigned. Identity is Rcd alone, both in Equals and in
 * DistinctNomenclatureComparer.
 */
using System;
using System.Collections.Generic;
using Service;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Core;

namespace Service.Models.InStock
{
    public class Nomenclature : ModelObject, IEquatable<Nomenclature>
    {
        [Key]
        public long NomenclatureId { get; set; }
        public long Rcd { get; set; }
        [NotMapped]
        public NomBase BaseNom { get; set; }
        public long RcdGrup { get; set; }
        public string NameGrup { get; set; }
        [NotMapped]
        public NomGroup Grup { get; set; }
        public string Cod { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
        public byte CnAcc { get; set; }
        /// <summary>
        /// OsnEiRcd is the stored number and OsnEi the unmapped Unit. Nothing here fills one from
        /// the other, so changing one leaves the other as it was.
        /// </summary>
        public long OsnEiRcd { get; set; }
        [NotMapped]
        public Unit OsnEi { get; set; }
        [NotMapped]
        public List<Unit> DopEi { get; set; }
        [NotMapped]
        public NomBarCode OsnBarCode { get; set; }
        public int Ei { get; set; }
        public string BarCode { get; set; }
        [NotMapped]
        public List<NomBarCode> DopBarCode { get; set; }
        [NotMapped]
        public String NameWidthCod
        {
            get
            {
                return ShortName + " / " + Cod;
            }
        }
        /// <summary>
        /// Returns false for null and true whenever Rcd matches, even if NomenclatureId, names or
        /// codes differ. Rcd 5 against Rcd 5 is equal; Rcd 5 against 6 is not.
        /// </summary>
        public bool Equals(Nomenclature other)
        {
            if (other == null)
            {
                return false;
            }
            if (Rcd == other.Rcd)
            {
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// Follows the same Rcd rule as Equals and hashes Rcd, so LINQ Distinct or a HashSet keeps one
    /// entry per Rcd. Null arguments throw.
    /// </summary>
    public class DistinctNomenclatureComparer : IEqualityComparer<Nomenclature>
    {
        public bool Equals(Nomenclature x, Nomenclature y)
        {
            return x.Rcd == y.Rcd;
        }

        public int GetHashCode(Nomenclature obj)
        {
            return obj.Rcd.GetHashCode();
        }
    }
}
