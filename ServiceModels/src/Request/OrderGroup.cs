namespace Service.Models.Request
{
    /// <summary>
    /// Группа заявок
    /// </summary>
    public class OrderGroup
    {
        /// <summary>
        /// Сетевой сегмент владельца записи. В 5.11.* равно FIN_ORDD.RCD
        /// </summary>
        public long Rcd { get; set; }

        /// <summary>
        /// Название группы заявки
        /// </summary>
        public string Name { get; set; }
    }
}
