/*
 * Describes a login user with its security group and flags, and supplies a built-in support user
 * with a fixed Id.
 */
using System;

namespace Workforce.CEdge.Core
{
    public class SecurityUser
    {
        private static readonly Guid SupportUserId = new Guid("00000000-0000-0000-0000-000000000001");

        /// <summary>
        /// The built-in support user, always with the same Id.
        /// </summary>
        public static SecurityUser SupportUser
        {
            // Each read builds a fresh object, so a caller may change the one it gets without
            // affecting later reads; its Group is a new, empty SecurityGroup.
            get { return new SecurityUser { Id = SupportUserId, UserName = "Support", IsActive = true }; }
        }

        public Guid Id { get; set; }
        public SecurityGroup Group { get; set; } = new SecurityGroup();
        public string UserName { get; set; }
        public bool AreaSecurity { get; set; }
        public bool IsActive { get; set; }
    }

    public class SecurityGroup
    {
        public Guid Id { get; set; }
        public string Description { get; set; }
        public byte[] AccessKey { get; set; }
    }
}
