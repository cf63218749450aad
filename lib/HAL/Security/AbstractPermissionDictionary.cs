using System.Collections.Generic;

namespace HAL.Security
{
    /// <summary>
    /// The permission groups an application registers in its constructor.
    /// </summary>
    public abstract class AbstractPermissionDictionary
    {
        private readonly List<PermissionGroup> mGroups = new List<PermissionGroup>();

        public IEnumerable<PermissionGroup> Groups
        {
            get { return mGroups; }
        }

        protected void AddGroup(PermissionGroup group)
        {
            mGroups.Add(group);
        }
    }
}
