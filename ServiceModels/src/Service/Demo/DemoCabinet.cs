/*
 * Builds a fixed demo dataset in code: payroll totals and payslips, a timesheet, personnel orders,
 * vacation data, an income tax certificate and three lists of held property. Each piece goes into
 * a StoreItem whose data is the JSON.Serialize result and whose RTYPE names the kind. GetDemoData
 * drives everything: it sets CurentUser.userid from the DemoUser config value, then calls the
 * builder methods in a fixed order and appends their output. Two builders feed others: each month
 * in SalaryTotals' Totals yields one GetSalaryDetail call, and each order from Orders passes its
 * bookmark, start date and salary to GetOrderDetail. The builders keep no fields and return new
 * objects on every call; only Vacation reads the clock.
 */
using Core;
using Core.Common;
using System;
using System.Collections.Generic;
using Service.Models;
using Service.Models.Profile;

namespace Service.Demo
{
    /// <summary>
    /// Holds fixed sample data for the demo login and packages each dataset as a serialized
    /// StoreItem. Nothing is fetched; every value below is built in code on each call.
    /// </summary>
    public class DemoCabinet
    {
        #region Издание экземпляра класса по запросу
        /// <summary>
        /// Lazily created on the first Instance() call and reused afterwards. The constructor is
        /// public, so other instances can still be created directly.
        /// </summary>
        private static DemoCabinet _Instance;
        /// <summary>
        /// Hands out the object kept in _Instance. DemoCabinet has no instance fields, so the
        /// shared object and one made with new return the same data from every method, and
        /// switching a caller between the two changes nothing observable. The shared object does
        /// not cache the demo data, so each GetDemoData call on it rebuilds every entry and sets
        /// the current user id again.
        /// </summary>
        public static DemoCabinet Instance()
        {
            // _Instance is static, and nothing in the class writes null back into it. This branch
            // therefore runs only until an object has been stored. After that, the stored object
            // stays for as long as the type is loaded, and every later call goes straight to the
            // return.
            if (_Instance == null)
            {
                // Uses the public parameterless constructor, whose body is empty, so creating the
                // object has no side effects. The switch of Core.Common.CurentUser.userid to the
                // demo user does not happen here. It happens each time GetDemoData runs, so merely
                // obtaining the instance leaves the current user untouched.
                _Instance = new DemoCabinet();
            }
            // Returns the stored reference, so every caller after the first gets the identical
            // object. With no per-instance state, sharing it carries no data from one caller to
            // the next.
            return _Instance;
        }
        #endregion

        #region ДЕМО данные
        /// <summary>
        /// Builds every demo store entry in one list. Payroll details and order details each get
        /// one entry per parent row, so the list length follows the data. With the current data
        /// that is 1 + 7 + 1 + 1 + 20 + 1 + 1 + 3 = 35 entries.
        /// </summary>
        public List<StoreItem> GetDemoData()
        {
            // Starts empty and is filled strictly in call order. With the current data, code that
            // reads entries by position finds SalaryTotals at index 0, the seven payslips at 1 to
            // 7, TimeSheet at 8 and Orders at 9. The twenty order details sit at 10 to 29,
            // followed by Vacation, Spr590_015, MOL_OS, MOL_MBP and MOL_KSU at 30 to 34. Looking
            // up by RTYPE alone finds several GetSalaryDetail and GetOrderDetail entries. These
            // differ only in serialized content: the rpd date for payslips and the bookmark for
            // order details.
            List<StoreItem>    stores = new List<StoreItem>();

            // This has a side effect beyond building data: it switches the current user id to the
            // configured demo user. Every entry below is then produced for that user.
            Core.Common.CurentUser.userid = Config.Values["DemoUser"].ToString();
            
            // Kept in a local because its Totals drive the payslip loop below. Each total's up_dt
            // becomes the date of one GetSalaryDetail entry.
            TPCabCalcPeriodInfo fin = SalaryTotals();


            // fin is both serialized here and iterated below, so within one call the summary entry
            // and the payslip dates cannot come from different data. Serializing before the loop
            // puts the summary at index 0, ahead of its payslips. If SalaryTotals gained or lost a
            // month, both this entry and the number of payslip entries would follow without any
            // other edit.
            stores.Add(new StoreItem() { data = JSON.Serialize(fin), RTYPE = StoreType.GetSalaryTotals });
            // Walks fin.Totals in list order, so payslips are appended January first and July
            // last, at indexes 1 to 7. Each call passes item.up_dt, the first day of that month,
            // and GetSalaryDetail copies it into rpd on the header and on every row. If Totals
            // were empty, the loop would add nothing and TimeSheet would move up to index 1.
            foreach (var item in fin.Totals)
            {
                // One payslip entry per month in Totals, which is seven for January to July 2018.
                // The payslip content is the same for every month; only rpd changes.
                stores.Add(new StoreItem() { data = JSON.Serialize(GetSalaryDetail(item.up_dt)), RTYPE = StoreType.GetSalaryDetail });
            }

            // TimeSheet takes no arguments and uses none of the payroll or order data added above,
            // so moving this line changes only entry positions; it sits at index 8 now. Its two
            // months, June and July, are literals inside TimeSheet and are not taken from the
            // months in Totals.
            stores.Add(new StoreItem() { data = JSON.Serialize(TimeSheet()), RTYPE = StoreType.GetTimeSheet });
            
            // Orders() builds a new object on every call. The list that is serialized here and the
            // one iterated below are separate objects with equal content.
            stores.Add(new StoreItem() { data = JSON.Serialize(Orders()), RTYPE = StoreType.GetOrders });
            // The loop walks the orders list of this second Orders() call, newest first. The
            // detail entries therefore run from bookmark 3356 down to 3338 and end with 2442, at
            // indexes 10 to 29. Each detail receives its order's salary unchanged. The oldest
            // order, 2442, passes salary 0, so its detail also shows 0.
            foreach (var item in Orders().orders)
            {
                // One order detail per order, keyed by bookmark and carrying that order's start
                // date and salary. Adding or removing an order in Orders() changes the number of
                // detail entries.
                stores.Add(new StoreItem() { data = JSON.Serialize(GetOrderDetail(item.bookmark, item.dt_beg, item.salary)), RTYPE = StoreType.GetOrderDetail });
            }

            // Vacation is the only builder in this class that reads DateTime.Now, so this is the
            // only entry whose serialized content can differ between two calls. Its used periods
            // are placed one and two months before the current date. Every other entry comes from
            // literals, plus the fixed dates passed on from SalaryTotals and Orders, and comes out
            // the same each time.
            stores.Add(new StoreItem() { data = JSON.Serialize(Vacation()), RTYPE = StoreType.GetVacation }); 

            
            // The certificate is built from its own literals rather than from SalaryTotals, even
            // though its figures agree with the yearly totals. Editing NchTotal or UdrTotal leaves
            // this entry as it is. The two entries then disagree until Spr590_015 is edited to
            // match.
            stores.Add(new StoreItem() { data = JSON.Serialize(Spr590_015()), RTYPE = StoreType.GetSpr590_015 });

            // Serializes the OsnKrtSelModelDTOStorebel container returned by MOL_OS rather than a
            // bare list, so all seven assets travel together in one entry. The property entries do
            // not depend on the payroll data. Like everything else in this method, they run after
            // CurentUser.userid has been set.
            stores.Add(new StoreItem() { data = JSON.Serialize(MOL_OS()), RTYPE = StoreType.MOL_OS });
            // One entry holds both low-value item cards from MOL_MBP. Payslips and order details
            // get one entry each, but none of the three property builders is split that way. Each
            // of their RTYPE values therefore appears exactly once in the list.
            stores.Add(new StoreItem() { data = JSON.Serialize(MOL_MBP()), RTYPE = StoreType.MOL_MBP });
            // The final entry, at index 34 with the current data. All five stock cards from
            // MOL_KSU go into it as one container, so its RTYPE, like MOL_OS and MOL_MBP, occurs
            // once.
            stores.Add(new StoreItem() { data = JSON.Serialize(MOL_KSU()), RTYPE = StoreType.MOL_KSU });

            // stores is a local, so DemoCabinet keeps no reference to it, and the caller owns the
            // result and may reorder or trim it. A second call, on the same object or on another,
            // builds a new list from the same values. Only the Vacation entry can differ, if the
            // month has changed. That call also sets the current user id again.
            return stores;
        }


