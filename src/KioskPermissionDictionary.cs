/*
 * Builds a permission dictionary with one group, "Kiosk" (number 215), whose single item "Is Duty
 * Manager" has number 0 and one Add entry numbered 216.
 */
using HAL.Security;

namespace QuaveNo
{
    public class KioskPermissionDictionary : AbstractPermissionDictionary
    {
        public KioskPermissionDictionary()
        {
            AddKioskGroup();
        }

        void AddKioskGroup()
        {
            PermissionGroup group = new PermissionGroup("Kiosk", 215);

            group.AddPermision(
                    new PermissionItem(
                        "Is Duty Manager",
                        0,
                        new[] { new PermissionItemEntry(PermissionFlag.Add, 216) }
                    )
                );
            AddGroup(group);
        }
    }
}
