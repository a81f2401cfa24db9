/*
 * Models an inventory count: a header with dates, MOL, store and surplus and shortage sums, a
 * stored wrapper that links a header to its record lines, and the lines that set book quantity Qt
 * beside actual QtF. Each class is equal by its own record code, Rcd for the header and lines and
 * HeaderRcd for the wrapper, with matching GetHashCode overrides and Distinct comparers. Related
 * objects such as MOL, Stor, Card, Header and Records are not mapped, so they are filled in memory
 * while only codes and strings like RecordsRcd are stored. The line's CardRcd and Qt getters fall
 * back on its Card when one is attached.
 */
using Service.Models.InStock;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.InStock
{
    public class StorInventoryBase : ModelObject, IEquatable<StorInventoryBase>
    {
        [Key]
        public int StorInventoryBaseId { get; set; }

        public long Rcd { get; set; }                   // Ссылка Inventory

        public string Number { get; set; } // Номер в № по БД

        public DateTime Date_N { get; set; } // Дата начальная инвентаризации

        public DateTime Date_K { get; set; } // Дата конечная инвентаризации

        public DateTime Date { get; set; } //Date as date

        public long MOLRcd { get; set; } // Код МОЛ

        /// <summary>
        /// MOL and Stor are not mapped, so only MOLRcd and StorRcd persist.
        /// </summary>
        [NotMapped]
        public SklSelMolM MOL { get; set; }

        public int StorRcd { get; set; } // Код склада

        public string StorName { get; set; }

        [NotMapped]
        public SklSelStorM Stor { get; set; }

        public decimal Sum_Isl { get; set; }              // Суммовая оценка излишков

        public decimal Sum_Ned { get; set; }              // Суммовая оценка недостатков

        /// <summary>
        /// Sum is an ordinary property; nothing here computes it from Sum_Isl and Sum_Ned, so
        /// callers must keep it in step.
        /// </summary>
        public decimal Sum { get; set; }                // Сумма Isl-Ned

        public long SteCd { get; set; }                 // Служ КодСтелажа ?

        public byte Status { get; set; } // Статус отдельных записей (StorCard) 0 - без разницы, 1 - есть излишки и недостачи, 2 - есть только излишки, 3 - есть только недостачи

        public bool FacktQt { get; set; } // Сохранять фактическое количество - если флаг включен, то фактическое кол-во можно переносить, иначе не сохранять

        public bool NullQt { get; set; } // Указывать нулевой остаток - если флаг включен, то обнулять нулевое коилчество номенклатуры (количество = "")

        [NotMapped]
        public List<NomGroup> GrupNoms { get; set; } // Группа Номенклатур

        public string Coments { get; set; }

        [NotMapped]
        public StorInventoryBaseS InventoryHeader { get; set; }

        public bool Equals(StorInventoryBase other)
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

        public override int GetHashCode() => Rcd.GetHashCode();
    }

    public class DistinctStorInventoryBaseComparer : IEqualityComparer<StorInventoryBase>
    {
        public bool Equals(StorInventoryBase x, StorInventoryBase y)
        {
            return x.Rcd == y.Rcd;
        }
        public int GetHashCode(StorInventoryBase obj)
        {
            return obj.Rcd.GetHashCode();
        }
    }

    [Table("InventoryHeader")]
    public class StorInventoryBaseS : ModelObject, IEquatable<StorInventoryBaseS>
    {
        /// <summary>
        /// The constructor creates an empty Header, so Header is non-null on a new wrapper even
        /// though it is never loaded from storage.
        /// </summary>
        public StorInventoryBaseS()
        {
            Header = new StorInventoryBase();
        }

        [Key]
        public int StorInventoryBaseSId { get; set; }

        public bool IsSyncServer { get; set; }

        /// <summary>
        /// HeaderRcd is the stored link and the identity; Header.Rcd is not read, so the two can
        /// differ.
        /// </summary>
        public long HeaderRcd { get; set; }

        [NotMapped]
        public StorInventoryBase Header { get; set; }

        /// <summary>
        /// RecordsRcd is the stored string form of the lines; Records is not mapped and nothing
        /// here converts between them.
        /// </summary>
        public string RecordsRcd { get; set; }

        [NotMapped]
        public List<StorInventoryStr> Records { get; set; }


        public bool Equals(StorInventoryBaseS other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            return HeaderRcd.Equals(other.HeaderRcd);
        }

        public override int GetHashCode() => HeaderRcd.GetHashCode();
    }

    public class DistinctStorInventoryBaseSComparer : IEqualityComparer<StorInventoryBaseS>
    {
        public bool Equals(StorInventoryBaseS x, StorInventoryBaseS y)
        {
            return x.HeaderRcd == y.HeaderRcd;
        }
        public int GetHashCode(StorInventoryBaseS obj)
        {
            return obj.HeaderRcd.GetHashCode();
        }
    }

    [Table("InventoryStr")]
    public class StorInventoryStr : ModelObject, IEquatable<StorInventoryStr>
    {
        [NotMapped]
        private long _cardRcd;

        [NotMapped]
        private decimal _Qt;

        private decimal _QtF;

        [Key]
        public int StorInventoryStrId { get; set; }

        public long Rcd { get; set; }

        /// <summary>
        /// The getter prefers the attached Card: set CardRcd to 7, attach a Card with Rcd 12, and
        /// reading returns 12 and overwrites the stored 7; after Card is cleared, reading still
        /// returns 12.
        /// </summary>
        public long CardRcd
        {
            get
            {
                if (Card != null)
                    _cardRcd = Card.Rcd;
                return _cardRcd;
            }
            set
            {
                _cardRcd = value;
            }
        }

        [NotMapped]
        public StorCardsBase Card { get; set; }

        /// <summary>
        /// A zero or negative book quantity is replaced by Card.Qt on read when a Card is attached:
        /// _Qt 0 with Card.Qt 5 returns 5 and keeps it. A positive _Qt is never replaced, and if
        /// Card.Qt is also 0 the check repeats on each read.
        /// </summary>
        public decimal Qt
        {
            get
            {
                if (_Qt <= 0.0M && Card != null)
                    _Qt = Card.Qt;
                return _Qt;
            }
            set
            { _Qt = value; }
        } // Количество по данным бухучета

        /// <summary>
        /// QtF wraps _QtF directly, with no fallback to the Card.
        /// </summary>
        public decimal QtF { get => _QtF; set => _QtF = value; } // Фактическое количество
        [NotMapped]
        public decimal Amount { get; set; }

        [NotMapped]
        public bool IsLogicDel { get; set; }

        public string Coments { get; set; }

        /// <summary>
        /// Lines with the same Rcd are equal even if they point to different cards or quantities.
        /// </summary>
        public bool Equals(StorInventoryStr other)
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

        public override int GetHashCode() => Rcd.GetHashCode();
    }

    public class DistinctStorInventoryStrComparer : IEqualityComparer<StorInventoryStr>
    {
        public bool Equals(StorInventoryStr x, StorInventoryStr y)
        {
            return x.Rcd == y.Rcd;
        }
        public int GetHashCode(StorInventoryStr obj)
        {
            return obj.Rcd.GetHashCode();
        }
    }
}
