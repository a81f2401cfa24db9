/*
 * Packs an id and a list of EmployeeCardRcd records into a StoreItem whose data is this object
 * serialized to JSON.
 */
using System.Collections.Generic;
using Core;
using Core.Common;

namespace Service.Models.Profile
{
    public class EmployeeCardRcdStorebel
    {
        public long idData;

        public List<EmployeeCardRcd> ListData { get; set; }

        /// <summary>
        /// Получить сформированный объект 
        /// </summary>
        [JSON.Ignore]
        public StoreItem Item
        {
            get
            {
                // A new StoreItem is built on each read, so changes to ListData appear only in
                // items taken afterwards.
                return new StoreItem
                {
                    data = JSON.Serialize(this),
                    ID = this.idData,
                    RTYPE = StoreType.MOL_MBP
                };
            }
        }
    }
}
