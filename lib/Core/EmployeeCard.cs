/*
 * Links a card number, held as text, to one employee's Id.
 */
using System;

namespace Workforce.CEdge.Core
{
    public class EmployeeCard
    {
        public Guid EmployeeId { get; set; }
        public string CardNumber { get; set; }
    }
}
