// Stands in for the head-office (HQ) server and the service interfaces it answers (the kiosk's "REST"
// implementations). Every call reads the data file and every change writes it back; while the file is
// missing every call fails as an unreachable server would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using HAL.Configuration;
using Workforce.CEdge.Core;
using Workforce.CEdge.Services.Interfaces;

namespace Hq
{
    public class HqServer : IAreaManager, ICalendarManager, IDayTypeManager, IEmployeeAvailabilityManager,
        IEmployeeLeaveRequestManager, IEmployeeManager, IEmployeeMessageManager, IFingerprintManager,
        IGracePeriodManager, IKioskManager, IProxyManager, IRosterManager, ISecurityUserManager,
        ISiteTargetReader, IUareuManager
    {
        private readonly object mLock = new object();
        private readonly string mDataFile;

        public HqServer(string dataFile)
        {
            mDataFile = dataFile;
        }

        // Areas and configuration

        public Area Retrieve(Guid id)
        {
            return Read(d => FindArea(d, id));
        }

        public IConfiguration RetrieveConfiguration(Guid groupId, string section)
        {
            return Read(d => ToConfiguration(d.Configuration.Where(s => s.Name == section && s.GroupId == groupId)));
        }

        public IEnumerable<Area> RetrieveSiteList(Guid groupId)
        {
            return Read(d => d.Areas.Where(a => a.GroupId == groupId && a.Id == a.SiteId).ToList());
        }

        public IEnumerable<Area> RetrieveDepartments(Guid siteId)
        {
            return Read(d => d.Areas.Where(a => a.SuperAreaId == siteId && a.Id != siteId).ToList());
        }

        public IEnumerable<Area> RetrieveAreaList(Guid siteId)
        {
            return Read(d => d.Areas.Where(a => a.SiteId == siteId && a.Id != siteId && a.SuperAreaId != siteId).ToList());
        }

        // Calendars and day types

        public IEnumerable<CalendarBlockedRange> RetrieveBlockedDatesForEmployee(Guid employeeId, DateTime start, DateTime end)
        {
            return Read(d => d.BlockedRanges.Where(r => r.EmployeeId == employeeId && r.StartDate <= end && r.EndDate >= start)
                .Cast<CalendarBlockedRange>().ToList());
        }

        public IEnumerable<CalendarEmployee> RetrieveEmployeeCalendar(Employee employee, int month, int year)
        {
            return Read(d => CalendarEntries(d, employee.Id).Where(c => c.CalendarDate.Month == month && c.CalendarDate.Year == year).ToList());
        }

        public IEnumerable<CalendarPublic> RetrievePublicCalendar(Calendar calendar, DateTime start, DateTime end)
        {
            return Read(d => d.PublicCalendar.Where(p => p.CalendarId == calendar.Id && p.CalendarDate >= start && p.CalendarDate <= end)
                .OrderBy(p => p.CalendarDate).Cast<CalendarPublic>().ToList());
        }

        public IEnumerable<CalendarEmployee> RetrieveEmployeeCalendarAudit(Guid employeeId)
        {
            return Read(d => CalendarEntries(d, employeeId).ToList());
        }

        public IEnumerable<DayType> RetrieveLeaveTypes()
        {
            return Read(d => d.DayTypes.Where(t => t.IsLeave).ToList());
        }

        // Availability and leave

        public void AddAvailabilityRequest(EmployeeAvailabilityRequest request)
        {
            Change(d => d.AvailabilityRequests.Add(request));
        }

        public IEnumerable<EmployeeLeaveRequest> RetrieveLeaveRequests(Guid employeeId)
        {
            return Read(d => d.LeaveRequests.Where(r => r.EmployeeId == employeeId).Select(r => Resolve(d, r)).ToList());
        }

        public void AddLeaveRequest(EmployeeLeaveRequest request)
        {
            Change(d =>
            {
                if (request.IsCancellation)
                {
                    foreach (var leave in d.LeaveRequests.Where(r => r.EmployeeId == request.EmployeeId
                        && (r.ApprovalStatus == EmployeeLeaveRequestApprovalStatus.Approved || r.ApprovalStatus == EmployeeLeaveRequestApprovalStatus.Requested)
                        && r.FromDateTime <= request.ToDateTime && r.ToDateTime >= request.FromDateTime))
                    {
                        leave.ApprovalStatus = EmployeeLeaveRequestApprovalStatus.Cancelled;
                    }
                    return;
                }
                d.LeaveRequests.Add(new EmployeeLeaveRequest
                {
                    Id = Guid.NewGuid(),
                    EmployeeId = request.EmployeeId,
                    FromDateTime = request.FromDateTime,
                    ToDateTime = request.ToDateTime,
                    StartTime = request.StartTime,
                    EndTime = request.EndTime,
                    RequestReason = request.RequestReason,
                    DayType = request.DayType == null ? null : new DayType { Id = request.DayType.Id },
                    RequestedDateTime = DateTime.Now,
                    ApprovalStatus = EmployeeLeaveRequestApprovalStatus.Requested
                });
            });
        }

        public bool CancelLeaveRequest(Guid requestId)
        {
            return Change(d =>
            {
                var leave = d.LeaveRequests.FirstOrDefault(r => r.Id == requestId && r.ApprovalStatus == EmployeeLeaveRequestApprovalStatus.Requested);
                if (leave == null)
                {
                    return false;
                }
                leave.ApprovalStatus = EmployeeLeaveRequestApprovalStatus.Cancelled;
                return true;
            });
        }

        // Employees, cards and fingerprints

        public IEnumerable<Employee> RetrieveSummaryList(Guid groupId, Guid siteId, Guid areaId, bool activeOnly)
        {
            return Read(d => d.Employees.Where(e => e.GroupId == groupId
                    && (siteId == Guid.Empty || AreaIdsOf(e).Any(id => FindArea(d, id)?.SiteId == siteId))
                    && (areaId == Guid.Empty || AreaIdsOf(e).Contains(areaId))
                    && (!activeOnly || e.EmployeeStatusCode == EmploymentStatus.Active))
                .Select(e => Resolve(d, e)).ToList());
        }

        public IEnumerable<ICode> RetrieveDuties(Guid employeeId, EmployeeClassificationDefaultReferenceType referenceType)
        {
            return Read(d => d.Employees.Where(e => e.Id == employeeId).SelectMany(e => e.Duties).Cast<ICode>().ToList());
        }

        public IEnumerable<Area> RetrieveEmployeeAreas(Guid employeeId)
        {
            return Read(d => d.Employees.Where(e => e.Id == employeeId).SelectMany(e => e.AreaIds)
                .Select(id => FindArea(d, id)).Where(a => a != null).ToList());
        }

        public IEnumerable<EmployeeCard> RetrieveCards(Guid groupId, Guid userId)
        {
            return Read(d => d.Cards.Where(c => d.Employees.Any(e => e.Id == c.EmployeeId && e.GroupId == groupId)).ToList());
        }

        public void AddCard(Guid groupId, Guid employeeId, string cardNumber)
        {
            Change(d =>
            {
                if (!d.Employees.Any(e => e.Id == employeeId && e.GroupId == groupId))
                {
                    throw new ArgumentException("The group has no such employee.", "employeeId");
                }
                d.Cards.Add(new EmployeeCard { EmployeeId = employeeId, CardNumber = cardNumber });
            });
        }

        public IEnumerable<Fingerprint> RetrieveFingerprints(Guid employeeId)
        {
            return Read(d => d.Fingerprints.Where(f => f.EmployeeId == employeeId).Cast<Fingerprint>().ToList());
        }

        public void AddFingerprint(Guid employeeId, Fingerprint fingerprint)
        {
            Change(d =>
            {
                d.Fingerprints.RemoveAll(f => f.EmployeeId == employeeId && f.FingerId == fingerprint.FingerId);
                d.Fingerprints.Add(new StoredFingerprint
                {
                    Id = fingerprint.Id == Guid.Empty ? Guid.NewGuid() : fingerprint.Id,
                    EmployeeId = employeeId,
                    Features = fingerprint.Features,
                    FingerId = fingerprint.FingerId,
                    FingerMask = fingerprint.FingerMask
                });
            });
        }

        public void DeleteFingerprint(Guid employeeId, int fingerId)
        {
            Change(d => d.Fingerprints.RemoveAll(f => f.EmployeeId == employeeId && f.FingerId == fingerId));
        }

        // Messages

        public IEnumerable<EmployeeMessage> RetrieveMessages(Guid employeeId, bool unreadOnly)
        {
            return Read(d => d.Messages.Where(m => d.MessageRecipients.Any(r => r.MessageId == m.Id && r.EmployeeId == employeeId && !(unreadOnly && r.IsRead)))
                .ToList());
        }

        public EmployeeMessageRecipient RetrieveMessageRecipient(Guid messageId, Guid employeeId)
        {
            return Read(d => d.MessageRecipients.FirstOrDefault(r => r.MessageId == messageId && r.EmployeeId == employeeId));
        }

        public void MarkMessageRead(Guid messageId, Guid employeeId)
        {
            Change(d =>
            {
                foreach (var recipient in d.MessageRecipients.Where(r => r.MessageId == messageId && r.EmployeeId == employeeId))
                {
                    recipient.IsRead = true;
                }
            });
        }

        // Kiosks, devices, security, grace periods and site targets

        public IEnumerable<Kiosk> RetrieveListByGroup(Guid groupId)
        {
            return Read(d => d.Kiosks.Select(k => Resolve(d, k)).Where(k => k.Site.GroupId == groupId).ToList());
        }

        public IConfiguration RetrieveKioskConfiguration(Kiosk kiosk)
        {
            return Read(d => ToConfiguration(d.Configuration.Where(s => s.Name == kiosk.ConfigurationName)));
        }

        Proxy IProxyManager.Retrieve(Guid kioskId)
        {
            return Read(d => d.Proxies.FirstOrDefault(p => p.KioskId == kioskId));
        }

        public UareU RetrieveKioskUareU(Guid kioskId)
        {
            return Read(d => d.UareUs.FirstOrDefault(u => u.KioskId == kioskId));
        }

        IEnumerable<SecurityUser> ISecurityUserManager.RetrieveList()
        {
            return Read(d => d.SecurityUsers.Select(u => FindUser(d, u.Id)).ToList());
        }

        IEnumerable<GracePeriod> IGracePeriodManager.RetrieveList()
        {
            return Read(d => d.GracePeriods);
        }

        public IEnumerable<SiteTarget> RetrieveList(Guid groupId)
        {
            return Read(d => d.SiteTargets.Where(t => FindArea(d, t.AreaId)?.GroupId == groupId).ToList());
        }

        // Rosters

        /// <summary>
        /// The latest shift clocked on comes first, then those not started, latest first.
        /// </summary>
        public IEnumerable<RosterDetail> RetrieveCurrentShifts(Guid employeeId, Guid siteId, DateTime at)
        {
            return Read(d => d.Rosters.Where(r => r.EmployeeId == employeeId).Select(r => ToDetail(d, r))
                .Where(r => r.Area.SiteId == siteId && !r.IsClockedOff()
                    && (r.IsClockOnStarted() || r.RosterDetailDate.Date == at.Date || r.RosterDetailDate.Date == at.Date.AddDays(-1)))
                .OrderByDescending(r => r.Actual.Clock.Start)
                .ThenByDescending(r => r.RosterDetailDate).ThenByDescending(r => r.Scheduled.Clock.Start).ToList());
        }

        public IEnumerable<RosterDetailSummary> RetrieveRosterSummary(Guid employeeId, DateTime weekEnding, bool isScheduled)
        {
            return Read(d => d.Rosters.Where(r => r.EmployeeId == employeeId
                    && r.RosterDetailDate.Date <= weekEnding.Date && r.RosterDetailDate.Date > weekEnding.Date.AddDays(-7))
                .Select(r => ToSummary(d, r, isScheduled))
                .OrderBy(s => s.RosterDetailDate).ThenBy(s => s.Clock.Start).ToList());
        }

        public IEnumerable<DateTime> RetrieveRosterWeekEndings(Guid employeeId)
        {
            return Read(d => d.Rosters.Where(r => r.EmployeeId == employeeId)
                .Select(r => r.RosterDetailDate.Date.AddDays((7 - (int)r.RosterDetailDate.DayOfWeek) % 7))
                .Distinct().OrderByDescending(w => w).ToList());
        }

        /// <summary>
        /// A request without a roster id goes to the employee's shift under way, or (a clock on, or
        /// no shift under way) starts a new roster on the activity's date; a clock on gives the
        /// roster its area and duty. Throws InvalidOperationException when the activity
        /// does not fit the roster.
        /// </summary>
        public RosterDetail RecordActivity(KioskActivityRequest request)
        {
            return Change(d =>
            {
                StoredRoster stored;
                if (request.RosterDetailId == Guid.Empty)
                {
                    // Breaks and clock offs sent without a roster (queued offline) go to the
                    // employee's shift under way.
                    stored = request.ActivityType == TimeAttendanceType.ClockOn ? null : d.Rosters
                        .Where(r => r.EmployeeId == request.EmployeeId)
                        .Select(r => new { Stored = r, Detail = ToDetail(d, r) })
                        .Where(r => r.Detail.IsClockOnStarted() && !r.Detail.IsClockedOff())
                        .OrderByDescending(r => r.Detail.Actual.Clock.Start).Select(r => r.Stored).FirstOrDefault();
                    if (stored == null)
                    {
                        stored = new StoredRoster
                        {
                            Id = Guid.NewGuid(),
                            EmployeeId = request.EmployeeId,
                            RosterDetailDate = request.ActivityTime.Date,
                            AreaId = request.AreaId,
                            DutyId = request.DutyCodeId
                        };
                        d.Rosters.Add(stored);
                    }
                }
                else
                {
                    stored = d.Rosters.FirstOrDefault(r => r.Id == request.RosterDetailId);
                    if (stored == null)
                    {
                        throw new InvalidOperationException("There is no roster " + request.RosterDetailId + ".");
                    }
                }
                var roster = ToDetail(d, stored);
                var actual = roster.Actual;
                switch (request.ActivityType)
                {
                    case TimeAttendanceType.ClockOn:
                        if (roster.IsClockOnStarted())
                        {
                            throw new InvalidOperationException("The shift is already clocked on.");
                        }
                        actual.Clock.Start = request.ActivityTime;
                        stored.AreaId = request.AreaId;
                        stored.DutyId = request.DutyCodeId;
                        break;
                    case TimeAttendanceType.BreakStart:
                        int next = Enumerable.Range(1, 3).FirstOrDefault(n => !roster.IsBreakStarted(n));
                        if (next == 0)
                        {
                            throw new InvalidOperationException("The shift has had all three breaks.");
                        }
                        actual.Break(next).Start = request.ActivityTime;
                        actual.Break(next).IsPaid = request.IsBreakPaid;
                        break;
                    case TimeAttendanceType.BreakEnd:
                        int open = Enumerable.Range(1, 3).FirstOrDefault(n => roster.IsBreakStarted(n) && !roster.IsBreakEnded(n));
                        if (open == 0)
                        {
                            throw new InvalidOperationException("The shift has no break under way.");
                        }
                        actual.Break(open).End = request.ActivityTime;
                        break;
                    case TimeAttendanceType.ClockOff:
                        actual.Clock.End = request.ActivityTime;
                        break;
                    default:
                        throw new InvalidOperationException("Unknown activity " + request.ActivityType + ".");
                }
                stored.Actual = StoredTimes.From(actual);
                return roster;
            });
        }

        private T Read<T>(Func<HqData, T> query)
        {
            lock (mLock)
            {
                return query(Load());
            }
        }

        private T Change<T>(Func<HqData, T> change)
        {
            lock (mLock)
            {
                var data = Load();
                var result = change(data);
                data.Save(mDataFile);
                return result;
            }
        }

        private void Change(Action<HqData> change)
        {
            Change(d =>
            {
                change(d);
                return true;
            });
        }

        private HqData Load()
        {
            if (!File.Exists(mDataFile))
            {
                throw new WebException("Head office is unreachable");
            }
            return HqData.Load(mDataFile);
        }

        private static Area FindArea(HqData data, Guid id)
        {
            return data.Areas.FirstOrDefault(a => a.Id == id);
        }

        private static SecurityUser FindUser(HqData data, Guid id)
        {
            var user = data.SecurityUsers.FirstOrDefault(u => u.Id == id);
            if (user != null)
            {
                user.Group = data.SecurityGroups.FirstOrDefault(g => g.Id == user.Group.Id) ?? user.Group;
            }
            return user;
        }

        private static DayType FindDayType(HqData data, DayType dayType)
        {
            return dayType == null ? null : data.DayTypes.FirstOrDefault(t => t.Id == dayType.Id) ?? dayType;
        }

        private static IEnumerable<Guid> AreaIdsOf(StoredEmployee employee)
        {
            return employee.AreaIds.Concat(new[] { employee.DefaultArea.Id });
        }

        private static Employee Resolve(HqData data, StoredEmployee employee)
        {
            employee.SecurityUser = FindUser(data, employee.SecurityUser.Id) ?? employee.SecurityUser;
            employee.DefaultArea = FindArea(data, employee.DefaultArea.Id) ?? employee.DefaultArea;
            return employee;
        }

        private static Kiosk Resolve(HqData data, Kiosk kiosk)
        {
            kiosk.Site = FindArea(data, kiosk.Site.Id) ?? kiosk.Site;
            kiosk.KioskAreas = kiosk.KioskAreas.Select(a => FindArea(data, a.Id) ?? a).ToList();
            return kiosk;
        }

        private static EmployeeLeaveRequest Resolve(HqData data, EmployeeLeaveRequest request)
        {
            request.DayType = FindDayType(data, request.DayType);
            if (request.Approver != null)
            {
                request.Approver = FindUser(data, request.Approver.Id) ?? request.Approver;
            }
            return request;
        }

        /// <summary>
        /// The stored entries, and an entry for each day of each leave request that is not denied; a
        /// request's day stands in place of a stored entry on that day.
        /// </summary>
        private static IEnumerable<CalendarEmployee> CalendarEntries(HqData data, Guid employeeId)
        {
            var requested = data.LeaveRequests.Where(r => r.EmployeeId == employeeId && r.ApprovalStatus != EmployeeLeaveRequestApprovalStatus.Denied)
                .SelectMany(r => Enumerable.Range(0, (r.ToDateTime.Date - r.FromDateTime.Date).Days + 1).Select(day => new CalendarEmployee
                {
                    CalendarDate = r.FromDateTime.Date.AddDays(day),
                    UserComments = r.RequestReason,
                    NotAvailable = new CalendarNotAvailable { DayType = FindDayType(data, r.DayType) ?? new DayType(), IsFullDay = r.StartTime == 0, StartTime = r.StartTime },
                    IsRequested = true,
                    IsCancelled = r.ApprovalStatus == EmployeeLeaveRequestApprovalStatus.Cancelled,
                    Status = r.ApprovalStatus
                })).ToList();
            return data.EmployeeCalendar.Where(c => c.EmployeeId == employeeId && !requested.Any(r => r.CalendarDate == c.CalendarDate)).Select(c =>
            {
                c.NotAvailable.DayType = FindDayType(data, c.NotAvailable.DayType);
                return (CalendarEmployee)c;
            }).Concat(requested).OrderBy(c => c.CalendarDate);
        }

        private static IConfiguration ToConfiguration(IEnumerable<ConfigSection> sections)
        {
            var configuration = new MemoryConfiguration();
            foreach (var value in sections.SelectMany(s => s.Values))
            {
                configuration.SetProperty(value.Key, value.Value);
            }
            return configuration;
        }

        private static RosterDetail ToDetail(HqData data, StoredRoster roster)
        {
            return new RosterDetail
            {
                Id = roster.Id,
                EmployeeId = roster.EmployeeId,
                RosterDetailDate = roster.RosterDetailDate,
                Area = FindArea(data, roster.AreaId) ?? new Area { Id = roster.AreaId },
                DutyId = roster.DutyId,
                Scheduled = roster.Scheduled.ToRosterTimes(),
                Actual = roster.Actual.ToRosterTimes()
            };
        }

        /// <summary>
        /// ShiftLength is the clock span in minutes; Area and Duty are empty where none is found.
        /// </summary>
        private static RosterDetailSummary ToSummary(HqData data, StoredRoster roster, bool isScheduled)
        {
            var times = (isScheduled ? roster.Scheduled : roster.Actual).ToRosterTimes();
            var duty = data.Employees.SelectMany(e => e.Duties).FirstOrDefault(c => c.Id == roster.DutyId);
            return new RosterDetailSummary
            {
                RosterDetailDate = roster.RosterDetailDate,
                Area = FindArea(data, roster.AreaId)?.Description ?? "",
                Duty = duty?.Description ?? "",
                Clock = times.Clock,
                Break1 = times.Break1,
                Break2 = times.Break2,
                Break3 = times.Break3,
                ShiftLength = (int)Math.Max(0, times.Clock.Duration.TotalMinutes),
                IsApproved = roster.IsApproved
            };
        }
    }
}
