// Stands in for the head-office server's database: everything HqServer answers from, kept in one XML
// file (root element Hq) that is read and written with XmlSerializer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Workforce.CEdge.Core;

namespace Hq
{
    [XmlRoot("Hq")]
    public class HqData
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(HqData));

        /// <summary>
        /// The group (Id = GroupId), its sites (Id = SiteId, SuperAreaId = the group), their departments
        /// (SuperAreaId = the site) and the areas under the departments.
        /// </summary>
        public List<Area> Areas = new List<Area>();

        /// <summary>
        /// Site and KioskAreas need only their Id; the rest is filled from Areas.
        /// </summary>
        public List<Kiosk> Kiosks = new List<Kiosk>();
        public List<Proxy> Proxies = new List<Proxy>();
        public List<UareU> UareUs = new List<UareU>();
        [XmlArrayItem("Section")]
        public List<ConfigSection> Configuration = new List<ConfigSection>();

        /// <summary>
        /// SecurityUser and DefaultArea need only their Id.
        /// </summary>
        [XmlArrayItem("Employee")]
        public List<StoredEmployee> Employees = new List<StoredEmployee>();
        [XmlArrayItem("Card")]
        public List<EmployeeCard> Cards = new List<EmployeeCard>();
        [XmlArrayItem("Fingerprint")]
        public List<StoredFingerprint> Fingerprints = new List<StoredFingerprint>();

        /// <summary>
        /// A user's Group needs only its Id.
        /// </summary>
        public List<SecurityUser> SecurityUsers = new List<SecurityUser>();
        public List<SecurityGroup> SecurityGroups = new List<SecurityGroup>();
        public List<GracePeriod> GracePeriods = new List<GracePeriod>();
        public List<SiteTarget> SiteTargets = new List<SiteTarget>();
        [XmlArrayItem("Roster")]
        public List<StoredRoster> Rosters = new List<StoredRoster>();
        [XmlArrayItem("Message")]
        public List<EmployeeMessage> Messages = new List<EmployeeMessage>();
        [XmlArrayItem("Recipient")]
        public List<EmployeeMessageRecipient> MessageRecipients = new List<EmployeeMessageRecipient>();

        /// <summary>
        /// DayType and Approver need only their Id.
        /// </summary>
        [XmlArrayItem("LeaveRequest")]
        public List<EmployeeLeaveRequest> LeaveRequests = new List<EmployeeLeaveRequest>();
        public List<DayType> DayTypes = new List<DayType>();
        [XmlArrayItem("AvailabilityRequest")]
        public List<EmployeeAvailabilityRequest> AvailabilityRequests = new List<EmployeeAvailabilityRequest>();
        [XmlArrayItem("PublicDay")]
        public List<StoredPublicDay> PublicCalendar = new List<StoredPublicDay>();
        [XmlArrayItem("BlockedRange")]
        public List<StoredBlockedRange> BlockedRanges = new List<StoredBlockedRange>();

        /// <summary>
        /// NotAvailable.DayType needs only its Id.
        /// </summary>
        [XmlArrayItem("Entry")]
        public List<StoredCalendarEntry> EmployeeCalendar = new List<StoredCalendarEntry>();

        public static HqData Load(string file)
        {
            using (var stream = File.OpenRead(file))
            {
                return (HqData)Serializer.Deserialize(stream);
            }
        }

        public void Save(string file)
        {
            using (var stream = File.Create(file))
            {
                Serializer.Serialize(stream, this);
            }
        }
    }

    /// <summary>
    /// A named key/value section, such as SITEPARAM or a kiosk's ConfigurationName.
    /// </summary>
    public class ConfigSection
    {
        [XmlAttribute]
        public string Name;
        [XmlAttribute]
        public Guid GroupId;
        [XmlElement("Value")]
        public List<ConfigValue> Values = new List<ConfigValue>();
    }

    public class ConfigValue
    {
        [XmlAttribute]
        public string Key;
        [XmlText]
        public string Value;
    }

    public class StoredEmployee : Employee
    {
        [XmlArrayItem("AreaId")]
        public List<Guid> AreaIds = new List<Guid>();
        [XmlArrayItem("Duty")]
        public List<BaseCode> Duties = new List<BaseCode>();
    }

    public class StoredFingerprint : Fingerprint
    {
        public Guid EmployeeId;
    }

    public class StoredPublicDay : CalendarPublic
    {
        public Guid CalendarId;
    }

    public class StoredBlockedRange : CalendarBlockedRange
    {
        public Guid EmployeeId;
    }

    public class StoredCalendarEntry : CalendarEmployee
    {
        public Guid EmployeeId;
    }

    public class StoredRoster
    {
        [XmlAttribute]
        public Guid Id;
        [XmlAttribute]
        public Guid EmployeeId;
        [XmlAttribute(DataType = "date")]
        public DateTime RosterDetailDate;
        [XmlAttribute]
        public Guid AreaId;
        [XmlAttribute]
        public Guid DutyId;
        [XmlAttribute]
        public bool IsApproved;
        public StoredTimes Scheduled = new StoredTimes();
        public StoredTimes Actual = new StoredTimes();
    }

    /// <summary>
    /// A missing span is unset, and so is a missing Start or End.
    /// </summary>
    public class StoredTimes
    {
        public StoredSpan Clock;
        public StoredSpan Break1;
        public StoredSpan Break2;
        public StoredSpan Break3;

        public RosterTimes ToRosterTimes()
        {
            return new RosterTimes { Clock = ToSpan(Clock), Break1 = ToSpan(Break1), Break2 = ToSpan(Break2), Break3 = ToSpan(Break3) };
        }

        public static StoredTimes From(RosterTimes times)
        {
            return new StoredTimes { Clock = From(times.Clock), Break1 = From(times.Break1), Break2 = From(times.Break2), Break3 = From(times.Break3) };
        }

        private static RosterTimeSpan ToSpan(StoredSpan span)
        {
            return span == null
                ? new RosterTimeSpan(DateTime.MinValue, DateTime.MinValue)
                : new RosterTimeSpan(span.Start, span.End) { IsPaid = span.IsPaid };
        }

        private static StoredSpan From(RosterTimeSpan span)
        {
            return span.Start == DateTime.MinValue && span.End == DateTime.MinValue
                ? null
                : new StoredSpan { Start = span.Start, End = span.End, IsPaid = span.IsPaid };
        }
    }

    public class StoredSpan
    {
        [XmlAttribute]
        public DateTime Start;
        [XmlAttribute]
        public DateTime End;
        [XmlAttribute]
        public bool IsPaid;
    }
}
