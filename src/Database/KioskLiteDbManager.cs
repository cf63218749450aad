/*
 * Maps a local SQLite kiosk database to the domain objects a kiosk works with, and writes employee
 * cards, fingerprints and activity requests back to it. The static Read* mappers turn the reader's
 * current row into an object, looking each column up through a DatabaseOrdinalMapping. Each
 * instance query builds its SELECT list and its mapping from the same column array and the same
 * table alias, so every key a mapper asks for has to be in that array. Each public method opens
 * its own connection from the private ConnectionString, runs one parameterised command and closes
 * the connection. Some calls chain: kiosks then load their areas, and site targets fall back from
 * area to site.
 */
using System;
using System.Collections.Generic;
using HAL.Database.Core;
using Workforce.CEdge.Core;
using System.Data.Common;

namespace QuaveNo.Database
{
    /// <summary>
    /// Holds no per-call state apart from the public column arrays. Every query opens and closes
    /// its own connection, so methods can be called in any order.
    /// </summary>
    public class KioskLiteDbManager
    {
        #region Reader Mappers

        /// <summary>
        /// Builds a SecurityUser from a row that the caller has already moved to with Read(). The
        /// mapping must have been made with SecUserColumns so that the "Id", "SecUserGroupId" and
        /// other keys resolve.
        /// </summary>
        public static SecurityUser ReadSecurityUser(DbDataReader reader, DatabaseOrdinalMapping mapping)
        {
            SecurityUser user = new SecurityUser();
            // Id columns are read as byte arrays and passed to new Guid(byte[]), which throws
            // unless the array is exactly 16 bytes long. The fallback passed to ValueAs is
            // Guid.Empty's bytes, which give Guid.Empty. Every Guid column in this file follows
            // the same pattern.
            user.Id = new Guid(DBUtilities.ValueAs<byte[]>(reader, mapping["Id"], Guid.Empty.ToByteArray()));
            // Only the Id is written, into the Group object the user already holds. Both
            // security-user queries then replace Group with a full ReadSecurityGroup result taken
            // from the joined columns.
            user.Group.Id = new Guid(DBUtilities.ValueAs<byte[]>(reader, mapping["SecUserGroupId"], Guid.Empty.ToByteArray()));
            user.UserName = DBUtilities.ValueAs<string>(reader, mapping["UserName"], string.Empty) ;
            user.AreaSecurity = DBUtilities.ValueAs<bool>(reader, mapping["AreaSecurity"], false) ;
            user.IsActive = DBUtilities.ValueAs<bool>(reader, mapping["IsActive"], false) ;

            return user;
        }

        /// <summary>
        /// Maps the SecUserGroup columns of the current row. A caller reading a join must pass the
        /// mapping built with the group's own alias, or "Id" resolves to the user's Id.
        /// </summary>
        public static SecurityGroup ReadSecurityGroup(DbDataReader reader, DatabaseOrdinalMapping mapping)
        {
            SecurityGroup group = new SecurityGroup();
            group.Id = new Guid(DBUtilities.ValueAs<byte[]>(reader, mapping["Id"], Guid.Empty.ToByteArray()));
            group.Description = DBUtilities.ValueAs<string>(reader, mapping["Description"], string.Empty);
            // No type argument is written here, so the generic type is inferred as byte[] from the
            // empty-array fallback.
            group.AccessKey = DBUtilities.ValueAs(reader, mapping["AccessKey"], new byte[] { });

            return group;
        }

        /// <summary>
        /// Maps one Fingerprints row. The "FingerID" key has to match FingerprintColumns exactly,
        /// because the mapping is built from that array.
        /// </summary>
        public static Fingerprint ReadFingerprintRow(DbDataReader reader, DatabaseOrdinalMapping mapping)
        {
            Fingerprint r = new Fingerprint();
            r.Id = new Guid (DBUtilities.ValueAs<byte[]>(reader, mapping["Id"], Guid.Empty.ToByteArray()));
            r.Features = DBUtilities.ValueAs<byte[]>(reader, mapping["Features"], new byte[] { });
            r.FingerId = DBUtilities.ValueAs<int>(reader, mapping["FingerID"], 0);
            return r;
        }

        /// <summary>
        /// Copies the integer settings of the Proxy row for one kiosk. Every missing value falls
        /// back to 0, so a caller cannot tell a stored 0 from an absent one.
        /// </summary>
        public static Proxy ReadProxyRow(DbDataReader reader, DatabaseOrdinalMapping mapping)
        {
            Proxy p = new Proxy();
            p.KioskId = new Guid(DBUtilities.ValueAs<byte[]>(reader, mapping["KioskId"], Guid.Empty.ToByteArray()));
            p.Port = DBUtilities.ValueAs<int>(reader, mapping["Port"], 0);
            p.BaudRate = DBUtilities.ValueAs<int>(reader, mapping["BaudRate"], 0);
            p.DataBit = DBUtilities.ValueAs<int>(reader, mapping["DataBit"], 0);
            p.StopBit = DBUtilities.ValueAs<int>(reader, mapping["StopBit"], 0);
            // The key is "TimeOut", as spelled in ProxyColumns, while the property is Timeout.
            p.Timeout = DBUtilities.ValueAs<int>(reader, mapping["TimeOut"], 0);
            p.RXBufferThreshold = DBUtilities.ValueAs<int>(reader, mapping["RxBufferThreshold"], 0);
            p.Parity = DBUtilities.ValueAs<int>(reader, mapping["Parity"], 0);
            return p;
        }

        /// <summary>
        /// Maps the UareU row for a kiosk. All four numeric settings are plain ints that fall back
        /// to 0.
        /// </summary>
        public static UareU ReadUareURow(DbDataReader reader, DatabaseOrdinalMapping mapping)
        {
            UareU u = new UareU();
            u.Id = new Guid(DBUtilities.ValueAs<byte[]>(reader, mapping["Id"], Guid.Empty.ToByteArray()));
            u.Far = DBUtilities.ValueAs<int>(reader, mapping["FAR"], 0);
            u.Threshold = DBUtilities.ValueAs<int>(reader, mapping["Threshold"], 0);
            u.ImageDpi = DBUtilities.ValueAs<int>(reader, mapping["ImageDPI"], 0);
            u.MinutiaCount = DBUtilities.ValueAs<int>(reader, mapping["MinutiaCount"], 0);
            u.KioskId = new Guid(DBUtilities.ValueAs<byte[]>(reader, mapping["KioskId"], Guid.Empty.ToByteArray()));
            return u;
        }

