/*
 * Gathers a nomenclature entry's code, Id, names, main bar code, units and group into one plain
 * object with no storage attributes.
 */
using System;

namespace Service.Models.InStock
{
    public class NomenclatureDetail
    {
        public String Cod { get; set; }
        public long Id { get; set; }
        public String Name { get; set; }
        public String ShortName { get; set; }
        public NomBarCode BarCodeMain { get; set; }
        public Units Units { get; set; }
        public NomGroup Group { get; set; }
    }
}
