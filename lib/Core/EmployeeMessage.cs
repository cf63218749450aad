using System;

namespace Workforce.CEdge.Core
{
    /// <summary>
    /// A message from head office.
    /// </summary>
    public class EmployeeMessage
    {
        public Guid Id { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }

    /// <summary>
    /// One employee's copy of a message.
    /// </summary>
    public class EmployeeMessageRecipient
    {
        public Guid MessageId { get; set; }
        public Guid EmployeeId { get; set; }
        public bool IsRead { get; set; }
    }
}
