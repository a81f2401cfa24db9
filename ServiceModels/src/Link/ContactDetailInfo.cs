using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.Link
{
    /// <summary>
    /// Объединенная модель
    /// </summary>
    public class ContactDetailInfo : ModelObject, IEquatable<ContactDetailInfo>
    {
        /// <summary>
        /// Внутренний ключ избранного
        /// </summary>
        [Key]
        public int ContactDetailInfoId { get; set; }

        /// <summary>
        /// Код сотрудника
        /// </summary>
        public long Rcd { get; set; }

        /// <summary>
        /// Full name; FIOShort is its short form.
        /// </summary>
        public string FIO { get; set; }

        /// <summary>
        /// Short form of the name.
        /// </summary>
        public string FIOShort { get; set; }

        /// <summary>
        /// Фамилия
        /// </summary>
        public string Surname { get; set; }

        /// <summary>
        /// Имя
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Отчество
        /// </summary>
        public string Patronymic { get; set; }

        /// <summary>
        /// Совпадает с UnitFullNm
        /// </summary>
        public string UnitNm { get; set; }

        /// <summary>
        /// Полное наименование подразделения
        /// </summary>
        public string UnitFullNm { get; set; }

        /// <summary>
        /// Полное наименование состояния
        /// </summary>
        public string SteNm { get; set; }

        /// <summary>
        /// Адрес
        /// </summary>
        public string SteAdr { get; set; }

        /// <summary>
        /// Краткое наименование состояния
        /// </summary>
        public string SteShortNm { get; set; }

        /// <summary>
        /// Наименование должности
        /// </summary>
        public string PostNm { get; set; }

        /// <summary>
        /// Куда звонить
        /// </summary>
        public string PhoneWork { get; set; }

        /// <summary>
        /// Внутренний телефон
        /// </summary>
        public string PhoneInter { get; set; }

        /// <summary>
        /// Мобильный телефон
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// Электронная почта
        /// </summary>
        public string EMail { get; set; }

        /// <summary>
        /// Наименование юр. лица
        /// </summary>
        public string FirmNm { get; set; }

        /// <summary>
        /// Полное наименование юр. лица
        /// </summary>
        public string FirmLongNm { get; set; }

        /// <summary>
        /// Адрес юр. лица
        /// </summary>
        public string FirmAdr { get; set; }

        /// <summary>
        /// Учреждение является юрлицом
        /// </summary>
        public bool IsMultifirm { get; set; }

        /// <summary>
        /// Дата рождения
        /// </summary>
        public DateTime DtBirth { get; set; }

        /// <summary>
        /// Фотография
        /// </summary>
        public byte[] Photo { get; set; }

        /// <summary>
        /// В избранном
        /// </summary>
        public bool IsFavorite { get; set; }

        /// <summary>
        /// Сравнение
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(ContactDetailInfo other)
        {
            // A null argument is never equal, so Equals(null) does not throw.
            if (other == null)
            {
                return false;
            }

            // Equality depends on Rcd only; two records with the same Rcd but different fields
            // count as equal. GetHashCode is not overridden, so hashed collections do not use this
            // rule unless the comparer below is given.
            if (this.Rcd == other.Rcd)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Сравнение элементов коллекции
    /// </summary>
    public class DistinctContactDetailInfoComparer : IEqualityComparer<ContactDetailInfo>
    {
        /// <summary>
        /// Compares by Rcd alone and dereferences both arguments, so null items throw here.
        /// </summary>
        public bool Equals(ContactDetailInfo x, ContactDetailInfo y)
        {
            // Equal Rcd values give equal hashes below, which Distinct needs to drop duplicates.
            return x.Rcd == y.Rcd;
        }

        /// <summary>
        /// Hash of Rcd alone, consistent with Equals above.
        /// </summary>
        public int GetHashCode(ContactDetailInfo obj)
        {
            // Throws for a null item.
            return obj.Rcd.GetHashCode();
        }
    }
}
