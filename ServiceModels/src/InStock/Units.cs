/*
 * Nests unit data for NomenclatureDetail. Units holds one OsnEI, which holds an OsnEIBase plus
 * quantities, flags and texts, and none of the three types has storage attributes.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.InStock
{
    public class Units
    {
        public OsnEI OsnEI { get; set; }
    }

    public class OsnEI
    {
        public OsnEIBase Base { get; set; }
        public decimal QtOsn { get; set; }
        public decimal QtDop { get; set; }
        public decimal QtNett { get; set; }
        public decimal QtBrut { get; set; }
        public int Nett { get; set; }
        public int Brut { get; set; }
        public string KDsc { get; set; }
        public byte Flag { get; set; }
        public string PrgOsn { get; set; }
        public string PrgDop { get; set; }
    }
    /// <summary>
    /// Rcd is an int here, whereas Unit.Rcd is a long, so copying a Unit's Rcd in needs an explicit
    /// cast.
    /// </summary>
    public class OsnEIBase
    {
        public int Rcd { get; set; }
        public string ShName { get; set; }
        public string Name { get; set; }
        public byte Acc { get; set; }
    }
}
