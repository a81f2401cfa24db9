using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Service.Models.Tasks
{
    /// <summary>
    /// Задача или задание для 5.11, соответствует todo1, fintasks. Для 5.12.x соответствует todo1taskS
    /// </summary>
    public class TaskJob : ModelObject, IEquatable<TaskJob>
    {
        /// <summary>Идентификатор Задание</summary>
        [JsonIgnore]
        public long TaskJobId { get; set; }

        // Синхронизация свойство
        /// <summary>Синхронизация с сервером произведена</summary>
        public bool IsSyncServer { get; set; }

        /// <summary>Сетевой сегмент владельца</summary>
        public long Rcd { get; set; }

        /// <summary>В каком числе добавлен документ. Смотреть Service.EnumTypeDocument</summary>
        public int DocumentCode { get; set; }

        /// <summary>Дата, в которую создан документ</summary>
        public DateTime DocumentDate { get; set; }

        /// <summary>Название базы данных</summary>
        public string NameDataBase { get; set; }

        /// <summary>Режим редактирования</summary>
        public bool EditMode { get; set; }

        /// <summary>Поля пользователя</summary>        
        public List<JobUserField> UserFields { get; set; }

        /// <summary>Номера документов продажи (код из таблицы tasks_N_)</summary>       
        public long DocumentNumberRcd { get; set; }

        /// <summary>Документ привязоннай задачи </summary>
        public string DocumentNumber { get; set; }

        /// <summary>Название задачи</summary>
        public string Name { get; set; }

        /// <summary>Дата и время начала</summary>
        public DateTime StartDate { get; set; }

        /// <summary>Дата и время окончания</summary>
        public DateTime FinishDate { get; set; }

        /// <summary>Выполнено</summary>
        public DateTime Finished { get; set; }

        /// <summary>id Вид события</summary>
        [JsonIgnore]
        public long JobEventTypeId { get; set; }
        /// <summary>Вид события</summary>
        public JobEventType EventType { get; set; }

        /// <summary>id Центр ответственности</summary>
        [JsonIgnore]
        public long JobResponsibilityCenterId { get; set; }
        /// <summary>Центр ответственности</summary>
        public JobResponsibilityCenter ResponsibilityCenter { get; set; }

        /// <summary>id Ответственного</summary>
        [JsonIgnore]
        public long JobControllerId { get; set; }
        /// <summary>Ответственного</summary>
        public JobController Controller { get; set; }

        /// <summary>id Контрагент</summary>
        [JsonIgnore]
        public long JobCounterpartyId { get; set; }
        /// <summary>Контрагент</summary>
        public JobCounterparty Counterparty { get; set; }

        /// <summary>id Контактное лицо организации</summary>
        [JsonIgnore]
        public long JobClientContactPersonId { get; set; }
        /// <summary>Контактное лицо организации</summary>
        public JobClientContactPerson ClientContactPerson { get; set; }

        /// <summary>id Адрес</summary>
        [JsonIgnore]
        public long JobCounterAddresId { get; set; }

        /// <summary>Телефон</summary>
        public string CounterpartyPhone { get; set; }

        /// <summary>Эл. почта</summary>
        public string CounterpartyEMail { get; set; }


        /// <summary>id Приоритет</summary>
        [JsonIgnore]
        public long JobPriorityId { get; set; }
        /// <summary>Приоритет</summary> 
        public JobPriority Priority { get; set; }

        /// <summary>iID Статус</summary>
        [JsonIgnore]
        public long JobStatusId { get; set; }
        /// <summary>Статус</summary>
        public JobStatus Status { get; set; }

        /// <summary>id Проект</summary>
        [JsonIgnore]
        public long JobProjectId { get; set; }
        /// <summary>Проект</summary>
        public JobProject Project { get; set; }

        /// <summary>Родитель</summary>
        public long ParentId { get; set; }

        /// <summary>Флаги</summary>
        public long Flags { get; set; }

        /// <summary>Дни напоминания</summary>
        public int ReminderDays { get; set; }

        /// <summary>Часы напоминания</summary>
        public int ReminderHours { get; set; }

        /// <summary>Минуты напоминания</summary>
        public int ReminderMinutes { get; set; }

        /// <summary>id Структурное подразделение</summary>
        [JsonIgnore]
        public long JobStructuralUnitId { get; set; }
        /// <summary>Структурное подразделение</summary>
        public JobStructuralUnit StructuralUnit { get; set; }
        /// <summary>Сотрудник</summary>
        public long UserId { get; set; }

        /// <summary>Цвет в календаре</summary>
        public long CalendarColor { get; set; }

        /// <summary>Номер события</summary>
        public string EventNumber { get; set; }

        /// <summary>Сотрудник системы (оператор) - инициатор</summary>
        public long InitiatorId { get; set; }

        /// <summary>Дата создания</summary>
        public DateTime InitiatorCreateDate { get; set; }

        /// <summary>Имя шаблона</summary>
        public string TemplateName { get; set; }

        /// <summary>Комментарий</summary>
        public string Comment { get; set; }

        /// <summary>Обсуждение</summary>
        public string Discussion { get; set; }

        /// <summary>Процент выполнения</summary>
        public byte CompletionPercentage { get; set; }

        /// <summary>Фактические затраты времени</summary>
        public decimal SpentTime { get; set; }

        /// <summary>Выполнена: %: Затрыли времени</summary>
        public string CompletionPercentageSpentTimeText
        {
            // The text is recalculated on each read and has no setter, so nothing assigns it back
            // from JSON.
            get
            {
                // The format "##" prints an empty string for 0, so a 0% task reads "на:  %". The
                // format "#.#" prints 1.5 as "1.5", 0.5 as ".5" and 0 as empty. Labels come from
                // Core.Lang.Text in two language variants.
                return $"{Core.Lang.Text("Виконана", "Выполнена")} на:  {CompletionPercentage.ToString("##")}%: {Core.Lang.Text("Витрачено часу", "Затрачено времени")} {SpentTime.ToString("#.#")} {Core.Lang.Text("г.", "ч")}";
            }
        }

        #region Дополнительные
        // расширение для состояние
        public StateTask State { get; set; }
        #endregion

        #region Внешний ключ
        // внешний ключ для обратной связи
        /// <summary>Сотрудники</summary>
        public List<PerformerJob> Performers { get; set; }
        /// <summary>Истории задачи. Для 5.11 нет такого поля, но при работе через Гермес 
        /// записывается туда конечное состояние задачи и перемещается в таблицу зависимых задач</summary>
        public List<HistoryJob> Histories { get; set; }
        /// <summary>Сигнал (напоминание)</summary>
        public List<ReminderJob> Reminders { get; set; }
        /// <summary>Повторения по задаче</summary>
        public List<RepeatJob> Repeats { get; set; }
        /// <summary>Зависимые задачи</summary>
        public List<DependenciJob> Dependencies { get; set; }

        /// <summary>Линки на вложения (таблица EntLinks)</summary>
        public List<Attachment> AttachmentLinks { get; set; }

        #endregion

        #region Дополнительные функции

        /// <summary>
        /// Для запросов через where in (Склеивание rcd задание через ",", так как для 5.11 нет другой возможности выбрать задание на своем устройстве)
        /// </summary>
        public bool Equals(TaskJob other)
        {
            if (other == null)
                return false;

            //Достаточно убедиться, что Id Проекта на сервере одинаковы, так как после выгрузки их может быть несколько на устройстве
            if (this.Rcd == other.Rcd)
                return true;
            else
                return false;
        }
        #endregion

    }
}
