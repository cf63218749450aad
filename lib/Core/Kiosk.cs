/*
 * Holds one kiosk's settings: display, printing, timeout and feature switches, the site it belongs
 * to and the areas it serves. DeviceType and Site start as new empty objects rather than null, so
 * reading them on a fresh Kiosk gives default values instead of a null reference.
 */
using System;
using System.Collections.Generic;

namespace Workforce.CEdge.Core
{
    public class Kiosk
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool DisplaySummaryScreen { get; set; }
        public string AdminPin { get; set; }
        public bool AdjustActivities { get; set; }
        public int UpdateNumber { get; set; }
        public int Timeout { get; set; }
        public KioskDeviceType DeviceType { get; set; } = new KioskDeviceType();
        public int PaperSize { get; set; }
        public bool IsGenericTextPrinter { get; set; }
        public string ConfigurationName { get; set; }
        public bool AutoViewUnreadMessages { get; set; }
        public Area Site { get; set; } = new Area();
        public bool EnableAvailabilityFunctions { get; set; }
        public bool AllowMinimise { get; set; }
        public bool PrintSchedules { get; set; }
        public bool PrintActuals { get; set; }
        public bool PromptBreakTypes { get; set; }
        /// <summary>
        /// Starts as an empty list, so a kiosk with no areas assigned can be iterated without a
        /// null check.
        /// </summary>
        public List<Area> KioskAreas { get; set; } = new List<Area>();
    }

    /// <summary>
    /// The kiosk's input hardware, by number (the sign-in screen and the controller switch on Id).
    /// </summary>
    public class KioskDeviceType
    {
        public int Id { get; set; }
    }
}
