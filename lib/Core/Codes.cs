/*
 * Declares a minimal Id-and-description contract, a settable class that implements it, and an enum
 * whose only member is None.
 */
using System;

namespace Workforce.CEdge.Core
{
    public interface ICode
    {
        Guid Id { get; }
        string Description { get; }
    }

    public class BaseCode : ICode
    {
        public Guid Id { get; set; }
        public string Description { get; set; }
    }

    public enum EmployeeClassificationDefaultReferenceType
    {
        None = 0
    }
}