        /// <summary>
        /// Maps a GracePeriod row. The minute counts and increments are copied as ints, without
        /// conversion.
        /// </summary>
        public static GracePeriod ReadGracePeriodRow(DbDataReader reader, DatabaseOrdinalMapping mapping)
        {
            GracePeriod p = new GracePeriod();
            p.Id = new Guid(DBUtilities.ValueAs<byte[]>(reader, mapping["Id"], Guid.Empty.ToByteArray()));
            // Casting an int to an enum never fails in C#, so a stored code with no matching
            // member comes through as that raw number.
            p.ReferenceCode = (GracePeriodReferenceCode)DBUtilities.ValueAs<int>(reader, mapping["RefCode"], 0);
            p.ReferenceId = new Guid(DBUtilities.ValueAs<byte[]>(reader, mapping["RefID"], Guid.Empty.ToByteArray()));
            p.ClockOn = DBUtilities.ValueAs<int>(reader, mapping["ClockOn"], 0);
            p.ClockOff = DBUtilities.ValueAs<int>(reader, mapping["ClockOff"], 0);
            p.TotalLength = DBUtilities.ValueAs<int>(reader, mapping["TotalLength"], 0);
            p.StartIncrement = DBUtilities.ValueAs<int>(reader, mapping["StartIncrement"], 0);
            p.EndIncrement = DBUtilities.ValueAs<int>(reader, mapping["EndIncrement"], 0);
            p.BreakLengthIncrement = DBUtilities.ValueAs<int>(reader, mapping["BreakLengthIncrement"], 0);
            return p;
        }

        /// <summary>
        /// Maps the Employee columns listed in EmployeeColumns. The nested SecurityUser and
        /// WorkType get only their Ids and are not loaded.
        /// </summary>
        public static Employee ReadEmployeeRow(DbDataReader reader, DatabaseOrdinalMapping mapping)
        {
            Employee e = new Employee();
            e.Id = new Guid(DBUtilities.ValueAs<byte[]>(reader, mapping["Id"], Guid.Empty.ToByteArray()));
            e.GroupId = new Guid(DBUtilities.ValueAs<byte[]>(reader, mapping["GroupId"], Guid.Empty.ToByteArray()));
            e.FirstName = DBUtilities.ValueAs<string>(reader, mapping["FirstName"], string.Empty);
            e.LastName = DBUtilities.ValueAs<string>(reader, mapping["LastName"], string.Empty);
            // The stored status code is cast straight to EmploymentStatus. Unknown numbers pass
            // through unchanged, and a missing value gives the member whose value is 0.
            e.EmployeeStatusCode = (EmploymentStatus)DBUtilities.ValueAs<int>(reader, mapping["EmployStatusCodeID"], 0);
            e.LimitByArea = DBUtilities.ValueAs<bool>(reader, mapping["LimitByArea"], false);
            // These writes land on sub-objects the Employee already holds. The full security user
            // would need a separate RetrieveSecurityUser call with this Id.
            e.SecurityUser.Id = new Guid(DBUtilities.ValueAs<byte[]>(reader, mapping["SecUserId"], Guid.Empty.ToByteArray()));
            e.WorkType.Id = DBUtilities.ValueAs<int>(reader, mapping["WorkTypeId"], 0);
            e.OverrideFingerprint = DBUtilities.ValueAs<bool>(reader, mapping["ORideFingerPrint"], false);
            return e;
        }

        /// <summary>
        /// Maps a SiteTarget row. It is used by the employee-based lookup and by the area-based
        /// lookup.
        /// </summary>
        public static SiteTarget ReadSiteTargetRow(DbDataReader reader, DatabaseOrdinalMapping mapping)
        {
            SiteTarget st = new SiteTarget();
            // The key is upper-case "ID" because SiteTargetColumns spells it that way. Changing
            // the case in only one of the two places would break the lookup.
            st.Id = new Guid(DBUtilities.ValueAs<byte[]>(reader, mapping["ID"], Guid.Empty.ToByteArray()));
            st.AreaId = new Guid(DBUtilities.ValueAs<byte[]>(reader, mapping["AreaId"], Guid.Empty.ToByteArray()));
            // The wage percentage and amount are read as decimal, and both fall back to 0.
            st.TargetWageCostPercentage = DBUtilities.ValueAs<decimal>(reader, mapping["TargetWageCostPct"], 0);
            st.TargetWageAmount = DBUtilities.ValueAs<decimal>(reader, mapping["TargetWageAmount"], 0);
            st.TargetApplyTypeId = (TargetType)DBUtilities.ValueAs<int>(reader, mapping["TargetApplyTypeId"], 0);
            st.TargetAverageAge = DBUtilities.ValueAs<int>(reader, mapping["TargetAvgAge"], 0);
            st.DaysOfOperation = DBUtilities.ValueAs<int>(reader, mapping["DaysOfOperation"], 0);
            st.SpecificEmployeeTypes = DBUtilities.ValueAs<bool>(reader, mapping["SpecificEmployeeTypesYN"], false);
            st.OperationalMinutes = DBUtilities.ValueAs<int>(reader, mapping["OperationalMinutes"], 0);
            // A missing start of day gives DateTime.MinValue, not a null.
            st.AreaStartOfDay = DBUtilities.ValueAs<DateTime>(reader, mapping["AreaStartOfDay"], DateTime.MinValue);
            return st;
        }

        /// <summary>
        /// Returns a BaseCode typed as ICode, with only Id and Description filled from the
        /// EmployeeDuty row.
        /// </summary>
        public static ICode ReadEmployeeDutyCode(DbDataReader reader, DatabaseOrdinalMapping mapping)
        {
            BaseCode code = new BaseCode();
            code.Id = new Guid(DBUtilities.ValueAs<byte[]>(reader, mapping["Id"], Guid.Empty.ToByteArray()));
            code.Description = DBUtilities.ValueAs<string>(reader, mapping["Description"], string.Empty);
            return code;
        }

