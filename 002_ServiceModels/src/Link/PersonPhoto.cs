namespace Service.Models.Link
{
    /// <summary>
    /// Фотография сотрудника
    /// </summary>
    public class PersonPhoto
    {
        /// <summary>
        /// Код сотрудника
        /// </summary>
        public long PersonRcd { get; set; }
        /// <summary>
        /// Код текущего расширения - 
        /// </summary>
        public byte Ext { get; set; }
        /// <summary>
        /// Строковое представление расширения файла
        /// </summary>
        public string ExtStr { get; set; }
        /// <summary>
        /// Наименование файла
        /// </summary>
        public string FN { get; set; }
        /// <summary>
        /// Тело файла
        /// </summary>
        public byte[] Body { get; set; }
    }
}