        #region ДЕМО Cabinet
        /// <summary>
        /// Yearly payroll summary for 2018. In each month, sum_topay = sum_nach - sum_udr; for
        /// March, 2234000 - 435630 = 1798370. The monthly sums are in hundredths: January's 1690622
        /// matches the payslip's sum_nach of 16906.22. sum_rest carries unpaid amounts forward.
        /// June leaves 1572192 unpaid, and July adds 1392650, giving 2964842. In January and
        /// February everything accrued is withheld, so nothing is left to pay.
        /// </summary>
        public TPCabCalcPeriodInfo SalaryTotals()
        {
            // Periods holds the single year 2018, which matches the seven Totals rows. The monthly
            // sum_nach values add up to 14936372, which as hundredths is 149363.72. That equals
            // the eight NchTotal lines added together: 55885.71 + 1241.9 + 27942.86 + 23296 +
            // 6667.34 + 6984.53 + 4991.1 + 22354.28. In March, April and July, sum_udr is exactly
            // 19.5% of sum_nach; for March, 2234000 × 0.195 = 435630. sum_payment equals sum_topay
            // from March to May and is 0 in June and July.
            return new TPCabCalcPeriodInfo()
            {
                Periods = new List<int> { 2018 },
                Totals = new List<TPCabCalcPeriod>
                {
                    new TPCabCalcPeriod { up_dt = new DateTime(2018, 01, 01), sum_nach=1690622m, sum_udr=1690622m, sum_topay=0m, sum_payment=0m, sum_rest=0m },
                    new TPCabCalcPeriod { up_dt = new DateTime(2018, 02, 01), sum_nach=2476528m, sum_udr=2476528m, sum_topay=0m, sum_payment=0m, sum_rest=0m },
                    new TPCabCalcPeriod { up_dt = new DateTime(2018, 03, 01), sum_nach=2234000m, sum_udr=435630m, sum_topay=1798370m, sum_payment=1798370m, sum_rest=0m },
                    new TPCabCalcPeriod { up_dt = new DateTime(2018, 04, 01), sum_nach=2360000m, sum_udr=460200m, sum_topay=1899800m, sum_payment=1899800m, sum_rest=0m },
                    new TPCabCalcPeriod { up_dt = new DateTime(2018, 05, 01), sum_nach=2492187m, sum_udr=485977m, sum_topay=2006210m, sum_payment=2006210m, sum_rest=0m },
                    new TPCabCalcPeriod { up_dt = new DateTime(2018, 06, 01), sum_nach=1953035m, sum_udr=380843m, sum_topay=1572192m, sum_payment=0m, sum_rest=1572192m },
                    new TPCabCalcPeriod { up_dt = new DateTime(2018, 07, 01), sum_nach=1730000m, sum_udr=337350m, sum_topay=1392650m, sum_payment=0m, sum_rest=2964842m }
                },
                NchTotal = new List<TPCabCalcVoPeriods>
                {
                    new TPCabCalcVoPeriods{nm=       Lang.Text("Оклад","Оклад"), sum=55885.71m },
                    new TPCabCalcVoPeriods{nm=       Lang.Text("Ранг","Ранг"), sum=1241.9m },
                    new TPCabCalcVoPeriods{nm=       Lang.Text("Надбавка за вислугу років державних службовців","Надбавка за выслугу лет государственных служащих"), sum=27942.86m},
                    new TPCabCalcVoPeriods{nm=       Lang.Text("Щомісячна премія","Ежемесячная премия"), sum=23296m},
                    new TPCabCalcVoPeriods{nm=       Lang.Text("Щорічна відпустка","Ежегодный отпуск"), sum=6667.34m},
                    new TPCabCalcVoPeriods{nm=       Lang.Text("Лікарняні до 5 днів","Больничные до 5 дней"), sum=6984.53m},
                    new TPCabCalcVoPeriods{nm=       Lang.Text("Лікарняні після 5 днів ФСС","Больничные после 5 дней ФСС"), sum=4991.1m},
                    new TPCabCalcVoPeriods{nm=       Lang.Text("Надбавка за інтенсивність праці","Надбавка за интенсивность труда"), sum=22354.28m}
                },
                UdrTotal = new List<TPCabCalcVoPeriods>
                {
                    new TPCabCalcVoPeriods{nm=       Lang.Text("Податок з доходів фіз.осіб","Налог с доходов физ.лиц"), sum=26885.48m},
                    new TPCabCalcVoPeriods{nm=       Lang.Text("Аванс","Аванс"), sum=12767.27m},
                    new TPCabCalcVoPeriods{nm=       Lang.Text("Випл.зарплати","Випл.зарплаты"), sum=44276.53m},
                    new TPCabCalcVoPeriods{nm=       Lang.Text("Перераховано на р/р","Пересчитанной на р/с"), sum=33545.56m},
                    new TPCabCalcVoPeriods{nm=       Lang.Text("Військовий збір","Военный сбор"), sum=2165.59m},
                    new TPCabCalcVoPeriods{nm=       Lang.Text("Військовий збір(ФСС)","Военный сбор (ФСС)"), sum=74.87m}
                }
            };
        }

