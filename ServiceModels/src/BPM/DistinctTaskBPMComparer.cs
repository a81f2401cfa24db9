/*
 * Comparer that treats two TaskBPM objects as the same when their Id values match, for Distinct or
 * hashed sets; both arguments must be non-null.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.BPM
{
    public class DistinctTaskBPMComparer : IEqualityComparer<TaskBPM>
    {
        public bool Equals(TaskBPM x, TaskBPM y)
        {
            return x.Id == y.Id;
        }
        public int GetHashCode(TaskBPM obj)
        {
            return obj.Id.GetHashCode();
        }
    }
}
