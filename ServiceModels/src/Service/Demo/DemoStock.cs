/*
 * Builds in-memory sample records for stock counting and for fixed-asset counting from literal
 * values, producing a fresh set on every call. Nested records are assembled through private
 * lookups, each of which rebuilds a whole list and searches it by Rcd. The count documents use the
 * deepest chain: GetDemoInventoryHeader calls GetStorInventory and GetInventoryRecords, which
 * reach GetDemoStorInventory, GetMOL, GetStore, GetStoreCard, GetDemoStorCards, GetNom and finally
 * GetDemoNomenclature. The fixed-asset lists are not joined by lookups; they connect only through
 * matching numbers such as RcdCrd, RcdMolO and the document Rcd. Apart from the singleton field,
 * the only shared state is the global current user id, which several getters overwrite directly or
 * through those lookups, so call order changes no returned data except DateTime.Now values.
 */
using System;
using System.Collections.Generic;

namespace Service.Demo
{
    /// <summary>
    /// Serves fixed sample data in place of server responses. The collections cross-reference each
    /// other by Rcd: stores point to responsible persons through MOL, stock cards point to products
    /// and stores, and count documents point to both. Keep those keys consistent when editing any
    /// single list.
    /// </summary>
    public class DemoStock
    {
        /// <summary>
        /// Filled lazily by Instance(). After that, every caller shares the same object.
        /// </summary>
        private static DemoStock _Instance;
        /// <summary>
        /// Returns the shared instance and creates it on the first call. The class has no state
        /// besides this field. Each getter builds fresh lists, so callers can change the returned
        /// data without affecting later calls.
        /// </summary>
        public static DemoStock Instance()
        {
            // Lazy creation: nothing is built until demo data is first asked for.
            if (_Instance == null)
            {
                // The class declares no constructor, so the default public one runs here and sets
                // nothing. Other code may also write new DemoStock() and get an object that
                // returns the same data, because every getter works only from literals.
                _Instance = new DemoStock();
            }
            // Every call after the first returns this same reference. Nothing in the class sets
            // the field back to null, so the object lasts for the rest of the process.
            return _Instance;
        }


