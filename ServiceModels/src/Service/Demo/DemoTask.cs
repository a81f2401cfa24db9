/*
 * Supplies fixed sample data for the task module: reference lists of projects, job statuses and
 * priorities, ten sample jobs, and two sample clients in a short form and a full form. Callers
 * reach one shared object through Instance(). Every getter builds new lists and new objects on
 * each call, so nothing is cached between calls or shared between callers. The project and status
 * values inside the sample jobs match the reference lists by Rcd and Name, so filtering jobs by
 * those lists finds hits. Job dates are taken from DateTime.Now when the call runs, so the
 * schedule always surrounds the moment it is requested.
 */
using System;
using System.Collections.Generic;
using Service.Models.Tasks;

namespace Service.Demo
{
    /// <summary>
    /// The class declares no fields other than the static instance holder, so every getter's result
    /// depends only on the clock at call time. It does not depend on which object answers. The
    /// implicit public constructor still allows other instances, and they return identical data.
    /// </summary>
    public class DemoTask
    {
        /// <summary>
        /// Stays null until Instance() is called for the first time. After that it holds the object
        /// that every later Instance() call returns. Nothing in this class resets it.
        /// </summary>
        private static DemoTask _Instance = null;

        /// <summary>
        /// Creates the object lazily. The first call sees null and constructs it, and every later
        /// call returns that same reference. Because the class carries no per-instance state,
        /// sharing it has no effect on the data the getters produce.
        /// </summary>
        public static DemoTask Instance()
        {
            // This null test is the only path to construction. Once the field has been assigned,
            // the branch below is skipped for good.
            if (_Instance == null)
            {
                _Instance = new DemoTask();
            }
            return _Instance;
        }

        /// <summary>
        /// Returns three project entries in a new list. The first has Rcd -1, the only negative
        /// Rcd, and its name reads "all projects", so it sits apart from the real projects. The
        /// other two, Rcd 3 and Rcd 4, are exactly the Project values that GetDemoTaskJobs embeds,
        /// with the same names.
        /// </summary>
        public List<TaskProject> GetDemoTaskProjects()
        {
            return new List<TaskProject>() {
                new TaskProject(){ Name = "Всі проєкти", Rcd = -1 },
                new TaskProject(){ Name = "Проєкт №1", Rcd = 3 },
                new TaskProject(){ Name = "Проєкт №2", Rcd = 4 }
            };
        }

        /// <summary>
        /// Returns the five job statuses. Rcd and Code do not follow the same order: Rcd 0 has Code
        /// "01", Rcd 1 has "00", Rcd 2 has "03", Rcd 3 has "02" and Rcd 4 has "04". A lookup by Rcd
        /// and a lookup by Code are therefore not interchangeable. The sample jobs use only Rcd 0,
        /// 1 and 2, with the matching Codes from this list, so entries 3 and 4 have no sample job.
        /// </summary>
        public List<JobStatus> GetDemoJobStatuses()
        {
            // The list order follows Rcd, 0 through 4, not Code. A consumer that sorts by Code
            // would show Rcd 1 first, because its Code is "00".
            return new List<JobStatus>() {
                new JobStatus(){ Name = "Поставлена задача", Rcd = 0, Code = "01" },
                new JobStatus(){ Name = "Протерміновано", Rcd = 1, Code = "00" },
                new JobStatus(){ Name = "Виконано", Rcd = 2, Code = "03" },
                new JobStatus(){ Name = "Прийнято", Rcd = 3, Code = "02" },
                new JobStatus(){ Name = "Призупинено", Rcd = 4, Code = "04" }
            };
        }

        /// <summary>
        /// Returns three priorities, Rcd 0 to 2, named normal, low and high. Code is not assigned
        /// on these entries. The JobPriority objects inside the sample jobs do carry Codes, "02"
        /// with Rcd 0 and "03" with Rcd 2, so only Rcd and Name are available when comparing this
        /// list with a job's priority.
        /// </summary>
        public List<JobPriority> GetDemoJobPriority()
        {
            return new List<JobPriority>() {
                new JobPriority(){ Name = "Звичайний", Rcd = 0 },
                new JobPriority(){ Name = "Низький", Rcd = 1 },
                new JobPriority(){ Name = "Високий", Rcd = 2 }
            };
        }

