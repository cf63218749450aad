using System;

namespace Workforce.CEdge.Core
{
    /// <summary>
    /// A site, department or area; all three share this shape.
    /// </summary>
    public class Area
    {
        public Guid Id { get; set; }
        public Guid SuperAreaId { get; set; }
        public string Description { get; set; }
        public Guid SiteId { get; set; }
        public Guid GroupId { get; set; }
        public bool IsActive { get; set; }
    }
}
