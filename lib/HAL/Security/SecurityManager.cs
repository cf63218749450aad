using Workforce.CEdge.Core;

namespace HAL.Security
{
    /// <summary>
    /// Holds the signed-in user and answers rights from the user's group AccessKey, where right n
    /// is bit n % 8 (least significant first) of byte n / 8.
    /// </summary>
    public class SecurityManager
    {
        public SecurityManager(AbstractPermissionDictionary permissions)
        {
            Permissions = permissions;
        }

        public AbstractPermissionDictionary Permissions { get; private set; }

        /// <summary>
        /// Null while nobody is signed in.
        /// </summary>
        public SecurityUser CurrentUser { get; private set; }

        public void SignIn(SecurityUser user)
        {
            CurrentUser = user;
        }

        public void SignOut()
        {
            CurrentUser = null;
        }

        public bool HasAccessTo(int right)
        {
            if (CurrentUser == null || CurrentUser.Group == null || CurrentUser.Group.AccessKey == null || right < 0)
            {
                return false;
            }
            var key = CurrentUser.Group.AccessKey;
            return right / 8 < key.Length && (key[right / 8] & (1 << (right % 8))) != 0;
        }
    }
}
