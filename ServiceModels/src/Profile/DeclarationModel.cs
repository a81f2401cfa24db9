using System;

namespace Service.Models.Profile
{
    /// <summary>
    /// Модель декларирования для 5.11.*.
    /// </summary>
    public class DeclarationModel
    {
        /// <summary>
        /// Тип декларирования
        /// </summary>
        public DeclarationType Type { get; set; }

        /// <summary>
        /// Период с
        /// </summary>
        public DateTime DateFrom { get; set; }

        /// <summary>
        /// Период по
        /// </summary>
        public DateTime DateTo { get; set; }

        /// <summary>
        /// Доставка
        /// </summary>
        public bool IsStep_3 { get; set; } = true;

        /// <summary>
        /// Детали
        /// </summary>
        public bool IsStep_4 { get; set; } = true;


        /// <summary>
        /// Выгодоприобретатели
        /// </summary>
        public bool IsStep_5 { get; set; } = true;


        /// <summary>
        /// Steps without a summary still default to true and are sent as they are.
        /// </summary>
        public bool IsStep_6 { get; set; } = true;
        public bool IsStep_7 { get; set; } = true;

        /// <summary>
        /// Доверенность
        /// </summary>
        public bool IsStep_8 { get; set; } = true;


        public bool IsStep_9 { get; set; } = true;


        public bool IsStep_10 { get; set; } = true;

        /// <summary>
        /// МСК
        /// </summary>
        public bool IsStep_11 { get; set; } = true;
        public bool IsStep_12 { get; set; } = true;

        /// <summary>
        /// Декларации на источник дохода
        /// </summary>
        public bool IsStep_13 { get; set; } = true;


        public bool IsStep_14 { get; set; } = true;


        public bool IsStep_15 { get; set; } = true;
        public bool IsStep_16 { get; set; } = true;

    }
}
