namespace Service.Models.Link
{
    /// <summary>
    /// Параметры поиска в организации
    /// </summary>
    public class FilterParams
    {
        /// <summary>
        /// Строка поиска
        /// </summary>
        public string SearchLine { get; set; }

        /// <summary>
        /// Подразделение
        /// </summary>
        public string PdCd { get; set; }

        /// <summary>
        /// Исключить уволенных
        /// </summary>
        public bool ExcludDismiss { get; set;}
    }
}
