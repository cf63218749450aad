/*
 * Pins down how shared library types behave where the kiosk code depends on them. The facts cover
 * roster shift states and cloning, time span overlap, hour-and-minute integer times, column
 * mapping over an SQLite reader, named configuration sections, access rights from a group key and
 * the card swipe format. Each fact builds its inputs in memory or in a throwaway SQLite file and
 * checks the results directly, with no kiosk form involved.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using HAL.Configuration;
using HAL.Database.Core;
using HAL.Security;
using Workforce.CEdge.Core;
using Workforce.CEdge.Services.Commands;
using Xunit;

namespace QuaveNo.Tests
{
    /// <summary>
    /// The framework rules that the views and the database code rest on.
    /// </summary>
    public class LibraryRulesTests
    {
        [Fact]
        public void RosterDetailStatesFollowTheActualTimesAndCloneIsIndependent()
        {
            // A new RosterDetail has no actual times, so nothing counts as started; setting the
            // clock start and the second break's start marks both as started.
            var shift = new RosterDetail();
            Assert.False(shift.IsClockOnStarted());
            shift.Actual.Clock.Start = new DateTime(2026, 12, 1, 9, 0, 0);
            shift.Actual.Break2.Start = new DateTime(2026, 12, 1, 12, 0, 0);
            Assert.True(shift.IsClockOnStarted());
            Assert.True(shift.IsBreakStarted(2));
            Assert.False(shift.IsBreakEnded(2));
            Assert.False(shift.IsClockedOff());
            // Break number 4 is outside the accepted range and throws instead of returning false.
            Assert.Throws<ArgumentOutOfRangeException>(() => shift.IsBreakStarted(4));

            // The clone must not share its Actual times: ending the copy's clock leaves the
            // original still not clocked off.
            var copy = (RosterDetail)shift.Clone();
            copy.Actual.Clock.End = new DateTime(2026, 12, 1, 17, 0, 0);
            Assert.True(copy.IsClockedOff());
            Assert.False(shift.IsClockedOff());
        }

        [Fact]
        public void RosterTimeSpansOverlapOnlyWhenTheyShareTime()
        {
            var day = new DateTime(2026, 12, 1);
            var shift = new RosterTimeSpan(day.AddHours(9), day.AddHours(17));
            Assert.True(shift.Overlaps(new RosterTimeSpan(day.AddHours(12), day.AddHours(13))));
            // Spans that only touch at 17:00 do not count as overlapping.
            Assert.False(shift.Overlaps(new RosterTimeSpan(day.AddHours(17), day.AddHours(18))));
            Assert.Equal(TimeSpan.FromHours(8), shift.Duration);
            // A span whose end is DateTime.MinValue reports a zero duration, not a negative one.
            Assert.Equal(TimeSpan.Zero, new RosterTimeSpan(day, DateTime.MinValue).Duration);
        }

        [Fact]
        public void TimesEncodeAsHoursAndMinutesAndRollPastMidnight()
        {
            var day = new DateTime(2026, 12, 1);
            // 930 means 09:30 on the given date; the 15:00 time part of the date argument is
            // dropped.
            Assert.Equal(day.AddHours(9).AddMinutes(30), DateUtilities.EncodeTime(day.AddHours(15), 930));
            // Hours past 24 roll over: 2630 is 26 hours and 30 minutes, which is 02:30 on the next
            // day.
            Assert.Equal(day.AddDays(1).AddHours(2).AddMinutes(30), DateUtilities.EncodeTime(day, 2630));
            // Decoding reverses the encoding: 17:45 gives 1745, and a TimeSpan of 1 day, 2 hours
            // and 30 minutes gives 2630 because the day counts as 24 hours.
            Assert.Equal(1745, DateUtilities.DecodeTime(day.AddHours(17).AddMinutes(45)));
            Assert.Equal(2630, DateUtilities.ToInteger(new TimeSpan(1, 2, 30, 0)));
            // 2026-12-13 is a Sunday: its Monday is the 7th, and a Sunday is the day itself.
            Assert.Equal(new DateTime(2026, 12, 7), DateUtilities.DateInWeekending(new DateTime(2026, 12, 13, 8, 0, 0), DayOfWeek.Monday));
            Assert.Equal(new DateTime(2026, 12, 13), DateUtilities.DateInWeekending(new DateTime(2026, 12, 13), DayOfWeek.Sunday));
        }

        [Fact]
        public void ColumnsSelectedUnderPrefixesMapToTheirOwnOrdinalsBeforeTheFirstRead()
        {
            // Removes every listed character wherever it appears, here the marks around a swiped
            // card number.
            Assert.Equal("1002", StringUtilities.StripChars(";1002?", new[] { ';', '?' }));
            using (var connection = new SQLiteConnection("Data Source=:memory:"))
            {
                connection.Open();
                var command = connection.CreateCommand();
                // The declared types are the ones the reads must convert: a GUID stored as a BLOB,
                // a NULL name, a DATETIME, a BOOLEAN stored as 1, a NUMERIC and an INT.
                command.CommandText = "CREATE TABLE U (Id BLOB, Name VARCHAR, Born DATETIME, Active BOOLEAN, Rate NUMERIC, Level INT); CREATE TABLE G (Id BLOB);" +
                                      "INSERT INTO U VALUES (@Id, NULL, @Born, 1, 2.5, 3); INSERT INTO G VALUES (@Group)";
                var id = Guid.NewGuid();
                var group = Guid.NewGuid();
                command.Parameters.AddWithValue("@Id", id);
                command.Parameters.AddWithValue("@Group", group);
                command.Parameters.AddWithValue("@Born", new DateTime(2000, 1, 2));
                command.ExecuteNonQuery();

                string[] userColumns = { "Id", "Name", "Born", "Active", "Rate", "Level" };
                // Both tables have an Id column, and the prefixes are what keep the two apart for
                // the two mappings.
                command.CommandText = "SELECT " + StringUtilities.ColumnSelectList("SU", userColumns) + ", " +
                                      StringUtilities.ColumnSelectList("SUG", new[] { "Id" }) + " FROM U SU, G SUG";
                using (var reader = command.ExecuteReader())
                {
                    // Both mappings are built before Read is called, so they can rely only on the
                    // reader's column metadata.
                    var user = new DatabaseOrdinalMapping(reader, "SU", userColumns);
                    var userGroup = new DatabaseOrdinalMapping(reader, "SUG", new[] { "Id" });
                    Assert.True(reader.Read());
                    // The GUID comes back as raw bytes and is rebuilt with the Guid constructor.
                    Assert.Equal(id, new Guid(DBUtilities.ValueAs<byte[]>(reader, user["Id"], null)));
                    Assert.Equal(group, new Guid(DBUtilities.ValueAs<byte[]>(reader, userGroup["Id"], null)));
                    // A NULL column yields the default that was passed in.
                    Assert.Equal("none", DBUtilities.ValueAs(reader, user["Name"], "none"));
                    Assert.Equal(new DateTime(2000, 1, 2), DBUtilities.ValueAs(reader, user["Born"], DateTime.MinValue));
                    Assert.True(DBUtilities.ValueAs(reader, user["Active"], false));
                    Assert.Equal(2.5m, DBUtilities.ValueAs(reader, user["Rate"], 0m));
                    // The stored 3, read as an int, is expected to cast to BreakEnd.
                    Assert.Equal(TimeAttendanceType.BreakEnd, (TimeAttendanceType)DBUtilities.ValueAs(reader, user["Level"], 0));
                    // An unknown column name throws instead of returning some sentinel ordinal.
                    Assert.Throws<IndexOutOfRangeException>(() => user["Missing"]);
                }
            }
        }

        [Fact]
        public void DatabaseConfigurationKeepsOneSectionPerNameAndClearsOnlyItsOwn()
        {
            // A file database, unlike :memory:, holds the same data for every connection the
            // DataSource opens.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            string connectionString = "Data Source=" + file + ";Version=3;";
            try
            {
                using (var connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();
                    var command = connection.CreateCommand();
                    // The primary key allows a single row for each pair of name and key.
                    command.CommandText = "CREATE TABLE Config (ConfigName VARCHAR, ConfigKey VARCHAR, ConfigValue VARCHAR, PRIMARY KEY(ConfigName, ConfigKey))";
                    command.ExecuteNonQuery();
                }
                var source = new DataSource(connectionString, typeof(SQLiteConnection));
                // Two sections share one table and are told apart only by their ConfigName value.
                var kiosk = new DatabaseConfiguration(source, "Config", "ConfigName", "ConfigKey", "ConfigValue", "KIOSK");
                var site = new DatabaseConfiguration(source, "Config", "ConfigName", "ConfigKey", "ConfigValue", "SITEPARAM");
                kiosk.SetProperty("PromptForBreakType", "Y");
                // Setting the same key twice must leave one entry holding the later value.
                kiosk.SetProperty("PromptForBreakType", "N");
                // Quotes and SQL text in a value must be stored and read back unchanged, as plain
                // data.
                kiosk.SetProperty("Note", "it's'); DROP TABLE Config; --");
                // A value set in the SITEPARAM section must not show up under KIOSK.
                site.SetProperty("PromptForBreakType", true);

                // A fresh instance rereads the table, so these checks see what was stored rather
                // than what one instance held in memory.
                var reread = new DatabaseConfiguration(source, "Config", "ConfigName", "ConfigKey", "ConfigValue", "KIOSK");
                Assert.Equal(new[] { "Note", "PromptForBreakType" }, reread.GetKeys().OrderBy(k => k).ToArray());
                // The stored N reads as false even though the fallback passed is true.
                Assert.False(reread.GetBoolean("PromptForBreakType", true));
                Assert.Equal("it's'); DROP TABLE Config; --", reread.GetProperty("Note"));
                Assert.True(new DatabaseConfiguration(source, "Config", "ConfigName", "ConfigKey", "ConfigValue", "SITEPARAM").GetBoolean("PromptForBreakType"));

                // Clear removes only the KIOSK rows; the SITEPARAM value must still be there
                // afterwards.
                kiosk.Clear();
                Assert.Empty(new DatabaseConfiguration(source, "Config", "ConfigName", "ConfigKey", "ConfigValue", "KIOSK").GetKeys());
                Assert.True(new DatabaseConfiguration(source, "Config", "ConfigName", "ConfigKey", "ConfigValue", "SITEPARAM").GetBoolean("PromptForBreakType"));
            }
            finally
            {
                // Pooled connections keep the file open, so the pools are cleared before the
                // delete.
                SQLiteConnection.ClearAllPools();
                File.Delete(file);
            }
        }

        [Fact]
        public void AccessIsGrantedByTheRightsBitInTheSignedInUsersGroupKey()
        {
            var security = new SecurityManager(new KioskPermissionDictionary());
            // With no user signed in, right 216 is refused.
            Assert.False(security.HasAccessTo(216));
            // With only the lowest bit of the last byte set, right 216 is granted, while its
            // neighbour 217 and right 300 are refused.
            var key = new byte[28];
            key[27] = 0x01;
            security.SignIn(new SecurityUser { Group = new SecurityGroup { AccessKey = key } });
            Assert.True(security.HasAccessTo(216));
            Assert.False(security.HasAccessTo(217));
            Assert.False(security.HasAccessTo(300));
        }

        [Fact]
        public void OnlyASemicolonDigitsQuestionMarkSwipeIsACard()
        {
            // A swipe passes only with the leading semicolon, digits and trailing question mark; a
            // missing terminator or a letter among the digits fails.
            Assert.True(new IsValidCardFormatCommand { CardNumber = ";1002?" }.Execute().IsOk());
            Assert.False(new IsValidCardFormatCommand { CardNumber = ";10" }.Execute().IsOk());
            Assert.False(new IsValidCardFormatCommand { CardNumber = ";1a2?" }.Execute().IsOk());
        }
    }
}
