namespace Workforce.CEdge.Core
{
    /// <summary>
    /// Keys of the kiosk's boolean settings in the Config table.
    /// </summary>
    public static class KioskConfigurationSwitches
    {
        public const string EnableOngoingAvailabilityFunctions = "EnableOngoingAvailabilityFunctions";
        public const string PromptForBreakType = "PromptForBreakType";
    }
}