        /// <summary>
        /// Returns the same payslip for any date; dt only fills rpd on the header and on each row.
        /// sum_nach equals sum_udr, so saldo_out stays 0 with saldo_in 0. The Udr rows add up to
        /// sum_udr. Income tax gives -1444.72 + 1362 + 369.36 + 2756.48 = 3043.12. Military levy
        /// gives 281.17 - 75.67 + 113.5 - 65.41 = 253.59. Transfers give 6091.15 + 4328 + 3190.36 =
        /// 13609.51. Together these make 16906.22. The eight cd "40" vacation rows come in
        /// offsetting pairs and net to zero.
        /// </summary>
        public TPCabCalcPaperInfo GetSalaryDetail(DateTime dt)
        {
            // The header shares several values with the rest of the class. tn 10156 is the number
            // used in both timesheets, salary 9000 equals the newest order's salary, and
            // subdivision code 01180201 matches the one on every order. plan is 21 days of 8
            // hours, and 21 × 8 = 168. In Nch, the salary row (cd 1) has 0 days in time, while the
            // rows with cd 10, 11 and 15 have 21. Every row in both lists has hint_exists false
            // and rcd 0, and every Udr row has zero days and hours.
            return new TPCabCalcPaperInfo()
            {
                tn = 10156,
                fio = "Демо",
                rpd = dt,
                subdiv = "01180201. " + Lang.Text("Відділ правової експертизи міжнародних договорів", "Отдел правовой экспертизы международных договоров"),
                pers_category = "1. " + Lang.Text("Держслужбовці", "Госслужащие"),
                dolg = "10004. 4",
                wrk_graph = "1. 5x8",
                pay_sys = "1 " + Lang.Text("Оклад", "Оклад"),
                salary = 9000.0M,
                plan = new TPCabTimeSheetDH { days = 21, hours = 168.0M },
                fact = new TPCabTimeSheetDH { days = 21, hours = 0.0M },
                benefit = "0. " + Lang.Text("не має пільги", "не имеет льготы"),
                saldo_in = 0.0M,
                sum_nach = 16906.22M,
                sum_udr = 16906.22M,
                saldo_out = 0.0M,
                Nch = new List<TPCabVo>
                {
                    new TPCabVo { rpd=dt, cd="1",      nm=Lang.Text("Оклад","Оклад"), time=new TPCabTimeSheetDH { days=0, hours=0.0M },     summ = 9000.0M, hint_exists = false, rcd = 0 },
                    new TPCabVo { rpd=dt, cd="10",     nm=Lang.Text("Ранг","Ранг"),summ=200.0M, time=new TPCabTimeSheetDH { days=21, hours=0.0M }, hint_exists = false, rcd = 0 },
                    new TPCabVo { rpd=dt, cd="11",     nm=Lang.Text("Надбавка за вислугу років державних службовців","Надбавка за выслугу лет государственных служащих"),time=new TPCabTimeSheetDH { days=21, hours=0.0M },summ=4500.0M, hint_exists = false, rcd = 0 },
                    new TPCabVo { rpd=dt, cd="15",     nm=Lang.Text("Надбавка за інтенсивність праці","Надбавка за интенсивность труда"),summ=0.0M,time=new TPCabTimeSheetDH { days=21, hours=0.0M }, hint_exists = false, rcd = 0 },
                    new TPCabVo { rpd=dt, cd="40",     nm=Lang.Text("Щорічна відпустка","Ежегодный отпуск"),time=new TPCabTimeSheetDH { days=3, hours=0.0M }, summ=2404.66M, hint_exists = false, rcd = 0 },
                    new TPCabVo { rpd=dt, cd="40",     nm=Lang.Text("Щорічна відпустка","Ежегодный отпуск"),time=new TPCabTimeSheetDH { days=29, hours=0.0M }, summ=-1891.66M, hint_exists = false, rcd = 0 },
                    new TPCabVo { rpd=dt, cd="40",     nm=Lang.Text("Щорічна відпустка","Ежегодный отпуск"),time=new TPCabTimeSheetDH { days=3, hours=0.0M }, summ=1891.66M, hint_exists = false, rcd = 0 },
                    new TPCabVo { rpd=dt, cd="40",     nm=Lang.Text("Щорічна відпустка","Ежегодный отпуск"),time=new TPCabTimeSheetDH { days=3, hours=0.0M }, summ=-2404.66M, hint_exists = false, rcd = 0 },
                    new TPCabVo { rpd=dt, cd="40",     nm=Lang.Text("Щорічна відпустка","Ежегодный отпуск"),time=new TPCabTimeSheetDH { days=3, hours=0.0M }, summ=2404.66M, hint_exists = false, rcd = 0 },
                    new TPCabVo { rpd=dt, cd="40",     nm=Lang.Text("Щорічна відпустка","Ежегодный отпуск"),time=new TPCabTimeSheetDH { days=29, hours=0.0M }, summ=-1891.66M, hint_exists = false, rcd = 0 },
                    new TPCabVo { rpd=dt, cd="40",     nm=Lang.Text("Щорічна відпустка","Ежегодный отпуск"),time=new TPCabTimeSheetDH { days=3, hours=0.0M }, summ=1891.66M, hint_exists = false, rcd = 0 },
                    new TPCabVo { rpd=dt, cd="40",     nm=Lang.Text("Щорічна відпустка","Ежегодный отпуск"),time=new TPCabTimeSheetDH { days=3, hours=0.0M }, summ=-2404.66M, hint_exists = false, rcd = 0 }
                },
                Udr = new List<TPCabVo>
                {
                    new TPCabVo { rpd=dt, cd="200",    nm=Lang.Text("Податок з доходів фіз.осіб","Налог с доходов физ.лиц"),time=new TPCabTimeSheetDH { days=0, hours=0.0M },  summ=-1444.72M, hint_exists = false, rcd = 0 },
                    new TPCabVo { rpd=dt, cd="200",    nm=Lang.Text("Податок з доходів фіз.осіб","Налог с доходов физ.лиц"),time=new TPCabTimeSheetDH { days=0, hours=0.0M }, summ=1362.0M, hint_exists = false, rcd = 0 },
                    new TPCabVo { rpd=dt, cd="200",    nm=Lang.Text("Податок з доходів фіз.осіб","Налог с доходов физ.лиц"),time=new TPCabTimeSheetDH { days=0, hours=0.0M }, summ=369.36M, hint_exists = false, rcd = 0 },
                    new TPCabVo { rpd=dt, cd="200",    nm=Lang.Text("Податок з доходів фіз.осіб","Налог с доходов физ.лиц"),time=new TPCabTimeSheetDH { days=0, hours=0.0M }, summ=2756.48M, hint_exists = false, rcd = 0 },
                    new TPCabVo { rpd=dt, cd="201",    nm=Lang.Text("Військовий збір","Военный сбор"),time=new TPCabTimeSheetDH { days=0, hours=0.0M },  summ=281.17M, hint_exists = false, rcd = 0 },
                    new TPCabVo { rpd=dt, cd="201",    nm=Lang.Text("Військовий збір","Военный сбор"),time=new TPCabTimeSheetDH { days=0, hours=0.0M }, summ=-75.67M, hint_exists = false, rcd = 0 },
                    new TPCabVo { rpd=dt, cd="201",    nm=Lang.Text("Військовий збір","Военный сбор"),time=new TPCabTimeSheetDH { days=0, hours=0.0M }, summ=113.5M, hint_exists = false, rcd = 0 },
                    new TPCabVo { rpd=dt, cd="201",    nm=Lang.Text("Військовий збір","Военный сбор"),time=new TPCabTimeSheetDH { days=0, hours=0.0M }, summ=-65.41M, hint_exists = false, rcd = 0 },
                    new TPCabVo { rpd=dt, cd="308",    nm=Lang.Text("Перераховано на р/р","Пересчитанной на р/с"),time=new TPCabTimeSheetDH { days=0, hours=0.0M }, summ=6091.15M, hint_exists = false, rcd = 0 },
                    new TPCabVo { rpd=dt, cd="308",    nm=Lang.Text("Перераховано на р/р","Пересчитанной на р/с"),time=new TPCabTimeSheetDH { days=0, hours=0.0M }, summ=4328.0M, hint_exists = false, rcd = 0 },
                    new TPCabVo { rpd=dt, cd="308",    nm=Lang.Text("Перераховано на р/р","Пересчитанной на р/с"),time=new TPCabTimeSheetDH { days=0, hours=0.0M }, summ=3190.36M, hint_exists = false, rcd = 0 }
                }
            };
        }

