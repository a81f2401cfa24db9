/*
 * Plain data for a process task: identity, texts, delegation state, owner, execution link, three
 * dates and a priority, with no behaviour of its own.
 */
using System;

namespace Service.Models.BPM
{
    /// <summary>
    /// A process task; Priority holds 10, 50 or 100.
    /// </summary>
    public class TaskBPM
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string DelegationState { get; set; }
        public string Owner { get; set; }
        public string ExecutionId { get; set; }
        public DateTime Created { get; set; }
        public DateTime Due { get; set; }
        public DateTime FollowUp { get; set; }
        public int Priority { get; set; }
    }
}
