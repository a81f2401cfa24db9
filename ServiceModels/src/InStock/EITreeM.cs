/*
 * Holds one node of a tree of units. Base points to a Unit, and IsLogicDel, RcdPar and Type are
 * stored with it. Childs is not mapped, so the child nodes live only in memory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.InStock
{
    public class EITreeM: ModelObject
    {
        [Key]
        public int EITreeMId { get; set; }
        public Unit Base { get; set; }
        public bool IsLogicDel { get; set; }
        public long RcdPar { get; set; }
        public int Type { get; set; }

        [NotMapped]
        public List<EITreeM> Childs { get; set; }
    }
}
