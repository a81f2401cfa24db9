using System.Collections.Generic;

namespace Service.Models.Link
{
    /// <summary>
    /// Группировка по первой букве фамилии
    /// </summary>
    public class GroupContactsInfo : ModelObject
    {
        /// <summary>
        /// Ключ группы
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Коллекция элементов
        /// </summary>
        public List<ContactDetailInfo> Items { get; set; }

        /// <summary>
        /// Items starts as an empty list, so a group can be filled without a null check.
        /// </summary>
        public GroupContactsInfo() {
            // The JSON reader keeps this list and fills it, unless the input gives null.
            Items = new List<ContactDetailInfo>();
        }
    }
}
