using System.Collections.Generic;
using Core;
using Core.Common;

namespace GalleVio.Pages.StructUnits
{
    /// <summary>
    /// Lists the structural units the user may work in; picking one calls back with this page.
    /// </summary>
    public class SelectStructUnitPage : SelectPage<StructuralUnit>
    {
        /// <summary>The units offered at the last online login.</summary>
        public static List<StructuralUnit> StructuralUnits { get; set; }

        public SelectStructUnitPage(List<StructuralUnit> units, Events.ModifyObjDelegate onSelected)
            : base(Lang.Text("Оберіть підрозділ", "Выберите подразделение"), units, onSelected)
        {
        }
    }
}
