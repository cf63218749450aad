using System;

namespace Workforce.CEdge.Core
{
    public class Employee
    {
        public Guid Id { get; set; }
        public Guid GroupId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public EmploymentStatus EmployeeStatusCode { get; set; }
        public bool LimitByArea { get; set; }
        public SecurityUser SecurityUser { get; set; } = new SecurityUser();
        public WorkType WorkType { get; set; } = new WorkType();
        public Area DefaultArea { get; set; } = new Area();
        public bool OverrideFingerprint { get; set; }
        public Guid CalendarId { get; set; }

        public override string ToString()
        {
            return FirstName + " " + LastName;
        }
    }

    public class WorkType
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// Stored as its number; any value that is not a member (such as 0 for a null column) counts as terminated.
    /// </summary>
    public enum EmploymentStatus
    {
        Active = 1,
        Inactive = 2,
        Terminated = 3
    }
}