        /// <summary>
        /// Two monthly timesheets, June and July 2018, plus totals across both. Worked days are 20
        /// + 22 = 42, and worked hours are 159 + 176 = 335.
        /// </summary>
        public TPCabTimeSheet TimeSheet()
        {
            // The TsNDH totals follow from the two vos arrays. June and July each have nine slots
            // with vo -3, giving 18 weekend days, and June holds the only vo -2 slot, giving 1
            // holiday. Both months have plan equal to fact and cdste 1. Business, evening, night,
            // overtime, holidays and weekend time are zero, as is every cnt_ counter, so the
            // sheets carry only ordinary working time.
            return new TPCabTimeSheet
            {
                TsNDH = new List<TPCabTimeSheetNDH>
                {
                    new TPCabTimeSheetNDH{ nm=       Lang.Text("Відпрацьованих","Отработанных"), days=42, hours=335.0M },
                    new TPCabTimeSheetNDH{ nm=       Lang.Text("Вихідних","Выходных"), days=18, hours=143.55M },
                    new TPCabTimeSheetNDH{ nm=       Lang.Text("Святкових","Праздничных"), days=1, hours=7.95M }
                },
                TsInfo = new List<TPCabTimeSheetInfo>
                {
                    new TPCabTimeSheetInfo
                    {
                        // vos has exactly 31 slots, one per calendar day, starting from the 1st.
                        // June has only 30 days, so its 31st slot is a filler with vo 0 and an
                        // empty show string. June's plan of 159 hours is 19 full days of 8 hours
                        // plus one 7-hour day, followed by a holiday marked "С ". Weekends use vo
                        // -3 with blank show text. Working days use vo 1, shift 1 and show the
                        // hours to two decimals. July is 22 working days of 8 hours, which gives
                        // 176.
                        tn                   = 10156,
                        pd                   = new DateTime(2018, 6, 1),
                        cdste                = 1,
                        plan                 = new TPCabTimeSheetDH{days = 20, hours = 159},
                        fact                 = new TPCabTimeSheetDH{days = 20, hours = 159},

                        business             = new TPCabTimeSheetDH{days = 0, hours = 0},
                        evening              = new TPCabTimeSheetDH{days = 0, hours = 0},
                        night                = new TPCabTimeSheetDH{days = 0, hours = 0},

                        overtime             = new TPCabTimeSheetDH{days = 0, hours = 0},

                        holidays             = new TPCabTimeSheetDH{days = 0, hours = 0},
                        weekend              = new TPCabTimeSheetDH { days = 0, hours = 0 },

                        cnt_paydays          = 0,
                        cnt_nopaydays        = 0,
                        cnt_childbirthdays   = 0,
                        cnt_studydays        = 0,
                        cnt_illdays          = 0,

                        vos                  = new TPCabTimeSheetVoDH[31] 
                                              {
                                                new TPCabTimeSheetVoDH {vo = 1, nm = Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show = "8.00"},
                                                new TPCabTimeSheetVoDH {vo = -3, nm = Lang.Text("Вихідних","Выходных"), hours = 0, shift = 0, show = "  "},
                                                new TPCabTimeSheetVoDH {vo = -3, nm = Lang.Text("Вихідних","Выходных"), hours = 0, shift = 0, show = "  "},
                                                new TPCabTimeSheetVoDH {vo = 1, nm = Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show = "8.00"},
                                                new TPCabTimeSheetVoDH {vo = 1, nm = Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show = "8.00"},
                                                new TPCabTimeSheetVoDH {vo = 1, nm = Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show = "8.00"},
                                                new TPCabTimeSheetVoDH {vo = 1, nm = Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show = "8.00"},
                                                new TPCabTimeSheetVoDH {vo = 1, nm = Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show = "8.00"},
                                                new TPCabTimeSheetVoDH {vo = -3, nm = Lang.Text("Вихідних","Выходных"), hours = 0, shift = 0, show = "  "},
                                                new TPCabTimeSheetVoDH {vo = -3, nm = Lang.Text("Вихідних","Выходных"), hours = 0, shift = 0, show = "  "},
                                                new TPCabTimeSheetVoDH {vo = 1, nm = Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show = "8.00"},
                                                new TPCabTimeSheetVoDH {vo = 1, nm = Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show = "8.00"},
                                                new TPCabTimeSheetVoDH {vo = 1, nm = Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show = "8.00"},
                                                new TPCabTimeSheetVoDH {vo = 1, nm = Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show = "8.00"},
                                                new TPCabTimeSheetVoDH {vo = 1, nm = Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show = "8.00"},
                                                new TPCabTimeSheetVoDH {vo = -3, nm = Lang.Text("Вихідних","Выходных"), hours = 0, shift = 0, show = "  "},
                                                new TPCabTimeSheetVoDH {vo = -3, nm = Lang.Text("Вихідних","Выходных"), hours = 0, shift = 0, show = "  "},
                                                new TPCabTimeSheetVoDH {vo = 1, nm = Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show = "8.00"},
                                                new TPCabTimeSheetVoDH {vo = 1, nm = Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show = "8.00"},
                                                new TPCabTimeSheetVoDH {vo = 1, nm = Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show = "8.00"},
                                                new TPCabTimeSheetVoDH {vo = 1, nm = Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show = "8.00"},
                                                new TPCabTimeSheetVoDH {vo = 1, nm = Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show = "8.00"},
                                                new TPCabTimeSheetVoDH {vo = 1, nm = Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show = "8.00"},
                                                new TPCabTimeSheetVoDH {vo = -3, nm = Lang.Text("Вихідних","Выходных"), hours = 0, shift = 0, show = "  "},
                                                new TPCabTimeSheetVoDH {vo = 1, nm = Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show = "8.00"},
                                                new TPCabTimeSheetVoDH {vo = 1, nm = Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show = "8.00"},
                                                new TPCabTimeSheetVoDH {vo = 1, nm = Lang.Text("Оклад","Оклад"), hours = 7, shift = 1, show = "7.00"},
                                                new TPCabTimeSheetVoDH {vo = -2, nm = Lang.Text("Святкових","Праздничных"), hours = 0, shift = 0, show = "С "},
                                                new TPCabTimeSheetVoDH {vo = -3, nm = Lang.Text("Вихідних","Выходных"), hours = 0, shift = 0, show = "  "},
                                                new TPCabTimeSheetVoDH {vo = -3, nm = Lang.Text("Вихідних","Выходных"), hours = 0, shift = 0, show = "  "},
                                                new TPCabTimeSheetVoDH {vo = 0, nm = Lang.Text("Невизначених","Неопределенных"), hours = 0, shift = 0, show = ""}
                                              }
                    },
                    new TPCabTimeSheetInfo
                    {
                        tn                 = 10156,
                        pd                 = new DateTime(2018, 7, 1),
                        cdste              = 1,
                        plan               = new TPCabTimeSheetDH{days = 22, hours = 176},
                        fact               = new TPCabTimeSheetDH{days = 22, hours = 176},

                        business           = new TPCabTimeSheetDH{days = 0, hours = 0},
                        evening            = new TPCabTimeSheetDH{days = 0, hours = 0},
                        night              = new TPCabTimeSheetDH{days = 0, hours = 0},

                        overtime           = new TPCabTimeSheetDH{days = 0, hours = 0},

                        holidays           = new TPCabTimeSheetDH{days = 0, hours = 0},
                        weekend            = new TPCabTimeSheetDH { days = 0, hours = 0 },

                        cnt_paydays        = 0,
                        cnt_nopaydays      = 0,
                        cnt_childbirthdays = 0,
                        cnt_studydays      = 0,
                        cnt_illdays        = 0,

                        vos                = new TPCabTimeSheetVoDH[31]
                                           {
                                             new TPCabTimeSheetVoDH { vo=  -3, nm=Lang.Text("Вихідних","Выходных"), hours = 0, shift = 0, show="  " },
                                             new TPCabTimeSheetVoDH { vo=  1, nm =Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show="8.00" },
                                             new TPCabTimeSheetVoDH { vo=  1, nm =Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show="8.00" },
                                             new TPCabTimeSheetVoDH { vo=  1, nm =Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show="8.00" },
                                             new TPCabTimeSheetVoDH { vo=  1, nm =Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show="8.00" },
                                             new TPCabTimeSheetVoDH { vo=  1, nm =Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show="8.00" },
                                             new TPCabTimeSheetVoDH { vo=  -3, nm=Lang.Text("Вихідних","Выходных"), hours = 0, shift = 0, show="  " },
                                             new TPCabTimeSheetVoDH { vo=  -3, nm=Lang.Text("Вихідних","Выходных"), hours = 0, shift = 0, show="  " },
                                             new TPCabTimeSheetVoDH { vo=  1, nm =Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show="8.00" },
                                             new TPCabTimeSheetVoDH { vo=  1, nm =Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show="8.00" },
                                             new TPCabTimeSheetVoDH { vo=  1, nm =Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show="8.00" },
                                             new TPCabTimeSheetVoDH { vo=  1, nm =Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show="8.00" },
                                             new TPCabTimeSheetVoDH { vo=  1, nm =Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show="8.00" },
                                             new TPCabTimeSheetVoDH { vo=  -3, nm=Lang.Text("Вихідних","Выходных"), hours = 0, shift = 0, show="  " },
                                             new TPCabTimeSheetVoDH { vo=  -3, nm=Lang.Text("Вихідних","Выходных"), hours = 0, shift = 0, show="  " },
                                             new TPCabTimeSheetVoDH { vo=  1, nm =Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show="8.00" },
                                             new TPCabTimeSheetVoDH { vo=  1, nm =Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show="8.00" },
                                             new TPCabTimeSheetVoDH { vo=  1, nm =Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show="8.00" },
                                             new TPCabTimeSheetVoDH { vo=  1, nm =Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show="8.00" },
                                             new TPCabTimeSheetVoDH { vo=  1, nm =Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show="8.00" },
                                             new TPCabTimeSheetVoDH { vo=  -3, nm=Lang.Text("Вихідних","Выходных"), hours = 0, shift = 0, show="  " },
                                             new TPCabTimeSheetVoDH { vo=  -3, nm=Lang.Text("Вихідних","Выходных"), hours = 0, shift = 0, show="  " },
                                             new TPCabTimeSheetVoDH { vo=  1, nm =Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show="8.00" },
                                             new TPCabTimeSheetVoDH { vo=  1, nm =Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show="8.00" },
                                             new TPCabTimeSheetVoDH { vo=  1, nm =Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show="8.00" },
                                             new TPCabTimeSheetVoDH { vo=  1, nm =Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show="8.00" },
                                             new TPCabTimeSheetVoDH { vo=  1, nm =Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show="8.00" },
                                             new TPCabTimeSheetVoDH { vo=  -3, nm=Lang.Text("Вихідних","Выходных"), hours = 0, shift = 0, show="  " },
                                             new TPCabTimeSheetVoDH { vo=  -3, nm=Lang.Text("Вихідних","Выходных"), hours = 0, shift = 0, show="  " },
                                             new TPCabTimeSheetVoDH { vo=  1, nm =Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show="8.00" },
                                             new TPCabTimeSheetVoDH { vo=  1, nm =Lang.Text("Оклад","Оклад"), hours = 8, shift = 1, show="8.00" }
                                           }
                    }
                }
            };
        }

