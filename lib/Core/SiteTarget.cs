/*
 * Holds an area's wage targets, both a percentage and an amount, with TargetApplyTypeId choosing
 * which applies, plus operating days, minutes and start of day.
 */
using System;

namespace Workforce.CEdge.Core
{
    public class SiteTarget
    {
        public Guid Id { get; set; }
        public Guid AreaId { get; set; }
        public decimal TargetWageCostPercentage { get; set; }
        public decimal TargetWageAmount { get; set; }
        public TargetType TargetApplyTypeId { get; set; }
        public int TargetAverageAge { get; set; }
        public int DaysOfOperation { get; set; }
        public bool SpecificEmployeeTypes { get; set; }
        public int OperationalMinutes { get; set; }
        public DateTime AreaStartOfDay { get; set; }
    }

    /// <summary>
    /// Which of the two wage targets applies.
    /// </summary>
    public enum TargetType
    {
        /// <summary>
        /// Numbered from 1, so an unset TargetType field, which is 0, matches neither member.
        /// </summary>
        Percentage = 1,
        Amount = 2
    }
}
