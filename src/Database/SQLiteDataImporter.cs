/*
 * Rebuilds a local SQLite kiosk database from remote service managers. Import opens kiosk.db,
 * starts one transaction and stores it in mTransaction. Each Import step then resolves a manager
 * from the Unity container, empties its target tables and writes the fetched rows through the
 * BulkInsert and Write helpers, all of which create commands on mTransaction.Connection. The steps
 * run in a fixed order because the kiosk matched in ImportKioskParam supplies the site used by
 * ImportEmployees. After commit, the site and kiosk configuration are copied through
 * DatabaseConfiguration, a sync time is stored and progress reaches 100.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using log4net;
using HAL.Configuration;
using Unity;
using System.Data.SQLite;
using Workforce.CEdge.Core;
using Workforce.CEdge.Services;
using Workforce.CEdge.Services.Interfaces;

namespace QuaveNo.Database
{
    /// <summary>
    /// State lives in instance fields that Import sets (mTransaction, mKiosks), so every private
    /// helper depends on Import having set them first.
    /// </summary>
    public class SQLiteDataImporter
    {

        /// <summary>
        /// Used once, at the end of Import, to log how long the whole build took.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(SQLiteDataImporter));

        /// <summary>
        /// Passed as the name to every container Resolve call, selecting the named registration of
        /// each manager interface.
        /// </summary>
        static string ServiceImplementation = "REST";
        /// <summary>
        /// The data source is a relative path, so kiosk.db is opened relative to the process's
        /// current directory.
        /// </summary>
        private static string ConnectionString = "Data Source=kiosk.db;Version=3;";
        /// <summary>
        /// Every kiosk of the group, filled by ImportKioskParam and read again after commit in
        /// Import to find the kiosks whose configuration is copied.
        /// </summary>
        private List<Kiosk> mKiosks;
        /// <summary>
        /// Transaction of the running Import, set before the first step and reset to null in the
        /// finally block; helpers called outside Import find it null and throw.
        /// </summary>
        private SQLiteTransaction mTransaction;
        /// <summary>
        /// Backing delegate for ProgressChanged; null while no handler is attached.
        /// </summary>
        private ProgressChangedEventHandler mProgressChanged;

        /// <summary>
        /// Explicit accessors over mProgressChanged; handlers receive a percentage and a stage text
        /// as UserState.
        /// </summary>
        public event ProgressChangedEventHandler ProgressChanged
        {
            add { mProgressChanged += value; }
            remove { mProgressChanged -= value; }
        }

        /// <summary>
        /// Raises the event synchronously on the thread running Import and does nothing when no
        /// handler is attached.
        /// </summary>
        private void ReportProgress(int progressPercentage, object userState)
        {
            if (mProgressChanged != null)
            {
                mProgressChanged(this, new ProgressChangedEventArgs(progressPercentage, userState));
            }
        }

        /// <summary>
        /// Removes every row of the named table. The name is concatenated into the SQL text, and
        /// every caller here passes a literal table name.
        /// </summary>
        private void DeleteData(string table)
        {
            // The command comes from the transaction's connection, so this runs only while Import
            // holds mTransaction.
            using (var command = mTransaction.Connection.CreateCommand())
            {
                command.CommandText = "DELETE FROM " + table;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Writes one Employee row per item, reusing a single command and executing it once per
        /// employee; an empty sequence skips creating the command.
        /// </summary>
        private void BulkInsert(IEnumerable<Employee> employees)
        {
            if (employees.Any())
            {
                using (var command = mTransaction.Connection.CreateCommand())
                {
                    command.CommandText = "INSERT INTO Employee (Id, GroupId, FirstName, LastName, EmployStatusCodeID, LimitByArea, SecUserId, WorkTypeId, DefaultAreaId, ORideFingerPrint) VALUES (@Id, @GroupId, @FirstName, @LastName, @EmployStatusCodeID, @LimitByArea, @SecUserId, @WorkTypeId, @DefaultAreaId, @ORideFingerPrint)";
                    foreach (var employee in employees)
                    {
                        command.Parameters.AddWithValue("@Id", employee.Id);
                        command.Parameters.AddWithValue("@GroupId", employee.GroupId);
                        command.Parameters.AddWithValue("@FirstName", employee.FirstName);
                        command.Parameters.AddWithValue("@LastName", employee.LastName);
                        command.Parameters.AddWithValue("@EmployStatusCodeID", employee.EmployeeStatusCode);
                        command.Parameters.AddWithValue("@LimitByArea", employee.LimitByArea);
                        // SecurityUser, WorkType and DefaultArea are dereferenced for their Ids,
                        // so a null one throws, which aborts Import before Commit.
                        command.Parameters.AddWithValue("@SecUserId", employee.SecurityUser.Id);
                        command.Parameters.AddWithValue("@WorkTypeId", employee.WorkType.Id);
                        command.Parameters.AddWithValue("@DefaultAreaId", employee.DefaultArea.Id);
                        command.Parameters.AddWithValue("@ORideFingerPrint", employee.OverrideFingerprint);

                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Links one employee to each given area in EmployeeAreas; the employee Id is the same for
        /// every row, and an empty list writes nothing.
        /// </summary>
        private void BulkInsert(Guid employeeId, IEnumerable<Area> areas)
        {
            if (areas.Any())
            {
                using (var command = mTransaction.Connection.CreateCommand())
                {
                    command.CommandText =
                        "INSERT INTO EmployeeAreas (EmployeeId, AreaId) VALUES (@EmployeeId, @AreaId)";

                    foreach (var area in areas)
                    {
                        command.Parameters.AddWithValue("@EmployeeId", employeeId);
                        command.Parameters.AddWithValue("@AreaId", area.Id);

                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Stores each fingerprint under the employee Id passed in, not under an Id read from the
        /// fingerprint itself.
        /// </summary>
        private void BulkInsert(Guid employeeId,
                                IEnumerable<Fingerprint> fingerprints)
        {
            if (fingerprints.Any())
            {
                using (var command = mTransaction.Connection.CreateCommand())
                {
                    command.CommandText = @"INSERT INTO Fingerprints (Id, EmployeeId, Features, FingerId, FingerMask) VALUES (@Id, @EmployeeId, @Features, @FingerId, @FingerMask)";
                    foreach (Fingerprint fingerprint in fingerprints)
                    {
                        command.Parameters.AddWithValue("@Id", fingerprint.Id);
                        command.Parameters.AddWithValue("@EmployeeId", employeeId);
                        command.Parameters.AddWithValue("@Features", fingerprint.Features);
                        command.Parameters.AddWithValue("@FingerId", fingerprint.FingerId);
                        command.Parameters.AddWithValue("@FingerMask", fingerprint.FingerMask);

                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the overloads above, there is no Any check: an empty duty list still creates a
        /// command but executes nothing.
        /// </summary>
        private void BulkInsert(Guid employeeId, IEnumerable<ICode> duties)
        {
            using (var command = mTransaction.Connection.CreateCommand())
            {
                command.CommandText = "INSERT INTO EmployeeDuty (Id, EmployeeId, Description) VALUES (@Id, @EmployeeId, @Description)";

                foreach (var duty in duties)
                {
                    command.Parameters.AddWithValue("@Id", duty.Id);
                    command.Parameters.AddWithValue("@EmployeeId", employeeId);
                    command.Parameters.AddWithValue("@Description", duty.Description);

                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Inserts each card with the EmployeeId it carries plus the group Id passed in by
        /// ImportEmployeeCards.
        /// </summary>
        private void BulkInsert(Guid groupId,IEnumerable<EmployeeCard> cards) 
        {
            using (var command = mTransaction.Connection.CreateCommand())
            {
                command.CommandText = "INSERT INTO EmployeeCard (EmployeeId, CardNumber, GroupId) VALUES (@EmployeeId, @CardNumber, @GroupId)";
                foreach (var card in cards)
                {
                    command.Parameters.AddWithValue("@EmployeeId", card.EmployeeId);
                    command.Parameters.AddWithValue("@CardNumber", card.CardNumber);
                    command.Parameters.AddWithValue("@GroupId", groupId);

                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Needs the kiosk returned by ImportKioskParam, whose site narrows the employee list; the
        /// Stopwatch created here is never started.
        /// </summary>
        private void ImportEmployees(IUnityContainer container, Kiosk kiosk, Guid groupId)
        {
            var watch = new Stopwatch();
            var manager = container.Resolve<IEmployeeManager>(ServiceImplementation);
            // Stays Guid.Empty when no kiosk name matched this computer, so the site argument is
            // then empty.
            var siteId = Guid.Empty;
            if (kiosk != null)
            {
                siteId = kiosk.Site.Id;
            }
            var employees = manager.RetrieveSummaryList(groupId, siteId, Guid.Empty, false);
            var fingerprintManager = container.Resolve<IFingerprintManager>(ServiceImplementation);
            // All four employee tables are emptied before any insert. Because this is inside the
            // import transaction, a later failure rolls the deletes back along with the inserts.
            DeleteData("Employee");
            DeleteData("Fingerprints");
            DeleteData("EmployeeDuty");
            DeleteData("EmployeeAreas");

            // Employees are inserted first, then each employee's dependent rows; every employee
            // costs three further remote calls (fingerprints, duties, areas).
            BulkInsert(employees);

            foreach (var employee in employees)
            {
                var fingerprints = fingerprintManager.RetrieveFingerprints(employee.Id);

                BulkInsert(employee.Id, fingerprints);

                var duties = manager.RetrieveDuties(employee.Id, EmployeeClassificationDefaultReferenceType.None);

                BulkInsert(employee.Id, duties);

                var areas = manager.RetrieveEmployeeAreas(employee.Id);

                BulkInsert(employee.Id, areas);
            }
        }

        /// <summary>
        /// Writes one grace period as one GracePeriod row; called once per record by
        /// ImportGracePeriods.
        /// </summary>
        private void WriteGracePeriod(GracePeriod gracePeriod)
        {
            using (var command = mTransaction.Connection.CreateCommand())
            {
                command.CommandText = @"INSERT INTO GracePeriod (Id, RefCode, RefID, ClockOn, ClockOff, TotalLength, StartIncrement, EndIncrement, BreakLengthIncrement) 
                                                        VALUES (@Id, @RefCode, @RefID, @ClockOn, @ClockOff, @TotalLength, @StartIncrement, @EndIncrement, @BreakLengthIncrement)";
                command.Parameters.AddWithValue("@Id", gracePeriod.Id);
                command.Parameters.AddWithValue("@RefCode", gracePeriod.ReferenceCode);
                command.Parameters.AddWithValue("@RefID", gracePeriod.ReferenceId);
                command.Parameters.AddWithValue("@ClockOn", gracePeriod.ClockOn);
                command.Parameters.AddWithValue("@ClockOff", gracePeriod.ClockOff);
                command.Parameters.AddWithValue("@TotalLength", gracePeriod.TotalLength);
                command.Parameters.AddWithValue("@StartIncrement", gracePeriod.StartIncrement);
                command.Parameters.AddWithValue("@EndIncrement", gracePeriod.EndIncrement);
                command.Parameters.AddWithValue("@BreakLengthIncrement", gracePeriod.BreakLengthIncrement);

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Writes one SiteTarget row per call, mapping each property to the column of the same
        /// meaning; called by ImportSiteTarget.
        /// </summary>
        private void WriteSiteTarget(SiteTarget target)
        {
            using (var command = mTransaction.Connection.CreateCommand())
            {
                command.CommandText = @"INSERT INTO SiteTarget (
                                            Id, AreaId, TargetWageCostPct, TargetWageAmount,
                                            TargetApplyTypeId, TargetAvgAge,DaysOfOperation,
                                            SpecificEmployeeTypesYN, OperationalMinutes, AreaStartOfDay
                                            ) VALUES (
                                            @Id, @AreaId, @TargetWageCostPct, @TargetWageAmount,
                                            @TargetApplyTypeId, @TargetAvgAge, @DaysOfOperation,
                                            @SpecificEmployeeTypesYN, @OperationalMinutes, @AreaStartOfDay
                                            )";
                command.Parameters.AddWithValue("@Id", target.Id);
                command.Parameters.AddWithValue("@AreaId", target.AreaId);
                command.Parameters.AddWithValue("@TargetWageCostPct", target.TargetWageCostPercentage);
                command.Parameters.AddWithValue("@TargetWageAmount", target.TargetWageAmount);
                command.Parameters.AddWithValue("@TargetApplyTypeId", target.TargetApplyTypeId);
                command.Parameters.AddWithValue("@TargetAvgAge", target.TargetAverageAge);
                command.Parameters.AddWithValue("@DaysOfOperation", target.DaysOfOperation);
                command.Parameters.AddWithValue("@SpecificEmployeeTypesYN", target.SpecificEmployeeTypes);
                command.Parameters.AddWithValue("@OperationalMinutes", target.OperationalMinutes);
                command.Parameters.AddWithValue("@AreaStartOfDay", target.AreaStartOfDay);

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Used for sites, departments and areas alike, all of which land in the one Area table.
        /// </summary>
        private void WriteArea(Area area)
        {
            using (var command = mTransaction.Connection.CreateCommand())
            {
                command.CommandText = @"INSERT INTO Area (Id, SuperAreaId, Description, SiteId, GroupId) VALUES (@Id, @SuperAreaId, @Description, @SiteId, @GroupId)";
                command.Parameters.AddWithValue("@Id", area.Id);
                command.Parameters.AddWithValue("@SuperAreaId", area.SuperAreaId);
                command.Parameters.AddWithValue("@Description", area.Description);
                command.Parameters.AddWithValue("@SiteId", area.SiteId);
                command.Parameters.AddWithValue("@GroupId", area.GroupId);

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Inserts one UareU row, taking the kiosk Id from the record rather than from the kiosk
        /// passed to WriteUareU.
        /// </summary>
        private void DbInsertUareU(UareU uareU)
        {
            using (var command = mTransaction.Connection.CreateCommand())
            {
                command.CommandText = "INSERT INTO UareU (Id, FAR, Threshold, ImageDPI, MinutiaCount, KioskId) VALUES (@Id, @FAR, @Threshold, @ImageDPI, @MinutiaCount, @KioskId)";
                command.Parameters.AddWithValue("@Id", uareU.Id);
                command.Parameters.AddWithValue("@FAR", uareU.Far);
                command.Parameters.AddWithValue("@Threshold", uareU.Threshold);
                command.Parameters.AddWithValue("@ImageDPI", uareU.ImageDpi);
                command.Parameters.AddWithValue("@MinutiaCount", uareU.MinutiaCount);
                command.Parameters.AddWithValue("@KioskId", uareU.KioskId);

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Resolves through the static IoC rather than the container passed to Import; a kiosk with
        /// no UareU record gets no row.
        /// </summary>
        private void WriteUareU(Kiosk kiosk)
        {
            var manager = IoC.Resolve<IUareuManager>(ServiceImplementation);
            var uareU = manager.RetrieveKioskUareU(kiosk.Id);
            if (uareU != null)
            {
                DbInsertUareU(uareU);
            }
        }

        private void DbInsertProxy(Proxy proxy)
        {
            using (var command = mTransaction.Connection.CreateCommand())
            {
                command.CommandText = @"INSERT INTO Proxy (KioskId, Port, BaudRate, DataBit, StopBit, TimeOut, RxBufferThreshold, Parity) 
                                                VALUES (@KioskId, @Port, @BaudRate, @DataBit, @StopBit, @TimeOut, @RxBufferThreshold, @Parity)";
                command.Parameters.AddWithValue("@KioskId", proxy.KioskId);
                command.Parameters.AddWithValue("@Port", proxy.Port);
                command.Parameters.AddWithValue("@BaudRate", proxy.BaudRate);
                command.Parameters.AddWithValue("@DataBit", proxy.DataBit);
                command.Parameters.AddWithValue("@StopBit", proxy.StopBit);
                command.Parameters.AddWithValue("@TimeOut", proxy.Timeout);
                command.Parameters.AddWithValue("@RxBufferThreshold", proxy.RXBufferThreshold);
                command.Parameters.AddWithValue("@Parity", proxy.Parity);

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Resolves through the static IoC like WriteUareU; a kiosk whose proxy lookup returns null
        /// gets no Proxy row.
        /// </summary>
        private void WriteProxy(Kiosk kiosk)
        {
            var manager = IoC.Resolve<IProxyManager>(ServiceImplementation);
            var proxy = manager.Retrieve(kiosk.Id);
            if (proxy != null)
            {
                DbInsertProxy(proxy);
            }
        }

        /// <summary>
        /// Creates one command per area, each carrying the kiosk's Id; a kiosk without areas writes
        /// nothing.
        /// </summary>
        private void WriteKioskAreas(Kiosk kiosk)
        {
            foreach (var area in kiosk.KioskAreas)
            {
                using (var command = mTransaction.Connection.CreateCommand())
                {
                    command.CommandText = @"INSERT INTO KioskArea(KioskId,AreaId) VALUES (@KioskId,@AreaId)";
                    command.Parameters.AddWithValue("@KioskId", kiosk.Id);
                    command.Parameters.AddWithValue("@AreaId", area.Id);
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Called for every kiosk of the group, not only this computer's. DeviceType and Site are
        /// dereferenced for their Ids, so a kiosk missing either throws and Import does not commit.
        /// </summary>
        private void WriteKiosk(Kiosk kiosk)
        {
            using (var command = mTransaction.Connection.CreateCommand())
            {
                command.CommandText = @"INSERT INTO KioskParam(
                                            Id,Name,Description,SummaryScreen,EnableAvailabilityFunctions,
                                            AdminPIN,AdjustActivities,UpdateNumber,AllowMinimise,PrintSchedules,PrintActuals,
                                            Timeout,DeviceType,PaperSize,IsGenericTextPrinter,ConfigName,AutoViewUnreadMessages,SiteId,
                                            PromptBreakType
                                            ) VALUES (
                                            @Id,@Name,@Description,@SummaryScreen,@EnableAvailabilityFunctions,
                                            @AdminPIN,@AdjustActivities,@UpdateNumber,@AllowMinimise,@PrintSchedules,@PrintActuals,
                                            @Timeout,@DeviceType,@PaperSize,@IsGenericTextPrinter,@ConfigName,@AutoViewUnreadMessages,@SiteId,
                                            @PromptBreakType
                                            )";
                command.Parameters.AddWithValue("@Id", kiosk.Id);
                command.Parameters.AddWithValue("@Name", kiosk.Name);
                command.Parameters.AddWithValue("@Description", kiosk.Description);
                command.Parameters.AddWithValue("@SummaryScreen", kiosk.DisplaySummaryScreen);
                command.Parameters.AddWithValue("@EnableAvailabilityFunctions", kiosk.EnableAvailabilityFunctions);
                command.Parameters.AddWithValue("@AdminPIN", kiosk.AdminPin);
                command.Parameters.AddWithValue("@AdjustActivities", kiosk.AdjustActivities);
                command.Parameters.AddWithValue("@UpdateNumber", kiosk.UpdateNumber);
                command.Parameters.AddWithValue("@AllowMinimise", kiosk.AllowMinimise);
                command.Parameters.AddWithValue("@PrintSchedules", kiosk.PrintSchedules);
                command.Parameters.AddWithValue("@PrintActuals", kiosk.PrintActuals);
                command.Parameters.AddWithValue("@Timeout", kiosk.Timeout);
                command.Parameters.AddWithValue("@DeviceType", kiosk.DeviceType.Id);
                command.Parameters.AddWithValue("@PaperSize", kiosk.PaperSize);
                command.Parameters.AddWithValue("@IsGenericTextPrinter", kiosk.IsGenericTextPrinter);
                command.Parameters.AddWithValue("@ConfigName", kiosk.ConfigurationName);
                command.Parameters.AddWithValue("@AutoViewUnreadMessages", kiosk.AutoViewUnreadMessages);
                command.Parameters.AddWithValue("@SiteId", kiosk.Site.Id);
                command.Parameters.AddWithValue("@PromptBreakType", kiosk.PromptBreakTypes);

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Empties the four kiosk tables, then writes every kiosk of the group with its areas,
        /// UareU and proxy rows. Returns the kiosk whose name equals this computer's name ignoring
        /// case, or null. If several match, the last in the list wins. Also fills mKiosks for the
        /// configuration pass in Import.
        /// </summary>
        private Kiosk ImportKioskParam(IUnityContainer container, Guid groupId)
        {
            Kiosk kiosk = null;
            var computerName = SystemInformation.ComputerName;
            DeleteData("KioskParam");
            DeleteData("KioskArea");
            DeleteData("UareU");
            DeleteData("Proxy");

            var manager = container.Resolve<IKioskManager>(ServiceImplementation);
            mKiosks = new List<Kiosk>(manager.RetrieveListByGroup(groupId));

            foreach (var k in mKiosks)
            {
                // Both sides are lowered with the invariant culture, so a computer named KIOSK-01
                // matches a kiosk named kiosk-01.
                if (k.Name.ToLowerInvariant() == computerName.ToLowerInvariant())
                {
                    kiosk = k;
                }
                WriteKiosk(k);
                WriteKioskAreas(k);
                WriteUareU(k);
                WriteProxy(k);
            }

            return kiosk;
        }

        /// <summary>
        /// Copies every key of the remote SITEPARAM configuration into the local configuration set
        /// named SITEPARAM, one SetProperty call per key. Unlike the kiosk configuration in Import,
        /// the local set is not cleared first.
        /// </summary>
        private void ImportConfig(IUnityContainer container, Guid groupId)
        {
            var manager = container.Resolve<IAreaManager>(ServiceImplementation);
            var configuration = manager.RetrieveConfiguration(groupId, "SITEPARAM");
            // Runs after the transaction has been committed and the connection closed, on its own
            // data source built from DatabaseInitilisation.ConnectionString.
            var localConfiguration = new DatabaseConfiguration(new DataSource(DatabaseInitilisation.ConnectionString, typeof(SQLiteConnection)), "Config", "ConfigName", "ConfigKey", "ConfigValue", "SITEPARAM");
            var configKeys = configuration.GetKeys();
            foreach (var key in configKeys)
            {
                localConfiguration.SetProperty(key, configuration.GetProperty(key));
            }
        }

        /// <summary>
        /// Empties EmployeeCard, then fetches the group's cards, passing the support user's Id as
        /// the second argument, and writes them with the group Id.
        /// </summary>
        private void ImportEmployeeCards(IUnityContainer container, Guid groupId)
        {
            var manager = container.Resolve<IEmployeeManager>(ServiceImplementation);
            DeleteData("EmployeeCard");
            var cards = manager.RetrieveCards(groupId, SecurityUser.SupportUser.Id);
            BulkInsert(groupId, cards);

        }

        /// <summary>
        /// Empties Area, then for each site writes the site row, then its departments, then its
        /// areas, so rows arrive site by site.
        /// </summary>
        private void ImportArea(IUnityContainer container, Guid groupId)
        {
            var manager = container.Resolve<IAreaManager>(ServiceImplementation);
            DeleteData("Area");
            var sites = manager.RetrieveSiteList(groupId);
            foreach (var site in sites)
            {
                WriteArea(site);
                var departments = manager.RetrieveDepartments(site.Id);
                foreach (var department in departments)
                {
                    WriteArea(department);
                }
                var areas = manager.RetrieveAreaList(site.Id);
                foreach (var area in areas)
                {
                    WriteArea(area);
                }
            }
        }

        /// <summary>
        /// Empties GracePeriod, then writes each record returned by the manager as one row.
        /// </summary>
        private void ImportGracePeriods(IUnityContainer container, Guid groupId)
        {
            DeleteData("GracePeriod");
            var manager = container.Resolve<IGracePeriodManager>(ServiceImplementation);
            var gracePeriods = manager.RetrieveList();
            foreach (var gracePeriod in gracePeriods)
            {
                WriteGracePeriod(gracePeriod);
            }
        }

        /// <summary>
        /// Empties SiteTarget, then writes each target the reader returns for the group.
        /// </summary>
        private void ImportSiteTarget(IUnityContainer container, Guid groupId)
        {
            DeleteData("SiteTarget");
            var manager = container.Resolve<ISiteTargetReader>(ServiceImplementation);
            var targets = manager.RetrieveList(groupId);
            foreach (var target in targets)
            {
                WriteSiteTarget(target);
            }
        }

        /// <summary>
        /// Inserts each user into SecUser and returns the distinct groups those users belong to, so
        /// the caller can write SecUserGroup next.
        /// </summary>
        private IEnumerable<SecurityGroup> BulkInsert(IEnumerable<SecurityUser> users)
        {
            var groups = new List<SecurityGroup>();
            using (var command = mTransaction.Connection.CreateCommand())
            {
                command.CommandText = "INSERT INTO SecUser (Id, SecUserGroupID, UserName, IsActive, AreaSecurity) VALUES (@Id, @SecUserGroupID, @UserName, @IsActive, @AreaSecurity)";

                foreach (var user in users)
                {
                    command.Parameters.AddWithValue("@Id", user.Id);
                    command.Parameters.AddWithValue("@SecUserGroupID", user.Group.Id);
                    command.Parameters.AddWithValue("@IsActive", user.IsActive);
                    command.Parameters.AddWithValue("@UserName", user.UserName);
                    command.Parameters.AddWithValue("@AreaSecurity", user.AreaSecurity);

                    command.ExecuteNonQuery();

                    // This is a linear search over the groups collected so far, keeping the first
                    // group object seen for each Id. For example, users A and B in group G1 and
                    // user C in G2 give [G1, G2].
                    if (!groups.Any(o => o.Id == user.Group.Id))
                    {
                        groups.Add(user.Group);
                    }
                }
            }
            return groups;
        }

        /// <summary>
        /// Writes the groups returned by the user overload; CommandText is assigned on every pass
        /// but is always the same string.
        /// </summary>
        private void BulkInsert(IEnumerable<SecurityGroup> groups)
        {
            using (var command = mTransaction.Connection.CreateCommand())
            {
                foreach (var group in groups)
                {
                    command.CommandText = "INSERT INTO SecUserGroup (Id, Description, AccessKey) VALUES (@Id, @Description, @AccessKey)";
                    command.Parameters.AddWithValue("@Id", group.Id);
                    command.Parameters.AddWithValue("@Description", group.Description);
                    command.Parameters.AddWithValue("@AccessKey", group.AccessKey);

                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Users are written before groups because the group list is derived from the users; with
        /// no users, no groups are written.
        /// </summary>
        private void ImportSecUser(IUnityContainer container)
        {
            DeleteData("SecUser");
            DeleteData("SecUserGroup");
            var manager = container.Resolve<ISecurityUserManager>(ServiceImplementation);

            var users = manager.RetrieveList();
            var groups = BulkInsert(users);
            BulkInsert(groups);
        }

        /// <summary>
        /// Entry point. Everything from ImportArea through ImportEmployeeCards runs in one
        /// transaction. An exception in any step skips Commit, and disposing the uncommitted
        /// transaction rolls it back, leaving the previous tables in place. Configuration copying,
        /// the kiosk configuration and SyncTime follow only after a successful commit.
        /// </summary>
        public void Import(IUnityContainer container, string filename, Guid groupId)
        {
            Kiosk kiosk = null;
            var watch = new Stopwatch();
            watch.Start();

            // Progress runs 0, 5, 10, 30, 50, 65, 80 and 100, each value paired with a stage text.
            ReportProgress(0, "Initialising");

            using (var connection = new SQLiteConnection(ConnectionString))
            {
                connection.Open();
                try
                {
                    using (var tran = connection.BeginTransaction())
                    {

                        // The helpers read the connection from this field, so it must be set
                        // before the first step runs.
                        mTransaction = tran;
                        ReportProgress(5, "Importing Area Data");
                        ImportArea(container, groupId);
                        ImportGracePeriods(container, groupId);
                        ImportSiteTarget(container, groupId);
                        ReportProgress(10, "Import Kiosk Data");
                        // Must precede ImportEmployees, which narrows employees to the site of the
                        // kiosk returned here and also depends on mKiosks being filled.
                        kiosk = ImportKioskParam(container, groupId);
                        ReportProgress(30, "Importing Employees");
                        ImportEmployees(container, kiosk, groupId);
                        ReportProgress(50, "Import Security Users");
                        ImportSecUser(container);
                        ReportProgress(65, "Importing Employee Cards");
                        ImportEmployeeCards(container, groupId);
                        // Reached only when every step above has succeeded.
                        tran.Commit();
                    }
                }
                finally
                {
                    // Runs on success and on failure; the field is reset so no later call sees the
                    // closed connection's transaction.
                    connection.Close();
                    mTransaction = null;
                }
            }
            ReportProgress(80, "Importing Configuration");
            ImportConfig(container, groupId);

            // Skipped when no kiosk matched this computer, leaving the kiosk configuration
            // untouched.
            if (kiosk != null)
            {
                var manager = container.Resolve<IKioskManager>(ServiceImplementation);
                foreach (var k in mKiosks)
                {
                    // This compare is case-sensitive, unlike the match in ImportKioskParam. The
                    // matched kiosk still matches itself because it came from mKiosks. Every kiosk
                    // with exactly the same name has its configuration written.
                    if (k.Name == kiosk.Name)
                    {
                        var kioskConfiguration = manager.RetrieveKioskConfiguration(k);
                        var configuration = new DatabaseConfiguration(new DataSource(DatabaseInitilisation.ConnectionString, typeof(SQLiteConnection)), "Config", "ConfigName", "ConfigKey", "ConfigValue", k.ConfigurationName);
                        // Clear is called on the set named by the kiosk's ConfigurationName before
                        // the remote keys are copied into it.
                        configuration.Clear();
                        var configKeys = kioskConfiguration.GetKeys();
                        foreach (var key in configKeys)
                        {
                            configuration.SetProperty(key, kioskConfiguration.GetProperty(key));
                        }
                    }
                }
            }

            // Recorded in UTC, and only after the whole import succeeded, because an earlier
            // exception leaves Import before this point.
            var config = DatabaseInitilisation.GetConfig();
            config.SetProperty("SyncTime", DateTime.UtcNow);

            ReportProgress(100, "Complete");
            watch.Stop();
            // The elapsed time covers the whole Import, including the configuration copying after
            // commit.
            log.InfoFormat("Kiosk.db built in {0}ms",watch.ElapsedMilliseconds);
        }
    }
}