        /// <summary>
        /// Column keys here must match KioskColumns. UpdateNumber is selected but not read into
        /// the kiosk.
        /// </summary>
        public static Kiosk ReadKioskRow(DbDataReader reader, DatabaseOrdinalMapping mapping)
        {
            // Reads KioskParam columns only. The mapping passed in must be the kiosk one, because
            // "Id", "Description" and "SiteId" also exist in the joined Area columns.
            Kiosk k = new Kiosk();
            k.Id = new Guid(DBUtilities.ValueAs<byte[]>(reader, mapping["Id"], Guid.Empty.ToByteArray()));
            k.Name = DBUtilities.ValueAs<string>(reader, mapping["Name"], string.Empty);
            k.Description = DBUtilities.ValueAs<string>(reader, mapping["Description"], string.Empty);
            k.DisplaySummaryScreen = DBUtilities.ValueAs<bool>(reader, mapping["SummaryScreen"], false);
            k.AdminPin = DBUtilities.ValueAs<string>(reader, mapping["AdminPIN"], string.Empty);
            k.AdjustActivities = DBUtilities.ValueAs<bool>(reader, mapping["AdjustActivities"], false);
            k.Timeout = DBUtilities.ValueAs<int>(reader, mapping["TimeOut"], 0);
            // Only the Id of the existing DeviceType object is set from the stored integer.
            k.DeviceType.Id = DBUtilities.ValueAs<int>(reader, mapping["DeviceType"], 0);
            k.PaperSize = DBUtilities.ValueAs<int>(reader, mapping["PaperSize"], 0);
            k.IsGenericTextPrinter = DBUtilities.ValueAs<bool>(reader, mapping["IsGenericTextPrinter"], false);
            k.ConfigurationName = DBUtilities.ValueAs<string>(reader, mapping["ConfigName"], string.Empty);
            k.AutoViewUnreadMessages = DBUtilities.ValueAs<bool>(reader, mapping["AutoViewUnreadMessages"], false);
            // Sets just the Id of the current Site. Both RetrieveKiosk overloads then replace Site
            // with a full Area read from the joined columns.
            k.Site.Id = new Guid(DBUtilities.ValueAs<byte[]>(reader, mapping["SiteId"], Guid.Empty.ToByteArray()));
            k.EnableAvailabilityFunctions = DBUtilities.ValueAs<bool>(reader, mapping["EnableAvailabilityFunctions"], false);
            k.AllowMinimise = DBUtilities.ValueAs<bool>(reader, mapping["AllowMinimise"], false);
            k.PrintSchedules = DBUtilities.ValueAs<bool>(reader, mapping["PrintSchedules"], false);
            k.PrintActuals = DBUtilities.ValueAs<bool>(reader, mapping["PrintActuals"], false);
            k.PromptBreakTypes = DBUtilities.ValueAs<bool>(reader, mapping["PromptBreakType"], false);

            return k;
        }

        /// <summary>
        /// Maps an Area row. It is reused for kiosk sites, kiosk areas, employee areas and
        /// single-area lookups, each time with a mapping built from AreaColumns.
        /// </summary>
        public static Area ReadAreaRow(DbDataReader reader, DatabaseOrdinalMapping mapping)
        {
            Area a = new Area();
            a.Id = new Guid(DBUtilities.ValueAs<byte[]>(reader, mapping["Id"], Guid.Empty.ToByteArray()));
            a.SuperAreaId = new Guid(DBUtilities.ValueAs<byte[]>(reader, mapping["SuperAreaId"], Guid.Empty.ToByteArray()));
            a.Description = DBUtilities.ValueAs<string>(reader, mapping["Description"], string.Empty);
            a.SiteId = new Guid(DBUtilities.ValueAs<byte[]>(reader, mapping["SiteId"], Guid.Empty.ToByteArray()));
            a.GroupId = new Guid(DBUtilities.ValueAs<byte[]>(reader, mapping["GroupId"], Guid.Empty.ToByteArray()));
            // No column backs IsActive, so every Area built here is marked active.
            a.IsActive = true;
            return a;
        }

        /// <summary>
        /// Maps one KioskActivityRequest row, including the Id that DeleteRequest later uses to
        /// remove it.
        /// </summary>
        public static KioskActivityRequest ReadActivityRequestRow(DbDataReader reader, DatabaseOrdinalMapping mapping)
        {
            KioskActivityRequest ka = new KioskActivityRequest();

            ka.Id = new Guid(DBUtilities.ValueAs<byte[]>(reader, mapping["Id"], Guid.Empty.ToByteArray()));
            ka.KioskId = new Guid(DBUtilities.ValueAs<byte[]>(reader, mapping["KioskId"], Guid.Empty.ToByteArray()));
            // The time is read as DateTime. A missing value gives DateTime.MinValue.
            ka.ActivityTime = DBUtilities.ValueAs<DateTime>(reader, mapping["ActivityTime"], DateTime.MinValue);
            ka.ActivityType = (TimeAttendanceType)DBUtilities.ValueAs<int>(reader, mapping["ActivityType"], 0);
            ka.RosterDetailId = new Guid(DBUtilities.ValueAs<byte[]>(reader, mapping["RosterDetailId"], Guid.Empty.ToByteArray()));
            ka.AuthorisingId = new Guid(DBUtilities.ValueAs<byte[]>(reader, mapping["AuthorisingId"], Guid.Empty.ToByteArray()));
            ka.EmployeeId = new Guid(DBUtilities.ValueAs<byte[]>(reader, mapping["EmployeeId"], Guid.Empty.ToByteArray()));
            ka.AreaId = new Guid(DBUtilities.ValueAs<byte[]>(reader, mapping["AreaId"], Guid.Empty.ToByteArray()));
            ka.IsBreakPaid = DBUtilities.ValueAs<bool>(reader, mapping["IsBreakPaid"], false);
            ka.DutyCodeId = new Guid(DBUtilities.ValueAs<byte[]>(reader, mapping["DutyCodeId"], Guid.Empty.ToByteArray()));
            return ka;
        }

        #endregion

