/*
 * Models a named task variable whose value sits in a separate TaskVariableValue object with
 * optional type info, plus a small request shape that carries a value and type as text. Variables
 * count as equal by Name alone, both through IEquatable and through DistinctTaskVariableComparer,
 * so the numeric keys and the value play no part.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace Service.Models.BPM
{
    public class TaskVariable : ModelObject, IEquatable<TaskVariable>
    {
        /// <summary>
        /// The constructor creates an empty value, so a new variable's Value is never null until
        /// someone assigns null.
        /// </summary>
        public TaskVariable()
        {
            Value = new TaskVariableValue();
        }

        public long TaskVariableId { get; set; }

        public bool IsSyncServer { get; set; }

        /// <summary>
        /// TaskId is left out of Json.NET serialization in both directions.
        /// </summary>
        [JsonIgnore]
        public string TaskId { get; set; }

        public string Name { get; set; }

        public long TaskVariableValueId { get; set; }

        public TaskVariableValue Value { get; set; }

        /// <summary>
        /// IsNew is excluded from the database mapping and lives only in memory.
        /// </summary>
        [NotMapped]
        public bool IsNew { get; set; }

        public bool Equals(TaskVariable other)
        {
            if (other == null)
            {
                return false;
            }

            if (Name == other.Name)
                return true;

            return false;
        }
    }

    public class TaskVariableValue
    {
        public long TaskVariableValueId { get; set; }

        public string Value { get; set; }


        public TaskVariableType Type { get; set; }

        [NotMapped]
        public TaskVariableValueInfo ValueInfo { get; set; }

        public TaskVariable TaskVariable { get; set; }
    }

    public class TaskVariableValueInfo
    {
        public long TaskVariableValueInfoId { get; set; }

        public string ObjectTypeName { get; set; }

        public string SerializationDataFormat { get; set; }
    }

    public class DistinctTaskVariableComparer : IEqualityComparer<TaskVariable>
    {
        public bool Equals(TaskVariable x, TaskVariable y)
        {
            return x.Name == y.Name;
        }
        public int GetHashCode(TaskVariable obj)
        {
            return obj.Name.GetHashCode();
        }
    }

    public class VariableValueReq
    {
        public string value { get; set; }

        public string type { get; set; }
    }
}
