/*
 * A named, numbered permission item; Entries keeps the array passed in as it is, without copying
 * it.
 */
using System.Collections.Generic;

namespace HAL.Security
{
    public class PermissionItem
    {
        public PermissionItem(string name, int number, PermissionItemEntry[] entries)
        {
            Name = name;
            Number = number;
            Entries = entries;
        }

        public string Name { get; private set; }

        public int Number { get; private set; }

        public IEnumerable<PermissionItemEntry> Entries { get; private set; }
    }
}
