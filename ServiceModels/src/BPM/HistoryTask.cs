using System;

namespace Service.Models.BPM
{
    /// <summary>
    /// One operation on a process task, linked to it by TaskId.
    /// </summary>
    public class HistoryTask
    {
        public string Id { get; set; }
        public string TaskId { get; set; }
        public string OperationType { get; set; }
        public string UserId { get; set; }
        public string Annotation { get; set; }
        public DateTime Timestamp { get; set; }
    }
}
