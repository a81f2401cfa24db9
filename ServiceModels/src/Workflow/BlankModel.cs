/*
 * Holds document code, name, ids and a Model string, and packs itself into a StoreItem tagged
 * StoreType.BlancWorkflow through Item.
 */
using Service.Models.Profile;
using Core.Common;
using static Core.Common.JSON;

namespace Service.Models.Workflow
{
    public class BlankModel
    {
        public long Rcd { get; set; }
        public long CodeDocument { get; set; }
        public string NameDocument { get; set; }
        public long Id { get; set; }
        public long IdParent { get; set; }
        public long UserCodeCreated { get; set; }
        public string Model { get; set; }
        #region StoreInterface
        private long _idData;
        /// <summary>
        /// Falls back to IdParent, not to Rcd or Id. With idData unset and IdParent 9, the first
        /// read stores and returns 9.
        /// </summary>
        public long idData
        {
            get { if (_idData == 0) _idData = IdParent; return _idData; }
            set { _idData = value; }
        }

        [Ignore]
        public StoreItem Item => new StoreItem() { data = JSON.Serialize(this), ID = idData, RTYPE = StoreType.BlancWorkflow };
        #endregion
    }
}
