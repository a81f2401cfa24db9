/*
 * Supplies fixed sample data for a task workflow: tasks, their history entries, task variables,
 * users and a process description read from an embedded JSON resource. Callers reach it through
 * the shared object from Instance(). Each list is rebuilt on every call, and most timestamps are
 * offsets from DateTime.Now taken at that moment, so the data always sits around the current time.
 * The lookup methods filter these lists by id and report the match through a ModifyObjDelegate
 * callback, passing false as its first argument, instead of returning it. The ids in one list link
 * to the ids in another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Service.Models.BPM;

namespace Service.Demo
{
    public class DemoBPM
    {
        /// <summary>
        /// Holds the shared instance; it stays null until the first Instance() call.
        /// </summary>
        private static DemoBPM _Instance;

        /// <summary>
        /// Creates the object on the first call and returns that same object on every later call.
        /// </summary>
        public static DemoBPM Instance()
        {
            if (_Instance == null)
            {
                _Instance = new DemoBPM();
            }
            return _Instance;
        }

        /// <summary>
        /// Builds ten tasks with ids "1" to "10" that span three days ago to tomorrow. Two calls
        /// return separate lists whose times differ by the time between the calls.
        /// </summary>
        public List<TaskBPM> GetDemoTaskBPM()
        {
            List<TaskBPM> listTasks = new List<TaskBPM>();

            // Due and FollowUp are counted from the same base offset as Created. Here Created is
            // now minus 3 days, Due is 2 hours after that and FollowUp is 3 hours after it.
            listTasks.Add(new TaskBPM() { Id = "1", Name = "Відкрити склади товарів", Created = DateTime.Now.AddDays(-3), Due = DateTime.Now.AddDays(-3).AddHours(2), FollowUp = DateTime.Now.AddDays(-3).AddHours(3), Description = "Провести інвентарізацію товару", DelegationState = "PENDING", Owner = "П'ятниця Неля Олександрівна", ExecutionId = "1", Priority = 10 });
            listTasks.Add(new TaskBPM() { Id = "2", Name = "Зробити налаштування по перевизначенню бух-обліку", Created = DateTime.Now.AddDays(-3), Due = DateTime.Now.AddDays(-3).AddHours(3), FollowUp = DateTime.Now.AddDays(-3).AddHours(4), Description = "Налаштувати систему бух-обліку для її перевизначення", DelegationState = "PENDING", Owner = "Субота Олег Петрович", ExecutionId = "2", Priority = 100 });
            listTasks.Add(new TaskBPM() { Id = "3", Name = "Налаштувати систему", Created = DateTime.Now.AddDays(-2), Due = DateTime.Now.AddDays(-2).AddHours(2), FollowUp = DateTime.Now.AddDays(-2).AddHours(3), Description = "Внести зміни в новий реєстр продукції для розвантаження на склад", DelegationState = "PENDING", Owner = "П'ятниця Неля Олександрівна", ExecutionId = "3", Priority = 50 });
            listTasks.Add(new TaskBPM() { Id = "4", Name = "Зміна в нумерації складу", Created = DateTime.Now.AddDays(-2), Due = DateTime.Now.AddDays(-2).AddHours(3), FollowUp = DateTime.Now.AddDays(-2).AddHours(4), Description = "Необхідно зробити зміни двох останніх знаків в реэстри складу", DelegationState = "PENDING", Owner = "Субота Олег Петрович", ExecutionId = "4", Priority = 10 });
            listTasks.Add(new TaskBPM() { Id = "5", Name = "Нарада щодо протоколу ФАТ", Created = DateTime.Now.AddDays(-1), Due = DateTime.Now.AddDays(-1), FollowUp = DateTime.Now.AddDays(-1).AddHours(1), Description = "Узгодити перевірку параметрів протоколу ФАТ", DelegationState = "PENDING", Owner = "Субота Олег Петрович", ExecutionId = "5", Priority = 10 });
            // ExecutionId values run from "1" to "5" and then start again, so tasks 1 and 6 share
            // ExecutionId "1", tasks 2 and 7 share "2", and so on.
            listTasks.Add(new TaskBPM() { Id = "6", Name = "Переїзд зі складу №1 на склад №2", Created = DateTime.Now, Due = DateTime.Now.AddHours(2), FollowUp = DateTime.Now.AddHours(3), Description = "Підготувати місце для перевантаження продукції з складу №1 на склад №2", DelegationState = "PENDING", Owner = "Субота Олег Петрович", ExecutionId = "1", Priority = 100 });
            listTasks.Add(new TaskBPM() { Id = "7", Name = "Нарада", Created = DateTime.Now, Due = DateTime.Now.AddHours(1), FollowUp = DateTime.Now.AddHours(2), Description = "Узгодження правил користування системою", DelegationState = "PENDING", Owner = "П'ятниця Неля Олександрівна", ExecutionId = "2", Priority = 50 });
            listTasks.Add(new TaskBPM() { Id = "8", Name = "Налаштування маршруту перевезення вантажу на склад №2", Created = DateTime.Now.AddHours(2), Due = DateTime.Now.AddHours(3), FollowUp = DateTime.Now.AddHours(4), Description = "Узгодити та налаштувати маршрут на склад №2", DelegationState = "PENDING", Owner = "П'ятниця Неля Олександрівна", ExecutionId = "3", Priority = 50 });
            // Created and Due are the same offset here, four hours from now. Task 5 also has
            // Created equal to Due.
            listTasks.Add(new TaskBPM() { Id = "9", Name = "Внести зміну до накладної №454323", Created = DateTime.Now.AddHours(4), Due = DateTime.Now.AddHours(4), FollowUp = DateTime.Now.AddHours(5), Description = "Додати поле Артікул до накладної №454323", DelegationState = "PENDING", Owner = "Субота Олег Петрович", ExecutionId = "4", Priority = 100 });
            listTasks.Add(new TaskBPM() { Id = "10", Name = "Нарада з питань зміни графіка перевезення", Created = DateTime.Now.AddDays(1), Due = DateTime.Now.AddDays(1).AddHours(2), FollowUp = DateTime.Now.AddDays(1).AddHours(3), Description = "Узгодити графік перевезень на святкові дні ", DelegationState = "PENDING", Owner = "Субота Олег Петрович", ExecutionId = "5", Priority = 10 });

            return listTasks;
        }

        /// <summary>
        /// Builds the history entries that GetDemoHistoryTask filters by TaskId. Each entry's
        /// TaskId equals its own Id.
        /// </summary>
        public List<HistoryTask> GetDemoHistoryTasks()
        {
            List<HistoryTask> listHistories = new List<HistoryTask>();

            listHistories.Add(new HistoryTask() { Id = "1", TaskId = "1", Timestamp = DateTime.Now.AddDays(-3), OperationType = "Редагування", UserId = "Субота О.П.", Annotation = "Зміна реквізиту" });
            listHistories.Add(new HistoryTask() { Id = "2", TaskId = "2", Timestamp = DateTime.Now.AddDays(-3).AddHours(4), OperationType = "Редагування", UserId = "Середа О.П.", Annotation = "Зміна реквізиту" });
            listHistories.Add(new HistoryTask() { Id = "3", TaskId = "3", Timestamp = DateTime.Now.AddDays(-3).AddHours(3), OperationType = "Редагування", UserId = "Середа О.П.", Annotation = "Зміна реквізиту" });
            listHistories.Add(new HistoryTask() { Id = "4", TaskId = "4", Timestamp = DateTime.Now.AddDays(-2).AddHours(4), OperationType = "Редагування", UserId = "Середа О.П.", Annotation = "Зміна реквізиту" });
            listHistories.Add(new HistoryTask() { Id = "5", TaskId = "5", Timestamp = DateTime.Now.AddDays(-1).AddHours(1), OperationType = "Редагування", UserId = "Середа О.П.", Annotation = "Зміна реквізиту" });

            // TaskId values 111, 112 and 114 match none of the task ids from GetDemoTaskBPM. These
            // three entries only turn up when a caller asks for those ids directly.
            listHistories.Add(new HistoryTask() { Id = "111", TaskId = "111", Timestamp = DateTime.Now.AddHours(2), OperationType = "Редагування", UserId = "Середа О.П.", Annotation = "Зміна реквізиту" });
            listHistories.Add(new HistoryTask() { Id = "112", TaskId = "112", Timestamp = DateTime.Now.AddHours(3).AddMinutes(7), OperationType = "Редагування", UserId = "Субота О.П.", Annotation = "Зміна реквізиту" });
            listHistories.Add(new HistoryTask() { Id = "114", TaskId = "114", Timestamp = DateTime.Now.AddHours(4).AddMinutes(17), OperationType = "Видалення", UserId = "Субота О.П.", Annotation = "Видалення реквізиту" });

            // No entry is given for task "6", so GetDemoHistoryTask("6") hands the callback an
            // empty list.
            listHistories.Add(new HistoryTask() { Id = "7", TaskId = "7", Timestamp = DateTime.Now.AddHours(4), OperationType = "Редагування", UserId = "Середа О.П.", Annotation = "Зміна реквізиту" });
            listHistories.Add(new HistoryTask() { Id = "8", TaskId = "8", Timestamp = DateTime.Now.AddHours(4), OperationType = "Редагування", UserId = "Середа О.П.", Annotation = "Зміна реквізиту" });
            listHistories.Add(new HistoryTask() { Id = "9", TaskId = "9", Timestamp = DateTime.Now.AddHours(5), OperationType = "Редагування", UserId = "Середа О.П.", Annotation = "Зміна реквізиту" });
            listHistories.Add(new HistoryTask() { Id = "10", TaskId = "10", Timestamp = DateTime.Now.AddDays(1).AddHours(3), OperationType = "Редагування", UserId = "Середа О.П.", Annotation = "Зміна реквізиту" });

            return listHistories;
        }

        /// <summary>
        /// Only task "6" has variables. A call with "6" passes four entries to the callback; any
        /// other id, or null, passes an empty list. Nothing runs when the callback is null.
        /// </summary>
        public void GetTaskVariables(string taskId, Core.Events.ModifyObjDelegate succes)
        {
            var listDemo = new List<TaskVariable>();
            // Every value is stored as a string next to its type tag. The date comes from
            // DateTime.Now.ToString() and so follows the current culture's format. The boolean
            // becomes "True" and the count becomes "10".
            listDemo.Add(new TaskVariable() { TaskId = "6", Name = "Дата створення", Value = new TaskVariableValue() { Type = TaskVariableType.Date, Value = DateTime.Now.ToString() } });
            listDemo.Add(new TaskVariable() { TaskId = "6", Name = "Кількість", Value = new TaskVariableValue() { Type = TaskVariableType.Integer, Value = 10.ToString() } });
            listDemo.Add(new TaskVariable() { TaskId = "6", Name = "Запам'ятати", Value = new TaskVariableValue() { Type = TaskVariableType.Boolean, Value = true.ToString() } });
            listDemo.Add(new TaskVariable() { TaskId = "6", Name = "Найменування", Value = new TaskVariableValue() { Type = TaskVariableType.String, Value = "Нова строчка" } });

            // The list is filtered by ordinal string equality on TaskId before the callback gets
            // it, so "06" would not match "6".
            if (succes != null)
                succes(false, listDemo.Where(o => o.TaskId == taskId).ToList());
        }

        /// <summary>
        /// Builds the full history list again on each call and keeps the entries whose TaskId
        /// equals id. For example, id "1" gives a single entry and id "6" gives none.
        /// </summary>
        public void GetDemoHistoryTask(string id, Core.Events.ModifyObjDelegate success)
        {
            if (success != null)
                success(false, GetDemoHistoryTasks().Where(o => o.TaskId == id).ToList());
        }

        /// <summary>
        /// Returns five users with ids "1" to "5". GetDemoUserTask searches this list.
        /// </summary>
        public List<UserBPM> GetDemoUsersTask() => new List<UserBPM>()
        {
            new UserBPM() { Id="1", FirstName = "Яна", LastName = "Неділя", Email = "nedilia@mail.example" },
            new UserBPM() { Id="2", FirstName = "Неля", LastName = "П'ятниця", Email = "pyatnytsia@mail.example" },
            new UserBPM() { Id="3", FirstName = "Іван", LastName = "Четвер", Email = "chetver@mail.example" },
            new UserBPM() { Id="4", FirstName = "Петро", LastName = "Середа", Email = "sereda@mail.example" },
            new UserBPM() { Id="5", FirstName = "Олег", LastName = "Субота", Email = "subota@mail.example" },
        };

        /// <summary>
        /// Passes the users whose Id equals id to the callback as a list. The list holds one user
        /// for "1" to "5" and is empty otherwise. A null callback makes the call do nothing.
        /// </summary>
        public void GetDemoUserTask(string id, Core.Events.ModifyObjDelegate succes)
        {
            if (succes != null)
                succes(false, GetDemoUsersTask().Where(o => o.Id == id).ToList());
        }

        /// <summary>
        /// Reads the embedded resource named "Service.Json.BPM.processBPM.json" from the assembly
        /// that holds DemoBPM and deserializes all of its text into a ProcessTaskBPM. The resource
        /// name has to match the embedded file's manifest name exactly.
        /// </summary>
        public ProcessTaskBPM GetDemoProcessTask()
        {
            // GetManifestResourceStream returns null for an unknown name, and then the
            // StreamReader constructor throws. Disposing the reader also closes the resource
            // stream.
            using (System.IO.StreamReader reader = new System.IO.StreamReader(typeof(DemoBPM).GetTypeInfo().Assembly.GetManifestResourceStream("Service.Json.BPM.processBPM.json")))
            {
                return Core.Common.JSON.Deserialize<ProcessTaskBPM>(reader.ReadToEnd());
            }
        }
    }
}
