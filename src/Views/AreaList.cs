/*
 * Carries one area record for the views: two Guid ids, an area name, and start, end and break
 * times, each behind a plain get/set property with no checks.
 */
using System;
using HAL.Security;
using Workforce.CEdge.Core;
using Workforce.CEdge.Services;

namespace QuaveNo.Views
{
    internal class AreaList
    {
        /// <summary>
        /// Ids start as Guid.Empty until a caller assigns them.
        /// </summary>
        private Guid areaID = Guid.Empty;
        private Guid rdID = Guid.Empty;
        private string area = string.Empty;
        private DateTime startTime;
        /// <summary>
        /// EndTime alone is a string, starting empty, while the start and break times are DateTime
        /// fields that default to DateTime.MinValue.
        /// </summary>
        private string endTime=string.Empty;
        private DateTime breakStartTime;
        private DateTime breakEndTime;

        public Guid RdID
        {
            get { return rdID; }
            set { rdID = value; }
        }
        
        public Guid AreaID
        {
            get { return areaID; }
            set { areaID = value; }
        }      
        
        public string Area
        {
            get { return area; }
            set { area = value; }
        }
        
        public DateTime StartTime
        {
            get { return startTime; }
            set { startTime = value; }
        }
        
        public string EndTime
        {
            get { return endTime; }
            set { endTime = value; }
        }
        
        public DateTime BreakStartTime
        {
            get { return breakStartTime; }
            set { breakStartTime = value; }
        }
        
        public DateTime BreakEndTime
        {
            get { return breakEndTime; }
            set { breakEndTime = value; }
        }
    }
}
