/*
 * Data shapes for login, users, firms and organisational units, several annotated for database
 * mapping and validation through data annotations. Autorize is the row kept in the Logins table
 * and can also carry a User plus session-only values that are never persisted. The two observable
 * classes never raise change notifications from their setters, so code that edits them must call
 * OnPropertyChanged afterwards for bound views to refresh. StructuralUnit's MaxLength attributes
 * set the length limits checked for its text fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;
namespace Core.Common
{
    /// <summary>
    /// Ping reply made of a numeric code and a list of text lines.
    /// </summary>
    public class PingSRes
    {
        public long code { get; set; }
        public List<string> text { get; set; }
    }

    /// <summary>
    /// Maps to the Logins table with AutorizeId as primary key; user, Login, IsAdmin and Token are
    /// NotMapped, so they live only in memory and keep their defaults after a load from the table.
    /// </summary>
    [Table("Logins")]
    public class Autorize
    {
        [Key]
        public long AutorizeId { get; set; }
        [NotMapped]
        public User user { get; set; }
        public long Rcd { get; set; }
        public long GroupRcd { get; set; }
        [NotMapped]
        public string Login { get; set; }
        public string Fio { get; set; }
        public string Job { get; set; }
        public string SipPhones { get; set; }
        public string PrdRcd { get; set; }
        public string Comment { get; set; }
        public long WorkerRcd { get; set; }
        [NotMapped]
        public bool IsAdmin { get; set; }
        [NotMapped]
        public string Token { get; set; }
        public DateTime DateSync { get; set; }
        /// <summary>
        /// The photo is stored as raw bytes in the row itself.
        /// </summary>
        public byte[] Photo { get; set; }
    }

    /// <summary>
    /// Account data; Password and SipPassword are NotMapped, so they are not written to a mapped
    /// table.
    /// </summary>
    public class User
    {
        public long Rcd { get; set; }
        public long GroupRcd { get; set; }
        public string Login { get; set; }
        public string Fio { get; set; }
        [NotMapped]
        public string Password { get; set; }
        [NotMapped]
        public string SipPassword { get; set; }
        public string Job { get; set; }
        public string SipPhones { get; set; }
        public string PrdRcd { get; set; }
        public string Comment { get; set; }

        public long WorkerRcd { get; set; }
    }

    /// <summary>
    /// Login reply as two public fields rather than properties.
    /// </summary>
    public class LoginS
    {
        public int result;
        public long aid;//идентификатор авторизации
    }

    public class AvailableFirmDTO : INotifyPropertyChanged
    {
        public long Cd { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Built on every read from three properties, e.g. Name "Alpha", Cd 12 and Multi 3 give
        /// "Alpha / 12 / 3"; a null Name leaves the first segment empty.
        /// </summary>
        public string NameWithCode { get  { return Name + " / " + Cd + " / " + Multi; } }
        public int Int { get; set; }
        public string NameAdditional { get; set; }
        public string Scheme { get; set; }
        public long Multi { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with an empty property name, which bindings read as every
        /// property having changed, including the computed NameWithCode; copying the event to a
        /// local first keeps a concurrent unsubscribe from nulling it between the check and the
        /// call.
        /// </summary>
        public void OnPropertyChanged()
        {
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(""));
        }

    }

    public class StructuralUnit : INotifyPropertyChanged
    {
        public long Rcd { get; set; }
        /// <summary>
        /// Each MaxLength is a validation limit, e.g. a Code longer than 8 characters fails
        /// validation.
        /// </summary>
        [MaxLength(8)]
        public string Code { get; set; }
        public long ParentRcd { get; set; }
        /// <summary>
        /// Level, Type, WasCopied, Status and IsMainOffice are bytes, so each holds 0 to 255 rather
        /// than a bool.
        /// </summary>
        public Byte Level { get; set; }
        [MaxLength(255)]
        public string Name { get; set; }
        public Byte Type { get; set; }
        public long SerialNumber { get; set; }
        public long Region { get; set; }
        public long LocationArea { get; set; }
        public long RegistrationArea { get; set; }
        [MaxLength(15)]
        public string CodeEDRPOU { get; set; }
        [MaxLength(6)]
        public string PostCode { get; set; }
        [MaxLength(8)]
        public string TelephoneCode { get; set; }
        [MaxLength(20)]
        public string Fax { get; set; }
        [MaxLength(100)]
        public string Address { get; set; }
        [MaxLength(20)]
        public string FirstPhoneNumber { get; set; }
        [MaxLength(20)]
        public string SecondPhoneNumber { get; set; }
        [MaxLength(40)]
        public string Email { get; set; }
        [MaxLength(30)]
        public string Modem { get; set; }
        /// <summary>
        /// The DateTime fields are non-nullable, so an unset date holds DateTime.MinValue rather
        /// than null.
        /// </summary>
        public DateTime DecreeDate { get; set; }
        [MaxLength(8)]
        public string DecreeNumber { get; set; }
        [MaxLength(10)]
        public string Unicode { get; set; }
        public Byte WasCopied { get; set; }
        public Byte Status { get; set; }
        public Byte IsMainOffice { get; set; }
        public DateTime DateBegin { get; set; }
        public DateTime DateExpiration { get; set; }
        public DateTime DateChange { get; set; }
        [MaxLength(25)]
        public string INNLeader { get; set; }
        [MaxLength(25)]
        public string INNMainBookkeeper { get; set; }
        [MaxLength(50)]
        public string LeaderFIO { get; set; }
        [MaxLength(50)]
        public string MainBookkeeper { get; set; }
        [MaxLength(50)]
        public string LeaderPhoneNumber { get; set; }
        [MaxLength(50)]
        public string MainBookkeeperPhoneNumber { get; set; }
        [MaxLength(25)]
        public string INNTaxInspection { get; set; }
        [MaxLength(150)]
        public string TaxInspectionName { get; set; }
        [MaxLength(8)]
        public string TaxInspectionNationalAgencyCode { get; set; }
        [MaxLength(2)]
        public string TaxInspectionCode { get; set; }
        [MaxLength(2)]
        public string TaxInspectionAreaCode { get; set; }
        [MaxLength(15)]
        public string CodeOfReasonForRegistration { get; set; }
        [MaxLength(15)]
        public string CodeOKATO { get; set; }
        [MaxLength(5)]
        public string FilialCode { get; set; }
        [MaxLength(15)]
        public string CodeOKTMO { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Same all-properties notification as AvailableFirmDTO; none of the setters call it.
        /// </summary>
        public void OnPropertyChanged()
        {
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(""));
        }
    }

    public class StructUnit
    {
        public long nCdSte { get; set; }
        public long nUseFieldsFlag { get; set; }
    }
}
