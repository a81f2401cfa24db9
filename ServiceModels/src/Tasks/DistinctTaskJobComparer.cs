/*
 * Treats two TaskJob objects as equal when their Rcd values match, for example in Distinct; other
 * fields are ignored.
 */
using System.Collections.Generic;

namespace Service.Models.Tasks
{
    public class DistinctTaskJobComparer : IEqualityComparer<TaskJob>
    {
        public bool Equals(TaskJob x, TaskJob y)
        {
            return x.Rcd == y.Rcd;
        }
        public int GetHashCode(TaskJob obj)
        {
            return obj.Rcd.GetHashCode();
        }
    }
}
