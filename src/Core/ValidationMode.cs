namespace QuaveNo.Core
{
    /// <summary>
    /// Enum class for validation mode
    /// </summary>
    public enum ValidationMode
    {
        /// <summary>
        /// Clocking on earlier than the scheduled start.
        /// </summary>
        StartBeforeSchedule,
        FinishAfterSchedule,
        BreakTaken
    }
}
