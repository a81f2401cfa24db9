using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.InStock
{
    /// <summary>
    /// Chart-of-accounts entry stored in the "OSInventoryNums" table; Rcd is the record code and
    /// the only field used for equality.
    /// </summary>
    [Table("OSInventoryNums")]

    public class SprPlsDTO : ModelObject, IEquatable<SprPlsDTO>
    {
        [Key]
        public int SprPlsDTOId { get; set; }

        public int Rcd { get; set; }            // Код записи!

        public long Book { get; set; }          // Принадлежность к книге

        public int CdTopic { get; set; }        // Налоговый подраздел

        public string Sch { get; set; }         // Шифр

        public int Lvl { get; set; }            // Уровень

        public long RcdPar { get; set; }        // Код старший

        public string Nm { get; set; }          // Наименование

        public string NmrLn { get; set; }       // Номер

        public int Mask { get; set; }           // Маска

        public int Type { get; set; }           // Вид

        public int Vid { get; set; }            // Вид для отчетов

        public int CdAnl { get; set; }          // Код аналитики

        public int ALvl { get; set; }           // Уровень аналитики

        public int SchPos { get; set; }         // Синтетический счет доходы

        public int SchNeg { get; set; }         // Синтетический счет расходы

        public long Jrn { get; set; }                   // ? Позиция в журнале

        public DateTime AdmDat { get; set; }           // Дата создания счета

        public long AdmUsr { get; set; }                // Юзер создавший счет

        public long AnlPos { get; set; }            // ? Аналитический счет доходы

        public long AnlNeg { get; set; }            // ? Аналитический счет расходы

        public DateTime DatZSch { get; set; }           // Дата закрытия счета

        /// <summary>
        /// Reference check first, then Rcd only; the hierarchy fields such as RcdPar and Lvl play
        /// no part.
        /// </summary>
        public bool Equals(SprPlsDTO other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            return Rcd.Equals(other.Rcd);
        }

        /// <summary>
        /// Consistent with Equals, which compares only Rcd.
        /// </summary>
        public override int GetHashCode() => Rcd.GetHashCode();
    }

    /// <summary>
    /// Internal to this assembly, unlike the other comparers; it compares and hashes by Rcd, and
    /// null elements throw.
    /// </summary>
    class DistinctSprPlsDTOComparer : IEqualityComparer<SprPlsDTO>
    {
        public bool Equals(SprPlsDTO x, SprPlsDTO y)
        {
            return x.Rcd == y.Rcd;
        }
        public int GetHashCode(SprPlsDTO obj)
        {
            return obj.Rcd.GetHashCode();
        }
    }
}
