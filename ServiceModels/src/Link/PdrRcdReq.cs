namespace Service.Models.Link
{
    /// <summary>
    /// Запрос сотрудников организации
    /// </summary>
    public class PdrRcdReq
    {
        /// <summary>
        /// Подразделение
        /// </summary>
        public long Rcd { get; set; }

        /// <summary>
        /// Нас. пункт автоматом туда же Нас.
        /// </summary>
        public long SteRcd { get; set; }

    }
}
