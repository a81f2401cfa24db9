using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Service.Models.Tasks
{
    /// <summary>
    /// Приоритет задачи для использования в задачах и заданиях. Для 5.11. соответствует job_DefJPriority
    /// </summary>
    public class JobPriority : ModelObject, IEquatable<JobPriority>
    {
        /// <summary>идентификатор Приоритеты</summary>
        [Key]
        [JsonIgnore]
        public long JobPriorityId { get; set; }

        /// <summary>уникальный идентификатор строки для определения объекта сервером</summary>
        public long Rcd { get; set; }

        /// <summary>Код</summary>
        public string Code { get; set; }

        /// <summary>Наименование</summary>
        public string Name { get; set; }

        #region Внешний ключ
        // внешний ключ для обратной связи
        [JsonIgnore]
        public TaskJob TaskJob { get; set; }
        #endregion

        #region Дополнительные функции

        /// <summary>
        /// Для запросов через where in (Склеивание rcd задание через ",", так как для 5.11 нет другой возможности выбрать задание на своем устройстве)
        /// </summary>
        public bool Equals(JobPriority other)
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

    /// <summary>
    /// This comparer is used with Distinct to collapse priorities that share a server Rcd. Its
    /// Equals and GetHashCode both use Rcd only, which keeps them consistent with each other.
    /// </summary>
    public class DistinctJobPriorityComparer : IEqualityComparer<JobPriority>
    {
        public bool Equals(JobPriority x, JobPriority y)
        {
            // The comparer dereferences both arguments, so the sequence it is used on must not
            // contain nulls.
            return x.Rcd == y.Rcd;
        }
        public int GetHashCode(JobPriority obj)
        {
            return obj.Rcd.GetHashCode();
        }
    }
}