        /// <summary>
        /// Personnel orders listed newest first by dt_beg. For every entry, bookmark equals the
        /// numeric value of num. GetDemoData passes bookmark, dt_beg and salary on to
        /// GetOrderDetail, so those three fields decide what each detail entry shows. The rank text
        /// in this list always ends in "2016", whatever the order date.
        /// </summary>
        public TPCabOrdersInfo Orders()
        {
            // All twenty orders share subdiv, dolg, wrk_graph 5x8, pay_sys, cnt_rate 1.0,
            // discharge 0 and phase_mode 0. Bookmarks fall by one from 3356 to 3338. The last
            // order jumps to 2442 and is the only one with det_mask 1577783 and salary 0; the
            // others have 3072. Going down the list, salary only stays level or falls, from 9000
            // to 277 at 3338, with 2088 repeated on orders 3351 to 3347. The @ in @Lang.Text on
            // order 3348 is the C# verbatim identifier prefix and calls the same method.
            var ordersInfo = new TPCabOrdersInfo()
            {
                orders = new List<TPCabOrder>
                {
                    new TPCabOrder
                    {
                        // Each order uses the same dt for dt_beg and dt. The detail built from it
                        // repeats that pattern.
                        rcd         = 0,
                        dt_beg      = new DateTime(2018, 01, 01),
                        dt          = new DateTime(2018, 01, 01),
                        num         = "3356",
                        det_mask    = 3072,
                        subdiv_cd   = "01180201", subdiv_nm = "01180201",
                        dolg        = Lang.Text("Керівник","Руководитель"),
                        discharge   = 0,
                        rank        = Lang.Text("Ранг","Ранг")+" "+"9"+" "+"2016", colonelcy = null, title = null,
                        wrk_graph   = "5x8",
                        phase_mode  = 0,
                        pay_sys     = Lang.Text("Оклад","Оклад"),
                        salary      = 9000.0M,
                        cnt_rate    = 1.0M,
                        html_exists = false,
                        bookmark    = 3356
                    },
                    new TPCabOrder
                    {
                        rcd         = 0,
                        dt_beg      = new DateTime(2017, 01, 01),
                        dt          = new DateTime(2017, 01, 01),
                        num         = "3355",
                        det_mask    = 3072,
                        subdiv_cd   = "01180201", subdiv_nm = "01180201",
                        dolg        = Lang.Text("Керівник","Руководитель"),
                        discharge   = 0,
                        rank        = Lang.Text("Ранг","Ранг")+" "+"9"+" "+"2016", colonelcy = null, title = null,
                        wrk_graph   = "5x8",
                        phase_mode  = 0,
                        pay_sys     = Lang.Text("Оклад","Оклад"),
                        salary      = 7080.0M,
                        cnt_rate    = 1.0M,
                        html_exists = false,
                        bookmark    = 3355
                    },
                    new TPCabOrder
                    {
                        rcd         = 0,
                        dt_beg      = new DateTime(2016, 05, 01),
                        dt          = new DateTime(2016, 05, 01),
                        num         = "3354",
                        det_mask    = 3072,
                        subdiv_cd   = "01180201", subdiv_nm = "01180201",
                        dolg        = Lang.Text("Керівник","Руководитель"),
                        discharge   = 0,
                        rank        = Lang.Text("Ранг","Ранг")+" "+"9"+" "+"2016", colonelcy = null, title = null,
                        wrk_graph   = "5x8",
                        phase_mode  = 0,
                        pay_sys     = Lang.Text("Оклад","Оклад"),
                        salary      = 4308.0M,
                        cnt_rate    = 1.0M,
                        html_exists = false,
                        bookmark    = 3354
                    },
                    new TPCabOrder
                    {
                        rcd         = 0,
                        dt_beg      = new DateTime(2015, 11, 01),
                        dt          = new DateTime(2015, 11, 01),
                        num         = "3353",
                        det_mask    = 3072,
                        subdiv_cd   = "01180201", subdiv_nm = "01180201",
                        dolg        = Lang.Text("Керівник","Руководитель"),
                        discharge   = 0,
                        rank        = Lang.Text("Ранг","Ранг")+" "+"9"+" "+"2016", colonelcy = null, title = null,
                        wrk_graph   = "5x8",
                        phase_mode  = 0,
                        pay_sys     = Lang.Text("Оклад","Оклад"),
                        salary      = 2665.0M,
                        cnt_rate    = 1.0M,
                        html_exists = false,
                        bookmark    = 3353
                    },
                    new TPCabOrder
                    {
                        rcd         = 0,
                        dt_beg      = new DateTime(2015, 09, 04),
                        dt          = new DateTime(2015, 09, 04),
                        num         = "3352",
                        det_mask    = 3072,
                        subdiv_cd   = "01180201", subdiv_nm = "01180201",
                        dolg        = Lang.Text("Керівник","Руководитель"),
                        discharge   = 0,
                        rank        = Lang.Text("Ранг","Ранг")+" "+"9"+" "+"2016", colonelcy = null, title = null,
                        wrk_graph   = "5x8",
                        phase_mode  = 0,
                        pay_sys     = Lang.Text("Оклад","Оклад"),
                        salary      = 2132.0M,
                        cnt_rate    = 1.0M,
                        html_exists = false,
                        bookmark    = 3352
                    },
                    new TPCabOrder
                    {
                        rcd         = 0,
                        dt_beg      = new DateTime(2014, 11, 13),
                        dt          = new DateTime(2014, 11, 13),
                        num         = "3351",
                        det_mask    = 3072,
                        subdiv_cd   = "01180201", subdiv_nm = "01180201",
                        dolg        = Lang.Text("Керівник","Руководитель"),
                        discharge   = 0,
                        rank        = Lang.Text("Ранг","Ранг")+" "+"9"+" "+"2016", colonelcy = null, title = null,
                        wrk_graph   = "5x8",
                        phase_mode  = 0,
                        pay_sys     = Lang.Text("Оклад","Оклад"),
                        salary      = 2088.0M,
                        cnt_rate    = 1.0M,
                        html_exists = false,
                        bookmark    = 3351
                    },
                    new TPCabOrder
                    {
                        rcd         = 0,
                        dt_beg      = new DateTime(2014, 09, 22),
                        dt          = new DateTime(2014, 09, 22),
                        num         = "3350",
                        det_mask    = 3072,
                        subdiv_cd   = "01180201", subdiv_nm = "01180201",
                        dolg        = Lang.Text("Керівник","Руководитель"),
                        discharge   = 0,
                        rank        = Lang.Text("Ранг","Ранг")+" "+"9"+" "+"2016", colonelcy = null, title = null,
                        wrk_graph   = "5x8",
                        phase_mode  = 0,
                        pay_sys     = Lang.Text("Оклад","Оклад"),
                        salary      = 2088.0M,
                        cnt_rate    = 1.0M,
                        html_exists = false,
                        bookmark    = 3350
                    },
                    new TPCabOrder
                    {
                        rcd         = 0,
                        dt_beg      = new DateTime(2012, 11, 14),
                        dt          = new DateTime(2012, 11, 14),
                        num         = "3349",
                        det_mask    = 3072,
                        subdiv_cd   = "01180201", subdiv_nm = "01180201",
                        dolg        = Lang.Text("Керівник","Руководитель"),
                        discharge   = 0,
                        rank        = Lang.Text("Ранг","Ранг")+" "+"9"+" "+"2016", colonelcy = null, title = null,
                        wrk_graph   = "5x8",
                        phase_mode  = 0,
                        pay_sys     = Lang.Text("Оклад","Оклад"),
                        salary      = 2088.0M,
                        cnt_rate    = 1.0M,
                        html_exists = false,
                        bookmark    = 3349
                    },
                    new TPCabOrder
                    {
                        rcd         = 0,
                        dt_beg      = new DateTime(2011, 05, 20),
                        dt          = new DateTime(2011, 05, 20),
                        num         = "3348",
                        det_mask    = 3072,
                        subdiv_cd   = "01180201", subdiv_nm = "01180201",
                        dolg        = @Lang.Text("Керівник","Руководитель"),
                        discharge   = 0,
                        rank        = @Lang.Text("Ранг","Ранг")+" "+"9"+" "+"2016", colonelcy = null, title = null,
                        wrk_graph   = "5x8",
                        phase_mode  = 0,
                        pay_sys     = Lang.Text("Оклад","Оклад"),
                        salary      = 2088.0M,
                        cnt_rate    = 1.0M,
                        html_exists = false,
                        bookmark    = 3348
                    },
                    new TPCabOrder
                    {
                        rcd         = 0,
                        dt_beg      = new DateTime(2008, 02, 01),
                        dt          = new DateTime(2008, 02, 01),
                        num         = "3347",
                        det_mask    = 3072,
                        subdiv_cd   = "01180201", subdiv_nm = "01180201",
                        dolg        = Lang.Text("Керівник","Руководитель"),
                        discharge   = 0,
                        rank        = Lang.Text("Ранг","Ранг")+" "+"9"+" "+"2016", colonelcy = null, title = null,
                        wrk_graph   = "5x8",
                        phase_mode  = 0,
                        pay_sys     = Lang.Text("Оклад","Оклад"),
                        salary      = 2088.0M,
                        cnt_rate    = 1.0M,
                        html_exists = false,
                        bookmark    = 3347
                    },
                    new TPCabOrder
                    {
                        rcd         = 0,
                        dt_beg      = new DateTime(2007, 11, 02),
                        dt          = new DateTime(2007, 11, 02),
                        num         = "3346",
                        det_mask    = 3072,
                        subdiv_cd   = "01180201", subdiv_nm = "01180201",
                        dolg        = Lang.Text("Керівник","Руководитель"),
                        discharge   = 0,
                        rank        = Lang.Text("Ранг","Ранг")+" "+"9"+" "+"2016", colonelcy = null, title = null,
                        wrk_graph   = "5x8",
                        phase_mode  = 0,
                        pay_sys     = Lang.Text("Оклад","Оклад"),
                        salary      = 1440.0M,
                        cnt_rate    = 1.0M,
                        html_exists = false,
                        bookmark    = 3346
                    },
                    new TPCabOrder
                    {
                        rcd         = 0,
                        dt_beg      = new DateTime(2007, 05, 01),
                        dt          = new DateTime(2007, 05, 01),
                        num         = "3345",
                        det_mask    = 3072,
                        subdiv_cd   = "01180201", subdiv_nm = "01180201",
                        dolg        = Lang.Text("Керівник","Руководитель"),
                        discharge   = 0,
                        rank        = Lang.Text("Ранг","Ранг")+" "+"9"+" "+"2016", colonelcy = null, title = null,
                        wrk_graph   = "5x8",
                        phase_mode  = 0,
                        pay_sys     = Lang.Text("Оклад","Оклад"),
                        salary      = 1440.0M,
                        cnt_rate    = 1.0M,
                        html_exists = false,
                        bookmark    = 3345
                    },
                    new TPCabOrder
                    {
                        rcd         = 0,
                        dt_beg      = new DateTime(2006, 04, 01),
                        dt          = new DateTime(2006, 04, 01),
                        num         = "3344",
                        det_mask    = 3072,
                        subdiv_cd   = "01180201", subdiv_nm = "01180201",
                        dolg        = Lang.Text("Керівник","Руководитель"),
                        discharge   = 0,
                        rank        = Lang.Text("Ранг","Ранг")+" "+"9"+" "+"2016", colonelcy = null, title = null,
                        wrk_graph   = "5x8",
                        phase_mode  = 0,
                        pay_sys     = Lang.Text("Оклад","Оклад"),
                        salary      = 1320.0M,
                        cnt_rate    = 1.0M,
                        html_exists = false,
                        bookmark    = 3344
                    },
                    new TPCabOrder
                    {
                        rcd         = 0,
                        dt_beg      = new DateTime(2006, 02, 20),
                        dt          = new DateTime(2006, 02, 20),
                        num         = "3343",
                        det_mask    = 3072,
                        subdiv_cd   = "01180201", subdiv_nm = "01180201",
                        dolg        = Lang.Text("Керівник","Руководитель"),
                        discharge   = 0,
                        rank        = Lang.Text("Ранг","Ранг")+" "+"9"+" "+"2016", colonelcy = null, title = null,
                        wrk_graph   = "5x8",
                        phase_mode  = 0,
                        pay_sys     = Lang.Text("Оклад","Оклад"),
                        salary      = 448.0M,
                        cnt_rate    = 1.0M,
                        html_exists = false,
                        bookmark    = 3343
                    },
                    new TPCabOrder
                    {
                        rcd         = 0,
                        dt_beg      = new DateTime(2005, 08, 01),
                        dt          = new DateTime(2005, 08, 01),
                        num         = "3342",
                        det_mask    = 3072,
                        subdiv_cd   = "01180201", subdiv_nm = "01180201",
                        dolg        = Lang.Text("Керівник","Руководитель"),
                        discharge   = 0,
                        rank        = Lang.Text("Ранг","Ранг")+" "+"9"+" "+"2016", colonelcy = null, title = null,
                        wrk_graph   = "5x8",
                        phase_mode  = 0,
                        pay_sys     = Lang.Text("Оклад","Оклад"),
                        salary      = 433.0M,
                        cnt_rate    = 1.0M,
                        html_exists = false,
                        bookmark    = 3342
                    },
                    new TPCabOrder
                    {
                        rcd         = 0,
                        dt_beg      = new DateTime(2005, 01, 01),
                        dt          = new DateTime(2005, 01, 01),
                        num         = "3341",
                        det_mask    = 3072,
                        subdiv_cd   = "01180201", subdiv_nm = "01180201",
                        dolg        = Lang.Text("Керівник","Руководитель"),
                        discharge   = 0,
                        rank        = Lang.Text("Ранг","Ранг")+" "+"9"+" "+"2016", colonelcy = null, title = null,
                        wrk_graph   = "5x8",
                        phase_mode  = 0,
                        pay_sys     = Lang.Text("Оклад","Оклад"),
                        salary      = 433.0M,
                        cnt_rate    = 1.0M,
                        html_exists = false,
                        bookmark    = 3341
                    },
                    new TPCabOrder
                    {
                        rcd         = 0,
                        dt_beg      = new DateTime(2004, 11, 01),
                        dt          = new DateTime(2004, 11, 01),
                        num         = "3340",
                        det_mask    = 3072,
                        subdiv_cd   = "01180201", subdiv_nm = "01180201",
                        dolg        = Lang.Text("Керівник","Руководитель"),
                        discharge   = 0,
                        rank        = Lang.Text("Ранг","Ранг")+" "+"9"+" "+"2016", colonelcy = null, title = null,
                        wrk_graph   = "5x8",
                        phase_mode  = 0,
                        pay_sys     = Lang.Text("Оклад","Оклад"),
                        salary      = 392.0M,
                        cnt_rate    = 1.0M,
                        html_exists = false,
                        bookmark    = 3340
                    },
                    new TPCabOrder
                    {
                        rcd         = 0,
                        dt_beg      = new DateTime(2004, 09, 10),
                        dt          = new DateTime(2004, 09, 10),
                        num         = "3339",
                        det_mask    = 3072,
                        subdiv_cd   = "01180201", subdiv_nm = "01180201",
                        dolg        = Lang.Text("Керівник","Руководитель"),
                        discharge   = 0,
                        rank        = Lang.Text("Ранг","Ранг")+" "+"9"+" "+"2016", colonelcy = null, title = null,
                        wrk_graph   = "5x8",
                        phase_mode  = 0,
                        pay_sys     = Lang.Text("Оклад","Оклад"),
                        salary      = 306.0M,
                        cnt_rate    = 1.0M,
                        html_exists = false,
                        bookmark    = 3339
                    },
                    new TPCabOrder
                    {
                        rcd         = 0,
                        dt_beg      = new DateTime(2004, 08, 05),
                        dt          = new DateTime(2004, 08, 05),
                        num         = "3338",
                        det_mask    = 3072,
                        subdiv_cd   = "01180201", subdiv_nm = "01180201",
                        dolg        = Lang.Text("Керівник","Руководитель"),
                        discharge   = 0,
                        rank        = Lang.Text("Ранг","Ранг")+" "+"9"+" "+"2016", colonelcy = null, title = null,
                        wrk_graph   = "5x8",
                        phase_mode  = 0,
                        pay_sys     = Lang.Text("Оклад","Оклад"),
                        salary      = 277.0M,
                        cnt_rate    = 1.0M,
                        html_exists = false,
                        bookmark    = 3338
                    },
                    new TPCabOrder
                    {
                        rcd         = 0,
                        dt_beg      = new DateTime(2004, 08, 01),
                        dt          = new DateTime(2004, 08, 01),
                        num         = "2442",
                        det_mask    = 1577783,
                        subdiv_cd   = "01180201", subdiv_nm = "01180201",
                        dolg        = Lang.Text("Керівник","Руководитель"),
                        discharge   = 0,
                        rank        = Lang.Text("Ранг","Ранг")+" "+"9"+" "+"2016", colonelcy = null, title = null,
                        wrk_graph   = "5x8",
                        phase_mode  = 0,
                        pay_sys     = Lang.Text("Оклад","Оклад"),
                        salary      = 0.0M,
                        cnt_rate    = 1.0M,
                        html_exists = false,
                        bookmark    = 2442
                    }
                },
                rewards  = new List<TPCabReward>(),
                penaltis = new List<TPCabPenalty>()
            };
            // rewards and penaltis are empty lists rather than null, so consumers can iterate them
            // without checks.
            return ordersInfo;
        }

