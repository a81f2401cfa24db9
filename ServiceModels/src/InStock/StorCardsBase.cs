/*
 * Models a card record with quantity Qt, cost figures and attribute lists that are kept both as
 * stored strings and as unmapped lists, plus a plain string key-value record. Cards are equal by
 * Rcd in Equals, GetHashCode and DistinctStorCardsBaseComparer, so the StorCardsBaseId key does
 * not affect deduplication.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.InStock
{
    public class StorCardsBase : ModelObject, IEquatable<StorCardsBase>
    {
        [Key]
        public int StorCardsBaseId { get; set; }

        public long Rcd { get; set; } // Код карточки в ПС

        /// <summary>
        /// Nom and Stor are not mapped, so they stay null after loading until assigned.
        /// </summary>
        [NotMapped]
        public Nomenclature Nom { get; set; }

        public string BaseNomCod { get; set; }

        public string BaseNomName { get; set; }

        public string StorNm { get; set; }

        public long StorRcd { get; set; }

        public long NomRcd { get; set; }

        public decimal Qt { get; set; }

        public decimal CnSeb { get; set; }

        public decimal SumSeb { get; set; }

        /// <summary>
        /// Only AttrsStr is stored; Attrs is not mapped and nothing in this class keeps the two in
        /// step, and the same holds for NomenclatureAttributesStr and NomenclatureAttributes.
        /// </summary>
        public string AttrsStr { get; set; }

        [NotMapped]
        public List<Attr> Attrs { get; set; } // Атрибуты

        public string NomenclatureAttributesStr { get; set; }

        [NotMapped]
        public List<Attr> NomenclatureAttributes { get; set; } //Атрибуты Номенклатуры

        public long SteCd { get; set; }

        public DateTime Date { get; set; }

        public long RcdOpa { get; set; }

        [NotMapped]
        public SklSelStorM Stor { get; set; }

        public bool Equals(StorCardsBase other)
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

    public class DistinctStorCardsBaseComparer : IEqualityComparer<StorCardsBase>
    {
        public bool Equals(StorCardsBase x, StorCardsBase y)
        {
            return x.Rcd == y.Rcd;
        }
        public int GetHashCode(StorCardsBase obj)
        {
            return obj.Rcd.GetHashCode();
        }
    }

    /// <summary>
    /// Attr holds a name with all its values as one string.
    /// </summary>
    public class Attr
    {
        public string Name { get; set; }

        public string Values { get; set; }
    }

    /// <summary>
    /// Plain key-value string pair with its own integer key; nothing declared here makes Key
    /// unique.
    /// </summary>
    public class StorCardsBaseDictionary
    {
        [Key]
        public int StorCardsBaseDictionaryId { get; set; }

        public string Key { get; set; }

        public string Value { get; set; }

    }
}
