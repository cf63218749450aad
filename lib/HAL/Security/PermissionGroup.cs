/*
 * Names and numbers one group of permission items and keeps them in the order AddPermision adds
 * them; Items exposes that same list, with no duplicate checks.
 */
using System.Collections.Generic;

namespace HAL.Security
{
    public class PermissionGroup
    {
        private readonly List<PermissionItem> mItems = new List<PermissionItem>();

        public PermissionGroup(string name, int number)
        {
            Name = name;
            Number = number;
        }

        public string Name { get; private set; }

        public int Number { get; private set; }

        public IEnumerable<PermissionItem> Items
        {
            get { return mItems; }
        }

        public void AddPermision(PermissionItem item)
        {
            mItems.Add(item);
        }
    }
}
