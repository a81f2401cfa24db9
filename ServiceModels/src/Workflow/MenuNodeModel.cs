/*
 * MenuNodeModel packs a tree of MenuNode items, each holding its own Children, into a StoreItem
 * tagged MenuTreeWorkflow.
 */
using System.Collections.Generic;
using Service.Models.Profile;
using Core.Common;
using static Core.Common.JSON;

namespace Service.Models.Workflow
{
    public class MenuNodeModel
    {
        public List<MenuNode> Children { get; set; }
        /// <summary>
        /// A public field with no fallback, so Item uses ID 0 unless the caller sets it.
        /// </summary>
        public long idData;
        [Ignore]
        public StoreItem Item => new StoreItem() { data = JSON.Serialize(this), ID = idData, RTYPE = StoreType.MenuTreeWorkflow};
    }

    public class MenuNode
    {
        public string NodeName { get; set; }
        public int NodeType { get; set; }
        public int ElementType { get; set; }
        public int ElementsCount { get; set; }
        public List<MenuNode> Children { get; set; }
    }
}
