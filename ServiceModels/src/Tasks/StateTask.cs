/*
 * Flag values are powers of two so states combine, e.g. 3 = Created|Modified.
 */
using System;

namespace Service.Models.Tasks
{
    [Flags]
    public enum StateTask
    {
        Created = 1,
        Modified = 2,
        Deleted = 4,
    }
}
