/*
 * Tests for starting a kiosk and signing in with a user number, each on a fresh KioskFixture, plus
 * a check that the SQLite schema builder creates both keyed and unkeyed tables from a schema
 * document. A fixture callback can edit the head-office document before Controller.Start reads it.
 * One test edits the head-office file between two starts to show that a name mismatch blocks
 * start-up until the file changes.
 */
using System;
using System.Data.SQLite;
using System.IO;
using QuaveNo.Database;
using QuaveNo.Views;
using Xunit;

namespace QuaveNo.Tests
{
    /// <summary>
    /// Starting the kiosk and signing in with a user number.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void FirstStartBuildsAndFillsKioskDbAndShowsTheSignInScreen()
        {
            // A first start creates kiosk.db holding four employees and no activity requests,
            // records a sync time, and comes up online on the sign-in screen.
            using (var kiosk = new KioskFixture().Start())
            {
                Assert.True(File.Exists(Path.Combine(kiosk.Folder, "kiosk.db")));
                Assert.Equal(4L, kiosk.Scalar("SELECT COUNT(*) FROM Employee"));
                Assert.Equal(0L, kiosk.Scalar("SELECT COUNT(*) FROM KioskActivityRequest"));
                Assert.NotNull(kiosk.Scalar("SELECT ConfigValue FROM Config WHERE ConfigName = 'KIOSK' AND ConfigKey = 'SyncTime'"));
                Assert.Equal("Staff room kiosk", kiosk.Controller.Kiosk.Description);
                Assert.True(kiosk.Controller.IsOnline);
                kiosk.ScreenAs<ScreenSaver>();
            }
        }

        [Fact]
        public void TheSchemaBuilderCreatesATableWithoutAKeyColumnToo()
        {
            // The GUID in "N" form gives each run its own folder, so runs never share a database
            // file.
            string folder = Path.Combine(Path.GetTempPath(), "schema-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string schema = Path.Combine(folder, "schema.xml"), database = Path.Combine(folder, "schema.db");
            // One table has a primary-key column and the other has none, so the builder must
            // handle both.
            File.WriteAllText(schema, "<Database><Table Name=\"Keyed\"><Column Name=\"Id\" XType=\"165\" PrimaryKey=\"true\" /></Table>" +
                                      "<Table Name=\"Unkeyed\"><Column Name=\"Line\" XType=\"231\" /></Table></Database>");
            new SQLiteDatabaseBuilder().BuildDatabase(database, HAL.Database.Comparator.Core.Database.Load(schema));
            using (var connection = new SQLiteConnection("Data Source=" + database))
            {
                connection.Open();
                var command = connection.CreateCommand();
                // Sorting the names before group_concat makes the result exactly "Keyed,Unkeyed"
                // when both tables exist.
                command.CommandText = "SELECT group_concat(name) FROM (SELECT name FROM sqlite_master WHERE type = 'table' ORDER BY name)";
                Assert.Equal("Keyed,Unkeyed", command.ExecuteScalar());
            }
            // Releases pooled connections, so the folder delete is not blocked by an open handle
            // on the database file.
            SQLiteConnection.ClearAllPools();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ADutyManagersNumberSignsInToTheManagersMenu()
        {
            using (var kiosk = new KioskFixture().Start())
            {
                kiosk.SignIn("1001");
                var menu = kiosk.ScreenAs<Menu>();
                Assert.Equal("Dana Manager", kiosk.Controller.Employee.ToString());
                Assert.True(kiosk.Controller.SecurityManager.HasAccessTo(216));
                Assert.True(KioskFixture.Field<System.Windows.Forms.Button>(menu, "btnCloseKiosk").Visible);
            }
        }

        [Fact]
        public void UnknownAndTerminatedNumbersAreRefused()
        {
            using (var kiosk = new KioskFixture().Start())
            {
                // An unknown number gets the user-number wording, unlike the card and band
                // messages for unregistered input.
                kiosk.SignIn("9999");
                Assert.Equal("Invalid user number, try again", kiosk.Message);
                kiosk.SignIn("1004");
                Assert.Equal("Login relates to a terminated employee, try again", kiosk.Message);
                Assert.Null(kiosk.Controller.Employee);
                kiosk.ScreenAs<ScreenSaver>();
            }
        }

        [Fact]
        public void AKioskNotNamedLikeThisComputerDoesNotStartUntilHeadOfficeNamesIt()
        {
            // Renaming the kiosk in head office means no kiosk matches this computer's name.
            using (var kiosk = new KioskFixture(hq => KioskFixture.Kiosk(hq).Element("Name").Value = "ANOTHER-KIOSK"))
            {
                // Start fails with an InvalidOperationException whose message names this computer.
                var error = Assert.Throws<InvalidOperationException>(() => kiosk.Controller.Start());
                Assert.Contains(System.Windows.Forms.SystemInformation.ComputerName, error.Message);
                // Putting this computer's name into the head-office file lets the second Start
                // reach the sign-in screen.
                File.WriteAllText(KioskFixture.HqFile, File.ReadAllText(KioskFixture.HqFile).Replace("ANOTHER-KIOSK", System.Windows.Forms.SystemInformation.ComputerName));
                kiosk.Start().ScreenAs<ScreenSaver>();
            }
        }
    }
}