        /// <summary>
        /// Rebuilds an order from the three values supplied by GetDemoData; every other field is
        /// fixed. num is always empty here. The rank year comes from dt, so a 2014 order shows
        /// 2014, while the list entry shows 2016.
        /// </summary>
        public TPCabOrder GetOrderDetail(long bookmark, DateTime dt, decimal salary)
        {
            // No lookup happens: the three arguments are copied into a new order and everything
            // else is literal. Any bookmark, even one that Orders does not contain, therefore
            // yields a complete order. For example, bookmark 3353 with dt 2015-11-01 and salary
            // 2665 gives dt_beg and dt of that day, salary 2665 and a rank ending in "9 2015". dt
            // fills both dt_beg and dt, so the two are always equal in a detail.
            return new TPCabOrder()
            {
                rcd = 0,
                dt_beg = dt,
                dt = dt,
                num = "",
                det_mask = 3072,
                subdiv_cd = "01180201"
                ,
                subdiv_nm = "01180201",
                dolg = Lang.Text("Керівник", "Руководитель"),
                discharge = 0,
                rank = Lang.Text("Ранг", "Ранг") + " " + "9" + " " + dt.Year.ToString(),
                colonelcy = null,
                title = null,
                wrk_graph = "5x8",
                phase_mode = 0,
                pay_sys = Lang.Text("Оклад", "Оклад"),
                salary = salary,
                cnt_rate = 1.0M,
                html_exists = false,
                bookmark = bookmark
            };
        }



