/*
 * Comparer that treats two UserBPM objects as the same when their Id values match, for Distinct or
 * hashed sets; both arguments must be non-null.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.BPM
{
    public class DistinctUserBPMComparer : IEqualityComparer<UserBPM>
    {
        public bool Equals(UserBPM x, UserBPM y)
        {
            return x.Id == y.Id;
        }
        public int GetHashCode(UserBPM obj)
        {
            return obj.Id.GetHashCode();
        }
    }
}
