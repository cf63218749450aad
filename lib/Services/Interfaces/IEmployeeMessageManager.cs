using System;
using System.Collections.Generic;
using Workforce.CEdge.Core;

namespace Workforce.CEdge.Services.Interfaces
{
    public interface IEmployeeMessageManager
    {
        IEnumerable<EmployeeMessage> RetrieveMessages(Guid employeeId, bool unreadOnly);

        /// <summary>
        /// Null when the employee is not a recipient of the message.
        /// </summary>
        EmployeeMessageRecipient RetrieveMessageRecipient(Guid messageId, Guid employeeId);

        void MarkMessageRead(Guid messageId, Guid employeeId);
    }
}
