/*
 * Supplies fixed sample data in place of a live data source: order groups, orders, short client
 * entries and full client records with branches and contacts. One shared instance, reached through
 * Instance, exposes four getters. Each getter builds and returns a new list on every call, so
 * nothing is cached and no state passes between calls. The short client list mirrors the first two
 * full client records by key and code, so the two getters stay consistent only if both are edited
 * together. Order times are computed from the clock at call time, so two calls return different
 * dates.
 */
using Service.Models.Request;
using Service.Models.Tasks;
using System;
using System.Collections.Generic;

namespace Service.Demo
{
        /// <summary>
        /// Holds no per-instance state; every getter builds its result from literals, so the single
        /// instance only gives callers one access point.
        /// </summary>
        public class DemoRequest
        {

            /// <summary>
            /// Set on the first Instance call and kept for the life of the process.
            /// </summary>
            private static DemoRequest _Instance;

            // Returns our singleton.
            public static DemoRequest Instance()
            {
                // Lazy creation: the first call constructs the object, and later calls skip this
                // branch and return the same reference.
                if (DemoRequest._Instance == null)
                {
                    DemoRequest._Instance = new DemoRequest();
                }

                return DemoRequest._Instance;
            }
        
            /// <summary>
            /// Returns four groups keyed 1 to 4 in that order; the list is new each call, so
            /// callers may sort or change it without affecting the next call.
            /// </summary>
            public List<OrderGroup> GetOrderGroups() {
                return new List<OrderGroup>() 
                { 
                    new OrderGroup() { Rcd = 1, Name = "Новые" },
                    new OrderGroup() { Rcd = 2, Name = "В работе" },
                    new OrderGroup() { Rcd = 3, Name = "Выполнены" },
                    new OrderGroup() { Rcd = 4, Name = "Просроченные" },
                };
            }

        /// <summary>
        /// Builds six orders whose dates are offsets from DateTime.Now, read separately for each
        /// entry, so the list always holds both future and past times relative to the moment of the
        /// call.
        /// </summary>
        public List<Order> GetOrders()
        {
            var orders = new List<Order>();
              
                    // Every entry uses Rcd 1 and Number 123434, so neither field tells these
                    // orders apart; code that looks orders up by either field will find six
                    // matches. This first date is 4 hours 2 minutes ahead of now.
                    orders.Add(new Order() { Rcd = 1, Number = 123434, Date = DateTime.Now.AddHours(4).AddMinutes(2), Addr = "Київ,вулиця Тестова,1", Summ = 120, Status = OrdewrStatus.New });
                    orders.Add(new Order() { Rcd = 1, Number = 123434, Date = DateTime.Now.AddHours(2).AddMinutes(30), Addr = "Киев,просп.Примерный,10", Summ = 340, Status = OrdewrStatus.InProcess });
                    orders.Add(new Order() { Rcd = 1, Number = 123434, Date = DateTime.Now.AddHours(1).AddMinutes(12), Addr = "Киев,бульвар Зразковий, 20", Summ = 76, Status = OrdewrStatus.InProcess });
                    orders.Add(new Order() { Rcd = 1, Number = 123434, Date = DateTime.Now.AddHours(-1).AddMinutes(-7), Addr = "Киев,вулиця Умовна, 30", Summ = 160, Status = OrdewrStatus.Completed });
                    orders.Add(new Order() { Rcd = 1, Number = 123434, Date = DateTime.Now.AddHours(-4).AddMinutes(-12), Addr = "Киев,вулиця Вигадана, 40А", Summ = 300, Status = OrdewrStatus.Expired });
                    // Mixed signs: minus 5 hours plus 25 minutes is 4 hours 35 minutes before now,
                    // the earliest date here, so the list runs in descending date order from +4:02
                    // down to -4:35.
                    orders.Add(new Order() { Rcd = 1, Number = 123434, Date = DateTime.Now.AddHours(-5).AddMinutes(25), Addr = "Киев,вулиця Пробна, 50А", Summ = 120, Status = OrdewrStatus.Completed });
                    

            // The caller receives the only reference to this list, so changing it affects nothing
            // else.
            return orders;
        }