        /// <summary>
        /// Vacation data. The used periods are relative to the current date, so the serialized
        /// result changes from month to month. Days 1–6 and 10–15 exist in every month, so these
        /// DateTime constructions cannot fail on short months. The balances and planned orders use
        /// fixed dates.
        /// </summary>
        public TPCabVacationInfo Vacation()
        {
            // Amounts for the two planned vacation orders: 3200 for the 14-day main leave and 1070
            // for the 4-day creative leave.
            int sum1 = 3200;
            // Both amounts are whole-number int locals that are read only by the orders list
            // below. The two planned orders therefore carry exactly 3200 and 1070 with no
            // fractional part. Changing an order's amount means changing these values.
            int sum2 = 1070;
            // Each AddMonths call reads DateTime.Now again, while the day of the month stays a
            // literal. Run in March, the first used period is 10 to 15 February and the second 1
            // to 6 January of the same year. Run in January, the offsets roll back into December
            // and November of the previous year. Both balances have cnt_unuseddays equal to
            // cnt_restdays, and the planned orders have cnt_days of 14 and 4.
            return new TPCabVacationInfo
            {
                used = new List<TPCabVacationUsed>
                {
                    new TPCabVacationUsed{ dt_beg=new DateTime(DateTime.Now.AddMonths(-1).Year, DateTime.Now.AddMonths(-1).Month, 10), dt_end=new DateTime(DateTime.Now.AddMonths(-1).Year, DateTime.Now.AddMonths(-1).Month, 15) },
                    new TPCabVacationUsed{ dt_beg=new DateTime(DateTime.Now.AddMonths(-2).Year, DateTime.Now.AddMonths(-2).Month, 01), dt_end=new DateTime(DateTime.Now.AddMonths(-2).Year, DateTime.Now.AddMonths(-2).Month, 06)                   }
                },
                balance = new List<TPCabVacationBalance>
                {
                    new TPCabVacationBalance
                    {
                        // cnt_restdays = cnt_plandays - cnt_useddays - cnt_compensdays. For the
                        // 2018 balance that is 30 - 10 - 0 = 20.
                        dt_calc        = new DateTime(2019, 11, 15), dt_beg = new DateTime(2019, 11, 16), dt_end = new DateTime(2019, 11, 15),
                        vo_cd          = "40",
                        nm             = Lang.Text("Щорічна відпустка","Ежегодный отпуск"),
                        cnt_plandays   = 30, cnt_useddays   = 0 , cnt_compensdays = 0 , cnt_unuseddays = 30, cnt_restdays   = 30
                    },
                    new TPCabVacationBalance
                    {
                        dt_calc        = new DateTime(2018, 09, 15), dt_beg = new DateTime(2018, 09, 16), dt_end = new DateTime(2018, 09, 15),
                        vo_cd          = "40",
                        nm             = Lang.Text("Щорічна відпустка","Ежегодный отпуск"),
                        cnt_plandays   = 30, cnt_useddays   = 10, cnt_compensdays = 0 , cnt_unuseddays = 20, cnt_restdays   = 20
                    }
                },
                orders = new List<TPCabVacationOrder>
                {
                    new TPCabVacationOrder { nm= Lang.Text("Основна відпустка","Основной отпуск")   , pd_beg=new DateTime(2019, 03, 10), dt_beg=new DateTime(2019, 07, 10), dt_end=new DateTime(2019, 07, 24), cnt_days=14, sum = sum1 },
                    new TPCabVacationOrder { nm= Lang.Text("Творча відпустка","Творческий отпуск"), pd_beg=new DateTime(2019, 04, 18), dt_beg=new DateTime(2019, 09, 10), dt_end=new DateTime(2019, 09, 14), cnt_days=4 , sum = sum2 },
                }
            };
        }

        /// <summary>
        /// Income tax certificate figures. tax matches the income tax line of SalaryTotals'
        /// UdrTotal (26885.48). military_training is the sum of the two military levy lines there:
        /// 2165.59 + 74.87 = 2240.46.
        /// </summary>
        public TPaySpr590_015 Spr590_015()
        {
            // accrued_income_all, 149363.72, equals the eight NchTotal lines of SalaryTotals added
            // together. military_training is 149363.72 × 0.015 = 2240.4558, rounded to cents.
            // non_taxable_income, privileges and deductions are all zero. fio goes through
            // Lang.Text with the same word in both languages, while inn is a plain literal.
            return new TPaySpr590_015()
            {
                fio                    = Lang.Text("Демо","Демо"),
                inn                    = "1111111111",          
                accrued_income_all     = 149363.72m,
                non_taxable_income     = 0,
                privileges             = 0,
                deductions             = 0,
                military_training      = 2240.46m,
                accrued_income_all_tax = 132063.72m,
                tax                    = 26885.48m
            };
        }
        #endregion

        #region ДЕМО Маетностей на учете - МОЛ ОС
        /// <summary>
        /// Fixed assets held by the employee. KolO is a decimal count, so 3.0 terminal stations and
        /// 2.0 servers show as multiples.
        /// </summary>
        public OsnKrtSelModelDTOStorebel MOL_OS()
        {
            // Creates a new list on every call and fills it in the order of the Add calls below.
            // The serialized container's ListData follows that same order.
            var assets = new List<OsnKrtSelModelDTO>();
            // Each asset sets only Name, InvNum and KolO; any other OsnKrtSelModelDTO members keep
            // their defaults. All seven InvNum values are different, so InvNum can tell the assets
            // apart.
            assets.Add(new OsnKrtSelModelDTO { Name = Lang.Text("Будівля", "Здание"),InvNum = "101300015", KolO = 1.0M });
            // The two vehicles have neighbouring inventory numbers, 101501012 and 101501013, and
            // each has a quantity of one.
            assets.Add(new OsnKrtSelModelDTO { Name = Lang.Text("Автомобіль Mazda","Автомобиль Mazda"), InvNum = "101501012", KolO = 1.0M });
            assets.Add(new OsnKrtSelModelDTO { Name = Lang.Text("Автомобіль Volkswagen", "Автомобиль Volkswagen"), InvNum = "101501013", KolO = 1.0M });
            // The only asset with KolO above 2. The three units are expressed as a quantity, not
            // as separate rows, so they share one inventory number.
            assets.Add(new OsnKrtSelModelDTO { Name = Lang.Text("Термінальна станція","Терминальная станция"), InvNum = "101401236", KolO = 3.0M });
            // Two units under one inventory number. Across the list, KolO sums to 10: five single
            // assets plus 3 and 2.
            assets.Add(new OsnKrtSelModelDTO { Name = Lang.Text("Сервер для системи","Сервер для системы"), InvNum = "101401232", KolO = 2.0M });
            // Inventory numbers here are strings, so their digits and length are kept exactly as
            // written and nothing in this method parses them into numbers.
            assets.Add(new OsnKrtSelModelDTO { Name = Lang.Text("Комп'ютер","Компьютер"), InvNum = "101400001", KolO = 1.0M });
            assets.Add(new OsnKrtSelModelDTO { Name = Lang.Text("Кондиціонер","Кондиционер"), InvNum = "101405632", KolO = 1.0M });
            // Wraps the seven assets in the container type that GetDemoData serializes under RTYPE
            // MOL_OS.
            return new OsnKrtSelModelDTOStorebel() { ListData = assets };
        }
        #endregion

        #region ДЕМО MBP_IZD - MOL_MBP 
        /// <summary>
        /// Low-value items held by the employee. Only the nomenclature name, inventory number and
        /// quantity are set.
        /// </summary>
        public EmployeeCardRcdStorebel MOL_MBP()
        {
            // Two cards, each with its own ObjectModel that carries only Name. InventoryNumber and
            // Quantity are the only other members set.
            var cards = new List<EmployeeCardRcd>();
            // Quantity is 20 on both cards, so together they account for 40 items under two
            // inventory numbers.
            cards.Add(new EmployeeCardRcd { Nomenclature = new ObjectModel { Name = Lang.Text("Стіл","Стол")},    InventoryNumber = "204521788", Quantity = 20 });
            // Second card. It differs from the first only in Name and InventoryNumber, 204587441.
            cards.Add(new EmployeeCardRcd { Nomenclature = new ObjectModel { Name = Lang.Text("Стілець","Стул")}, InventoryNumber = "204587441", Quantity = 20 });
            // Returned inside EmployeeCardRcdStorebel, which GetDemoData serializes as a single
            // MOL_MBP entry.
            return new EmployeeCardRcdStorebel() { ListData = cards };
        }
        #endregion

