/*
 * Holds a process task record with its Bpmn20Xml string and a sync flag, and gives it identity by
 * the string Id rather than the numeric ProcessTaskBPMId key. Both the IEquatable method and the
 * nested comparer compare Id, so two records with the same Id but different ProcessTaskBPMId count
 * as one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.BPM
{
    public class ProcessTaskBPM : ModelObject, IEquatable<ProcessTaskBPM>
    {
        public long ProcessTaskBPMId { get; set; }

        public string Id { get; set; }

        public string Bpmn20Xml { get; set; }

        public bool IsSyncServer { get; set; }

        public bool Equals(ProcessTaskBPM other)
        {
            if (other == null)
            {
                return false;
            }

            if (Id == other.Id)
                return true;

            return false;
        }

        public class DistinctProcessTaskBPMComparer : IEqualityComparer<ProcessTaskBPM>
        {
            public bool Equals(ProcessTaskBPM x, ProcessTaskBPM y)
            {
                return x.Id == y.Id;
            }
            /// <summary>
            /// Id must be non-null here, since its hash is taken directly.
            /// </summary>
            public int GetHashCode(ProcessTaskBPM obj)
            {
                return obj.Id.GetHashCode();
            }
        }
    }
}
