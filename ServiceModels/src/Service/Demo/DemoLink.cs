/*
 * Supplies fixed sample data for a contact directory: contacts, an empty list of structural units
 * and a log of recent calls. Callers reach it through the shared object from Instance(). Every
 * list is new on each call. The calls point to contacts through ContactRcd, which matches a
 * contact's Rcd.
 */
using System;
using System.Collections.Generic;
using Service.Models.Link;

namespace Service.Demo
{
    public class DemoLink
    {
        /// <summary>
        /// Stays null until the first Instance() call creates the shared object.
        /// </summary>
        private static DemoLink _Instance;

        /// <summary>
        /// Creates the object once and returns that same object on every later call.
        /// </summary>
        public static DemoLink Instance()
        {
            if (_Instance == null)
            {
                _Instance = new DemoLink();
            }
            return _Instance;
        }

        /// <summary>
        /// Returns five contacts with Rcd values 8, 6, 4, 5 and 7. Surname, Name and Patronymic are
        /// empty strings. The full and short names are carried only in FIO and FIOShort.
        /// </summary>
        public List<ContactDetailInfo> GetDemoContacts() => new List<ContactDetailInfo>()
        {
            new ContactDetailInfo() {
                // DtBirth is DateTime.Now minus a whole number of years, so each contact's age
                // stays the same on whatever day the list is built, e.g. 40 for this one.
                Surname = "", Name = "", Patronymic = "", UnitNm = "Підрозділ 1",
                UnitFullNm = "Підрозділ 1", FirmNm = "Демо Підприємство",
                SteNm = "Підприємство", SteAdr = "Україна,Київ,Вигадана,1",
                SteShortNm = "", PostNm = "Економіст", PhoneWork = "3213213",
                PhoneInter = "403", Mobile = "050-000-00-1", EMail = "",
                Rcd = 8, FIO = "Неділя Яна Янівна",FIOShort = "Неділя Я. Я.",
                DtBirth = DateTime.Now.AddYears(-40)
            },
            new ContactDetailInfo() {
                Surname = "", Name = "", Patronymic = "", UnitNm = "Підрозділ 1",
                UnitFullNm = "Підрозділ 1", FirmNm = "Демо Підприємство",
                SteNm = "Підприємство", SteAdr = "Україна,Київ,Вигадана,1",
                SteShortNm = "", PostNm = "Спеціаліст-бухгалтер", PhoneWork = "000-00-02",
                PhoneInter = "906", Mobile = "050-000-00-2", EMail = "",
                Rcd = 6, FIO = "П'ятниця Неля Олександрівна",FIOShort = "П'ятниця Н. О.",
                DtBirth = DateTime.Now.AddYears(-41)
            },
            new ContactDetailInfo() {
                Surname = "", Name = "", Patronymic = "", UnitNm = "Підрозділ 1",
                UnitFullNm = "Підрозділ 1", FirmNm = "Демо Підприємство",
                SteNm = "Підприємство", SteAdr = "Україна,Київ,Вигадана,1",
                SteShortNm = "", PostNm = "Керівник Апарату", PhoneWork = "000-00-03",
                PhoneInter = "906", Mobile = "050-000-00-2", EMail = "",
                Rcd = 4, FIO = "Четвер Іван Миколайович",FIOShort = "Четвер І.М.",
                DtBirth = DateTime.Now.AddYears(-30), IsFavorite = true
            },
            new ContactDetailInfo() {
                Surname = "", Name = "", Patronymic = "", UnitNm = "Підрозділ 1",
                UnitFullNm = "Підрозділ 1", FirmNm = "Демо Підприємство",
                SteNm = "Підприємство", SteAdr = "Україна,Київ,Вигадана,1",
                SteShortNm = "", PostNm = "Консультант (в апараті органів державної влади, виконкому)",
                PhoneWork = "312-31-23", PhoneInter = "805",
                Mobile = "063000000", EMail = "",
                Rcd = 5, FIO = "Середа Петро Іванович",FIOShort = "Середа П.І.",
                DtBirth = DateTime.Now.AddYears(-29)
            },

            new ContactDetailInfo() { Surname = "", Name = "", Patronymic = "", UnitNm = "Підрозділ 1", UnitFullNm = "Підрозділ 1", FirmNm = "Демо Підприємство", SteNm = "Підрозділ 1", SteAdr = "Україна,Київ,Вигадана,1", SteShortNm = "", PostNm = "Водій автотранспортних засобів", PhoneWork = "312-31-23", PhoneInter = "805", Mobile = "063000000", EMail = "", Rcd = 7, FIO = "Субота Олег Петрович" ,FIOShort = "Субота О. П.", DtBirth = DateTime.Now.AddYears(-34), IsFavorite=true }
        };

        /// <summary>
        /// Always returns an empty list, so callers must handle having no units.
        /// </summary>
        public List<TPdrData> GetDemoStructUnits() => new List<TPdrData>();

        /// <summary>
        /// Each entry's ContactRcd matches a contact's Rcd from GetDemoContacts. Contacts 8 and 7
        /// each appear twice, once today and once a day earlier. Contact 7 has 2 calls today and 3
        /// the day before.
        /// </summary>
        public List<LastContactsInfo> GetDemoLastCalls() => new List<LastContactsInfo>()
        {
            new LastContactsInfo() {Rcd = 1, ContactRcd=8, Date = DateTime.Now, CountCall=1 },
            new LastContactsInfo() {Rcd = 2, ContactRcd=7, Date = DateTime.Now, CountCall=2 },
            new LastContactsInfo() {Rcd = 3, ContactRcd=6, Date = DateTime.Now, CountCall=1 },
            new LastContactsInfo() {Rcd = 4, ContactRcd=7, Date = DateTime.Now.AddDays(-1), CountCall=3 },
            new LastContactsInfo() {Rcd = 5, ContactRcd=8, Date = DateTime.Now.AddDays(-1), CountCall=2 }
        };
    }
}
