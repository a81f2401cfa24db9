using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.Tasks
{
    /// <summary>
    /// Состояние задачи для использования в задачах и заданиях. Для 5.11. соответствует job_DefEventStatus и job_DefPerfState
    /// </summary>
    public class JobStatus : ModelObject, IEquatable<JobStatus>
    {
        /// <summary>идентификатор Статус задачи</summary>
        [Key]
        [JsonIgnore]
        public long JobStatusId { get; set; }

        /// <summary>уникальный идентификатор строки для определения объекта сервером</summary>
        public long Rcd { get; set; }

        /// <summary>Код</summary>
        public string Code { get; set; }

        /// <summary>Наименование</summary>
        public string Name { get; set; }

        #region Внешний ключ
        //procevent
        // внешний ключ для обратной связи
        [JsonIgnore]
        public TaskJob TaskJob { get; set; }

        //perfState
        // внешний ключ для обратной связи
        [JsonIgnore]
        public PerformerJob PerformerJob { get; set; }
        #endregion

        #region Дополнительные функции

        /// <summary>
        /// Для запросов через where in (Склеивание rcd задание через ",", так как для 5.11 нет другой возможности выбрать задание на своем устройстве)
        /// </summary>
        public bool Equals(JobStatus other)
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
    /// Компарер для получения уникальных статусов задачи из массива
    /// </summary>
    public class DistinctJobStatusComparer : IEqualityComparer<JobStatus>
    {
        public bool Equals(JobStatus x, JobStatus y)
        {
            // Null elements are not handled here, so null must be filtered out before Distinct.
            return x.Rcd == y.Rcd;
        }
        public int GetHashCode(JobStatus obj)
        {
            // The hash is built from Rcd alone, which matches Equals. Changing one without the
            // other breaks hashing collections.
            return obj.Rcd.GetHashCode();
        }
    }
}