        /// <summary>
        /// Inserts one EmployeeCard row that links a card number to an employee within a group.
        /// RetrieveEmployee(cardNumber, groupId) later reads this link back.
        /// </summary>
        public void AddEmployeeCard(Guid employeeId, Guid groupId, string cardNumber)
        {
            // Same connection pattern as every instance method here: a new connection per call,
            // opened before the try, and closed in finally even if the command throws. The using
            // block then disposes it.
            using (System.Data.SQLite.SQLiteConnection conn =
                new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                conn.Open();

                try
                {
                    using (System.Data.SQLite.SQLiteCommand cmd = conn.CreateCommand())
                    {
                        // Values go in as parameters, so the card text is never spliced into the
                        // SQL.
                        cmd.CommandText = "INSERT INTO EmployeeCard (EmployeeId, CardNumber, GroupId) VALUES (@EmployeeId, @CardNumber, @GroupId)";

                        cmd.Parameters.AddWithValue("@EmployeeId", employeeId);
                        cmd.Parameters.AddWithValue("@CardNumber", cardNumber);
                        cmd.Parameters.AddWithValue("@GroupId", groupId);

                        cmd.ExecuteNonQuery();
                    }
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Stores a fingerprint for one finger of an employee. It first deletes any print already
        /// saved for that finger, so repeated enrolment replaces the old row instead of adding
        /// another.
        /// </summary>
        public void AddFingerprint(Guid employeeId, Fingerprint fingerprint)
        {
            // RemoveFingerprint runs on its own connection, and the delete is finished before the
            // insert below starts.
            RemoveFingerprint(employeeId, fingerprint.FingerId);

            // The caller's Fingerprint object is changed in place when it has no Id, so after the
            // call it carries the Id that was stored.
            if (fingerprint.Id == Guid.Empty)
                fingerprint.Id = Guid.NewGuid();

            using (System.Data.SQLite.SQLiteConnection conn =
                new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                conn.Open();

                try
                {
                    using (System.Data.SQLite.SQLiteCommand cmd = conn.CreateCommand())
                    {
                        // FingerID and EmployeeId are the same pair that RemoveFingerprint matches
                        // on.
                        cmd.CommandText = "INSERT INTO Fingerprints (Id, EmployeeId, Features, FingerID) VALUES (@Id, @EmployeeId, @Features, @FingerID)";

                        cmd.Parameters.AddWithValue("@Id", fingerprint.Id);
                        cmd.Parameters.AddWithValue("@EmployeeId", employeeId);
                        cmd.Parameters.AddWithValue("@Features", fingerprint.Features);
                        cmd.Parameters.AddWithValue("@FingerID", fingerprint.FingerId);

                        cmd.ExecuteNonQuery();
                    }
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Deletes every Fingerprints row for the given employee and finger. If none match, nothing
        /// happens and no error is raised.
        /// </summary>
        public void RemoveFingerprint(Guid employeeId, int fingerId)
        {
            using (System.Data.SQLite.SQLiteConnection conn =
                new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                conn.Open();

                try
                {
                    using (System.Data.SQLite.SQLiteCommand cmd = conn.CreateCommand())
                    {
                        // Matching on both columns leaves the employee's other fingers untouched.
                        cmd.CommandText = "DELETE FROM Fingerprints WHERE EmployeeId=@EmployeeId AND FingerId=@FingerId";

                        cmd.Parameters.AddWithValue("@EmployeeId", employeeId);
                        cmd.Parameters.AddWithValue("@FingerId", fingerId);

                        cmd.ExecuteNonQuery();
                    }
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        #region Methods

        /// <summary>
        /// Removes a single activity request by its Id. An Id with no matching row deletes nothing.
        /// </summary>
        public void DeleteRequest(Guid id)
        {
            using (System.Data.SQLite.SQLiteConnection conn =
                new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                conn.Open();

                try
                {
                    using (System.Data.SQLite.SQLiteCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = "DELETE FROM KioskActivityRequest WHERE Id=@Id";

                        cmd.Parameters.AddWithValue("@Id", id);

                        cmd.ExecuteNonQuery();
                    }

                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Loads every stored activity request into a list. The list is built in full before
        /// returning, so the caller can delete entries while going through it.
        /// </summary>
        public IEnumerable<KioskActivityRequest> RetrieveRequests()
        {
            List<KioskActivityRequest> requests = new List<KioskActivityRequest>();

            using (System.Data.SQLite.SQLiteConnection conn =
                new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                conn.Open();

                try
                {
                    using (System.Data.SQLite.SQLiteCommand cmd = conn.CreateCommand())
                    {
                        // The select list is built from KioskActivityRequestColumns with the "KAR"
                        // alias, and the mapping below uses the same alias and array. Changing one
                        // without the other breaks the lookups in ReadActivityRequestRow.
                        cmd.CommandText = "SELECT " + Workforce.CEdge.Core.StringUtilities.ColumnSelectList("KAR", KioskActivityRequestColumns) +
                                          " FROM KioskActivityRequest KAR";

                        using (System.Data.SQLite.SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            // The mapping is built once, before the first Read, and reused for
                            // every row. An empty table still creates it and returns an empty
                            // list.
                            DatabaseOrdinalMapping ordinals = new DatabaseOrdinalMapping(reader, "KAR", KioskActivityRequestColumns);

                            while (reader.Read())
                            {
                                requests.Add(ReadActivityRequestRow(reader, ordinals));
                            }
                        }
                    }

                }
                finally
                {
                    conn.Close();
                }

            }

            return requests;
        }

        /// <summary>
        /// Inserts an activity request built from the caller's object, on its own connection.
        /// </summary>
        public void WriteActivity(KioskActivityRequest request)
        {
            using (System.Data.SQLite.SQLiteConnection conn =
                new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                conn.Open();

                try
                {
                    using (System.Data.SQLite.SQLiteCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = @"INSERT INTO KioskActivityRequest (
                                                Id, KioskId, ActivityTime, ActivityType, RosterDetailId, 
                                                AuthorisingId, EmployeeId, AreaId, IsBreakPaid, DutyCodeId
                                            ) VALUES (
                                                @Id, @KioskId, @ActivityTime, @ActivityType, @RosterDetailId, 
                                                @AuthorisingId, @EmployeeId, @AreaId, @IsBreakPaid, @DutyCodeId
                                            )";

                        // The row always gets a new Guid. request.Id is neither stored nor
                        // updated, so the caller learns the stored Id only by reading the rows
                        // back with RetrieveRequests.
                        cmd.Parameters.AddWithValue("@Id", Guid.NewGuid());
                        cmd.Parameters.AddWithValue("@KioskId", request.KioskId);
                        cmd.Parameters.AddWithValue("@ActivityTime", request.ActivityTime);
                        cmd.Parameters.AddWithValue("@ActivityType", request.ActivityType);
                        cmd.Parameters.AddWithValue("@RosterDetailId", request.RosterDetailId);
                        cmd.Parameters.AddWithValue("@AuthorisingId", request.AuthorisingId);
                        cmd.Parameters.AddWithValue("@EmployeeId", request.EmployeeId);
                        cmd.Parameters.AddWithValue("@AreaId", request.AreaId);
                        cmd.Parameters.AddWithValue("@IsBreakPaid", request.IsBreakPaid);
                        cmd.Parameters.AddWithValue("@DutyCodeId", request.DutyCodeId);

                        cmd.ExecuteNonQuery();
                    }

                }
                finally
                {
                    conn.Close();
                }

            }

        }

        #endregion
        #region SecUser and SecGroup

        /// <summary>
        /// Returns all security users. Each user comes with its full group from the inner join, so
        /// users whose SecUserGroupId has no matching group are left out.
        /// </summary>
        public IEnumerable<SecurityUser> RetrieveSecurityUserList()
        {
            List<SecurityUser> ret = new List<SecurityUser>();

            using (System.Data.SQLite.SQLiteConnection conn =
                new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                conn.Open();

                try
                {
                    using (System.Data.SQLite.SQLiteCommand cmd = conn.CreateCommand())
                    {
                        // Both column lists go into one select under the aliases "SU" and "SUG",
                        // which lets two mappings resolve the same names, such as "Id", to
                        // different columns.
                        cmd.CommandText = @"SELECT " +
                                          Workforce.CEdge.Core.StringUtilities.ColumnSelectList("SU", SecUserColumns) + ", " +
                                          Workforce.CEdge.Core.StringUtilities.ColumnSelectList("SUG", SecUserGroupColumns) +
                                          @" FROM SecUser SU INNER JOIN SecUserGroup SUG ON SUG.Id = SU.SecUserGroupId";

                        using (System.Data.SQLite.SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            DatabaseOrdinalMapping secUserMap = new DatabaseOrdinalMapping(reader, "SU", SecUserColumns);
                            DatabaseOrdinalMapping secUserGroupMap = new DatabaseOrdinalMapping(reader, "SUG", SecUserGroupColumns);

                            while (reader.Read())
                            {
                                SecurityUser user = ReadSecurityUser(reader, secUserMap);
                                // This replaces the Group that ReadSecurityUser gave only an Id,
                                // using the joined group row read with the "SUG" mapping.
                                user.Group = ReadSecurityGroup(reader, secUserGroupMap);
                                ret.Add(user);
                            }
                        }
                    }

                }
                finally
                {
                    conn.Close();
                }

            }

            return ret;
        }

        /// <summary>
        /// Looks up one security user and its group by the user's Id. It returns null when the user
        /// does not exist or has no matching group.
        /// </summary>
        public SecurityUser RetrieveSecurityUser(Guid userId)
        {
            using (System.Data.SQLite.SQLiteConnection conn =
                new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                conn.Open();

                try
                {
                    using (System.Data.SQLite.SQLiteCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = @"SELECT " +
                                          Workforce.CEdge.Core.StringUtilities.ColumnSelectList("SU", SecUserColumns) + ", " +
                                          Workforce.CEdge.Core.StringUtilities.ColumnSelectList("SUG", SecUserGroupColumns) +
                                          @" FROM SecUser SU INNER JOIN SecUserGroup SUG ON SUG.Id = SU.SecUserGroupId
                                                   WHERE SU.Id=@Id";

                        cmd.Parameters.AddWithValue("@Id", userId);

                        using (System.Data.SQLite.SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            DatabaseOrdinalMapping secUserMap = new DatabaseOrdinalMapping(reader, "SU", SecUserColumns);
                            DatabaseOrdinalMapping secUserGroupMap = new DatabaseOrdinalMapping(reader, "SUG", SecUserGroupColumns);

                            // Only the first row is read. The early return still disposes the
                            // reader, and the finally block still closes the connection.
                            if (reader.Read())
                            {
                                SecurityUser user = ReadSecurityUser(reader, secUserMap);
                                user.Group = ReadSecurityGroup(reader, secUserGroupMap);
                                return user;
                            }
                        }
                    }

                }
                finally
                {
                    conn.Close();
                }

            }

            // Reached only when the query returned no row.
            return null;
        }

        #endregion

        #region Employee Items

        /// <summary>
        /// Lists the duty codes stored for one employee. An unknown employee gives an empty list,
        /// not null.
        /// </summary>
        public IEnumerable<ICode> RetrieveEmployeeDuties(Guid employeeId)
        {
            List<ICode> duties = new List<ICode>();

            using (System.Data.SQLite.SQLiteConnection conn =
                new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                conn.Open();

                try
                {
                    using (System.Data.SQLite.SQLiteCommand cmd = conn.CreateCommand())
                    {
                        // EmployeeId appears in the WHERE clause unqualified. It resolves because
                        // EmployeeDuty is the only table in the query.
                        cmd.CommandText = "SELECT " + Workforce.CEdge.Core.StringUtilities.ColumnSelectList("ED", EmployeeDutyColumns) +
                                          " FROM EmployeeDuty ED WHERE EmployeeId=@EmployeeId";

                        cmd.Parameters.AddWithValue("@EmployeeId", employeeId);

                        using (System.Data.SQLite.SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            DatabaseOrdinalMapping ordinals = new DatabaseOrdinalMapping(reader, "ED", EmployeeDutyColumns);

                            while (reader.Read())
                            {
                                duties.Add(ReadEmployeeDutyCode(reader, ordinals));
                            }
                        }
                    }
                }
                finally
                {
                    conn.Close();
                }
            }

            return duties;
        }

        /// <summary>
        /// Returns every stored fingerprint row for the employee. Because AddFingerprint replaces
        /// by finger, there is at most one row per finger for prints added through it.
        /// </summary>
        public IEnumerable<Fingerprint> RetrieveEmployeeFingerprints(Guid employeeId)
        {
            List<Fingerprint> fingerprints = new List<Fingerprint>();

            using (System.Data.SQLite.SQLiteConnection conn =
                new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                conn.Open();

                try
                {
                    using (System.Data.SQLite.SQLiteCommand cmd = conn.CreateCommand())
                    {
                        // The "FP" alias here must match the one passed to DatabaseOrdinalMapping
                        // below.
                        cmd.CommandText = "SELECT " + Workforce.CEdge.Core.StringUtilities.ColumnSelectList("FP", FingerprintColumns) +
                                          " FROM Fingerprints FP WHERE FP.EmployeeId=@Id";

                        cmd.Parameters.AddWithValue("@Id", employeeId);

                        using (System.Data.SQLite.SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            DatabaseOrdinalMapping ordinals = new DatabaseOrdinalMapping(reader, "FP", FingerprintColumns);

                            while (reader.Read())
                            {
                                fingerprints.Add(ReadFingerprintRow(reader, ordinals));
                            }
                        }
                    }

                }
                finally
                {
                    conn.Close();
                }

            }

            return fingerprints;
        }

        #endregion

        /// <summary>
        /// Fetches one Area by Id, or null if none exists. The mapping is built only after a row is
        /// found.
        /// </summary>
        public Area RetrieveArea(Guid id)
        {
            using (System.Data.SQLite.SQLiteConnection conn =
                new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                conn.Open();

                try
                {
                    using (System.Data.SQLite.SQLiteCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = "SELECT " + Workforce.CEdge.Core.StringUtilities.ColumnSelectList("A", AreaColumns) +
                                          " FROM Area A WHERE Id=@Id";

                        cmd.Parameters.AddWithValue("@Id", id);

                        using (System.Data.SQLite.SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                // Mapping and mapper are used only for the first row, and the
                                // method returns right after it.
                                DatabaseOrdinalMapping ordinals = new DatabaseOrdinalMapping(reader, "A", AreaColumns);
                                return ReadAreaRow(reader, ordinals);
                            }
                        }
                    }

                }
                finally
                {
                    conn.Close();
                }

            }

            return null;
        }

        /// <summary>
        /// Returns the UareU settings row for a kiosk, taking the first row if several match, or
        /// null if none does.
        /// </summary>
        public UareU RetrieveUareU(Guid kioskId)
        {
            using (System.Data.SQLite.SQLiteConnection conn =
                new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                conn.Open();

                try
                {
                    using (System.Data.SQLite.SQLiteCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = "SELECT " + Workforce.CEdge.Core.StringUtilities.ColumnSelectList("U", UareUColumns) +
                                          " FROM UareU U WHERE KioskId=@KioskId";

                        cmd.Parameters.AddWithValue("@KioskId", kioskId);

                        using (System.Data.SQLite.SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                DatabaseOrdinalMapping ordinals = new DatabaseOrdinalMapping(reader, "U", UareUColumns);
                                return ReadUareURow(reader, ordinals);
                            }
                        }
                    }

                }
                finally
                {
                    conn.Close();
                }

            }

            return null;
        }

        /// <summary>
        /// Returns the Proxy settings row for a kiosk, or null. The mapping is built inline for the
        /// single row read.
        /// </summary>
        public Proxy RetrieveProxy(Guid kioskId)
        {
            using (System.Data.SQLite.SQLiteConnection conn =
                new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                conn.Open();

                try
                {
                    using (System.Data.SQLite.SQLiteCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = "SELECT " + Workforce.CEdge.Core.StringUtilities.ColumnSelectList("P", ProxyColumns) +
                                          " FROM Proxy P WHERE P.KioskId=@KioskId";

                        cmd.Parameters.AddWithValue("@KioskId", kioskId);

                        using (System.Data.SQLite.SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                                return ReadProxyRow(reader, new DatabaseOrdinalMapping(reader, "P", ProxyColumns));
                        }
                    }

                }
                finally
                {
                    conn.Close();
                }

            }

            return null;
        }


        /// <summary>
        /// Loads one kiosk together with its site and its assigned areas. It returns null when the
        /// kiosk is missing, or when its SiteId has no Area row, because of the inner join.
        /// </summary>
        public Kiosk RetrieveKiosk(Guid id)
        {
            Kiosk ret = null;

            using (System.Data.SQLite.SQLiteConnection conn =
                new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                conn.Open();

                try
                {
                    using (System.Data.SQLite.SQLiteCommand cmd = conn.CreateCommand())
                    {
                        // KioskParam columns go under "K" and the joined site's Area columns under
                        // "S", so the two mappings can tell apart the names the tables share.
                        cmd.CommandText = @"SELECT " +
                                          Workforce.CEdge.Core.StringUtilities.ColumnSelectList("K", KioskColumns) + ", " +
                                          Workforce.CEdge.Core.StringUtilities.ColumnSelectList("S", AreaColumns) +
                                          @" FROM KioskParam K INNER JOIN Area S ON S.Id = K.SiteId WHERE K.Id=@Id";

                        cmd.Parameters.AddWithValue("@Id", id);

                        using (System.Data.SQLite.SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                DatabaseOrdinalMapping kioskMap = new DatabaseOrdinalMapping(reader, "K", KioskColumns);
                                DatabaseOrdinalMapping siteMap = new DatabaseOrdinalMapping(reader, "S", AreaColumns);

                                ret = ReadKioskRow(reader, kioskMap);
                                // This replaces the Site that ReadKioskRow gave only an Id with
                                // the full joined Area row.
                                ret.Site = ReadAreaRow(reader, siteMap);
                            }
                        }
                    }

                }
                finally
                {
                    conn.Close();
                }

            }

            // The areas are loaded only after the first connection has been closed, so only one
            // connection is open at a time. Without a kiosk there is nothing to attach them to.
            if (ret != null)
            {
                ReadKioskAreas(ret);
            }

            return ret;
        }

        /// <summary>
        /// Returns every kiosk whose name matches, ignoring case, each with its site and areas. No
        /// match gives an empty list.
        /// </summary>
        public IEnumerable<Kiosk> RetrieveKiosk(string name)
        {
            List<Kiosk> ret = new List<Kiosk>();

            using (System.Data.SQLite.SQLiteConnection conn =
                new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                conn.Open();

                try
                {
                    using (System.Data.SQLite.SQLiteCommand cmd = conn.CreateCommand())
                    {
                        // COLLATE NOCASE in SQLite folds only ASCII letters. "Front" matches
                        // "FRONT", but accented letters must match in case.
                        cmd.CommandText = @"SELECT " +
                                          Workforce.CEdge.Core.StringUtilities.ColumnSelectList("K", KioskColumns) + ", " +
                                          Workforce.CEdge.Core.StringUtilities.ColumnSelectList("S", AreaColumns) +
                                          @" FROM KioskParam K INNER JOIN Area S ON S.Id = K.SiteId WHERE K.Name=@Name COLLATE NOCASE";


                        cmd.Parameters.AddWithValue("@Name", name);

                        using (System.Data.SQLite.SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // The mappings are rebuilt for each row, and the results are the
                                // same every time.
                                DatabaseOrdinalMapping kioskMap = new DatabaseOrdinalMapping(reader, "K", KioskColumns);
                                DatabaseOrdinalMapping siteMap = new DatabaseOrdinalMapping(reader, "S", AreaColumns);

                                Kiosk k = new Kiosk();
                                k = ReadKioskRow(reader, kioskMap);
                                k.Site = ReadAreaRow(reader, siteMap);

                                ret.Add(k);
                            }
                        }
                    }

                }
                finally
                {
                    conn.Close();
                }

            }

            // Areas are loaded after the reader and connection above are closed, with one extra
            // connection per kiosk.
            foreach (Kiosk k in ret)
            {
                ReadKioskAreas(k);
            }

            return ret;
        }

        /// <summary>
        /// Adds the areas linked to the kiosk through KioskArea to kiosk.KioskAreas. It appends and
        /// never clears, so calling it twice on one kiosk lists each area twice.
        /// </summary>
        private void ReadKioskAreas(Kiosk kiosk)
        {
            using (System.Data.SQLite.SQLiteConnection conn =
                new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                conn.Open();

                try
                {
                    using (System.Data.SQLite.SQLiteCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = @"SELECT " +
                                          Workforce.CEdge.Core.StringUtilities.ColumnSelectList("A", AreaColumns) +
                                          @" FROM Area A INNER JOIN KioskArea ON KioskArea.AreaId = A.Id 
                                           WHERE KioskArea.KioskId=@Id";

                        cmd.Parameters.AddWithValue("@Id", kiosk.Id);

                        using (System.Data.SQLite.SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            DatabaseOrdinalMapping ordinals = new DatabaseOrdinalMapping(reader, "A", AreaColumns);

                            while (reader.Read())
                            {
                                // Each linked area becomes a separate Area object. Areas with no
                                // KioskArea link are not read.
                                kiosk.KioskAreas.Add(ReadAreaRow(reader, ordinals));
                            }
                        }
                    }

                }
                finally
                {
                    conn.Close();
                }

            }
        }

        /// <summary>
        /// Fetches one employee by Id, or null if no row matches.
        /// </summary>
        public Employee RetrieveEmployee(Guid id)
        {
            using (System.Data.SQLite.SQLiteConnection conn =
                new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                conn.Open();

                try
                {
                    using (System.Data.SQLite.SQLiteCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = "SELECT " + Workforce.CEdge.Core.StringUtilities.ColumnSelectList("E", EmployeeColumns) +
                                          " FROM Employee E WHERE E.Id=@Id";


                        cmd.Parameters.AddWithValue("@Id", id);


                        using (System.Data.SQLite.SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                DatabaseOrdinalMapping ordinals = new DatabaseOrdinalMapping(reader, "E", EmployeeColumns);
                                return ReadEmployeeRow(reader, ordinals);
                            }
                        }
                    }

                }
                finally
                {
                    conn.Close();
                }

            }

            return null;
        }

        /// <summary>
        /// Finds the employee holding a card number within one group, through EmployeeCard. The
        /// same card number in another group is not matched.
        /// </summary>
        public Employee RetrieveEmployee(string cardNumber, Guid groupId)
        {
            using (System.Data.SQLite.SQLiteConnection conn =
                new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                conn.Open();

                try
                {
                    using (System.Data.SQLite.SQLiteCommand cmd = conn.CreateCommand())
                    {
                        // If the card is linked to several employees in the group, only the first
                        // row the query returns is used, because there is no ORDER BY.
                        cmd.CommandText = @"SELECT " + Workforce.CEdge.Core.StringUtilities.ColumnSelectList("E", EmployeeColumns) +
                                          @" FROM Employee E INNER JOIN EmployeeCard ON EmployeeCard.EmployeeId = E.Id
                                                    WHERE EmployeeCard.CardNumber=@CardNumber AND EmployeeCard.GroupId=@GroupId";


                        cmd.Parameters.AddWithValue("@CardNumber", cardNumber);
                        cmd.Parameters.AddWithValue("@GroupId", groupId);


                        using (System.Data.SQLite.SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                DatabaseOrdinalMapping ordinals = new DatabaseOrdinalMapping(reader, "E", EmployeeColumns);
                                return ReadEmployeeRow(reader, ordinals);
                            }
                        }
                    }

                }
                finally
                {
                    conn.Close();
                }

            }

            return null;
        }

        /// <summary>
        /// Lists a group's areas, leaving out the structural rows. These are the group row itself
        /// (Id equals GroupId), site rows (Id equals SiteId) and areas whose parent is a site
        /// (SuperAreaId equals SiteId).
        /// </summary>
        public IEnumerable<Area> RetrieveAreas(Guid groupId)
        {
            List<Area> ret = new List<Area>();

            using (System.Data.SQLite.SQLiteConnection conn =
                new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                conn.Open();

                try
                {
                    using (System.Data.SQLite.SQLiteCommand cmd = conn.CreateCommand())
                    {
                        // In SQL, a comparison such as <> against NULL is never true. So an area
                        // whose SuperAreaId or SiteId is NULL is also filtered out.
                        cmd.CommandText = @"SELECT " + Workforce.CEdge.Core.StringUtilities.ColumnSelectList("A", AreaColumns) +
                                          @" FROM Area A WHERE GroupId=@GroupId AND A.Id <> A.GroupId 
                                            AND A.Id <> A.SiteId AND A.SuperAreaId <> A.SiteId";

                        cmd.Parameters.AddWithValue("@GroupId", groupId);

                        using (System.Data.SQLite.SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            DatabaseOrdinalMapping ordinals = new DatabaseOrdinalMapping(reader, "A", AreaColumns);

                            while (reader.Read())
                            {
                                ret.Add(ReadAreaRow(reader, ordinals));
                            }
                        }
                    }

                }
                finally
                {
                    conn.Close();
                }

            }

            return ret;
        }

        /// <summary>
        /// Returns only the areas linked to the employee through EmployeeAreas. An employee with no
        /// links gets an empty list.
        /// </summary>
        private IEnumerable<Area> RetrieveLimitedEmployeeAreas(Employee employee)
        {
            List<Area> ret = new List<Area>();

            using (System.Data.SQLite.SQLiteConnection conn =
                new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                conn.Open();

                try
                {
                    using (System.Data.SQLite.SQLiteCommand cmd = conn.CreateCommand())
                    {
                        // The table alias is written in lower case ("a") while the select list
                        // uses "A.". This works because SQLite matches identifiers without regard
                        // to case.
                        cmd.CommandText = @"SELECT " + Workforce.CEdge.Core.StringUtilities.ColumnSelectList("A", AreaColumns) +
                                          @" FROM Area a INNER JOIN EmployeeAreas ON EmployeeAreas.AreaId = A.Id
                                                    WHERE EmployeeAreas.EmployeeId=@EmployeeId";

                        cmd.Parameters.AddWithValue("@EmployeeId", employee.Id);

                        using (System.Data.SQLite.SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            DatabaseOrdinalMapping ordinals = new DatabaseOrdinalMapping(reader, "A", AreaColumns);

                            while (reader.Read())
                            {
                                ret.Add(ReadAreaRow(reader, ordinals));
                            }
                        }
                    }

                }
                finally
                {
                    conn.Close();
                }

            }

            return ret;
        }

        /// <summary>
        /// Decides which areas an employee may use. With LimitByArea it returns only the explicitly
        /// linked areas, and otherwise every non-structural area of the employee's group.
        /// </summary>
        public IEnumerable<Area> RetrieveEmployeeAreas(Employee employee)
        {
            if (employee.LimitByArea)
            {
                return RetrieveLimitedEmployeeAreas(employee);
            }
            else
            {
                return RetrieveAreas(employee.GroupId);
            }


        }


        /// <summary>
        /// Returns the grace period whose RefId matches, or null. Only the first matching row is
        /// used.
        /// </summary>
        public GracePeriod RetrieveByReference(Guid referenceId)
        {
            using (System.Data.SQLite.SQLiteConnection conn =
                new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                conn.Open();

                try
                {
                    using (System.Data.SQLite.SQLiteCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = "SELECT " + Workforce.CEdge.Core.StringUtilities.ColumnSelectList("GP", GracePeriodColumns) +
                                          " FROM GracePeriod GP WHERE RefId=@Id";


                        cmd.Parameters.AddWithValue("@Id", referenceId);

                        using (System.Data.SQLite.SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                DatabaseOrdinalMapping ordinals = new DatabaseOrdinalMapping(reader, "GP", GracePeriodColumns);
                                return ReadGracePeriodRow(reader, ordinals);
                            }
                        }
                    }

                }
                finally
                {
                    conn.Close();
                }

            }

            return null;
        }

        /// <summary>
        /// Finds the site target for the employee's default site. The nested selects go from the
        /// employee's DefaultAreaId to that area's SiteId, and then to the SiteTarget for that
        /// site.
        /// </summary>
        public SiteTarget RetrieveSiteTargetForEmployee(Employee employee)
        {
            using (System.Data.SQLite.SQLiteConnection conn =
                new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                conn.Open();

                try
                {
                    using (System.Data.SQLite.SQLiteCommand cmd = conn.CreateCommand())
                    {
                        // If any step of the nested lookup finds no row, the subquery yields NULL.
                        // AreaId = NULL is never true, so the method returns null.
                        cmd.CommandText = @"SELECT " + Workforce.CEdge.Core.StringUtilities.ColumnSelectList("ST", SiteTargetColumns) +
                                          @" FROM SiteTarget ST WHERE AreaId=
                                            (SELECT SiteId FROM Area WHERE Id=(SELECT DefaultAreaId FROM Employee WHERE Id=@Id))";


                        cmd.Parameters.AddWithValue("@Id", employee.Id);

                        using (System.Data.SQLite.SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                DatabaseOrdinalMapping ordinals = new DatabaseOrdinalMapping(reader, "ST", SiteTargetColumns);
                                return ReadSiteTargetRow(reader, ordinals);
                            }
                        }
                    }

                }
                finally
                {
                    conn.Close();
                }

            }

            return null;
        }

        /// <summary>
        /// Looks up the SiteTarget stored directly against one area Id, and returns null when there
        /// is none.
        /// </summary>
        private SiteTarget RetrieveSiteTargetForArea(Guid areaId)
        {
            using (System.Data.SQLite.SQLiteConnection conn =
                new System.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                conn.Open();

                try
                {
                    using (System.Data.SQLite.SQLiteCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = "SELECT " + Workforce.CEdge.Core.StringUtilities.ColumnSelectList("ST", SiteTargetColumns) +
                                          " FROM SiteTarget ST WHERE AreaId=@Id";


                        cmd.Parameters.AddWithValue("@Id", areaId);

                        using (System.Data.SQLite.SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                DatabaseOrdinalMapping ordinals = new DatabaseOrdinalMapping(reader, "ST", SiteTargetColumns);
                                return ReadSiteTargetRow(reader, ordinals);
                            }
                        }
                    }

                }
                finally
                {
                    conn.Close();
                }

            }

            return null;
        }

        /// <summary>
        /// Prefers a target set on the area itself and falls back to its site. For an area with no
        /// target whose SiteId has one, the second lookup returns the site's target. If neither has
        /// one, the result is null.
        /// </summary>
        public SiteTarget RetrieveBestSiteTarget(Area area)
        {
            SiteTarget st = RetrieveSiteTargetForArea(area.Id);

            // The fallback costs a second query, on a new connection, only when the first lookup
            // misses.
            if (st == null)
                st = RetrieveSiteTargetForArea(area.SiteId);

            return st;
        }

        /// <summary>
        /// Builds a configuration object over the "Config" table for the named configuration. It
        /// uses DatabaseInitilisation.ConnectionString rather than this class's private
        /// ConnectionString.
        /// </summary>
        public HAL.Configuration.IConfiguration RetrieveConfiguration(Guid groupId, string configName)
        {
            return new HAL.Configuration.DatabaseConfiguration(new HAL.Configuration.DataSource(DatabaseInitilisation.ConnectionString, typeof(System.Data.SQLite.SQLiteConnection)), "Config", "ConfigName",
                                                                "ConfigKey", "ConfigValue", configName);
        }

        #region Columns

        /// <summary>
        /// Each column array does two jobs: it builds the SELECT list and it builds the ordinal
        /// mapping. A key read in a mapper must be listed here, or the mapping cannot resolve it.
        /// </summary>
        public string[] SecUserColumns = new string[]{"Id", 
                                                       "SecUserGroupId", 
                                                       "UserName", 
                                                       "Password", 
                                                       "AreaSecurity", 
                                                       "DoesManagePayroll", 
                                                       "PointOfSaleUserId", 
                                                       "IsActive"};

        public string[] SecUserGroupColumns = new string[]{"Id", 
                                                            "Description", 
                                                            "AccessKey"};

        public string[] SiteTargetColumns = new string[]{"ID",
                                                          "AreaId",
                                                          "TargetWageCostPct",
                                                          "TargetWageAmount",
                                                          "TargetApplyTypeId",
                                                          "TargetAvgAge",
                                                          "DaysOfOperation",
                                                          "SpecificEmployeeTypesYN",
                                                          "OperationalMinutes",
                                                          "AreaStartOfDay"};

        public string[] GracePeriodColumns = new string[]{"Id",
                                                           "RefCode",
                                                           "RefID",
                                                           "ClockOn",
                                                           "ClockOff",
                                                           "TotalLength",
                                                           "StartIncrement",
                                                           "EndIncrement",
                                                           "BreakLengthIncrement"};

        public string[] EmployeeColumns = new string[]{"Id",
                                                        "GroupId",
                                                        "FirstName",
                                                        "LastName",
                                                        "EmployStatusCodeID",
                                                        "LimitByArea",
                                                        "SecUserId",
                                                        "WorkTypeId",
                                                        "ORideFingerPrint"};

        /// <summary>
        /// AreaColumns is shared by every Area query and every ReadAreaRow call, including the
        /// joined site in the kiosk queries.
        /// </summary>
        public string[] AreaColumns = new string[]{"Id",
                                                    "SuperAreaId",
                                                    "Description",
                                                    "SiteId",
                                                    "GroupId"};

        /// <summary>
        /// The order here is the order of the select list. Mappers find values by name through the
        /// mapping, not by position.
        /// </summary>
        public string[] KioskColumns = new string[]{"Id",
                                                     "Name",
                                                     "Description",
                                                     "SummaryScreen",
                                                     "AdminPIN",
                                                     "AdjustActivities",
                                                     "UpdateNumber",
                                                     "TimeOut",
                                                     "DeviceType",
                                                     "PaperSize",
                                                     "IsGenericTextPrinter",
                                                     "ConfigName",
                                                     "AutoViewUnreadMessages",
                                                     "SiteId",
                                                     "EnableAvailabilityFunctions",
                                                     "AllowMinimise",
                                                     "PrintSchedules",
                                                     "PrintActuals",
                                                     "PromptBreakType"};

        public string[] ProxyColumns = new string[]{"KioskId",
                                                     "Port",
                                                     "BaudRate",
                                                     "DataBit",
                                                     "StopBit",
                                                     "TimeOut",
                                                     "RxBufferThreshold",
                                                     "Parity"};

        public string[] UareUColumns = new string[]{"Id",
                                                     "FAR",
                                                     "Threshold",
                                                     "ImageDPI",
                                                     "MinutiaCount",
                                                     "KioskId"};

        public string[] FingerprintColumns = new string[]{"Id",
                                                           "Features",
                                                           "FingerID",
                                                           "EmployeeId"};

        public string[] EmployeeDutyColumns = new string[]{"Id",
                                                            "EmployeeId",
                                                            "Description"};

        public string[] KioskActivityRequestColumns = new string[]{"Id",
                                                                    "KioskId",
                                                                    "ActivityTime",
                                                                    "ActivityType",
                                                                    "RosterDetailId",
                                                                    "AuthorisingId",
                                                                    "EmployeeId",
                                                                    "AreaId",
                                                                    "IsBreakPaid",
                                                                    "DutyCodeId"};
        #endregion

        /// <summary>
        /// This one static value is shared by every instance method that opens a connection here.
        /// Data Source is a relative file name with no directory in it.
        /// </summary>
        private static string ConnectionString = "Data Source=kiosk.db;Version=3;";

    }
}
