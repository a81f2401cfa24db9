/*
 * Stores one OSMol entry keyed by OSMolId, with an Rcd, a Name, a PersonnelNumber, a Mark byte and
 * an AnalyticalCardRcd.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Core;

namespace Service.Models.InStock
{
    public class OSMol : ModelObject
    {
        [Key]
        public int OSMolId { get; set; }
        public long Rcd { get; set; }
        public string Name { get; set; }
        public long PersonnelNumber { get; set; }
        public byte Mark { get; set; }
        public long AnalyticalCardRcd { get; set; }
    }
}