        /// <summary>
        /// Builds ten sample jobs with Rcd 1 to 10. They are appended in ascending StartDate order,
        /// from three days before the call to one day after it. All of them share DocumentCode
        /// 11006, UserId and InitiatorId 17, the same counterparty and contact entries, Finished
        /// set to DateTime.MinValue, and State Created. Discussion, Histories, Reminders, Repeats
        /// and Dependencies are null rather than empty lists, so code that iterates them has to
        /// test for null. Each job has exactly one performer. That performer's DocumentId equals
        /// its job's Rcd, and its dates, status and comment mirror the job's own.
        /// </summary>
        public List<TaskJob> GetDemoTaskJobs()
        {
            // Starts empty. Each Add below appends one job in Rcd order, so a job's index in the
            // list is its Rcd minus one, for example index 5 for Rcd 6.
            List<TaskJob> jobs = new List<TaskJob>();
            // Job 1 runs from three days before the call to three hours after that start. Called
            // at 10:00, it covers 10:00 to 13:00 three days earlier. It is the only job with
            // status Rcd 1, Code "00" (overdue), at 0% done with 0 hours spent, and its performer
            // uses Performer.Rcd 1 where the others use 9. Every DateTime.Now is read separately,
            // so DocumentDate, StartDate and the performer's StartDate can differ by a few ticks.
            // Job 2 is added on the same line that closes this initializer. It runs from one to
            // four hours after job 1's base time and is done at 100% with 2.3 hours spent.
            jobs.Add(new TaskJob()
            {
                Rcd = 1,
                DocumentCode = 11006, DocumentDate = DateTime.Now.AddDays(-3), DocumentNumberRcd = 0, DocumentNumber = "", Name = "Відкрити склади товарів", StartDate = DateTime.Now.AddDays(-3), FinishDate = DateTime.Now.AddDays(-3).AddHours(3), Finished = DateTime.MinValue,
                EventType = new JobEventType(), ResponsibilityCenter = new JobResponsibilityCenter(),
                Controller = new JobController() { Rcd = 8, Name = "П'ятниця Неля Олександрівна" }, Counterparty = new JobCounterparty() { Rcd = 6, Name = "Демо Підприємство" },
                ClientContactPerson = new JobClientContactPerson() { Rcd = 8, Name = "", AddressId = 1, AddressName = "Україна,Місто,Зразкова,1" },
                CounterpartyPhone = "050-000-00-02", CounterpartyEMail = "demo@mail.example",
                Priority = new JobPriority() { Rcd = 2, Name = "Високий", Code = "03" },
                Status = new JobStatus() { Rcd = 1, Code = "00", Name = "Протерміновано" },
                Project = new JobProject() { Rcd = 3, Name = "Проєкт №1" },
                ParentId = 0, Flags = 0, ReminderDays = 0, ReminderHours = 0, ReminderMinutes = 0, StructuralUnit = new JobStructuralUnit(), UserId = 17, CalendarColor = 0, EventNumber = "", InitiatorId = 17, InitiatorCreateDate = DateTime.Now.AddDays(-3),
                TemplateName = "", Comment = "Відкрити склади товарів", Discussion = null, State = StateTask.Created,
                Performers = new List<PerformerJob>() {
                    new PerformerJob(){ Rcd = 7, DocumentId = 1, PerformerType = new JobPerformerType() { Rcd = 1, Name = "Співробітник", Code = "" }, PerformerId = 9, Performer = new JobPerformer() { Rcd = 1, Name = "Неділя Яна Янівна", Code = "" }, StartDate = DateTime.Now.AddDays(-3), FinishDate = DateTime.Now.AddDays(-3).AddHours(3), Finished = DateTime.MinValue,
                        Status = new JobStatus() { Rcd = 1, Code = "00", Name = "Протерміновано" }, Comment = "", ComplyPercentage = 0, ComplySpentHours = 0, State = StateTask.Created
                    }
                },
                Histories = null, Reminders = null, Repeats = null, Dependencies = null
            }); jobs.Add(new TaskJob()
            {
                Rcd = 2,
                DocumentCode = 11006,
                DocumentDate = DateTime.Now.AddDays(-3),
                DocumentNumberRcd = 0,
                DocumentNumber = "",
                Name = "Зробити налаштування по перевизначенню бух-обліку",
                StartDate = DateTime.Now.AddDays(-3).AddHours(1),
                FinishDate = DateTime.Now.AddDays(-3).AddHours(4),
                Finished = DateTime.MinValue,
                EventType = new JobEventType(),
                ResponsibilityCenter = new JobResponsibilityCenter(),
                Controller = new JobController() { Rcd = 8, Name = "Субота Олег Петрович" },
                Counterparty = new JobCounterparty() { Rcd = 6, Name = "Демо Підприємство" },
                ClientContactPerson = new JobClientContactPerson() { Rcd = 8, Name = "", AddressId = 1, AddressName = "Україна,Місто,Зразкова,1" },
                CounterpartyPhone = "050-000-00-01",
                CounterpartyEMail = "demo@mail.example",
                Priority = new JobPriority() { Rcd = 0, Name = "Звичайний", Code = "02" },
                Status = new JobStatus() { Rcd = 2, Code = "03", Name = "Виконано" },
                Project = new JobProject() { Rcd = 4, Name = "Проєкт №2" },
                ParentId = 0,
                Flags = 0,
                ReminderDays = 0,
                ReminderHours = 0,
                ReminderMinutes = 0,
                StructuralUnit = new JobStructuralUnit(),
                UserId = 17,
                CalendarColor = 0,
                EventNumber = "",
                InitiatorId = 17,
                InitiatorCreateDate = DateTime.Now.AddDays(-3),
                TemplateName = "",
                Comment = "Зробити налаштування по перевизначенню бух-обліку",
                Discussion = null,
                State = StateTask.Created,
                Performers = new List<PerformerJob>() {
                    new PerformerJob(){ Rcd = 5, DocumentId = 2, PerformerType = new JobPerformerType() { Rcd = 1, Name = "Співробітник", Code = "" }, PerformerId = 9, Performer = new JobPerformer() { Rcd = 9, Name = "Вівторок Іван Іванович", Code = "" }, StartDate = DateTime.Now.AddDays(-3).AddHours(1), FinishDate = DateTime.Now.AddDays(-3).AddHours(4), Finished = DateTime.MinValue,
                        Status = new JobStatus() { Rcd = 2, Code = "03", Name = "Виконано" }, Comment = "", ComplyPercentage = 100, ComplySpentHours = 2.3, State = StateTask.Created
                    }
                },
                Histories = null,
                Reminders = null,
                Repeats = null,
                Dependencies = null
            });
            // Job 3 starts two days before the call and lasts three hours. It is in project Rcd 3
            // with normal priority, and both the job and its performer carry the done status Rcd
            // 2, Code "03". The performer reports 100% and 1 spent hour. Done jobs in this set
            // pair status Code "03" with ComplyPercentage 100, while Finished still stays
            // DateTime.MinValue.
            jobs.Add(new TaskJob()
            {
                Rcd = 3,
                DocumentCode = 11006,
                DocumentDate = DateTime.Now.AddDays(-2),
                DocumentNumberRcd = 0,
                DocumentNumber = "",
                Name = "Налаштувати систему, для розвантаження продукції на склад",
                StartDate = DateTime.Now.AddDays(-2),
                FinishDate = DateTime.Now.AddDays(-2).AddHours(3),
                Finished = DateTime.MinValue,
                EventType = new JobEventType(),
                ResponsibilityCenter = new JobResponsibilityCenter(),
                Controller = new JobController() { Rcd = 8, Name = "П'ятниця Неля Олександрівна" },
                Counterparty = new JobCounterparty() { Rcd = 6, Name = "Демо Підприємство" },
                ClientContactPerson = new JobClientContactPerson() { Rcd = 8, Name = "", AddressId = 1, AddressName = "Україна,Місто,Зразкова,1" },
                CounterpartyPhone = "050-000-00-02",
                CounterpartyEMail = "demo@mail.example",
                Priority = new JobPriority() { Rcd = 0, Name = "Звичайний", Code = "02" },
                Status = new JobStatus() { Rcd = 2, Code = "03", Name = "Виконано" },
                Project = new JobProject() { Rcd = 3, Name = "Проєкт №1" },
                ParentId = 0,
                Flags = 0,
                ReminderDays = 0,
                ReminderHours = 0,
                ReminderMinutes = 0,
                StructuralUnit = new JobStructuralUnit(),
                UserId = 17,
                CalendarColor = 0,
                EventNumber = "",
                InitiatorId = 17,
                InitiatorCreateDate = DateTime.Now.AddDays(-2),
                TemplateName = "",
                Comment = "Налаштувати систему, для розвантаження продукції на склад",
                Discussion = null,
                State = StateTask.Created,
                Performers = new List<PerformerJob>() {
                    new PerformerJob(){ Rcd = 4, DocumentId = 3, PerformerType = new JobPerformerType() { Rcd = 1, Name = "Співробітник", Code = "" }, PerformerId = 9, Performer = new JobPerformer() { Rcd = 9, Name = "Середа Петро Петрович", Code = "" }, StartDate = DateTime.Now.AddDays(-2), FinishDate = DateTime.Now.AddDays(-2).AddHours(3), Finished = DateTime.MinValue,
                        Status = new JobStatus() { Rcd = 2, Code = "03", Name = "Виконано" }, Comment = "", ComplyPercentage = 100, ComplySpentHours = 1, State = StateTask.Created
                    }
                },
                Histories = null,
                Reminders = null,
                Repeats = null,
                Dependencies = null
            });
            // Job 4 runs from one to four hours after the two-days-back base time, with high
            // priority (Rcd 2, Code "03") in project Rcd 4. The performer's ComplySpentHours is
            // 5.3 against a three-hour StartDate–FinishDate window, so spent hours are set
            // independently of the planned span and need not fit inside it.
            jobs.Add(new TaskJob()
            {
                Rcd = 4,
                DocumentCode = 11006,
                DocumentDate = DateTime.Now.AddDays(-2),
                DocumentNumberRcd = 0,
                DocumentNumber = "",
                Name = "Зміна двох останніх знаків в нумерації складу",
                StartDate = DateTime.Now.AddDays(-2).AddHours(1),
                FinishDate = DateTime.Now.AddDays(-2).AddHours(4),
                Finished = DateTime.MinValue,
                EventType = new JobEventType(),
                ResponsibilityCenter = new JobResponsibilityCenter(),
                Controller = new JobController() { Rcd = 8, Name = "Субота Олег Петрович" },
                Counterparty = new JobCounterparty() { Rcd = 6, Name = "Демо Підприємство" },
                ClientContactPerson = new JobClientContactPerson() { Rcd = 8, Name = "", AddressId = 1, AddressName = "Україна,Місто,Зразкова,1" },
                CounterpartyPhone = "050-000-00-01",
                CounterpartyEMail = "demo@mail.example",
                Priority = new JobPriority() { Rcd = 2, Name = "Високий", Code = "03" },
                Status = new JobStatus() { Rcd = 2, Code = "03", Name = "Виконано" },
                Project = new JobProject() { Rcd = 4, Name = "Проєкт №2" },
                ParentId = 0,
                Flags = 0,
                ReminderDays = 0,
                ReminderHours = 0,
                ReminderMinutes = 0,
                StructuralUnit = new JobStructuralUnit(),
                UserId = 17,
                CalendarColor = 0,
                EventNumber = "",
                InitiatorId = 17,
                InitiatorCreateDate = DateTime.Now.AddDays(-2),
                TemplateName = "",
                Comment = "Зміна двох останніх знаків в нумерації складу",
                Discussion = null,
                State = StateTask.Created,
                Performers = new List<PerformerJob>() {
                    new PerformerJob(){ Rcd = 6, DocumentId = 4, PerformerType = new JobPerformerType() { Rcd = 1, Name = "Співробітник", Code = "" }, PerformerId = 9, Performer = new JobPerformer() { Rcd = 9, Name = "П'ятниця Неля Олександрівна", Code = "" }, StartDate = DateTime.Now.AddDays(-2).AddHours(1), FinishDate = DateTime.Now.AddDays(-2).AddHours(4), Finished = DateTime.MinValue,
                        Status = new JobStatus() { Rcd = 2, Code = "03", Name = "Виконано" }, Comment = "", ComplyPercentage = 100, ComplySpentHours = 5.3, State = StateTask.Created
                    }
                },
                Histories = null,
                Reminders = null,
                Repeats = null,
                Dependencies = null
            });
            // Job 5 is one day back, from one to two hours after that base time, with high
            // priority and done status. The performer reports 2.3 spent hours for a one-hour
            // window, another case where spent hours exceed the planned span. It is the last job
            // dated before the day of the call.
            jobs.Add(new TaskJob()
            {
                Rcd = 5,
                DocumentCode = 11006,
                DocumentDate = DateTime.Now.AddDays(-1),
                DocumentNumberRcd = 0,
                DocumentNumber = "",
                Name = "Нарада щодо протоколу ФАТ",
                StartDate = DateTime.Now.AddDays(-1).AddHours(1),
                FinishDate = DateTime.Now.AddDays(-1).AddHours(2),
                Finished = DateTime.MinValue,
                EventType = new JobEventType(),
                ResponsibilityCenter = new JobResponsibilityCenter(),
                Controller = new JobController() { Rcd = 8, Name = "Субота Олег Петрович" },
                Counterparty = new JobCounterparty() { Rcd = 6, Name = "Демо Підприємство" },
                ClientContactPerson = new JobClientContactPerson() { Rcd = 8, Name = "", AddressId = 1, AddressName = "Україна,Місто,Зразкова,1" },
                CounterpartyPhone = "050-000-00-01",
                CounterpartyEMail = "demo@mail.example",
                Priority = new JobPriority() { Rcd = 2, Name = "Високий", Code = "03" },
                Status = new JobStatus() { Rcd = 2, Code = "03", Name = "Виконано" },
                Project = new JobProject() { Rcd = 3, Name = "Проєкт №1" },
                ParentId = 0,
                Flags = 0,
                ReminderDays = 0,
                ReminderHours = 0,
                ReminderMinutes = 0,
                StructuralUnit = new JobStructuralUnit(),
                UserId = 17,
                CalendarColor = 0,
                EventNumber = "",
                InitiatorId = 17,
                InitiatorCreateDate = DateTime.Now.AddDays(-1),
                TemplateName = "",
                Comment = "Нарада щодо протоколу ФАТ",
                Discussion = null,
                State = StateTask.Created,
                Performers = new List<PerformerJob>() {
                    new PerformerJob(){ Rcd = 8, DocumentId = 5, PerformerType = new JobPerformerType() { Rcd = 1, Name = "Співробітник", Code = "" }, PerformerId = 9, Performer = new JobPerformer() { Rcd = 9, Name = "Неділя Яна Янівна", Code = "" }, StartDate = DateTime.Now.AddDays(-1).AddHours(1), FinishDate = DateTime.Now.AddDays(-1).AddHours(2), Finished = DateTime.MinValue,
                        Status = new JobStatus() { Rcd = 2, Code = "03", Name = "Виконано" }, Comment = "", ComplyPercentage = 100, ComplySpentHours = 2.3, State = StateTask.Created
                    }
                },
                Histories = null,
                Reminders = null,
                Repeats = null,
                Dependencies = null
            });
            // Job 6 starts one hour before the call and ends three hours after it, so it always
            // straddles the current moment. It has status Rcd 0, Code "01" (task set) and high
            // priority. The performer's 20% done and 1 spent hour make it the only job with a
            // percentage between 0 and 100.
            jobs.Add(new TaskJob()
            {
                Rcd = 6,
                DocumentCode = 11006,
                DocumentDate = DateTime.Now,
                DocumentNumberRcd = 0,
                DocumentNumber = "",
                Name = "Організувати переїзд зі складу №1 на склад №2",
                StartDate = DateTime.Now.AddHours(-1),
                FinishDate = DateTime.Now.AddHours(3),
                Finished = DateTime.MinValue,
                EventType = new JobEventType(),
                ResponsibilityCenter = new JobResponsibilityCenter(),
                Controller = new JobController() { Rcd = 8, Name = "Субота Олег Петрович" },
                Counterparty = new JobCounterparty() { Rcd = 6, Name = "Демо Підприємство" },
                ClientContactPerson = new JobClientContactPerson() { Rcd = 8, Name = "", AddressId = 1, AddressName = "Україна,Місто,Зразкова,1" },
                CounterpartyPhone = "050-000-00-01",
                CounterpartyEMail = "demo@mail.example",
                Priority = new JobPriority() { Rcd = 2, Name = "Високий", Code = "03" },
                Status = new JobStatus() { Rcd = 0, Code = "01", Name = "Поставлена задача" },
                Project = new JobProject() { Rcd = 4, Name = "Проєкт №2" },
                ParentId = 0,
                Flags = 0,
                ReminderDays = 0,
                ReminderHours = 0,
                ReminderMinutes = 0,
                StructuralUnit = new JobStructuralUnit(),
                UserId = 17,
                CalendarColor = 0,
                EventNumber = "",
                InitiatorId = 17,
                InitiatorCreateDate = DateTime.Now,
                TemplateName = "",
                Comment = "Організувати переїзд зі складу №1 на склад №2",
                Discussion = null,
                State = StateTask.Created,
                Performers = new List<PerformerJob>() {
                    new PerformerJob(){ Rcd = 8, DocumentId = 6, PerformerType = new JobPerformerType() { Rcd = 1, Name = "Співробітник", Code = "" }, PerformerId = 9, Performer = new JobPerformer() { Rcd = 9, Name = "Неділя Яна Янівна", Code = "" }, StartDate = DateTime.Now.AddHours(-1), FinishDate = DateTime.Now.AddHours(3), Finished = DateTime.MinValue,
                        Status = new JobStatus() { Rcd = 0, Code = "01", Name = "Поставлена задача" }, Comment = "", ComplyPercentage = 20, ComplySpentHours = 1, State = StateTask.Created
                    }
                },
                Histories = null,
                Reminders = null,
                Repeats = null,
                Dependencies = null
            });
            // Job 7 is scheduled from one to two hours after the call, in project Rcd 3 with
            // normal priority and task-set status. The performer reports 0% and 0 hours, the same
            // as every job that starts after the call.
            jobs.Add(new TaskJob()
            {
                Rcd = 7,
                DocumentCode = 11006,
                DocumentDate = DateTime.Now,
                DocumentNumberRcd = 0,
                DocumentNumber = "",
                Name = "Нарада",
                StartDate = DateTime.Now.AddHours(1),
                FinishDate = DateTime.Now.AddHours(2),
                Finished = DateTime.MinValue,
                EventType = new JobEventType(),
                ResponsibilityCenter = new JobResponsibilityCenter(),
                Controller = new JobController() { Rcd = 8, Name = "П'ятниця Неля Олександрівна" },
                Counterparty = new JobCounterparty() { Rcd = 6, Name = "Демо Підприємство" },
                ClientContactPerson = new JobClientContactPerson() { Rcd = 8, Name = "", AddressId = 1, AddressName = "Україна,Місто,Зразкова,1" },
                CounterpartyPhone = "050-000-00-02",
                CounterpartyEMail = "demo@mail.example",
                Priority = new JobPriority() { Rcd = 0, Name = "Звичайний", Code = "02" },
                Status = new JobStatus() { Rcd = 0, Code = "01", Name = "Поставлена задача" },
                Project = new JobProject() { Rcd = 3, Name = "Проєкт №1" },
                ParentId = 0,
                Flags = 0,
                ReminderDays = 0,
                ReminderHours = 0,
                ReminderMinutes = 0,
                StructuralUnit = new JobStructuralUnit(),
                UserId = 17,
                CalendarColor = 0,
                EventNumber = "",
                InitiatorId = 17,
                InitiatorCreateDate = DateTime.Now,
                TemplateName = "",
                Comment = "Нарада",
                Discussion = null,
                State = StateTask.Created,
                Performers = new List<PerformerJob>() {
                    new PerformerJob(){ Rcd = 6, DocumentId = 7, PerformerType = new JobPerformerType() { Rcd = 1, Name = "Співробітник", Code = "" }, PerformerId = 9, Performer = new JobPerformer() { Rcd = 9, Name = "П'ятниця Неля Олександрівна", Code = "" }, StartDate = DateTime.Now.AddHours(1), FinishDate = DateTime.Now.AddHours(2), Finished = DateTime.MinValue,
                        Status = new JobStatus() { Rcd = 0, Code = "01", Name = "Поставлена задача" }, Comment = "", ComplyPercentage = 0, ComplySpentHours = 0, State = StateTask.Created
                    }
                },
                Histories = null,
                Reminders = null,
                Repeats = null,
                Dependencies = null
            });
            // Job 8 runs from two to four hours after the call, in project Rcd 3 with task-set
            // status. The hour offsets are added to the current time, so a call at 22:00 puts this
            // job at 00:00–02:00 on the next calendar day. Jobs built from now plus hours
            // therefore do not always fall on the calling date.
            jobs.Add(new TaskJob()
            {
                Rcd = 8,
                DocumentCode = 11006,
                DocumentDate = DateTime.Now,
                DocumentNumberRcd = 0,
                DocumentNumber = "",
                Name = "Налаштування маршруту перевезення вантажу на склад №2",
                StartDate = DateTime.Now.AddHours(2),
                FinishDate = DateTime.Now.AddHours(4),
                Finished = DateTime.MinValue,
                EventType = new JobEventType(),
                ResponsibilityCenter = new JobResponsibilityCenter(),
                Controller = new JobController() { Rcd = 8, Name = "Субота Олег Петрович" },
                Counterparty = new JobCounterparty() { Rcd = 6, Name = "Демо Підприємство" },
                ClientContactPerson = new JobClientContactPerson() { Rcd = 8, Name = "", AddressId = 1, AddressName = "Україна,Місто,Зразкова,1" },
                CounterpartyPhone = "050-000-00-01",
                CounterpartyEMail = "demo@mail.example",
                Priority = new JobPriority() { Rcd = 1, Name = "Звичайний", Code = "02" },
                Status = new JobStatus() { Rcd = 0, Code = "01", Name = "Поставлена задача" },
                Project = new JobProject() { Rcd = 3, Name = "Проєкт №1" },
                ParentId = 0,
                Flags = 0,
                ReminderDays = 0,
                ReminderHours = 0,
                ReminderMinutes = 0,
                StructuralUnit = new JobStructuralUnit(),
                UserId = 17,
                CalendarColor = 0,
                EventNumber = "",
                InitiatorId = 17,
                InitiatorCreateDate = DateTime.Now,
                TemplateName = "",
                Comment = "Налаштування маршруту перевезення вантажу на склад №2",
                Discussion = null,
                State = StateTask.Created,
                Performers = new List<PerformerJob>() {
                    new PerformerJob(){ Rcd = 6, DocumentId = 8, PerformerType = new JobPerformerType() { Rcd = 1, Name = "Співробітник", Code = "" }, PerformerId = 9, Performer = new JobPerformer() { Rcd = 9, Name = "П'ятниця Неля Олександрівна", Code = "" }, StartDate = DateTime.Now.AddHours(2), FinishDate = DateTime.Now.AddHours(4), Finished = DateTime.MinValue,
                        Status = new JobStatus() { Rcd = 0, Code = "01", Name = "Поставлена задача" }, Comment = "", ComplyPercentage = 0, ComplySpentHours = 0, State = StateTask.Created
                    }
                },
                Histories = null,
                Reminders = null,
                Repeats = null,
                Dependencies = null
            });
            // Job 9 runs from four to five hours after the call, in project Rcd 4, and is the
            // latest of the jobs based on today. Called at 21:00, it lands at 01:00–02:00 the next
            // day, so a view limited to the current date can miss it.
            jobs.Add(new TaskJob()
            {
                Rcd = 9,
                DocumentCode = 11006,
                DocumentDate = DateTime.Now,
                DocumentNumberRcd = 0,
                DocumentNumber = "",
                Name = "Внести зміну до накладної №454323",
                StartDate = DateTime.Now.AddHours(4),
                FinishDate = DateTime.Now.AddHours(5),
                Finished = DateTime.MinValue,
                EventType = new JobEventType(),
                ResponsibilityCenter = new JobResponsibilityCenter(),
                Controller = new JobController() { Rcd = 8, Name = "Субота Олег Петрович" },
                Counterparty = new JobCounterparty() { Rcd = 6, Name = "Демо Підприємство" },
                ClientContactPerson = new JobClientContactPerson() { Rcd = 8, Name = "", AddressId = 1, AddressName = "Україна,Місто,Зразкова,1" },
                CounterpartyPhone = "050-000-00-01",
                CounterpartyEMail = "demo@mail.example",
                Priority = new JobPriority() { Rcd = 0, Name = "Звичайний", Code = "02" },
                Status = new JobStatus() { Rcd = 0, Code = "01", Name = "Поставлена задача" },
                Project = new JobProject() { Rcd = 4, Name = "Проєкт №2" },
                ParentId = 0,
                Flags = 0,
                ReminderDays = 0,
                ReminderHours = 0,
                ReminderMinutes = 0,
                StructuralUnit = new JobStructuralUnit(),
                UserId = 17,
                CalendarColor = 0,
                EventNumber = "",
                InitiatorId = 17,
                InitiatorCreateDate = DateTime.Now,
                TemplateName = "",
                Comment = "Внести зміну до накладної №454323",
                Discussion = null,
                State = StateTask.Created,
                Performers = new List<PerformerJob>() {
                    new PerformerJob(){ Rcd = 6, DocumentId = 9, PerformerType = new JobPerformerType() { Rcd = 1, Name = "Співробітник", Code = "" }, PerformerId = 9, Performer = new JobPerformer() { Rcd = 9, Name = "П'ятниця Неля Олександрівна", Code = "" }, StartDate = DateTime.Now.AddHours(4), FinishDate = DateTime.Now.AddHours(5), Finished = DateTime.MinValue,
                        Status = new JobStatus() { Rcd = 0, Code = "01", Name = "Поставлена задача" }, Comment = "", ComplyPercentage = 0, ComplySpentHours = 0, State = StateTask.Created
                    }
                },
                Histories = null,
                Reminders = null,
                Repeats = null,
                Dependencies = null
            });
            // Job 10 starts one day after the call at the same clock time and lasts three hours.
            // Its DocumentDate and InitiatorCreateDate are also moved one day forward, which makes
            // it the only job whose creation date lies after the call. The other jobs have
            // creation dates equal to or before the call.
            jobs.Add(new TaskJob()
            {
                Rcd = 10,
                DocumentCode = 11006,
                DocumentDate = DateTime.Now.AddDays(1),
                DocumentNumberRcd = 0,
                DocumentNumber = "",
                Name = "Нарада з питань зміни графіка перевезення",
                StartDate = DateTime.Now.AddDays(1),
                FinishDate = DateTime.Now.AddDays(1).AddHours(3),
                Finished = DateTime.MinValue,
                EventType = new JobEventType(),
                ResponsibilityCenter = new JobResponsibilityCenter(),
                Controller = new JobController() { Rcd = 8, Name = "Субота Олег Петрович" },
                Counterparty = new JobCounterparty() { Rcd = 6, Name = "Демо Підприємство" },
                ClientContactPerson = new JobClientContactPerson() { Rcd = 8, Name = "", AddressId = 1, AddressName = "Україна,Місто,Зразкова,1" },
                CounterpartyPhone = "050-000-00-01",
                CounterpartyEMail = "demo@mail.example",
                Priority = new JobPriority() { Rcd = 0, Name = "Звичайний", Code = "02" },
                Status = new JobStatus() { Rcd = 0, Code = "01", Name = "Поставлена задача" },
                Project = new JobProject() { Rcd = 3, Name = "Проєкт №1" },
                ParentId = 0,
                Flags = 0,
                ReminderDays = 0,
                ReminderHours = 0,
                ReminderMinutes = 0,
                StructuralUnit = new JobStructuralUnit(),
                UserId = 17,
                CalendarColor = 0,
                EventNumber = "",
                InitiatorId = 17,
                InitiatorCreateDate = DateTime.Now.AddDays(1),
                TemplateName = "",
                Comment = "Нарада з питань зміни графіка перевезення",
                Discussion = null,
                State = StateTask.Created,
                Performers = new List<PerformerJob>() {
                    new PerformerJob(){ Rcd = 8, DocumentId = 10, PerformerType = new JobPerformerType() { Rcd = 1, Name = "Співробітник", Code = "" }, PerformerId = 9, Performer = new JobPerformer() { Rcd = 9, Name = "Неділя Яна Янівна", Code = "" }, StartDate = DateTime.Now.AddDays(1), FinishDate = DateTime.Now.AddDays(1).AddHours(3), Finished = DateTime.MinValue,
                        Status = new JobStatus() { Rcd = 0, Code = "01", Name = "Поставлена задача" }, Comment = "", ComplyPercentage = 0, ComplySpentHours = 0, State = StateTask.Created
                    }
                },
                Histories = null,
                Reminders = null,
                Repeats = null,
                Dependencies = null
            });
            // Hands back the list built in this call. The caller owns it, and changes to it or to
            // the jobs inside it do not reach later calls, which rebuild everything.
            return jobs;
        }

