/*
 * Holds one territorial division record with its 28 numbered fields, codes, contact details and
 * validity dates, and defines identity by TerritorialRcd rather than the OSTerritorialDivisionId
 * key. The IEquatable method and DistinctOSTerritorialDivisionComparer use the same test, so lists
 * deduplicated with either keep one entry per TerritorialRcd.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.InStock
{
    public class OSTerritorialDivision : ModelObject, IEquatable<OSTerritorialDivision>
    {
        /// <summary>
        /// OSTerritorialDivisionId is the storage key only; equality ignores it.
        /// </summary>
        [Key]
        public int OSTerritorialDivisionId { get; set; }

        public long TerritorialRcd { get; set; }        // 1. TerritorialRcd

        /// <summary>
        /// MaxLength attributes cap string lengths for validation and schema generation, for
        /// example Code at 8 characters and Name at 200.
        /// </summary>
        [MaxLength(8)]
        public string Code { get; set; }                // 2. Code

        public long ParentRcd { get; set; }             // 3. ParentRcd

        public byte Level { get; set; }                 // 4. Level

        [MaxLength(200)]
        public string Name { get; set; }                // 5. Name

        public byte Type { get; set; }                  // 6. Type

        public long SerialNumberForFirstLevel { get; set; } // 7. SerialNumberForFirstLevel

        public long RegionRcd { get; set; }             // 8. RegionRcd

        public long LocationArea { get; set; }          // 9. LocationArea

        public long RegistrationArea { get; set; }      // 10. RegistrationArea

        [MaxLength(8)]
        public string CodeEDRPOU { get; set; }          // 11. CodeEDRPOU

        [MaxLength(6)]
        public string Postcode { get; set; }            // 12. Postcode

        [MaxLength(8)]
        public string TelephoneCode { get; set; }       // 13. TelephoneCode

        [MaxLength(20)]
        public string Fax { get; set; }                 // 14. Fax

        [MaxLength(100)]
        public string Address { get; set; }            // 15. Address

        [MaxLength(20)]
        public string FirstTelephoneNumber { get; set; }// 16. FirstTelephoneNumber

        [MaxLength(20)]
        public string SecondTelephoneNumber { get; set; }// 17. SecondTelephoneNumber

        [MaxLength(40)]
        public string Email { get; set; }               // 18. Email

        [MaxLength(30)]
        public string Modem { get; set; }               // 19. Modem

        /// <summary>
        /// Date fields are non-nullable, so a new record holds DateTime.MinValue in each until set.
        /// </summary>
        public DateTime OrderDate { get; set; }         // 20. OrderDate

        [MaxLength(8)]
        public string OrderNumber { get; set; }         // 21. OrderNumber

        [MaxLength(10)]
        public string Unicode { get; set; }             // 22. Unicode

        /// <summary>
        /// WasCopied, Status and MainOffice are bytes whose meanings are not fixed in this class.
        /// </summary>
        public byte WasCopied { get; set; }             // 23. WasCopied

        public byte Status { get; set; }                // 24. Status

        public byte MainOffice { get; set; }            // 25. MainOffice

        public DateTime DateBegin { get; set; }         // 26. DateBegin

        public DateTime DateEnd { get; set; }           // 27. DateEnd

        /// <summary>
        /// DateChange is the one field here that TerritorialDivisionOS lacks.
        /// </summary>
        public DateTime DateChange { get; set; }        // 28. DateChange

        /// <summary>
        /// Two divisions with TerritorialRcd 5 and keys 1 and 2 compare equal; a null other returns
        /// false instead of throwing.
        /// </summary>
        public bool Equals(OSTerritorialDivision other)
        {
            if (other == null)
            {
                return false;
            }

            if (this.TerritorialRcd == other.TerritorialRcd)
                return true;


            return false;
        }
    }

    /// <summary>
    /// Enumerable.Distinct with this comparer keeps the first division seen for each
    /// TerritorialRcd; both arguments must be non-null.
    /// </summary>
    public class DistinctOSTerritorialDivisionComparer : IEqualityComparer<OSTerritorialDivision>
    {
        public bool Equals(OSTerritorialDivision x, OSTerritorialDivision y)
        {
            return x.TerritorialRcd == y.TerritorialRcd;
        }
        public int GetHashCode(OSTerritorialDivision obj)
        {
            return obj.TerritorialRcd.GetHashCode();
        }
    }
}
