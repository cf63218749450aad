/*
 * Combinable rights an item entry grants; None is zero.
 */
using System;

namespace HAL.Security
{
    [Flags]
    public enum PermissionFlag
    {
        None = 0,
        Add = 1
    }
}