        /// <summary>
        /// Returns two short client entries, Rcd 1 with Code "1" and Rcd 7091 with Code "3". They
        /// mirror Ptn_Rcd, Ptn_Cd and Ptn_Nm of the two records from GetFullInfoClient, so a client
        /// picked from this short list can be matched to its full record by Rcd and Ptn_Rcd.
        /// </summary>
        public List<ClientShortInfo> GetShortInfoClient()
        {
            // Created fresh on every call and filled in the same order as GetFullInfoClient, so
            // index 0 in both lists refers to the same client.
            List<ClientShortInfo> clientInfos = new List<ClientShortInfo>();
            clientInfos.Add(new ClientShortInfo() { Rcd = 1, Code = "1", Name = "Клиент 1"});
            clientInfos.Add(new ClientShortInfo() { Rcd = 7091, Code = "3", Name = "Клиент 2" });
            // The list holds exactly two entries, and neither the Rcd values nor the Codes are
            // consecutive: 1 and 7091, "1" and "3".
            return clientInfos;
        }

        /// <summary>
        /// Returns two full client records. Each ClientInfo nests branches in PtnFilk, and each
        /// branch nests contact entries in PtnFilCPk. Ptn_Nm and Ptn_NmSh hold the same text on
        /// both clients. Ptn_Rcd is 1 on every branch, including the branch under client 7091, so a
        /// branch's Ptn_Rcd does not point back to its client. Its parent is known only through the
        /// nesting. Contact Ptn_Rcd values restart at 1 in each branch, so they are unique only
        /// within one branch.
        /// </summary>
        public List<ClientInfo> GetFullInfoClient()
        {
            // A new list on every call. Its order matches GetShortInfoClient, Ptn_Rcd 1 first and
            // 7091 second.
            List<ClientInfo> clientInfos = new List<ClientInfo>();
            // The first client, Ptn_Rcd 1, has two branches with the same address text. Each
            // branch has two contacts with Ptn_Rcd 1 and 2, for four contacts in all.
            clientInfos.Add(new ClientInfo() { Ptn_Rcd = 1, Ptn_Cd = "1", Ptn_Nm = "Клиент 1", Ptn_NmSh = "Клиент 1",
                PtnFilk = new List<DbPtnFilk>(){
                    new DbPtnFilk(){Ptn_Rcd = 1, Filia_Nm = "Филиал 1", Filia_Adr = "Україна,Місто,Зразкова,1",
                        PtnFilCPk = new List<DbPtnFilCPk>(){
                            new DbPtnFilCPk(){Ptn_Rcd = 1, Piopl_Man = "Неділя Яна Янівна", Piopl_Phn = "050-000-00-01", Piopl_Email = "nedilja@mail.example"},
                            new DbPtnFilCPk(){Ptn_Rcd = 2, Piopl_Man = "П'ятниця Неля Олександрівна", Piopl_Phn = "050-000-00-02", Piopl_Email = "pjatnica@mail.example"}
                    }},
                    new DbPtnFilk(){Ptn_Rcd = 1, Filia_Nm = "Филиал 2", Filia_Adr = "Україна,Місто,Зразкова,1",
                        PtnFilCPk = new List<DbPtnFilCPk>(){
                            new DbPtnFilCPk(){Ptn_Rcd = 1, Piopl_Man = "Середа Петро Петрович", Piopl_Phn = "050-000-00-01", Piopl_Email = "sereda@mail.example"},
                            new DbPtnFilCPk(){Ptn_Rcd = 2, Piopl_Man = "Вівторок Іван Іванович", Piopl_Phn = "050-000-00-02", Piopl_Email = "vivtorok@mail.example"}
                    }}
            }});
            // The second client, Ptn_Rcd 7091, has a single branch with two contacts. The closing
            // braces end the contact list, the branch, the branch list and the client initializer
            // in one line.
            clientInfos.Add(new ClientInfo() { Ptn_Rcd = 7091, Ptn_Cd = "3", Ptn_Nm = "Клиент 2", Ptn_NmSh = "Клиент 2",
                PtnFilk = new List<DbPtnFilk>(){
                    new DbPtnFilk(){Ptn_Rcd = 1, Filia_Nm = "Филиал 1", Filia_Adr = "Україна,Місто,Зразкова,1",
                        PtnFilCPk = new List<DbPtnFilCPk>(){
                            new DbPtnFilCPk(){Ptn_Rcd = 1, Piopl_Man = "Неділя Яна Янівна", Piopl_Phn = "050-000-00-01", Piopl_Email = "nedilja@mail.example"},
                            new DbPtnFilCPk(){Ptn_Rcd = 2, Piopl_Man = "П'ятниця Неля Олександрівна", Piopl_Phn = "050-000-00-02", Piopl_Email = "pjatnica@mail.example"}
            }}}});
            // Returns the two records. Callers may change them freely, because the next call
            // builds new objects.
            return clientInfos;
        }
    }
}
