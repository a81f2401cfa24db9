using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Service.Models.Tasks
{
    /// <summary>
    /// Проект для использования в задачах и заданиях
    /// </summary>
    public class TaskProject : ModelObject, IEquatable<TaskProject>
    {
        /// <summary>
        /// Unlike the Job* reference types, the local key here is not JsonIgnore, so TaskProjectId
        /// is serialized along with Rcd.
        /// </summary>
        [Key]
        public long TaskProjectId { get; set; }

        /// <summary>Сетевой сегмент владельца </summary>
        public long Rcd { get; set; }

        /// <summary>
        /// Название проекта
        /// </summary>
        public string Name { get; set; }

        #region Дополнительные функции
        /// <summary>
        /// Для запросов через where in (Склеивание rcd задание через ",", так как для 5.11 нет другой возможности выбрать задание на своем устройстве)
        /// </summary>
        public bool Equals(TaskProject other)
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
    /// Distinct with this comparer keeps the first project for each Rcd. Null projects must be
    /// filtered out, because both members dereference them.
    /// </summary>
    public class DistinctTaskProjectComparer : IEqualityComparer<TaskProject>
    {
        public bool Equals(TaskProject x, TaskProject y)
        {
            return x.Rcd == y.Rcd;
        }
        public int GetHashCode(TaskProject obj)
        {
            return obj.Rcd.GetHashCode();
        }
    }
}