        /// <summary>
        /// Two entries whose Rcd and Code, 1/"1" and 7091/"3", match the Ptn_Rcd and Ptn_Cd of the
        /// first two records from GetFullInfoClient; the other four full records have no short
        /// entry here.
        /// </summary>
        public List<ClientShortInfo> GetShortInfoClient()
            {
                return new List<ClientShortInfo>()
                {
                    new ClientShortInfo() { Rcd = 1, Code = "1", Name = "Клиент 1" },
                    new ClientShortInfo() { Rcd = 7091, Code = "3", Name = "Клиент 2" }
                };
            }

            /// <summary>
            /// Returns six client records, each with a nested list of branches and each branch with
            /// a nested list of contacts, all created fresh per call. Ptn_Rcd values are 1, 7091,
            /// 7, 9, 10 and 11, while Ptn_Cd "4" appears on three records, so the code is not
            /// unique across this list.
            /// </summary>
            public List<ClientInfo> GetFullInfoClient()
            {
                return new List<ClientInfo>()
                {
                    new ClientInfo()
                    {
                        // Key and code here match the first entry of GetShortInfoClient.
                        Ptn_Rcd = 1,
                        Ptn_Cd = "1",
                        Ptn_Nm = "Пейнтбольный клуб \"Медведи\"",
                        Ptn_NmSh = "Медведи",

                        PtnFilk = new List<DbPtnFilk>()
                        {   
                            new DbPtnFilk()
                            {
                                // Branch Ptn_Rcd is 1 on this and on every other branch in this
                                // method, including the second branch of this same client, so it
                                // does not identify a branch within a client.
                                Ptn_Rcd = 1,
                                Filia_Nm = "Пейнтбольный клуб \"Медведи\"",
                                Filia_Adr = "Україна,Київ,вулиця Тестова,1", 
                                PtnFilCPk = new List<DbPtnFilCPk>()
                                {
                                    new DbPtnFilCPk()
                                    {
                                        // Contact Ptn_Rcd is 1 or 2 and restarts in each branch's
                                        // list, so it is unique only within one branch.
                                        Ptn_Rcd = 1,
                                        Piopl_Man = "Тестова Марія Іванівна",
                                        Piopl_Phn = "000-000-00-1",
                                        Piopl_Email = "maria@mail.example"
                                    },

                                    new DbPtnFilCPk()
                                    {
                                        Ptn_Rcd = 2,
                                        Piopl_Man = "Пробна Ольга Петрівна",
                                        Piopl_Phn = "000-000-00-2",
                                        Piopl_Email = "olga@mail.example"
                                    }
                                }
                            },
                            new DbPtnFilk()
                            {
                                Ptn_Rcd = 1,
                                Filia_Nm = "Пейнтбольный клуб \"Медведи\"",
                                Filia_Adr = "Украина,Киев,просп.Примерный,10",
                                PtnFilCPk = new List<DbPtnFilCPk>()
                                {
                                    new DbPtnFilCPk()
                                    {
                                        // Same numbering as the first branch: contacts 1 and 2
                                        // again, though the contact details differ.
                                        Ptn_Rcd = 1,
                                        Piopl_Man = "Зразковий Іван Миколайович",
                                        Piopl_Phn = "000-000-00-1",
                                        Piopl_Email = "ivan@mail.example"
                                    },

                                    new DbPtnFilCPk()
                                    {
                                        Ptn_Rcd = 2,
                                        Piopl_Man = "Умовний Петро Сергійович",
                                        Piopl_Phn = "000-000-00-2",
                                        Piopl_Email = "petro@mail.example"
                                    }
                                }
                            }
                        }
                    },

                    new ClientInfo()
                    {
                        Ptn_Rcd = 7091,
                        Ptn_Cd = "3",
                        Ptn_Nm = "Мир Кальянов",
                        Ptn_NmSh = "Mirk",

                        PtnFilk = new List<DbPtnFilk>()
                        {
                            new DbPtnFilk()
                            {
                                // The second client, keyed 7091, has one branch with two contacts;
                                // its branch address repeats the second branch address of the
                                // first client.
                                Ptn_Rcd = 1,
                                Filia_Nm = "Мир Кальянов",
                                Filia_Adr = "Украина,Киев,просп.Примерный,10",
                                PtnFilCPk = new List<DbPtnFilCPk>()
                                {
                                    new DbPtnFilCPk()
                                    {
                                        Ptn_Rcd = 1,
                                        Piopl_Man = "Тестова Марія Іванівна",
                                        Piopl_Phn = "000-000-00-1",
                                        Piopl_Email = "maria@mail.example"
                                    },

                                    new DbPtnFilCPk()
                                    {
                                        Ptn_Rcd = 2,
                                        Piopl_Man = "Пробна Ольга Петрівна",
                                        Piopl_Phn = "000-000-00-2",
                                        Piopl_Email = "olga@mail.example"
                                    }
                                }
                            }
                        }
                    },    

                    new ClientInfo()
                    {
                        Ptn_Rcd = 7,
                        Ptn_Cd = "5",
                        Ptn_Nm = "Велика Кишеня Експрес",
                        Ptn_NmSh = "Вел Киш Експ",

                        PtnFilk = new List<DbPtnFilk>()
                        {
                            new DbPtnFilk()
                            {
                                Ptn_Rcd = 1,
                                Filia_Nm = "Велика Кишеня Експрес",
                                Filia_Adr = "Украина,Киев,бульвар Зразковий, 20",
                                PtnFilCPk = new List<DbPtnFilCPk>()
                                {
                                    new DbPtnFilCPk()
                                    {
                                        // The only contact in this branch carries Ptn_Rcd 2, so
                                        // contact numbering here does not start at 1.
                                        Ptn_Rcd = 2,
                                        Piopl_Man = "Пробна Ольга Петрівна",
                                        Piopl_Phn = "000-000-00-2",
                                        Piopl_Email = "olga@mail.example"
                                    }
                                }
                            }
                        }
                    },

                    new ClientInfo()
                    {
                        Ptn_Rcd = 9,
                        Ptn_Cd = "4",
                        Ptn_Nm = "Апельсин",
                        Ptn_NmSh = "Апельсин",

                        PtnFilk = new List<DbPtnFilk>()
                        {
                            new DbPtnFilk()
                            {
                                Ptn_Rcd = 1,
                                Filia_Nm = "Апельсин",
                                Filia_Adr = "Украина,Киев,вулиця Умовна, 30",
                                PtnFilCPk = new List<DbPtnFilCPk>()
                                {
                                    new DbPtnFilCPk()
                                    {
                                        Ptn_Rcd = 1,
                                        Piopl_Man = "Тестова Марія Іванівна",
                                        Piopl_Phn = "000-000-00-1",
                                        Piopl_Email = "maria@mail.example"
                                    }
                                }
                            }
                        }
                    },

                    new ClientInfo()
                    {
                        Ptn_Rcd = 10,
                        Ptn_Cd = "4",
                        Ptn_Nm = "АксиомПлюс",
                        Ptn_NmSh = "АксиомПлюс",

                        PtnFilk = new List<DbPtnFilk>()
                        {
                            new DbPtnFilk()
                            {
                                // Shares code "4" with the records keyed 9 and 11; anything that
                                // selects a client by code rather than by Ptn_Rcd will see three
                                // candidates.
                                Ptn_Rcd = 1,
                                Filia_Nm = "АксиомПлюс",
                                Filia_Adr = "Украина,Киев,вулиця Вигадана, 40А",
                                PtnFilCPk = new List<DbPtnFilCPk>()
                                {
                                    new DbPtnFilCPk()
                                    {
                                        Ptn_Rcd = 1,
                                        Piopl_Man = "Тестова Марія Іванівна",
                                        Piopl_Phn = "000-000-00-1",
                                        Piopl_Email = "maria@mail.example"
                                    }
                                }
                            }
                        }
                    },

                    new ClientInfo()
                    {
                        Ptn_Rcd = 11,
                        Ptn_Cd = "4",
                        Ptn_Nm = "Золотой Трюфель",
                        Ptn_NmSh = "Золотой Трюфель",

                        PtnFilk = new List<DbPtnFilk>()
                        {
                            new DbPtnFilk()
                            {
                                // The last record, keyed 11, has the same one-branch, one-contact
                                // shape as the three before it.
                                Ptn_Rcd = 1,
                                Filia_Nm = "Золотой Трюфель",
                                Filia_Adr = "Украина,Киев,вулиця Пробна, 50А",
                                PtnFilCPk = new List<DbPtnFilCPk>()
                                {
                                    new DbPtnFilCPk()
                                    {
                                        // These contact values repeat those used in several other
                                        // branches; each copy is a separate object, so changing
                                        // one does not change the others.
                                        Ptn_Rcd = 1,
                                        Piopl_Man = "Тестова Марія Іванівна",
                                        Piopl_Phn = "000-000-00-1",
                                        Piopl_Email = "maria@mail.example"
                                    }
                                }
                            }
                        }
                    }
                };
            }
    }
}
