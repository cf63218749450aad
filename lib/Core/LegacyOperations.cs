namespace Workforce.CEdge.Core
{
    /// <summary>
    /// Access rights by number, for SecurityManager.HasAccessTo.
    /// </summary>
    public enum LegacyOperations
    {
        /// <summary>
        /// Adding numbers is a duty manager's job, so it is the "Is Duty Manager" right that
        /// KioskPermissionDictionary registers.
        /// </summary>
        AddNumber = 216
    }
}
