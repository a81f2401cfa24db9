/*
 * Names four value kinds a task variable can take.
 */
using System;

namespace Service.Models.BPM
{
    public enum TaskVariableType
    {
        String,
        Integer,
        Boolean,
        Date
    }
}