        #region ДЕМО KSU_IZD - MOL_KSU
        /// <summary>
        /// Stock cards. All five cards share the same group, unit (Rcd 5), nomenclature Rcd 27 and
        /// main barcode, and differ only in name, code and quantity. Rcd and StorRcd are 2 on four
        /// cards, so neither identifies a single card in this data. SumSeb is 0 on every card even
        /// though CnSeb is 10.
        /// </summary>
        public StorCardsBaseStorebel MOL_KSU()
        {
            // Five cards in Add order, with Qt values of 70, 60, 62, 65 and 31, which sum to 288.
            // Each card constructs its own nested nomenclature, group, barcode, unit and attribute
            // objects. Changing one card's objects therefore cannot affect another card.
            var cards = new List<StorCardsBase>();
            // First card, and the only one with Rcd 1 and StorRcd 1. The group name, ShortName,
            // unit names and Attrs names and values are plain literals, not Lang.Text pairs, so
            // unlike the item Name they have one fixed wording. DopEi and OsnEi describe the same
            // unit, Rcd 5, and both barcodes point to it through Ei 5.
            cards.Add( new StorCardsBase 
            { 
                Rcd     = 1, 
                Nom     = new SklNomShortSpr 
                { 
                    BaseNom     = new SklNomBase 
                    { 
                        Cod         = "305448747", 
                        Name        = Lang.Text("Ручка","Ручка"), 
                        Rcd         = 27, 
                        RcdGrup     = 3, 
                        Grup        = new SklGrMBase{ Rcd=3, Cod="3", Name="Тара"},                            
                        ShortName   = "Упаковка"
                    },
                    DopBarCode = new List<BarCodeBaseM>{ new BarCodeBaseM { BarCode = "305448747", Ei = 5 } }, 
                    DopEi      = new List<EIBaseM>       { new EIBaseM       { Name = "Упаковка", Rcd = 5, ShName = "уп."} }, 
                    OsnBarCode = new BarCodeBaseM        { BarCode = "2234560032", Ei = 5},
                    OsnEi      = new EIBaseM             { Name = "Упаковка", Rcd = 5, ShName = "уп." }
                }, 
                Qt      = 70, 
                CnSeb   = 10.0M, 
                SumSeb  = 0.0M, 
                StorRcd = 1, 
                Attrs   = new List<Attr> { new Attr { Name = "Країна", Values = "Україна" }, new Attr { Name = "Постачальник", Values = "ТОВ Соняшник" }, new Attr { Name = "Партія", Values = "23.05.2019" } } }
                );

            // The second card's extra barcode equals its code. The same holds for the cards that
            // follow.
            cards.Add( new StorCardsBase 
            { 
                Rcd     = 2, 
                Nom     = new SklNomShortSpr 
                { 
                    BaseNom     = new SklNomBase 
                    { 
                        Cod         = "304587817", 
                        Name        = Lang.Text("Олівець", "Карандаш"),
                        Rcd         = 27, 
                        RcdGrup     = 3, 
                        Grup        = new SklGrMBase { Rcd=3, Cod="3", Name="Тара"},                            
                        ShortName   = "Упаковка"
                    },
                    DopBarCode = new List<BarCodeBaseM>{ new BarCodeBaseM { BarCode = "304587817", Ei = 5 } }, 
                    DopEi      = new List<EIBaseM>       { new EIBaseM       { Name = "Упаковка", Rcd = 5, ShName = "уп."} }, 
                    OsnBarCode = new BarCodeBaseM        { BarCode = "2234560032", Ei = 5},
                    OsnEi      = new EIBaseM             { Name = "Упаковка", Rcd = 5, ShName = "уп." }
                }, 
                Qt      = 60, 
                CnSeb   = 10.0M, 
                SumSeb  = 0.0M, 
                StorRcd = 2, 
                Attrs   = new List<Attr> { new Attr { Name = "Країна", Values = "Україна" }, new Attr { Name = "Постачальник", Values = "ТОВ Соняшник" }, new Attr { Name = "Партія", Values = "23.05.2019" } } });

            // This card reuses Rcd 2 and StorRcd 2 from the previous card.
            cards.Add( new StorCardsBase 
            { 
                Rcd     = 2, 
                Nom     = new SklNomShortSpr 
                { 
                    BaseNom     = new SklNomBase 
                    { 
                        Cod         = "307854689", 
                        Name        = Lang.Text("Маркер", "Маркер"), 
                        Rcd         = 27, 
                        RcdGrup     = 3, 
                        Grup        = new SklGrMBase { Rcd=3, Cod="3", Name="Тара"},                            
                        ShortName   = "Упаковка"
                    },
                    DopBarCode = new List<BarCodeBaseM>{ new BarCodeBaseM { BarCode = "307854689", Ei = 5 } }, 
                    DopEi      = new List<EIBaseM>       { new EIBaseM       { Name = "Упаковка", Rcd = 5, ShName = "уп."} }, 
                    OsnBarCode = new BarCodeBaseM        { BarCode = "2234560032", Ei = 5},
                    OsnEi      = new EIBaseM             { Name = "Упаковка", Rcd = 5, ShName = "уп." }
                }, 
                Qt      = 62, 
                CnSeb   = 10.0M, 
                SumSeb  = 0.0M, 
                StorRcd = 2, 
                Attrs   = new List<Attr> { new Attr { Name = "Країна", Values = "Україна" }, new Attr { Name = "Постачальник", Values = "ТОВ Соняшник" }, new Attr { Name = "Партія", Values = "23.05.2019" } } });

            // Fourth card; like the second and third, it has Rcd 2 and StorRcd 2. Its Cod
            // 306523985 is repeated as the extra barcode, while OsnBarCode keeps the value shared
            // by all five cards. Attrs lists the same three name and value pairs as every other
            // card.
            cards.Add( new StorCardsBase 
            { 
                Rcd     = 2, 
                Nom     = new SklNomShortSpr 
                { 
                    BaseNom     = new SklNomBase 
                    { 
                        Cod         = "306523985", 
                        Name        = Lang.Text("Лінійка", "Линейка"), 
                        Rcd         = 27, 
                        RcdGrup     = 3, 
                        Grup        = new SklGrMBase{ Rcd=3, Cod ="3", Name="Тара"},                            
                        ShortName   = "Упаковка"
                    },
                    DopBarCode = new List<BarCodeBaseM>{ new BarCodeBaseM { BarCode = "306523985", Ei = 5 } }, 
                    DopEi      = new List<EIBaseM>       { new EIBaseM       { Name = "Упаковка", Rcd = 5, ShName = "уп."} }, 
                    OsnBarCode = new BarCodeBaseM        { BarCode = "2234560032", Ei = 5},
                    OsnEi      = new EIBaseM             { Name = "Упаковка", Rcd = 5, ShName = "уп." }
                }, 
                Qt      = 65, 
                CnSeb   = 10.0M, 
                SumSeb  = 0.0M, 
                StorRcd = 2, 
                Attrs   = new List<Attr> { new Attr { Name = "Країна", Values = "Україна" }, new Attr { Name = "Постачальник", Values = "ТОВ Соняшник" }, new Attr { Name = "Партія", Values = "23.05.2019" } } });

            // Fifth and last card, with the smallest quantity, Qt 31, and again Rcd 2 and StorRcd
            // 2. Among the five cards, only the first has a distinct Rcd. Its Cod is the only one
            // starting with 4; the other four start with 30.
            cards.Add( new StorCardsBase 
            { 
                Rcd     = 2, 
                Nom     = new SklNomShortSpr 
                { 
                    BaseNom     = new SklNomBase 
                    { 
                        Cod         = "412563228", 
                        Name        = Lang.Text("Степлер", "Степлер"), 
                        Rcd         = 27, 
                        RcdGrup     = 3, 
                        Grup        = new SklGrMBase{ Rcd=3, Cod="3", Name="Тара"},                            
                        ShortName   = "Упаковка"
                    },
                    DopBarCode = new List<BarCodeBaseM>{ new BarCodeBaseM { BarCode = "412563228", Ei = 5 } }, 
                    DopEi      = new List<EIBaseM>       { new EIBaseM       { Name = "Упаковка", Rcd = 5, ShName = "уп."} }, 
                    OsnBarCode = new BarCodeBaseM        { BarCode = "2234560032", Ei = 5},
                    OsnEi      = new EIBaseM             { Name = "Упаковка", Rcd = 5, ShName = "уп." }
                }, 
                Qt      = 31, 
                CnSeb   = 10.0M, 
                SumSeb  = 0.0M, 
                StorRcd = 2, 
                Attrs   = new List<Attr> { new Attr { Name = "Країна", Values = "Україна" }, new Attr { Name = "Постачальник", Values = "ТОВ Соняшник" }, new Attr { Name = "Партія", Values = "23.05.2019" } } });

            // Wrapped in the Storebel container, whose ListData is what GetDemoData serializes.
            return new StorCardsBaseStorebel() { ListData = cards };
        }
        #endregion

        #endregion

        #region Constructor
        /// <summary>
        /// Public as well as reachable through Instance(); it has no state to initialise.
        /// </summary>
        public DemoCabinet()
        {
        }
        #endregion
    }
}