        /// <summary>
        /// Builds the product catalogue: 27 items in three groups, numbered by BaseNom.Rcd from 1
        /// to 27. GetNom looks products up by that Rcd, so renumbering here changes which product
        /// each stock card shows.
        /// </summary>
        public List<Models.InStock.Nomenclature> GetDemoNomenclature()
        {
            // Switches the current user id to the configured demo user before returning data. This
            // makes demo mode act under that identity no matter who was set before. GetDemoStores,
            // GetDemoMOL and GetDemoStorCards do the same.
            Core.Common.CurentUser.userid = Core.Config.Values["DemoUser"].ToString();
            // A new list with new objects on every call. Nothing is cached, so two calls never
            // return the same instances.
            var list = new List<Models.InStock.Nomenclature>();
            // Each product carries its group twice: RcdGrup and Grup.Rcd must agree, and both must
            // match an Rcd from GetNumGroup. The unit Ei on a barcode refers to a unit Rcd from
            // GetUnits (1 = Кілограм, 2 = Грам, and so on).
            list.Add(new Models.InStock.Nomenclature()
            {
                BaseNom = new Models.InStock.NomBase() { Cod = "16809", Name = "Амла", Rcd = 1, RcdGrup = 1, Grup = new Models.InStock.NomGroup() { Rcd = 1, Cod = "1", Name = "Ягоди" }, ShortName = "Амла" },
                DopBarCode = new List<Models.InStock.NomBarCode>() { new Models.InStock.NomBarCode() { BarCode = "1234567890", Ei = 1 } },
                DopEi = new List<Models.InStock.Unit>() { new Models.InStock.Unit() { Name = "кг", Rcd = 1, ShName = "кг." } },
                OsnBarCode = new Models.InStock.NomBarCode() { BarCode = "1234567890", Ei = 1 },
                OsnEi = new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." },
            });
            // Products Rcd 1 to 7 have no stock card pointing at them. GetDemoStorCards starts at
            // product 8, so these items appear only in the catalogue itself and in searches over
            // it.
            list.Add(new Models.InStock.Nomenclature()
            {
                BaseNom = new Models.InStock.NomBase() { Cod = "16810", Name = "Морошка", Rcd = 2, RcdGrup = 1, Grup = new Models.InStock.NomGroup() { Rcd = 1, Cod = "1", Name = "Ягоди" }, ShortName = "Морошка" },
                DopBarCode = new List<Models.InStock.NomBarCode>() { new Models.InStock.NomBarCode() { BarCode = "1234567892", Ei = 1 } },
                DopEi = new List<Models.InStock.Unit>() { new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." } },
                OsnBarCode = new Models.InStock.NomBarCode() { BarCode = "1234567892", Ei = 1 },
                OsnEi = new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." },
            });
            // Each Unit and NomBarCode object here is a new instance per product, even where the
            // values repeat. Changing OsnEi on one product therefore never changes another
            // product's unit.
            list.Add(new Models.InStock.Nomenclature()
            {
                BaseNom = new Models.InStock.NomBase() { Cod = "16811", Name = "Ківі", Rcd = 3, RcdGrup = 1, Grup = new Models.InStock.NomGroup() { Rcd = 1, Cod = "1", Name = "Ягоди" }, ShortName = "Ківі" },
                DopBarCode = new List<Models.InStock.NomBarCode>() { new Models.InStock.NomBarCode() { BarCode = "1234567894", Ei = 1 } },
                DopEi = new List<Models.InStock.Unit>() { new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." } },
                OsnBarCode = new Models.InStock.NomBarCode() { BarCode = "1234567894", Ei = 1 },
                OsnEi = new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." },
            });
            // BaseNom.Rcd must stay unique across this list. GetNom uses List.Find, which returns
            // the first match, so a second product with Rcd 4 placed later could never be reached
            // through it.
            list.Add(new Models.InStock.Nomenclature()
            {
                BaseNom = new Models.InStock.NomBase() { Cod = "16812", Name = "Агрус", Rcd = 4, RcdGrup = 1, Grup = new Models.InStock.NomGroup() { Rcd = 1, Cod = "1", Name = "Ягоди" }, ShortName = "Агрус" },
                DopBarCode = new List<Models.InStock.NomBarCode>() { new Models.InStock.NomBarCode() { BarCode = "1234567896", Ei = 1 } },
                DopEi = new List<Models.InStock.Unit>() { new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." } },
                OsnBarCode = new Models.InStock.NomBarCode() { BarCode = "1234567896", Ei = 1 },
                OsnEi = new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." },
            });
            // Cod jumps from 16812 to 16814 here while Rcd continues from 4 to 5. Cod is only
            // carried as data; GetNom never compares it, so gaps in it do not affect any lookup.
            list.Add(new Models.InStock.Nomenclature()
            {
                BaseNom = new Models.InStock.NomBase() { Cod = "16814", Name = "Полуниця", Rcd = 5, RcdGrup = 1, Grup = new Models.InStock.NomGroup() { Rcd = 1, Cod = "1", Name = "Ягоди" }, ShortName = "Полуниця" },
                DopBarCode = new List<Models.InStock.NomBarCode>() { new Models.InStock.NomBarCode() { BarCode = "3234567897", Ei = 1 } },
                DopEi = new List<Models.InStock.Unit>() { new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." } },
                OsnBarCode = new Models.InStock.NomBarCode() { BarCode = "3234567897", Ei = 1 },
                OsnEi = new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." },
            });
            // On every product in this list, DopBarCode and OsnBarCode hold the same barcode
            // string. A search by either field therefore finds the same item.
            list.Add(new Models.InStock.Nomenclature()
            {
                BaseNom = new Models.InStock.NomBase() { Cod = "16815", Name = "Кавун", Rcd = 6, RcdGrup = 1, Grup = new Models.InStock.NomGroup() { Rcd = 1, Cod = "1", Name = "Ягоди" }, ShortName = "Кавун" },
                DopBarCode = new List<Models.InStock.NomBarCode>() { new Models.InStock.NomBarCode() { BarCode = "4234567880", Ei = 1 } },
                DopEi = new List<Models.InStock.Unit>() { new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." } },
                OsnBarCode = new Models.InStock.NomBarCode() { BarCode = "4234567880", Ei = 1 },
                OsnEi = new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." },
            });
            // Cod jumps from 16815 to 17002 while Rcd runs on to 7. This is the last product that
            // no stock card uses; the next one, Rcd 8, is what card 1 points to.
            list.Add(new Models.InStock.Nomenclature()
            {
                BaseNom = new Models.InStock.NomBase() { Cod = "17002", Name = "Чорниця", Rcd = 7, RcdGrup = 1, Grup = new Models.InStock.NomGroup() { Rcd = 1, Cod = "1", Name = "Ягоди" }, ShortName = "Чорниця" },
                DopBarCode = new List<Models.InStock.NomBarCode>() { new Models.InStock.NomBarCode() { BarCode = "2234560002", Ei = 1 } },
                DopEi = new List<Models.InStock.Unit>() { new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." } },
                OsnBarCode = new Models.InStock.NomBarCode() { BarCode = "2234560002", Ei = 1 },
                OsnEi = new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." },
            });
            // This product and several after it use unit Rcd 2 (Грам), both on the barcode and as
            // the base unit. The product's unit is not always Rcd 1.
            list.Add(new Models.InStock.Nomenclature()
            {
                BaseNom = new Models.InStock.NomBase() { Cod = "17003", Name = "Малина", Rcd = 8, RcdGrup = 1, Grup = new Models.InStock.NomGroup() { Rcd = 1, Cod = "1", Name = "Ягоди" }, ShortName = "Малина" },
                DopBarCode = new List<Models.InStock.NomBarCode>() { new Models.InStock.NomBarCode() { BarCode = "2234560003", Ei = 2 } },
                DopEi = new List<Models.InStock.Unit>() { new Models.InStock.Unit() { Name = "Грам", Rcd = 2, ShName = "г." } },
                OsnBarCode = new Models.InStock.NomBarCode() { BarCode = "2234560003", Ei = 2 },
                OsnEi = new Models.InStock.Unit() { Name = "Грам", Rcd = 2, ShName = "г." },
            });
            // Stock card 2 points to this product (Rcd 9) and keeps it in store 2. With Qt 0 and
            // CnSeb 10.0, its SumSeb is 0 × 10.0 = 0.0.
            list.Add(new Models.InStock.Nomenclature()
            {
                BaseNom = new Models.InStock.NomBase() { Cod = "17004", Name = "Смородина", Rcd = 9, RcdGrup = 1, Grup = new Models.InStock.NomGroup() { Rcd = 1, Cod = "1", Name = "Ягоди" }, ShortName = "Смородина" },
                DopBarCode = new List<Models.InStock.NomBarCode>() { new Models.InStock.NomBarCode() { BarCode = "2234560005", Ei = 1 } },
                DopEi = new List<Models.InStock.Unit>() { new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." } },
                OsnBarCode = new Models.InStock.NomBarCode() { BarCode = "2234560005", Ei = 1 },
                OsnEi = new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." },
            });
            // Stock card 3 points here and keeps it in store 3 with Qt 0. Cards 1, 2 and 3 are the
            // first three lines of count document 1.
            list.Add(new Models.InStock.Nomenclature()
            {
                BaseNom = new Models.InStock.NomBase() { Cod = "17005", Name = "Суниця", Rcd = 10, RcdGrup = 1, Grup = new Models.InStock.NomGroup() { Rcd = 1, Cod = "1", Name = "Ягоди" }, ShortName = "Суниця" },
                DopBarCode = new List<Models.InStock.NomBarCode>() { new Models.InStock.NomBarCode() { BarCode = "2234560017", Ei = 1 } },
                DopEi = new List<Models.InStock.Unit>() { new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." } },
                OsnBarCode = new Models.InStock.NomBarCode() { BarCode = "2234560017", Ei = 1 },
                OsnEi = new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." },
            });
            // Stock card 4 uses this gram-based product. It holds 2 at 2553.0 each in store 1,
            // giving SumSeb 5106.0.
            list.Add(new Models.InStock.Nomenclature()
            {
                BaseNom = new Models.InStock.NomBase() { Cod = "17006", Name = "Ожина", Rcd = 11, RcdGrup = 1, Grup = new Models.InStock.NomGroup() { Rcd = 1, Cod = "1", Name = "Ягоди" }, ShortName = "Ожина" },
                DopBarCode = new List<Models.InStock.NomBarCode>() { new Models.InStock.NomBarCode() { BarCode = "2234560018", Ei = 2 } },
                DopEi = new List<Models.InStock.Unit>() { new Models.InStock.Unit() { Name = "Грам", Rcd = 2, ShName = "г." } },
                OsnBarCode = new Models.InStock.NomBarCode() { BarCode = "2234560018", Ei = 2 },
                OsnEi = new Models.InStock.Unit() { Name = "Грам", Rcd = 2, ShName = "г." },
            });
            // Stock card 5 uses this product with Qt 1 and CnSeb 705.67. SumSeb therefore equals
            // the unit cost, 705.67, and the card sits in store 2.
            list.Add(new Models.InStock.Nomenclature()
            {
                BaseNom = new Models.InStock.NomBase() { Cod = "17007", Name = "Виноград", Rcd = 12, RcdGrup = 1, Grup = new Models.InStock.NomGroup() { Rcd = 1, Cod = "1", Name = "Ягоди" }, ShortName = "Виноград" },
                DopBarCode = new List<Models.InStock.NomBarCode>() { new Models.InStock.NomBarCode() { BarCode = "2234560019", Ei = 1 } },
                DopEi = new List<Models.InStock.Unit>() { new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." } },
                OsnBarCode = new Models.InStock.NomBarCode() { BarCode = "2234560019", Ei = 1 },
                OsnEi = new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." },
            });
            // Stock card 6 points here: 50 × 80.0 = 4000.0 in store 2. It is the last line of
            // count document 1.
            list.Add(new Models.InStock.Nomenclature()
            {
                BaseNom = new Models.InStock.NomBase() { Cod = "17008", Name = "Порічка", Rcd = 13, RcdGrup = 1, Grup = new Models.InStock.NomGroup() { Rcd = 1, Cod = "1", Name = "Ягоди" }, ShortName = "Порічка" },
                DopBarCode = new List<Models.InStock.NomBarCode>() { new Models.InStock.NomBarCode() { BarCode = "2234560020", Ei = 2 } },
                DopEi = new List<Models.InStock.Unit>() { new Models.InStock.Unit() { Name = "Грам", Rcd = 2, ShName = "г." } },
                OsnBarCode = new Models.InStock.NomBarCode() { BarCode = "2234560020", Ei = 2 },
                OsnEi = new Models.InStock.Unit() { Name = "Грам", Rcd = 2, ShName = "г." },
            });
            // This is the last product on unit Rcd 2; the others are Rcd 8, 11 and 13. Stock card
            // 7 uses it with 10 × 42.0 = 420.0 in store 1, and that card opens count document 2.
            list.Add(new Models.InStock.Nomenclature()
            {
                BaseNom = new Models.InStock.NomBase() { Cod = "17009", Name = "Шовковиця", Rcd = 14, RcdGrup = 1, Grup = new Models.InStock.NomGroup() { Rcd = 1, Cod = "1", Name = "Ягоди" }, ShortName = "Шовковиця" },
                DopBarCode = new List<Models.InStock.NomBarCode>() { new Models.InStock.NomBarCode() { BarCode = "2234560021", Ei = 2 } },
                DopEi = new List<Models.InStock.Unit>() { new Models.InStock.Unit() { Name = "Грам", Rcd = 2, ShName = "г." } },
                OsnBarCode = new Models.InStock.NomBarCode() { BarCode = "2234560021", Ei = 2 },
                OsnEi = new Models.InStock.Unit() { Name = "Грам", Rcd = 2, ShName = "г." },
            });
            // From here on RcdGrup is 2 (Фрукти). Group membership is set per item, not by
            // position in the list.
            list.Add(new Models.InStock.Nomenclature()
            {
                BaseNom = new Models.InStock.NomBase() { Cod = "21001", Name = "Апельсин", Rcd = 15, RcdGrup = 2, Grup = new Models.InStock.NomGroup() { Rcd = 2, Cod = "2", Name = "Фрукти" }, ShortName = "Апельсин" },
                DopBarCode = new List<Models.InStock.NomBarCode>() { new Models.InStock.NomBarCode() { BarCode = "2234560022", Ei = 1 } },
                DopEi = new List<Models.InStock.Unit>() { new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." } },
                OsnBarCode = new Models.InStock.NomBarCode() { BarCode = "2234560022", Ei = 1 },
                OsnEi = new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." },
            });
            // Product 15, the first fruit, is on card 8 (829 × 2.63 in store 4). This one, Rcd 16,
            // is on card 9 with Qt 0 and CnSeb 72.0, so its SumSeb is 0.0.
            list.Add(new Models.InStock.Nomenclature()
            {
                BaseNom = new Models.InStock.NomBase() { Cod = "21002", Name = "Гранат", Rcd = 16, RcdGrup = 2, Grup = new Models.InStock.NomGroup() { Rcd = 2, Cod = "2", Name = "Фрукти" }, ShortName = "Гранат" },
                DopBarCode = new List<Models.InStock.NomBarCode>() { new Models.InStock.NomBarCode() { BarCode = "2234560023", Ei = 1 } },
                DopEi = new List<Models.InStock.Unit>() { new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." } },
                OsnBarCode = new Models.InStock.NomBarCode() { BarCode = "2234560023", Ei = 1 },
                OsnEi = new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." },
            });
            // Stock card 10 points here with the largest value in the demo: 19600 × 0.6 = 11760.0
            // in store 1. It is the last line of count document 2.
            list.Add(new Models.InStock.Nomenclature()
            {
                BaseNom = new Models.InStock.NomBase() { Cod = "21003", Name = "Яблуко", Rcd = 17, RcdGrup = 2, Grup = new Models.InStock.NomGroup() { Rcd = 2, Cod = "2", Name = "Фрукти" }, ShortName = "Яблуко" },
                DopBarCode = new List<Models.InStock.NomBarCode>() { new Models.InStock.NomBarCode() { BarCode = "2234560024", Ei = 1 } },
                DopEi = new List<Models.InStock.Unit>() { new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." } },
                OsnBarCode = new Models.InStock.NomBarCode() { BarCode = "2234560024", Ei = 1 },
                OsnEi = new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." },
            });
            // Stock card 11 uses this product: 5000 × 1.45 = 7250.0. Card 11 is listed in both
            // count document 3 and count document 4, so this product shows up in two documents.
            list.Add(new Models.InStock.Nomenclature()
            {
                BaseNom = new Models.InStock.NomBase() { Cod = "21004", Name = "Груша", Rcd = 18, RcdGrup = 2, Grup = new Models.InStock.NomGroup() { Rcd = 2, Cod = "2", Name = "Фрукти" }, ShortName = "Груша" },
                DopBarCode = new List<Models.InStock.NomBarCode>() { new Models.InStock.NomBarCode() { BarCode = "2234560025", Ei = 1 } },
                DopEi = new List<Models.InStock.Unit>() { new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." } },
                OsnBarCode = new Models.InStock.NomBarCode() { BarCode = "2234560025", Ei = 1 },
                OsnEi = new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." },
            });
            // Stock card 12 points here: 210 × 1.05 = 220.5 in store 1. Decimal arithmetic keeps
            // the half exactly, with no rounding.
            list.Add(new Models.InStock.Nomenclature()
            {
                BaseNom = new Models.InStock.NomBase() { Cod = "21005", Name = "Слива", Rcd = 19, RcdGrup = 2, Grup = new Models.InStock.NomGroup() { Rcd = 2, Cod = "2", Name = "Фрукти" }, ShortName = "Слива" },
                DopBarCode = new List<Models.InStock.NomBarCode>() { new Models.InStock.NomBarCode() { BarCode = "2234560026", Ei = 1 } },
                DopEi = new List<Models.InStock.Unit>() { new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." } },
                OsnBarCode = new Models.InStock.NomBarCode() { BarCode = "2234560026", Ei = 1 },
                OsnEi = new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." },
            });
            // Stock card 13 uses this product in store 4 with 450 × 2.3 = 1035.0.
            list.Add(new Models.InStock.Nomenclature()
            {
                BaseNom = new Models.InStock.NomBase() { Cod = "21006", Name = "Персик", Rcd = 20, RcdGrup = 2, Grup = new Models.InStock.NomGroup() { Rcd = 2, Cod = "2", Name = "Фрукти" }, ShortName = "Персик" },
                DopBarCode = new List<Models.InStock.NomBarCode>() { new Models.InStock.NomBarCode() { BarCode = "2234560027", Ei = 1 } },
                DopEi = new List<Models.InStock.Unit>() { new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." } },
                OsnBarCode = new Models.InStock.NomBarCode() { BarCode = "2234560027", Ei = 1 },
                OsnEi = new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." },
            });
            // Stock card 14 points here with exactly the same Qt, CnSeb and SumSeb as card 13 (450
            // × 2.3 = 1035.0), but it sits in store 1 instead of store 4.
            list.Add(new Models.InStock.Nomenclature()
            {
                BaseNom = new Models.InStock.NomBase() { Cod = "21007", Name = "Маракуя", Rcd = 21, RcdGrup = 2, Grup = new Models.InStock.NomGroup() { Rcd = 2, Cod = "2", Name = "Фрукти" }, ShortName = "Маракуя" },
                DopBarCode = new List<Models.InStock.NomBarCode>() { new Models.InStock.NomBarCode() { BarCode = "2234560028", Ei = 1 } },
                DopEi = new List<Models.InStock.Unit>() { new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." } },
                OsnBarCode = new Models.InStock.NomBarCode() { BarCode = "2234560028", Ei = 2 },
                OsnEi = new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." },
            });
            // Stock card 15 uses this product: 12355 × 0.45 = 5559.75 in store 2. From card 15 on,
            // lines appear only in count document 4.
            list.Add(new Models.InStock.Nomenclature()
            {
                BaseNom = new Models.InStock.NomBase() { Cod = "21008", Name = "Карамбола", Rcd = 22, RcdGrup = 2, Grup = new Models.InStock.NomGroup() { Rcd = 2, Cod = "2", Name = "Фрукти" }, ShortName = "Карамбола" },
                DopBarCode = new List<Models.InStock.NomBarCode>() { new Models.InStock.NomBarCode() { BarCode = "2234560029", Ei = 1 } },
                DopEi = new List<Models.InStock.Unit>() { new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." } },
                OsnBarCode = new Models.InStock.NomBarCode() { BarCode = "2234560029", Ei = 2 },
                OsnEi = new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." },
            });
            // Stock card 16 points here: 7 × 28.72 = 201.04 in store 1.
            list.Add(new Models.InStock.Nomenclature()
            {
                BaseNom = new Models.InStock.NomBase() { Cod = "21009", Name = "Гуарана", Rcd = 23, RcdGrup = 2, Grup = new Models.InStock.NomGroup() { Rcd = 2, Cod = "2", Name = "Фрукти" }, ShortName = "Гуарана" },
                DopBarCode = new List<Models.InStock.NomBarCode>() { new Models.InStock.NomBarCode() { BarCode = "2234560030", Ei = 1 } },
                DopEi = new List<Models.InStock.Unit>() { new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." } },
                OsnBarCode = new Models.InStock.NomBarCode() { BarCode = "2234560030", Ei = 2 },
                OsnEi = new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." },
            });
            // This is the last product in group 2. Stock card 17 uses it with Qt 1, so SumSeb
            // equals CnSeb at 42.35, and the card sits in store 3.
            list.Add(new Models.InStock.Nomenclature()
            {
                BaseNom = new Models.InStock.NomBase() { Cod = "21010", Name = "Папая", Rcd = 24, RcdGrup = 2, Grup = new Models.InStock.NomGroup() { Rcd = 2, Cod = "2", Name = "Фрукти" }, ShortName = "Папая" },
                DopBarCode = new List<Models.InStock.NomBarCode>() { new Models.InStock.NomBarCode() { BarCode = "2234560031", Ei = 1 } },
                DopEi = new List<Models.InStock.Unit>() { new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." } },
                OsnBarCode = new Models.InStock.NomBarCode() { BarCode = "2234560031", Ei = 2 },
                OsnEi = new Models.InStock.Unit() { Name = "Кілограм", Rcd = 1, ShName = "кг." },
            });
            // The last three products belong to group 3 (Тара) and use unit Rcd 3, 4 or 5. They
            // are the only items on those units.
            list.Add(new Models.InStock.Nomenclature()
            {
                BaseNom = new Models.InStock.NomBase() { Cod = "31001", Name = "Ящик", Rcd = 25, RcdGrup = 3, Grup = new Models.InStock.NomGroup() { Rcd = 3, Cod = "3", Name = "Тара" }, ShortName = "Ящик" },
                DopBarCode = new List<Models.InStock.NomBarCode>() { new Models.InStock.NomBarCode() { BarCode = "2234560032", Ei = 3 } },
                DopEi = new List<Models.InStock.Unit>() { new Models.InStock.Unit() { Name = "Ящик", Rcd = 3, ShName = "ящ." } },
                OsnBarCode = new Models.InStock.NomBarCode() { BarCode = "2234560032", Ei = 3 },
                OsnEi = new Models.InStock.Unit() { Name = "Ящик", Rcd = 3, ShName = "ящ." },
            });
            // Only product 25, the first container, has a stock card: card 18, with 3 × 44.12 =
            // 132.36 in store 4. This product and the next one have none.
            list.Add(new Models.InStock.Nomenclature()
            {
                BaseNom = new Models.InStock.NomBase() { Cod = "31002", Name = "Коробка", Rcd = 26, RcdGrup = 3, Grup = new Models.InStock.NomGroup() { Rcd = 3, Cod = "3", Name = "Тара" }, ShortName = "Коробка" },
                DopBarCode = new List<Models.InStock.NomBarCode>() { new Models.InStock.NomBarCode() { BarCode = "2234560032", Ei = 4 } },
                DopEi = new List<Models.InStock.Unit>() { new Models.InStock.Unit() { Name = "Коробка", Rcd = 4, ShName = "короб." } },
                OsnBarCode = new Models.InStock.NomBarCode() { BarCode = "2234560032", Ei = 4 },
                OsnEi = new Models.InStock.Unit() { Name = "Коробка", Rcd = 4, ShName = "короб." },
            });
            // Rcd 27 is the highest product key. A new product should take 28 or higher so that
            // GetNom, which keeps the first match, does not hide it.
            list.Add(new Models.InStock.Nomenclature()
            {
                BaseNom = new Models.InStock.NomBase() { Cod = "31003", Name = "Упаковка", Rcd = 27, RcdGrup = 3, Grup = new Models.InStock.NomGroup() { Rcd = 3, Cod = "3", Name = "Тара" }, ShortName = "Упаковка" },
                DopBarCode = new List<Models.InStock.NomBarCode>() { new Models.InStock.NomBarCode() { BarCode = "2234560032", Ei = 5 } },
                DopEi = new List<Models.InStock.Unit>() { new Models.InStock.Unit() { Name = "Упаковка", Rcd = 5, ShName = "уп." } },
                OsnBarCode = new Models.InStock.NomBarCode() { BarCode = "2234560032", Ei = 5 },
                OsnEi = new Models.InStock.Unit() { Name = "Упаковка", Rcd = 5, ShName = "уп." },
            });
            // Returns a new list of 27 entries. The caller owns it and may sort or change it
            // without affecting later calls.
            return list;
        }

        /// <summary>
        /// A flat list of the five units. Rcd values 1 to 5 are the ones product barcodes and units
        /// refer to through Ei and Rcd.
        /// </summary>
        public List<Models.InStock.Unit> GetUnits()
        {
            // Unlike GetDemoNomenclature, this getter leaves the current user id untouched. The
            // entries are in Rcd order from 1 to 5. A sixth unit also needs a matching entry in
            // GetUnitsTree, or the two lists fall out of step.
            return new List<Models.InStock.Unit>()
            {
                new Models.InStock.Unit(){ Name="Кілограм",Rcd=1,ShName="кг."},
                new Models.InStock.Unit(){ Name="Грам",Rcd=2,ShName="г."},
                new Models.InStock.Unit(){ Name="Ящик",Rcd=3,ShName="ящ."},
                new Models.InStock.Unit(){ Name="Коробка",Rcd=4,ShName="короб."},
                new Models.InStock.Unit(){ Name="Упаковка",Rcd=5,ShName="уп."},
            };
        }

        #region Довидники

        /// <summary>
        /// The same five units as GetUnits, wrapped for tree display. Keep the Rcd, Name and ShName
        /// values in step with GetUnits and with the units used on products.
        /// </summary>
        public List<Models.InStock.EITreeM> GetUnitsTree()
        {
            // Each EITreeM wraps its own Unit instance, separate from those in GetUnits and from
            // the OsnEi objects on products. Code that matches units across these lists has to
            // compare Rcd, because the references never coincide.
            return new List<Models.InStock.EITreeM>()
            {
                new Models.InStock.EITreeM(){Base= new Models.InStock.Unit(){ Name="Кілограм",Rcd=1,ShName="кг."}},
                new Models.InStock.EITreeM(){Base= new Models.InStock.Unit(){ Name="Грам",Rcd=2,ShName="г."}},
                new Models.InStock.EITreeM(){Base= new Models.InStock.Unit(){ Name="Ящик",Rcd=3,ShName="ящ."}},
                new Models.InStock.EITreeM(){Base= new Models.InStock.Unit(){ Name="Коробка",Rcd=4,ShName="короб."}},
                new Models.InStock.EITreeM(){Base= new Models.InStock.Unit(){ Name="Упаковка",Rcd=5,ShName="уп."}},
            };
        }

        /// <summary>
        /// The three product groups. Rcd 1 to 3 must match RcdGrup and Grup.Rcd on the products.
        /// </summary>
        public List<Models.InStock.NomGroup> GetNumGroup()
        {
            // These group objects set only Name and Rcd, so Cod stays at its default. The Grup
            // objects embedded in products, by contrast, carry Cod "1", "2" or "3".
            return new List<Models.InStock.NomGroup>()
            {
                new Models.InStock.NomGroup(){ Name="Ягоди",Rcd=1},
                new Models.InStock.NomGroup(){ Name="Фрукти",Rcd=2},
                new Models.InStock.NomGroup(){ Name="Тара",Rcd=3},
            };
        }

        /// <summary>
        /// The same groups for tree display. GroupRcd repeats Group.Rcd and must stay equal to it.
        /// </summary>
        public List<Models.InStock.SklGrMBaseTree> GetNumGroupTree()
        {
            // Each wrapper gets a new NomGroup and the same number again in GroupRcd. Changing a
            // group's Rcd here means changing both values on that entry.
            return new List<Models.InStock.SklGrMBaseTree>()
            {
                new Models.InStock.SklGrMBaseTree(){ Group=new Models.InStock.NomGroup(){ Name="Ягоди",Rcd=1},GroupRcd=1},
                new Models.InStock.SklGrMBaseTree(){ Group=new Models.InStock.NomGroup(){ Name="Фрукти",Rcd=2},GroupRcd=2},
                new Models.InStock.SklGrMBaseTree(){ Group=new Models.InStock.NomGroup(){ Name="Тара",Rcd=3},GroupRcd=3},
            };
        }

        /// <summary>
        /// Four stores. Each MOL value (12, 13, 11, 5) is the Rcd of a person in GetDemoMOL, and
        /// each Rcd (1 to 4) is what StorRcd on stock cards and GetStore refer to.
        /// </summary>
        public List<Models.InStock.SklSelStorM> GetDemoStores()
        {
            // Every call overwrites the current user id. GetStore, GetStor and, through GetStore,
            // every header built by GetDemoStorInventory trigger this as well.
            Core.Common.CurentUser.userid = Core.Config.Values["DemoUser"].ToString();
            // Sh repeats the Rcd as text, and CdSte is 1 on every store, matching SteCd on the
            // count headers and CdSte on the MOL entries. The stock cards spread across the stores
            // as follows: store 1 holds 8 cards, store 2 holds 4, store 3 holds 2 and store 4
            // holds 4, for 18 in all.
            return new List<Models.InStock.SklSelStorM>()
            {
                new Models.InStock.SklSelStorM(){NmType="Склад"        ,CdSte=1,Sh="1"   ,MOL=12,Rcd=1 ,Type=0  ,Nm="Склад №1"},
                new Models.InStock.SklSelStorM(){NmType="Склад"        ,CdSte=1,Sh="2"   ,MOL=13,Rcd=2 ,Type=0  ,Nm="Склад №2"},
                new Models.InStock.SklSelStorM(){NmType="Склад"        ,CdSte=1,Sh="3"   ,MOL=11,Rcd=3 ,Type=0  ,Nm="Склад №3"},
                new Models.InStock.SklSelStorM(){NmType="Склад"        ,CdSte=1,Sh="4"   ,MOL=5 ,Rcd=4 ,Type=0  ,Nm="Склад №4"}
            };
        }

        /// <summary>
        /// Looks up a store by Rcd in a freshly built list. List.Find returns null when no store
        /// matches.
        /// </summary>
        private Models.InStock.SklSelStorM GetStore(long id)
        {
            // Each call builds all four stores and overwrites the user id before searching. The
            // result is a new object, so a header's Stor is never the same instance as an entry
            // returned by GetDemoStores.
            return GetDemoStores().Find(delegate (Models.InStock.SklSelStorM f)
            {
                // Only Rcd is compared. Sh holds the same digits as text but plays no part in the
                // match, so GetStore(1) finds the entry with Rcd 1 regardless of Sh.
                return f.Rcd == id;
            });
        }

        /// <summary>
        /// The responsible persons for the stores. Their Rcd values 12, 13, 11 and 5 are the keys
        /// used by store MOL and by GetMOL, so they are not sequential.
        /// </summary>
        public List<Models.InStock.SklSelMolM> GetDemoMOL()
        {
            // Overwrites the current user id on every call. GetMOL reaches this once per lookup,
            // so each count header triggers it once.
            Core.Common.CurentUser.userid = Core.Config.Values["DemoUser"].ToString();
            // Tn is a separate personnel number. Stores point to these entries by Rcd, not by Tn,
            // and the list is not in Rcd order, which does not matter to Find.
            return new List<Models.InStock.SklSelMolM>()
            {
                new Models.InStock.SklSelMolM(){ Rcd=12,Tn=10343,Nm="Коваленко Марія Петрівна",CdSte=1},
                new Models.InStock.SklSelMolM(){ Rcd=13,Tn=10640,Nm="Шевчук Андрій Іванович",CdSte=1},
                new Models.InStock.SklSelMolM(){ Rcd=11,Tn=10555,Nm="Мельник Олег Степанович",CdSte=1},
                new Models.InStock.SklSelMolM(){ Rcd=5,Tn=10410,Nm="Бондар Тетяна Василівна",CdSte=1}
            };
        }

        /// <summary>
        /// Looks up a person by Rcd in a freshly built list. The result is null when the id is
        /// unknown.
        /// </summary>
        private Models.InStock.SklSelMolM GetMOL(long id)
        {
            // GetMOL(12) returns the first entry. GetMOL(6) returns null, because 6 is a key in
            // GetDemoMolOS: the store MOL list and the fixed-asset MOL list use separate key sets
            // that never meet.
            return GetDemoMOL().Find(delegate (Models.InStock.SklSelMolM o)
            {
                // Matches on Rcd alone. Tn values such as 10343 are never compared, so passing a
                // personnel number here finds nothing.
                return o.Rcd == id;
            });
        }

        /// <summary>
        /// Stock cards: one per product from Rcd 8 to 25, each placed in a store through StorRcd.
        /// The card's Rcd (1 to 18) is the key that count documents list in GetDemoInventoryHeader.
        /// </summary>
        public List<Models.InStock.StorCardsBase> GetDemoStorCards()
        {
            // Also called indirectly for every card lookup through GetStoreCard, so the user id is
            // reassigned many times while a header list is built.
            Core.Common.CurentUser.userid = Core.Config.Values["DemoUser"].ToString();
            // Card Rcd and product Rcd differ by 7 on every entry: card 1 points to product 8 and
            // card 18 to product 25. Building this list calls GetNom 18 times, and each call
            // rebuilds all 27 products, so one call creates 486 product objects. Every card gets
            // its own Attrs list with the same three name/value pairs. Cards 1, 2, 3 and 9 have Qt
            // 0 with a nonzero CnSeb, so their SumSeb is 0.
            return new List<Models.InStock.StorCardsBase>()
            {
                new Models.InStock.StorCardsBase()
                {
                // Nom = GetNom(8) resolves product Rcd 8. An id with no product would leave Nom
                // null. SumSeb is quantity times unit cost, for example 2 × 2553.0 = 5106.0 on the
                // fourth card and 829 × 2.63 = 2180.27 on the eighth.
                Rcd=1 , Nom=GetNom(8) , Qt=0.0M , CnSeb=10.0M , SumSeb=0.0M , StorRcd=1,
                    Attrs=new List<Models.InStock.Attr>()
                    {
                        new Models.InStock.Attr(){ Name="Країна", Values="Україна"},
                        new Models.InStock.Attr(){ Name="Постачальник", Values="ТОВ Соняшник"},
                        new Models.InStock.Attr(){ Name="Партія", Values="23.05.2019"}
                    }
                }, new Models.InStock.StorCardsBase()
                {
                Rcd=2 , Nom=GetNom(9) , Qt=0.0M , CnSeb=10.0M , SumSeb=0.0M , StorRcd=2,
                    Attrs=new List<Models.InStock.Attr>()
                    {
                        new Models.InStock.Attr(){ Name="Країна", Values="Україна"},
                        new Models.InStock.Attr(){ Name="Постачальник", Values="ТОВ Соняшник"},
                        new Models.InStock.Attr(){ Name="Партія", Values="23.05.2019"}
                    }
                }, new Models.InStock.StorCardsBase()
                {
                Rcd=3 , Nom=GetNom(10) , Qt=0.0M , CnSeb=10.0M , SumSeb=0.0M , StorRcd=3,
                    Attrs=new List<Models.InStock.Attr>()
                    {
                        new Models.InStock.Attr(){ Name="Країна", Values="Україна"},
                        new Models.InStock.Attr(){ Name="Постачальник", Values="ТОВ Соняшник"},
                        new Models.InStock.Attr(){ Name="Партія", Values="23.05.2019"}
                    }
                }, new Models.InStock.StorCardsBase()
                {
                Rcd=4 , Nom=GetNom(11) , Qt=2.0M , CnSeb=2553.0M , SumSeb=5106.0M , StorRcd=1,
                    Attrs=new List<Models.InStock.Attr>()
                    {
                        new Models.InStock.Attr(){ Name="Країна", Values="Україна"},
                        new Models.InStock.Attr(){ Name="Постачальник", Values="ТОВ Соняшник"},
                        new Models.InStock.Attr(){ Name="Партія", Values="23.05.2019"}
                    }
                }, new Models.InStock.StorCardsBase()
                {
                Rcd=5 , Nom=GetNom(12) , Qt=1.0M , CnSeb=705.67M , SumSeb=705.67M , StorRcd=2,
                    Attrs=new List<Models.InStock.Attr>()
                    {
                        new Models.InStock.Attr(){ Name="Країна", Values="Україна"},
                        new Models.InStock.Attr(){ Name="Постачальник", Values="ТОВ Соняшник"},
                        new Models.InStock.Attr(){ Name="Партія", Values="23.05.2019"}
                    }
                }, new Models.InStock.StorCardsBase()
                {
                Rcd=6 , Nom=GetNom(13) , Qt=50.0M , CnSeb=80.0M , SumSeb=4000.0M , StorRcd=2,
                    Attrs=new List<Models.InStock.Attr>()
                    {
                        new Models.InStock.Attr(){ Name="Країна", Values="Україна"},
                        new Models.InStock.Attr(){ Name="Постачальник", Values="ТОВ Соняшник"},
                        new Models.InStock.Attr(){ Name="Партія", Values="23.05.2019"}
                    }
                }, new Models.InStock.StorCardsBase()
                {
                Rcd=7 , Nom=GetNom(14) , Qt=10.0M , CnSeb=42.0M , SumSeb=420.0M , StorRcd=1,
                    Attrs=new List<Models.InStock.Attr>()
                    {
                        new Models.InStock.Attr(){ Name="Країна", Values="Україна"},
                        new Models.InStock.Attr(){ Name="Постачальник", Values="ТОВ Соняшник"},
                        new Models.InStock.Attr(){ Name="Партія", Values="23.05.2019"}
                    }
                }, new Models.InStock.StorCardsBase()
                {
                Rcd=8 , Nom=GetNom(15) , Qt=829.0M , CnSeb=2.63M , SumSeb=2180.27M , StorRcd=4,
                    Attrs=new List<Models.InStock.Attr>()
                    {
                        new Models.InStock.Attr(){ Name="Країна", Values="Україна"},
                        new Models.InStock.Attr(){ Name="Постачальник", Values="ТОВ Соняшник"},
                        new Models.InStock.Attr(){ Name="Партія", Values="23.05.2019"}
                    }
                }, new Models.InStock.StorCardsBase()
                {
                Rcd=9 , Nom=GetNom(16) , Qt=0.0M , CnSeb=72.0M , SumSeb=0.0M , StorRcd=4,
                    Attrs=new List<Models.InStock.Attr>()
                    {
                        new Models.InStock.Attr(){ Name="Країна", Values="Україна"},
                        new Models.InStock.Attr(){ Name="Постачальник", Values="ТОВ Соняшник"},
                        new Models.InStock.Attr(){ Name="Партія", Values="23.05.2019"}
                    }
                }, new Models.InStock.StorCardsBase()
                {
                Rcd=10 , Nom=GetNom(17) , Qt=19600.0M , CnSeb=0.6M , SumSeb=11760.0M , StorRcd=1,
                    Attrs=new List<Models.InStock.Attr>()
                    {
                        new Models.InStock.Attr(){ Name="Країна", Values="Україна"},
                        new Models.InStock.Attr(){ Name="Постачальник", Values="ТОВ Соняшник"},
                        new Models.InStock.Attr(){ Name="Партія", Values="23.05.2019"}
                    }
                }, new Models.InStock.StorCardsBase()
                {
                Rcd=11 , Nom=GetNom(18) , Qt=5000.0M , CnSeb=1.45M , SumSeb=7250.0M , StorRcd=1,
                    Attrs=new List<Models.InStock.Attr>()
                    {
                        new Models.InStock.Attr(){ Name="Країна", Values="Україна"},
                        new Models.InStock.Attr(){ Name="Постачальник", Values="ТОВ Соняшник"},
                        new Models.InStock.Attr(){ Name="Партія", Values="23.05.2019"}
                    }
                }, new Models.InStock.StorCardsBase()
                {
                Rcd=12 , Nom=GetNom(19) , Qt=210.0M , CnSeb=1.05M , SumSeb=220.5M , StorRcd=1,
                    Attrs=new List<Models.InStock.Attr>()
                    {
                        new Models.InStock.Attr(){ Name="Країна", Values="Україна"},
                        new Models.InStock.Attr(){ Name="Постачальник", Values="ТОВ Соняшник"},
                        new Models.InStock.Attr(){ Name="Партія", Values="23.05.2019"}
                    }
                }, new Models.InStock.StorCardsBase()
                {
                Rcd=13 , Nom=GetNom(20) , Qt=450.0M , CnSeb=2.3M , SumSeb=1035.0M , StorRcd=4,
                    Attrs=new List<Models.InStock.Attr>()
                    {
                        new Models.InStock.Attr(){ Name="Країна", Values="Україна"},
                        new Models.InStock.Attr(){ Name="Постачальник", Values="ТОВ Соняшник"},
                        new Models.InStock.Attr(){ Name="Партія", Values="23.05.2019"}
                    }
                }, new Models.InStock.StorCardsBase()
                {
                Rcd=14 , Nom=GetNom(21) , Qt=450.0M , CnSeb=2.3M , SumSeb=1035.0M , StorRcd=1,
                    Attrs=new List<Models.InStock.Attr>()
                    {
                        new Models.InStock.Attr(){ Name="Країна", Values="Україна"},
                        new Models.InStock.Attr(){ Name="Постачальник", Values="ТОВ Соняшник"},
                        new Models.InStock.Attr(){ Name="Партія", Values="23.05.2019"}
                    }
                }, new Models.InStock.StorCardsBase()
                {
                Rcd=15 , Nom=GetNom(22) , Qt=12355.0M , CnSeb=0.45M , SumSeb=5559.75M , StorRcd=2,
                    Attrs=new List<Models.InStock.Attr>()
                    {
                        new Models.InStock.Attr(){ Name="Країна", Values="Україна"},
                        new Models.InStock.Attr(){ Name="Постачальник", Values="ТОВ Соняшник"},
                        new Models.InStock.Attr(){ Name="Партія", Values="23.05.2019"}
                    }
                }, new Models.InStock.StorCardsBase()
                {
                Rcd=16 , Nom=GetNom(23) , Qt=7.0M , CnSeb=28.72M , SumSeb=201.04M , StorRcd=1,
                    Attrs=new List<Models.InStock.Attr>()
                    {
                        new Models.InStock.Attr(){ Name="Країна", Values="Україна"},
                        new Models.InStock.Attr(){ Name="Постачальник", Values="ТОВ Соняшник"},
                        new Models.InStock.Attr(){ Name="Партія", Values="23.05.2019"}
                    }
                }, new Models.InStock.StorCardsBase()
                {
                Rcd=17 , Nom=GetNom(24) , Qt=1.0M , CnSeb=42.35M , SumSeb=42.35M , StorRcd=3,
                    Attrs=new List<Models.InStock.Attr>()
                    {
                        new Models.InStock.Attr(){ Name="Країна", Values="Україна"},
                        new Models.InStock.Attr(){ Name="Постачальник", Values="ТОВ Соняшник"},
                        new Models.InStock.Attr(){ Name="Партія", Values="23.05.2019"}
                    }
                }, new Models.InStock.StorCardsBase()
                {
                Rcd=18 , Nom=GetNom(25) , Qt=3.0M , CnSeb=44.12M , SumSeb=132.36M , StorRcd=4,
                    Attrs=new List<Models.InStock.Attr>()
                    {
                        new Models.InStock.Attr(){ Name="Країна", Values="Україна"},
                        new Models.InStock.Attr(){ Name="Постачальник", Values="ТОВ Соняшник"},
                        new Models.InStock.Attr(){ Name="Партія", Values="23.05.2019"}
                    }
                }
            };
        }

        /// <summary>
        /// Finds a product by BaseNom.Rcd, not by Cod. It rebuilds the whole catalogue on each
        /// call, so every stock card gets its own product instances. Two cards never share a
        /// product object.
        /// </summary>
        private Models.InStock.Nomenclature GetNom(long id)
        {
            // Returns null for any id outside 1 to 27. The stock cards only pass 8 to 25, so every
            // card's Nom is set. A duplicate Rcd in the catalogue would resolve to the earlier
            // entry.
            return GetDemoNomenclature().Find(delegate (Models.InStock.Nomenclature o)
            {
                // Every product in GetDemoNomenclature sets BaseNom, so this dereference finds a
                // value. A product added without BaseNom would make this predicate throw
                // NullReferenceException for any id searched after it in the list.
                return o.BaseNom.Rcd == id;
            });
        }

        /// <summary>
        /// Headers of four warehouse stock-count documents, one per store. The dates are relative
        /// to the current time, so the demo always looks recent: a start one month back, an end two
        /// days later and a document date three days later.
        /// </summary>
        public List<Models.InStock.StorInventoryBase> GetDemoStorInventory()
        {
            // This getter sets no user id itself, but each header calls GetMOL and GetStore, so
            // one call overwrites the user id 8 times. Each header reads DateTime.Now three times,
            // so its three dates can differ by a few ticks beyond the stated offsets.
            var list = new List<Models.InStock.StorInventoryBase>();
            // MOL and Stor are resolved through GetMOL and GetStore. The ids passed must exist
            // there, or the header gets null for them. Each header here pairs a store with that
            // store's own MOL.
            list.Add(new Models.InStock.StorInventoryBase()
            {
                Rcd = 1, Number = "10344", Date_N = DateTime.Now.AddMonths(-1), Date_K = DateTime.Now.AddMonths(-1).AddDays(2), Date = DateTime.Now.AddMonths(-1).AddDays(3),
                MOL = GetMOL(12), Stor = GetStore(1), Sum_Isl = 900.00M, Sum_Ned = 0.00M, SteCd = 1, Coments="",
            });
            // Sum_Isl and Sum_Ned are typed literals. Nothing here derives them from the stock
            // cards' SumSeb, so changing card values leaves them as they are.
            list.Add(new Models.InStock.StorInventoryBase()
            {
                Rcd = 2, Number = "10345", Date_N = DateTime.Now.AddMonths(-1), Date_K = DateTime.Now.AddMonths(-1).AddDays(2), Date = DateTime.Now.AddMonths(-1).AddDays(3),
                MOL = GetMOL(13), Stor = GetStore(2), Sum_Isl = 10.00M, Sum_Ned = 232.00M, SteCd = 1, Coments="",
            });
            // Store 3 has MOL 11 in GetDemoStores, and this header asks for exactly that pair.
            // Changing one side means changing the other to keep them in agreement.
            list.Add(new Models.InStock.StorInventoryBase()
            {
                Rcd = 3, Number = "10346", Date_N = DateTime.Now.AddMonths(-1), Date_K = DateTime.Now.AddMonths(-1).AddDays(2), Date = DateTime.Now.AddMonths(-1).AddDays(3),
                MOL = GetMOL(11), Stor = GetStore(3), Sum_Isl = 1650.00M, Sum_Ned = 14.00M, SteCd = 1, Coments="",
            });
            // Both sums are 0.00 on this header. Number values run from "10344" to "10347" in Rcd
            // order and are strings, so they are not used in any numeric lookup here.
            list.Add(new Models.InStock.StorInventoryBase()
            {
                Rcd = 4, Number = "10347", Date_N = DateTime.Now.AddMonths(-1), Date_K = DateTime.Now.AddMonths(-1).AddDays(2), Date = DateTime.Now.AddMonths(-1).AddDays(3),
                MOL = GetMOL(5), Stor = GetStore(4), Sum_Isl = 0.00M, Sum_Ned = 0.00M, SteCd = 1, Coments="",
            });
            // Returns four new headers. AddMonths(-1) keeps the day but clamps it to the end of
            // the shorter month, so from a 31st the start date can land on the 30th or earlier.
            return list;
        }
        
        /// <summary>
        /// Looks up a count header by Rcd. Because GetDemoStorInventory is rebuilt on each call,
        /// DateTime.Now is read again, so headers fetched at different moments carry slightly
        /// different dates.
        /// </summary>
        private Models.InStock.StorInventoryBase GetStorInventory(long id)
        {
            // Builds all four headers, with eight store and MOL lookups, just to return one. Any
            // id other than 1 to 4 yields null, and that null then becomes the document's Header.
            return GetDemoStorInventory().Find(delegate (Models.InStock.StorInventoryBase o) { return o.Rcd == id; });
        }

        /// <summary>
        /// Same lookup as GetStore. It returns null when no store has the given Rcd.
        /// </summary>
        private Models.InStock.SklSelStorM GetStor(long id)
        {
            // Each call builds the four stores and overwrites the user id, the same as GetStore.
            // The object returned is new, so it never equals by reference a store held in a
            // header.
            return GetDemoStores().Find(delegate (Models.InStock.SklSelStorM o) { return o.Rcd == id; });
        }

        /// <summary>
        /// Pairs each count header with its lines. The id arrays are stock-card Rcd values, not
        /// product or store ids. The fourth document lists cards 11 to 14 as well, so those cards
        /// appear in two documents.
        /// </summary>
        public List<Models.InStock.StorInventoryBaseS> GetDemoInventoryHeader()
        {
            // One call makes 22 card lookups (6 + 4 + 4 + 8). Each lookup builds 18 cards and, for
            // those, 18 catalogues, so the whole call builds 396 catalogues and 10692 product
            // objects. It also overwrites the user id 450 times: 19 per card lookup, plus 8 per
            // header list times 4.
            var list = new List<Models.InStock.StorInventoryBaseS>();
            // All four entries set IsSyncServer to true; nothing here sets it to false.
            // Object-initializer order means Header is built before Records, though neither
            // depends on the other.
            list.Add(new Models.InStock.StorInventoryBaseS()
            {
                IsSyncServer = true,
                Header = GetStorInventory(1),
                Records = GetInventoryRecords(new long[] { 1, 2, 3, 4, 5, 6 }),
            });
            // Lines are chosen only by the card ids in the array. GetInventoryRecords does not
            // compare a card's StorRcd with the header's store, so the array alone decides which
            // cards a document counts.
            list.Add(new Models.InStock.StorInventoryBaseS()
            {
                IsSyncServer = true,
                Header = GetStorInventory(2),
                Records = GetInventoryRecords(new long[] { 7, 8, 9, 10 }),
            });
            // Cards 11 to 14 appear here and again in document 4. Both documents get their own
            // card and product instances for them, because every lookup rebuilds the lists.
            list.Add(new Models.InStock.StorInventoryBaseS()
            {
                IsSyncServer = true,
                Header = GetStorInventory(3),
                Records = GetInventoryRecords(new long[] { 11, 12, 13, 14 }),
            });
            // Editing QtF or a card on one of this document's lines for cards 11 to 14 leaves
            // document 3's lines unchanged, because they share no objects. The eight ids give
            // eight lines, since every id from 11 to 18 exists.
            list.Add(new Models.InStock.StorInventoryBaseS()
            {
                IsSyncServer = true,
                Header = GetStorInventory(4),
                Records = GetInventoryRecords(new long[] { 11, 12, 13, 14, 15, 16, 17, 18 }),
            });
            // Returns four document entries in header Rcd order, 1 to 4, each with 4 to 8 lines.
            return list;
        }

        /// <summary>
        /// Builds count lines from stock-card Rcd values. The order of the lines follows the order
        /// of the ids. Ids with no matching card are skipped silently, and an empty array gives an
        /// empty list.
        /// </summary>
        private List<Models.InStock.StorInventoryStr> GetInventoryRecords(long[] cardsRcd)
        {
            // Starts empty, so an array with no ids or only unknown ids gives an empty list.
            // Passing null instead of an array makes the foreach throw NullReferenceException.
            var list = new List<Models.InStock.StorInventoryStr>();
            // Duplicate ids produce duplicate lines, each built from its own freshly looked-up
            // card. Output order follows the array, so { 3, 1 } gives card 3's line first.
            foreach (long idCard in cardsRcd)
            {
                // Each lookup rebuilds the whole card list, and with it the product catalogue for
                // every card. The cost grows with the number of ids times the number of cards.
                Models.InStock.StorCardsBase card = GetStoreCard(idCard);
                // For example, id 19 matches no card, so GetStoreCard returns null and no line is
                // added. The list then has one fewer entry than the array.
                if (card != null)
                {
                    // The line Rcd copies the card Rcd, and the counted quantity QtF starts equal
                    // to the book quantity Qt. A fresh demo document therefore shows no difference
                    // until the user edits it.
                    list.Add(new Models.InStock.StorInventoryStr()
                    {
                        Card = card,
                        Rcd = card.Rcd,
                        QtF = card.Qt,
                        Coments = "",
                    });
                }
            }
            // The count is at most the array length, falling short by the number of unknown ids.
            return list;
        }

        /// <summary>
        /// Finds a stock card by its Rcd. It returns null for unknown ids, and GetInventoryRecords
        /// relies on that to skip them.
        /// </summary>
        private Models.InStock.StorCardsBase GetStoreCard(long id)
        {
            // Builds all 18 cards, which means 486 product objects, just to return one. For
            // example, id 4 returns the card whose Nom is product 11, with Qt 2 in store 1.
            return GetDemoStorCards().Find(delegate (Models.InStock.StorCardsBase o) { return o.Rcd == id; });
        }

        /// <summary>
        /// Fixed-asset cards. RcdCrd is the key the count lines in GetDemoOSInventoryStr use.
        /// RcdMolO refers to an Rcd in GetDemoMolOS (6, 7 or 8). SchUchO is the account the asset
        /// is booked on, and it matches SchUch on the document that counts it.
        /// </summary>
        public List<Models.InStock.OsnKrtSelModelDTO> GetDemoCardsOS()
        {
            // RcdCrd runs 44837, then 44840 to 44855, for 17 cards that each have exactly one
            // count line. NumCrd equals the numeric InvNum except on the last two cards, which
            // have NumCrd 1 and 2, and those are also the only cards with KolO above 1 (3 and 7).
            // Adding up PStmO per SchUchO gives 1001360 for 145, 220000 for 153, 282100 for 149
            // and 128000 for 157, which are the Sm values of documents 33, 39, 42 and 50. SchUchO
            // is a number here, while the document's SchUch is a string.
            return new List<Models.InStock.OsnKrtSelModelDTO>()
            {
                new Models.InStock.OsnKrtSelModelDTO() { AnlCrdO=0, CdPdrO="01", CrdEI="шт", IAnlCrdO=0, KolO=1, NumCrd=101300001, OptRcdO=0, OtlRcdO=0, PStmO=100560, SchIznO=0, SchUchO=145, SchZatO=0, StpRcdO=13, ZAnlCrdO=0, ZptRcdO=0, InvNum="101300001", Name="Будівля", Barcode="1234567890123", RcdMolO=6, RcdCrd=44837, },
                new Models.InStock.OsnKrtSelModelDTO() { AnlCrdO=0, CdPdrO="01", CrdEI="шт", IAnlCrdO=0, KolO=1, NumCrd=101300002, OptRcdO=0, OtlRcdO=0, PStmO=500000, SchIznO=0, SchUchO=145, SchZatO=0, StpRcdO=13, ZAnlCrdO=0, ZptRcdO=0, InvNum="101300002", Name="Головний корпус", Barcode="1234567890124", RcdMolO=6, RcdCrd=44840, },
                new Models.InStock.OsnKrtSelModelDTO() { AnlCrdO=0, CdPdrO="01", CrdEI="шт", IAnlCrdO=0, KolO=1, NumCrd=101300003, OptRcdO=0, OtlRcdO=0, PStmO=400800, SchIznO=0, SchUchO=145, SchZatO=0, StpRcdO=13, ZAnlCrdO=0, ZptRcdO=0, InvNum="101300003", Name="Адміністративний корпус", Barcode="1234567890125", RcdMolO=6, RcdCrd=44841, },
                new Models.InStock.OsnKrtSelModelDTO() { AnlCrdO=0, CdPdrO="01", CrdEI="шт", IAnlCrdO=0, KolO=1, NumCrd=101501012, OptRcdO=0, OtlRcdO=0, PStmO=85000, SchIznO=0, SchUchO=153, SchZatO=0, StpRcdO=14, ZAnlCrdO=0, ZptRcdO=0, InvNum="101501012", Name="Автомобіль Mazda ", Barcode="1234567890126", RcdMolO=7, RcdCrd=44842, },
                new Models.InStock.OsnKrtSelModelDTO() { AnlCrdO=0, CdPdrO="01", CrdEI="шт", IAnlCrdO=0, KolO=1, NumCrd=101501013, OptRcdO=0, OtlRcdO=0, PStmO=65000, SchIznO=0, SchUchO=153, SchZatO=0, StpRcdO=14, ZAnlCrdO=0, ZptRcdO=0, InvNum="101501013", Name="Автомобіль Volkswagen ", Barcode="1234567890127", RcdMolO=7, RcdCrd=44843, },
                new Models.InStock.OsnKrtSelModelDTO() { AnlCrdO=0, CdPdrO="01", CrdEI="шт", IAnlCrdO=0, KolO=1, NumCrd=101501014, OptRcdO=0, OtlRcdO=0, PStmO=70000, SchIznO=0, SchUchO=153, SchZatO=0, StpRcdO=14, ZAnlCrdO=0, ZptRcdO=0, InvNum="101501014", Name="Автомобіль Skoda", Barcode="1234567890128", RcdMolO=7, RcdCrd=44844, },
                new Models.InStock.OsnKrtSelModelDTO() { AnlCrdO=0, CdPdrO="01", CrdEI="шт", IAnlCrdO=0, KolO=1, NumCrd=101400123, OptRcdO=0, OtlRcdO=0, PStmO=35000, SchIznO=0, SchUchO=149, SchZatO=0, StpRcdO=4, ZAnlCrdO=0, ZptRcdO=0, InvNum="101400123", Name="Комп'ютер ", Barcode="1234567890129", RcdMolO=8, RcdCrd=44845, },
                new Models.InStock.OsnKrtSelModelDTO() { AnlCrdO=0, CdPdrO="01", CrdEI="шт", IAnlCrdO=0, KolO=1, NumCrd=101400124, OptRcdO=0, OtlRcdO=0, PStmO=40000, SchIznO=0, SchUchO=149, SchZatO=0, StpRcdO=4, ZAnlCrdO=0, ZptRcdO=0, InvNum="101400124", Name="Комп'ютер ", Barcode="1234567890120", RcdMolO=8, RcdCrd=44846, },
                new Models.InStock.OsnKrtSelModelDTO() { AnlCrdO=0, CdPdrO="01", CrdEI="шт", IAnlCrdO=0, KolO=1, NumCrd=101400125, OptRcdO=0, OtlRcdO=0, PStmO=28000, SchIznO=0, SchUchO=149, SchZatO=0, StpRcdO=5, ZAnlCrdO=0, ZptRcdO=0, InvNum="101400125", Name="Ноутбук LG", Barcode="1234567890130", RcdMolO=8, RcdCrd=44847, },
                new Models.InStock.OsnKrtSelModelDTO() { AnlCrdO=0, CdPdrO="01", CrdEI="шт", IAnlCrdO=0, KolO=1, NumCrd=101400126, OptRcdO=0, OtlRcdO=0, PStmO=15600, SchIznO=0, SchUchO=149, SchZatO=0, StpRcdO=6, ZAnlCrdO=0, ZptRcdO=0, InvNum="101400126", Name="Ноутбук Acer", Barcode="1234567890131", RcdMolO=8, RcdCrd=44848, },
                new Models.InStock.OsnKrtSelModelDTO() { AnlCrdO=0, CdPdrO="01", CrdEI="шт", IAnlCrdO=0, KolO=1, NumCrd=101400127, OptRcdO=0, OtlRcdO=0, PStmO=19000, SchIznO=0, SchUchO=149, SchZatO=0, StpRcdO=6, ZAnlCrdO=0, ZptRcdO=0, InvNum="101400127", Name="Ноутбук Acer", Barcode="1234567890132", RcdMolO=8, RcdCrd=44849, },
                new Models.InStock.OsnKrtSelModelDTO() { AnlCrdO=0, CdPdrO="01", CrdEI="шт", IAnlCrdO=0, KolO=1, NumCrd=101400128, OptRcdO=0, OtlRcdO=0, PStmO=54000, SchIznO=0, SchUchO=149, SchZatO=0, StpRcdO=12, ZAnlCrdO=0, ZptRcdO=0, InvNum="101400128", Name="Cервер для системи ", Barcode="1234567890133", RcdMolO=8, RcdCrd=44850, },
                new Models.InStock.OsnKrtSelModelDTO() { AnlCrdO=0, CdPdrO="01", CrdEI="шт", IAnlCrdO=0, KolO=1, NumCrd=101400129, OptRcdO=0, OtlRcdO=0, PStmO=45000, SchIznO=0, SchUchO=149, SchZatO=0, StpRcdO=12, ZAnlCrdO=0, ZptRcdO=0, InvNum="101400129", Name="Термінальна станція", Barcode="1234567890134", RcdMolO=8, RcdCrd=44851, },
                new Models.InStock.OsnKrtSelModelDTO() { AnlCrdO=0, CdPdrO="01", CrdEI="шт", IAnlCrdO=0, KolO=1, NumCrd=101400130, OptRcdO=0, OtlRcdO=0, PStmO=23000, SchIznO=0, SchUchO=149, SchZatO=0, StpRcdO=6, ZAnlCrdO=0, ZptRcdO=0, InvNum="101400130", Name="Кондиціонер ", Barcode="1234567890135", RcdMolO=8, RcdCrd=44852, },
                new Models.InStock.OsnKrtSelModelDTO() { AnlCrdO=0, CdPdrO="01", CrdEI="шт", IAnlCrdO=0, KolO=1, NumCrd=101400131, OptRcdO=0, OtlRcdO=0, PStmO=22500, SchIznO=0, SchUchO=149, SchZatO=0, StpRcdO=11, ZAnlCrdO=0, ZptRcdO=0, InvNum="101400131", Name="Кондиціонер ", Barcode="1234567890136", RcdMolO=8, RcdCrd=44853, },
                new Models.InStock.OsnKrtSelModelDTO() { AnlCrdO=0, CdPdrO="01", CrdEI="шт", IAnlCrdO=0, KolO=3, NumCrd=1, OptRcdO=0, OtlRcdO=0, PStmO=28000, SchIznO=0, SchUchO=157, SchZatO=0, StpRcdO=10, ZAnlCrdO=0, ZptRcdO=0, InvNum="101610001", Name="Стол", Barcode="1234567890137", RcdMolO=6, RcdCrd=44854, },
                new Models.InStock.OsnKrtSelModelDTO() { AnlCrdO=0, CdPdrO="01", CrdEI="шт", IAnlCrdO=0, KolO=7, NumCrd=2, OptRcdO=0, OtlRcdO=0, PStmO=100000, SchIznO=0, SchUchO=157, SchZatO=0, StpRcdO=10, ZAnlCrdO=0, ZptRcdO=0, InvNum="100000001", Name="Шафа для документів", Barcode="1234567890138", RcdMolO=6, RcdCrd=44855, },
            };
        }

        /// <summary>
        /// Responsible persons for fixed assets. Their Rcd values 6 to 8 are the ones RcdMolO and
        /// RcdMolN refer to on asset cards, documents and count lines.
        /// </summary>
        public List<Models.InStock.OSMol> GetDemoMolOS()
        {
            // Rcd 6 is the MOL on accounts 145 and 157, so two documents (33 and 50) share this
            // person. Rcd 7 covers account 153 and Rcd 8 covers account 149. These keys differ
            // from the store MOL keys (5, 11, 12, 13), so GetMOL cannot find them.
            return new List<Models.InStock.OSMol>()
            {
                new Models.InStock.OSMol(){ AnalyticalCardRcd=0, Mark=0, Name="П'ЯТНИЦЯ НЕЛЯ ОЛЕКСАНДРІВНА", PersonnelNumber=4, Rcd=6},
                new Models.InStock.OSMol(){ AnalyticalCardRcd=0, Mark=0, Name="СУБОТА ОЛЕГ ПЕТРОВИЧ", PersonnelNumber=5, Rcd=7},
                new Models.InStock.OSMol(){ AnalyticalCardRcd=0, Mark=0, Name="НЕДІЛЯ ЯНА ЯНІВНА", PersonnelNumber=6, Rcd=8},
            };
        }

        /// <summary>
        /// The location tree. ParentRcd 0 marks a top-level node, and other nodes name their parent
        /// by TerritorialRcd. Level is the depth, and Code extends the parent's code: "1" → "11" →
        /// "111". All dates are set one month back from now.
        /// </summary>
        public List<Models.InStock.OSTerritorialDivision> GetDemoTerritorialDivisionOS()
        {
            // TerritorialRcd values skip 3, 7 and 9. Rcd 1 has two children, 2 and 8, and each of
            // those has three level-3 children; Rcd 13 and 14 are top-level nodes with none. The
            // length of Code equals Level on every node. DateBegin and DateEnd are both one month
            // back, each read from DateTime.Now separately.
            return new List<Models.InStock.OSTerritorialDivision>()
            {
                new Models.InStock.OSTerritorialDivision(){ TerritorialRcd=1,Code="1",ParentRcd=0,Level=1,Name="вул. Садова",Type=0,SerialNumberForFirstLevel=0,RegionRcd=0,LocationArea=0,RegistrationArea=0,CodeEDRPOU="",Postcode="",TelephoneCode="",Fax="",Address="",FirstTelephoneNumber="",SecondTelephoneNumber="",Email="",Modem="",OrderDate=DateTime.Now.AddMonths(-1),OrderNumber="",Unicode="",WasCopied=0,Status=0,MainOffice=0,DateBegin=DateTime.Now.AddMonths(-1),DateEnd=DateTime.Now.AddMonths(-1),DateChange=DateTime.Now.AddMonths(-1)},
                new Models.InStock.OSTerritorialDivision(){ TerritorialRcd=2,Code="11",ParentRcd=1,Level=2,Name="1 поверх",Type=0,SerialNumberForFirstLevel=0,RegionRcd=0,LocationArea=0,RegistrationArea=0,CodeEDRPOU="",Postcode="",TelephoneCode="",Fax="",Address="",FirstTelephoneNumber="",SecondTelephoneNumber="",Email="",Modem="",OrderDate=DateTime.Now.AddMonths(-1),OrderNumber="",Unicode="",WasCopied=0,Status=0,MainOffice=0,DateBegin=DateTime.Now.AddMonths(-1),DateEnd=DateTime.Now.AddMonths(-1),DateChange=DateTime.Now.AddMonths(-1)},
                new Models.InStock.OSTerritorialDivision(){ TerritorialRcd=4,Code="111",ParentRcd=2,Level=3,Name="каб. 101",Type=0,SerialNumberForFirstLevel=0,RegionRcd=0,LocationArea=0,RegistrationArea=0,CodeEDRPOU="",Postcode="",TelephoneCode="",Fax="",Address="",FirstTelephoneNumber="",SecondTelephoneNumber="",Email="",Modem="",OrderDate=DateTime.Now.AddMonths(-1),OrderNumber="",Unicode="",WasCopied=0,Status=0,MainOffice=0,DateBegin=DateTime.Now.AddMonths(-1),DateEnd=DateTime.Now.AddMonths(-1),DateChange=DateTime.Now.AddMonths(-1)},
                new Models.InStock.OSTerritorialDivision(){ TerritorialRcd=5,Code="112",ParentRcd=2,Level=3,Name="каб. 102",Type=0,SerialNumberForFirstLevel=0,RegionRcd=0,LocationArea=0,RegistrationArea=0,CodeEDRPOU="",Postcode="",TelephoneCode="",Fax="",Address="",FirstTelephoneNumber="",SecondTelephoneNumber="",Email="",Modem="",OrderDate=DateTime.Now.AddMonths(-1),OrderNumber="",Unicode="",WasCopied=0,Status=0,MainOffice=0,DateBegin=DateTime.Now.AddMonths(-1),DateEnd=DateTime.Now.AddMonths(-1),DateChange=DateTime.Now.AddMonths(-1)},
                new Models.InStock.OSTerritorialDivision(){ TerritorialRcd=6,Code="113",ParentRcd=2,Level=3,Name="каб. 103",Type=0,SerialNumberForFirstLevel=0,RegionRcd=0,LocationArea=0,RegistrationArea=0,CodeEDRPOU="",Postcode="",TelephoneCode="",Fax="",Address="",FirstTelephoneNumber="",SecondTelephoneNumber="",Email="",Modem="",OrderDate=DateTime.Now.AddMonths(-1),OrderNumber="",Unicode="",WasCopied=0,Status=0,MainOffice=0,DateBegin=DateTime.Now.AddMonths(-1),DateEnd=DateTime.Now.AddMonths(-1),DateChange=DateTime.Now.AddMonths(-1)},
                new Models.InStock.OSTerritorialDivision(){ TerritorialRcd=8,Code="12",ParentRcd=1,Level=2,Name="2 поверх",Type=0,SerialNumberForFirstLevel=0,RegionRcd=0,LocationArea=0,RegistrationArea=0,CodeEDRPOU="",Postcode="",TelephoneCode="",Fax="",Address="",FirstTelephoneNumber="",SecondTelephoneNumber="",Email="",Modem="",OrderDate=DateTime.Now.AddMonths(-1),OrderNumber="",Unicode="",WasCopied=0,Status=0,MainOffice=0,DateBegin=DateTime.Now.AddMonths(-1),DateEnd=DateTime.Now.AddMonths(-1),DateChange=DateTime.Now.AddMonths(-1)},
                new Models.InStock.OSTerritorialDivision(){ TerritorialRcd=10,Code="121",ParentRcd=8,Level=3,Name="каб. 201",Type=0,SerialNumberForFirstLevel=0,RegionRcd=0,LocationArea=0,RegistrationArea=0,CodeEDRPOU="",Postcode="",TelephoneCode="",Fax="",Address="",FirstTelephoneNumber="",SecondTelephoneNumber="",Email="",Modem="",OrderDate=DateTime.Now.AddMonths(-1),OrderNumber="",Unicode="",WasCopied=0,Status=0,MainOffice=0,DateBegin=DateTime.Now.AddMonths(-1),DateEnd=DateTime.Now.AddMonths(-1),DateChange=DateTime.Now.AddMonths(-1)},
                new Models.InStock.OSTerritorialDivision(){ TerritorialRcd=11,Code="122",ParentRcd=8,Level=3,Name="каб. 202",Type=0,SerialNumberForFirstLevel=0,RegionRcd=0,LocationArea=0,RegistrationArea=0,CodeEDRPOU="",Postcode="",TelephoneCode="",Fax="",Address="",FirstTelephoneNumber="",SecondTelephoneNumber="",Email="",Modem="",OrderDate=DateTime.Now.AddMonths(-1),OrderNumber="",Unicode="",WasCopied=0,Status=0,MainOffice=0,DateBegin=DateTime.Now.AddMonths(-1),DateEnd=DateTime.Now.AddMonths(-1),DateChange=DateTime.Now.AddMonths(-1)},
                new Models.InStock.OSTerritorialDivision(){ TerritorialRcd=12,Code="123",ParentRcd=8,Level=3,Name="каб. 203",Type=0,SerialNumberForFirstLevel=0,RegionRcd=0,LocationArea=0,RegistrationArea=0,CodeEDRPOU="",Postcode="",TelephoneCode="",Fax="",Address="",FirstTelephoneNumber="",SecondTelephoneNumber="",Email="",Modem="",OrderDate=DateTime.Now.AddMonths(-1),OrderNumber="",Unicode="",WasCopied=0,Status=0,MainOffice=0,DateBegin=DateTime.Now.AddMonths(-1),DateEnd=DateTime.Now.AddMonths(-1),DateChange=DateTime.Now.AddMonths(-1)},
                new Models.InStock.OSTerritorialDivision(){ TerritorialRcd=13,Code="2",ParentRcd=0,Level=1,Name="Головна будівля",Type=0,SerialNumberForFirstLevel=0,RegionRcd=0,LocationArea=0,RegistrationArea=0,CodeEDRPOU="",Postcode="",TelephoneCode="",Fax="",Address="",FirstTelephoneNumber="",SecondTelephoneNumber="",Email="",Modem="",OrderDate=DateTime.Now.AddMonths(-1),OrderNumber="",Unicode="",WasCopied=0,Status=0,MainOffice=0,DateBegin=DateTime.Now.AddMonths(-1),DateEnd=DateTime.Now.AddMonths(-1),DateChange=DateTime.Now.AddMonths(-1)},
                new Models.InStock.OSTerritorialDivision(){ TerritorialRcd=14,Code="3",ParentRcd=0,Level=1,Name="Гараж",Type=0,SerialNumberForFirstLevel=0,RegionRcd=0,LocationArea=0,RegistrationArea=0,CodeEDRPOU="",Postcode="",TelephoneCode="",Fax="",Address="",FirstTelephoneNumber="",SecondTelephoneNumber="",Email="",Modem="",OrderDate=DateTime.Now.AddMonths(-1),OrderNumber="",Unicode="",WasCopied=0,Status=0,MainOffice=0,DateBegin=DateTime.Now.AddMonths(-1),DateEnd=DateTime.Now.AddMonths(-1),DateChange=DateTime.Now.AddMonths(-1)},
            };
        }

        /// <summary>
        /// Fixed-asset count documents. Sm is the total book value of the lines that share the
        /// document's Rcd. Document 33 gives 100560 + 500000 + 400800 = 1001360, and document 50
        /// gives 28000 + 100000 = 128000.
        /// </summary>
        public List<Models.InStock.OSInventory> GetDemoOSInventiry()
        {
            // Dat, DatBeg and DatEnd are offsets from the current time, so the documents stay
            // dated today or a few days back.
            return new List<Models.InStock.OSInventory>()
            {
                new Models.InStock.OSInventory(){ AnlCrdId=0, StpRcd=0, CrdType=0, RcdAct=41, Rcd=33, CdSte=0, Dat=DateTime.Now, NumDoc="00000001", TypeDoc=175, Status=2, Stt=0, Sm=1001360, SmFakt=1001360, Comment=null, DatBeg=DateTime.Now, DatEnd=DateTime.Now, Prinadl=0, SchUch="145", RcdMolO=6, Prz=0, RcdPod1=0},
                new Models.InStock.OSInventory(){ AnlCrdId=0, StpRcd=0, CrdType=0, RcdAct=41, Rcd=39, CdSte=0, Dat=DateTime.Now.AddDays(-1), NumDoc="00000002", TypeDoc=175, Status=2, Stt=0, Sm=220000, SmFakt=220000, Comment=null, DatBeg=DateTime.Now.AddDays(-1), DatEnd=DateTime.Now.AddDays(-1), Prinadl=0, SchUch="153", RcdMolO=7, Prz=0, RcdPod1=0},
                new Models.InStock.OSInventory(){ AnlCrdId=0, StpRcd=0, CrdType=0, RcdAct=41, Rcd=42, CdSte=0, Dat=DateTime.Now.AddDays(-1), NumDoc="00000003", TypeDoc=175, Status=1, Stt=0, Sm=282100, SmFakt=282100, Comment=null, DatBeg=DateTime.Now.AddDays(-1), DatEnd=DateTime.Now.AddDays(-1), Prinadl=0, SchUch="149", RcdMolO=8, Prz=0, RcdPod1=0},
                new Models.InStock.OSInventory(){ AnlCrdId=0, StpRcd=0, CrdType=0, RcdAct=41, Rcd=50, CdSte=0, Dat=DateTime.Now.AddDays(-3), NumDoc="00000004", TypeDoc=175, Status=1, Stt=0, Sm=128000, SmFakt=128000, Comment=null, DatBeg=DateTime.Now.AddDays(-3), DatEnd=DateTime.Now.AddDays(-3), Prinadl=0, SchUch="157", RcdMolO=6, Prz=0, RcdPod1=0},
            };
        }

        /// <summary>
        /// Count lines for the fixed-asset documents. Rcd names the document (33, 39, 42 or 50),
        /// RcdCrd names the asset card, and Bookmark numbers the lines from 1 to 17 across all
        /// documents. Fields ending in O carry the book values, and fields ending in N carry the
        /// counted ones.
        /// </summary>
        public List<Models.InStock.OSInventoryStr> GetDemoOSInventoryStr()
        {
            // On all lines but the last, each N value equals its O value, so those lines show no
            // difference.
            return new List<Models.InStock.OSInventoryStr>()
            {
                new Models.InStock.OSInventoryStr(){ AnlCrdN=0, AnlCrdO=0, CdPdrN="01", CdPdrO="01", IAnlCrdN=0, IAnlCrdO=0, KolN=1, KolO=1, OptRcdN=0, OptRcdO=0, OtlRcdN=0, OtlRcdO=0, PStmN=100560, PStmO=100560, RcdMolN=6, SchIznN=0, SchIznO=0, SchUchN=145, SchUchO=145, SchZatN=0, SchZatO=0, Stt=1, StpRcdN=13, StpRcdO=13, ZAnlCrdN=0, ZAnlCrdO=0, ZptRcdN=0,ZptRcdO=0, InvNum="101300001", Prz=1, Rcd=33, RcdCrd=44837, RcdMolO=6, NumCrd=101300001, Bookmark=1, },
                new Models.InStock.OSInventoryStr(){ AnlCrdN=0, AnlCrdO=0, CdPdrN="01", CdPdrO="01", IAnlCrdN=0, IAnlCrdO=0, KolN=1, KolO=1, OptRcdN=0, OptRcdO=0, OtlRcdN=0, OtlRcdO=0, PStmN=500000, PStmO=500000, RcdMolN=6, SchIznN=0, SchIznO=0, SchUchN=145, SchUchO=145, SchZatN=0, SchZatO=0, Stt=1, StpRcdN=13, StpRcdO=13, ZAnlCrdN=0, ZAnlCrdO=0, ZptRcdN=0,ZptRcdO=0, InvNum="101300002", Prz=1, Rcd=33, RcdCrd=44840, RcdMolO=6, NumCrd=101300002, Bookmark=2, },
                new Models.InStock.OSInventoryStr(){ AnlCrdN=0, AnlCrdO=0, CdPdrN="01", CdPdrO="01", IAnlCrdN=0, IAnlCrdO=0, KolN=1, KolO=1, OptRcdN=0, OptRcdO=0, OtlRcdN=0, OtlRcdO=0, PStmN=400800, PStmO=400800, RcdMolN=6, SchIznN=0, SchIznO=0, SchUchN=145, SchUchO=145, SchZatN=0, SchZatO=0, Stt=1, StpRcdN=13, StpRcdO=13, ZAnlCrdN=0, ZAnlCrdO=0, ZptRcdN=0,ZptRcdO=0, InvNum="101300003", Prz=1, Rcd=33, RcdCrd=44841, RcdMolO=6, NumCrd=101300003, Bookmark=3, },
                new Models.InStock.OSInventoryStr(){ AnlCrdN=0, AnlCrdO=0, CdPdrN="01", CdPdrO="01", IAnlCrdN=0, IAnlCrdO=0, KolN=1, KolO=1, OptRcdN=0, OptRcdO=0, OtlRcdN=0, OtlRcdO=0, PStmN=85000, PStmO=85000, RcdMolN=7, SchIznN=0, SchIznO=0, SchUchN=153, SchUchO=153, SchZatN=0, SchZatO=0, Stt=1, StpRcdN=14, StpRcdO=14, ZAnlCrdN=0, ZAnlCrdO=0, ZptRcdN=0,ZptRcdO=0, InvNum="101501012", Prz=1, Rcd=39, RcdCrd=44842, RcdMolO=7, NumCrd=101501012, Bookmark=4, },
                new Models.InStock.OSInventoryStr(){ AnlCrdN=0, AnlCrdO=0, CdPdrN="01", CdPdrO="01", IAnlCrdN=0, IAnlCrdO=0, KolN=1, KolO=1, OptRcdN=0, OptRcdO=0, OtlRcdN=0, OtlRcdO=0, PStmN=65000, PStmO=65000, RcdMolN=7, SchIznN=0, SchIznO=0, SchUchN=153, SchUchO=153, SchZatN=0, SchZatO=0, Stt=1, StpRcdN=14, StpRcdO=14, ZAnlCrdN=0, ZAnlCrdO=0, ZptRcdN=0,ZptRcdO=0, InvNum="101501013", Prz=1, Rcd=39, RcdCrd=44843, RcdMolO=7, NumCrd=101501013, Bookmark=5, },
                new Models.InStock.OSInventoryStr(){ AnlCrdN=0, AnlCrdO=0, CdPdrN="01", CdPdrO="01", IAnlCrdN=0, IAnlCrdO=0, KolN=1, KolO=1, OptRcdN=0, OptRcdO=0, OtlRcdN=0, OtlRcdO=0, PStmN=70000, PStmO=70000, RcdMolN=7, SchIznN=0, SchIznO=0, SchUchN=153, SchUchO=153, SchZatN=0, SchZatO=0, Stt=1, StpRcdN=14, StpRcdO=14, ZAnlCrdN=0, ZAnlCrdO=0, ZptRcdN=0,ZptRcdO=0, InvNum="101501014", Prz=1, Rcd=39, RcdCrd=44844, RcdMolO=7, NumCrd=101501014, Bookmark=6, },
                new Models.InStock.OSInventoryStr(){ AnlCrdN=0, AnlCrdO=0, CdPdrN="01", CdPdrO="01", IAnlCrdN=0, IAnlCrdO=0, KolN=1, KolO=1, OptRcdN=0, OptRcdO=0, OtlRcdN=0, OtlRcdO=0, PStmN=35000, PStmO=35000, RcdMolN=8, SchIznN=0, SchIznO=0, SchUchN=149, SchUchO=149, SchZatN=0, SchZatO=0, Stt=1, StpRcdN=4, StpRcdO=4, ZAnlCrdN=0, ZAnlCrdO=0, ZptRcdN=0,ZptRcdO=0, InvNum="101400123", Prz=1, Rcd=42, RcdCrd=44845, RcdMolO=8, NumCrd=101400123, Bookmark=7, },
                new Models.InStock.OSInventoryStr(){ AnlCrdN=0, AnlCrdO=0, CdPdrN="01", CdPdrO="01", IAnlCrdN=0, IAnlCrdO=0, KolN=1, KolO=1, OptRcdN=0, OptRcdO=0, OtlRcdN=0, OtlRcdO=0, PStmN=40000, PStmO=40000, RcdMolN=8, SchIznN=0, SchIznO=0, SchUchN=149, SchUchO=149, SchZatN=0, SchZatO=0, Stt=1, StpRcdN=4, StpRcdO=4, ZAnlCrdN=0, ZAnlCrdO=0, ZptRcdN=0,ZptRcdO=0, InvNum="101400124", Prz=1, Rcd=42, RcdCrd=44846, RcdMolO=8, NumCrd=101400124, Bookmark=8, },
                new Models.InStock.OSInventoryStr(){ AnlCrdN=0, AnlCrdO=0, CdPdrN="01", CdPdrO="01", IAnlCrdN=0, IAnlCrdO=0, KolN=1, KolO=1, OptRcdN=0, OptRcdO=0, OtlRcdN=0, OtlRcdO=0, PStmN=28000, PStmO=28000, RcdMolN=8, SchIznN=0, SchIznO=0, SchUchN=149, SchUchO=149, SchZatN=0, SchZatO=0, Stt=1, StpRcdN=5, StpRcdO=5, ZAnlCrdN=0, ZAnlCrdO=0, ZptRcdN=0,ZptRcdO=0, InvNum="101400125", Prz=1, Rcd=42, RcdCrd=44847, RcdMolO=8, NumCrd=101400125, Bookmark=9, },
                new Models.InStock.OSInventoryStr(){ AnlCrdN=0, AnlCrdO=0, CdPdrN="01", CdPdrO="01", IAnlCrdN=0, IAnlCrdO=0, KolN=1, KolO=1, OptRcdN=0, OptRcdO=0, OtlRcdN=0, OtlRcdO=0, PStmN=15600, PStmO=15600, RcdMolN=8, SchIznN=0, SchIznO=0, SchUchN=149, SchUchO=149, SchZatN=0, SchZatO=0, Stt=1, StpRcdN=6, StpRcdO=6, ZAnlCrdN=0, ZAnlCrdO=0, ZptRcdN=0,ZptRcdO=0, InvNum="101400126", Prz=1, Rcd=42, RcdCrd=44848, RcdMolO=8, NumCrd=101400126, Bookmark=10, },
                new Models.InStock.OSInventoryStr(){ AnlCrdN=0, AnlCrdO=0, CdPdrN="01", CdPdrO="01", IAnlCrdN=0, IAnlCrdO=0, KolN=1, KolO=1, OptRcdN=0, OptRcdO=0, OtlRcdN=0, OtlRcdO=0, PStmN=19000, PStmO=19000, RcdMolN=8, SchIznN=0, SchIznO=0, SchUchN=149, SchUchO=149, SchZatN=0, SchZatO=0, Stt=1, StpRcdN=6, StpRcdO=6, ZAnlCrdN=0, ZAnlCrdO=0, ZptRcdN=0,ZptRcdO=0, InvNum="101400127", Prz=1, Rcd=42, RcdCrd=44849, RcdMolO=8, NumCrd=101400127, Bookmark=11, },
                new Models.InStock.OSInventoryStr(){ AnlCrdN=0, AnlCrdO=0, CdPdrN="01", CdPdrO="01", IAnlCrdN=0, IAnlCrdO=0, KolN=1, KolO=1, OptRcdN=0, OptRcdO=0, OtlRcdN=0, OtlRcdO=0, PStmN=54000, PStmO=54000, RcdMolN=8, SchIznN=0, SchIznO=0, SchUchN=149, SchUchO=149, SchZatN=0, SchZatO=0, Stt=1, StpRcdN=12, StpRcdO=12, ZAnlCrdN=0, ZAnlCrdO=0, ZptRcdN=0,ZptRcdO=0, InvNum="101400128", Prz=1, Rcd=42, RcdCrd=44850, RcdMolO=8, NumCrd=101400128, Bookmark=12, },
                new Models.InStock.OSInventoryStr(){ AnlCrdN=0, AnlCrdO=0, CdPdrN="01", CdPdrO="01", IAnlCrdN=0, IAnlCrdO=0, KolN=1, KolO=1, OptRcdN=0, OptRcdO=0, OtlRcdN=0, OtlRcdO=0, PStmN=45000, PStmO=45000, RcdMolN=8, SchIznN=0, SchIznO=0, SchUchN=149, SchUchO=149, SchZatN=0, SchZatO=0, Stt=1, StpRcdN=12, StpRcdO=12, ZAnlCrdN=0, ZAnlCrdO=0, ZptRcdN=0,ZptRcdO=0, InvNum="101400129", Prz=1, Rcd=42, RcdCrd=44851, RcdMolO=8, NumCrd=101400129, Bookmark=13, },
                new Models.InStock.OSInventoryStr(){ AnlCrdN=0, AnlCrdO=0, CdPdrN="01", CdPdrO="01", IAnlCrdN=0, IAnlCrdO=0, KolN=1, KolO=1, OptRcdN=0, OptRcdO=0, OtlRcdN=0, OtlRcdO=0, PStmN=23000, PStmO=23000, RcdMolN=8, SchIznN=0, SchIznO=0, SchUchN=149, SchUchO=149, SchZatN=0, SchZatO=0, Stt=1, StpRcdN=6, StpRcdO=6, ZAnlCrdN=0, ZAnlCrdO=0, ZptRcdN=0,ZptRcdO=0, InvNum="101400130", Prz=1, Rcd=42, RcdCrd=44852, RcdMolO=8, NumCrd=101400130, Bookmark=14, },
                new Models.InStock.OSInventoryStr(){ AnlCrdN=0, AnlCrdO=0, CdPdrN="01", CdPdrO="01", IAnlCrdN=0, IAnlCrdO=0, KolN=1, KolO=1, OptRcdN=0, OptRcdO=0, OtlRcdN=0, OtlRcdO=0, PStmN=22500, PStmO=22500, RcdMolN=8, SchIznN=0, SchIznO=0, SchUchN=149, SchUchO=149, SchZatN=0, SchZatO=0, Stt=1, StpRcdN=11, StpRcdO=11, ZAnlCrdN=0, ZAnlCrdO=0, ZptRcdN=0,ZptRcdO=0, InvNum="101400131", Prz=1, Rcd=42, RcdCrd=44853, RcdMolO=8, NumCrd=101400131, Bookmark=15, },
                new Models.InStock.OSInventoryStr(){ AnlCrdN=0, AnlCrdO=0, CdPdrN="01", CdPdrO="01", IAnlCrdN=0, IAnlCrdO=0, KolN=3, KolO=3, OptRcdN=0, OptRcdO=0, OtlRcdN=0, OtlRcdO=0, PStmN=28000, PStmO=28000, RcdMolN=6, SchIznN=0, SchIznO=0, SchUchN=157, SchUchO=157, SchZatN=0, SchZatO=0, Stt=1, StpRcdN=10, StpRcdO=10, ZAnlCrdN=0, ZAnlCrdO=0, ZptRcdN=0,ZptRcdO=0, InvNum="101610001", Prz=1, Rcd=50, RcdCrd=44854, RcdMolO=6, NumCrd=1, Bookmark=16, },
                new Models.InStock.OSInventoryStr(){ AnlCrdN=0, AnlCrdO=0, CdPdrN="01", CdPdrO="01", IAnlCrdN=0, IAnlCrdO=0, KolN=5, KolO=7, OptRcdN=0, OptRcdO=0, OtlRcdN=0, OtlRcdO=0, PStmN=71428, PStmO=100000, RcdMolN=6, SchIznN=0, SchIznO=0, SchUchN=157, SchUchO=157, SchZatN=0, SchZatO=0, Stt=3, StpRcdN=10, StpRcdO=10, ZAnlCrdN=0, ZAnlCrdO=0, ZptRcdN=0,ZptRcdO=0, InvNum="100000001", Prz=1, Rcd=50, RcdCrd=44855, RcdMolO=6, NumCrd=2, Bookmark=17, },
            };
        }

        /// <summary>
        /// Chart-of-accounts entries for asset accounting. RcdPar refers to an entry's Rcd and 0
        /// marks the root, while Lvl is the depth. Entries Rcd 2 and 3 both sit under Rcd 1.
        /// </summary>
        public List<Models.InStock.SprPlsDTO> GetDemoOSInventoryNums()
        {
            // Entries Rcd 2 and 3 share Nm, NmrLn and Mask 3, and differ only in Sch and Rcd; the
            // root has Mask 1. AdmDat and DatZSch take DateTime.Now, so each call returns new
            // timestamps.
            return new List<Models.InStock.SprPlsDTO>()
            {
                new Models.InStock.SprPlsDTO(){ CdAnl=0,CdTopic=2, Sch="105",Lvl=0,RcdPar=0,Rcd=1,Nm="Клас 1. Нефінансові активи",Book=0,NmrLn="AQIAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA",Mask=1,Type=0,Vid=0,ALvl=0,SchPos=0,SchNeg=0,Jrn=0,AdmDat=DateTime.Now,AdmUsr=0,AnlPos=0,AnlNeg=0,DatZSch=DateTime.Now },
                new Models.InStock.SprPlsDTO(){ CdAnl=0,CdTopic=2, Sch="106",Lvl=1,RcdPar=1,Rcd=2,Nm="Основні засоби",Book=0,NmrLn="BAIBAQMAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA",Mask=3,Type=0,Vid=0,ALvl=0,SchPos=0,SchNeg=0,Jrn=0,AdmDat=DateTime.Now,AdmUsr=0,AnlPos=0,AnlNeg=0,DatZSch=DateTime.Now },
                new Models.InStock.SprPlsDTO(){ CdAnl=0,CdTopic=2, Sch="109",Lvl=1,RcdPar=1,Rcd=3,Nm="Основні засоби",Book=0,NmrLn="BAIBAQMAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA",Mask=3,Type=0,Vid=0,ALvl=0,SchPos=0,SchNeg=0,Jrn=0,AdmDat=DateTime.Now,AdmUsr=0,AnlPos=0,AnlNeg=0,DatZSch=DateTime.Now },
            };
        }
        #endregion

    }
}
