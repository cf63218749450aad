/*
 * Builds one kiosk per test: it makes a temporary folder and makes it the current directory, so
 * the kiosk's relative kiosk.db and hq.xml land there. It then writes an edited copy of the sample
 * head-office XML and creates and shows the main form with its controller. Tests drive screens
 * through private fields found by reflection and pump the message loop after each action, and
 * Scalar queries the same kiosk.db. Dispose undoes the setup in order: form, controller, working
 * folder, connection pools, then the folder itself.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;

namespace QuaveNo.Tests
{
    /// <summary>
    /// A kiosk started as Program starts it: its own working folder (kiosk.db), its own copy of the
    /// sample HQ data with the kiosk named after this computer, the main form shown under Xvfb.
    /// </summary>
    public sealed class KioskFixture : IDisposable
    {
        /// <summary>
        /// Fixed group id handed to every controller the fixture builds itself, so each fixture
        /// starts from the same group.
        /// </summary>
        public static readonly Guid GroupId = new Guid("6f1c2a4e-0b7d-4c1e-9a53-2d8e7f4b1a01");
        public const string HqFile = "hq.xml";
        /// <summary>
        /// Read when the fixture is created, before the constructor moves the current directory, so
        /// Dispose can put it back.
        /// </summary>
        private readonly string mPreviousFolder = Environment.CurrentDirectory;

        public KioskFixture(Action<XDocument> editHq = null, Func<MainForm, KioskController> controller = null)
        {
            Folder = Path.Combine(Path.GetTempPath(), "kiosk-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            // Both hq.xml below and the kiosk.db that Scalar opens are relative paths, so they
            // resolve inside this folder only after this switch.
            Environment.CurrentDirectory = Folder;
            // The sample is read from the test binaries' folder, not from the new current one.
            var hq = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, HqFile));
            Kiosk(hq).Element("Name").Value = SystemInformation.ComputerName;
            // editHq runs after the kiosk is named, so a test's edit can still change the name
            // before the file is written.
            if (editHq != null) editHq(hq);
            hq.Save(HqFile);
            Form = new MainForm();
            // A factory lets a test supply its own controller, built on the same form.
            Controller = controller != null ? controller(Form) : new KioskController(Form, GroupId, HqFile);
            Controller.TerminalAddress = null;
            Form.Show();
        }

        public string Folder { get; private set; }
        public MainForm Form { get; private set; }
        public KioskController Controller { get; private set; }

        public static XElement Kiosk(XDocument hq)
        {
            return hq.Root.Element("Kiosks").Elements("Kiosk").First();
        }

        public KioskFixture Start()
        {
            Controller.Start();
            // Pumps pending window messages so the first screen is in place before the test looks
            // at it.
            Application.DoEvents();
            return this;
        }

        /// <summary>
        /// The screen the main form shows now.
        /// </summary>
        public Control Screen
        {
            // Treats the last control in the form's collection as the current screen; an empty
            // collection makes Last throw.
            get { return Form.Controls.Cast<Control>().Last(); }
        }

        public T ScreenAs<T>() where T : Control
        {
            // Pumps messages first so that a screen change queued by the last action has taken
            // place.
            Application.DoEvents();
            return Assert(Screen as T, typeof(T).Name);
        }

        private static T Assert<T>(T value, string what) where T : class
        {
            Xunit.Assert.True(value != null, "Expected the screen " + what);
            return value;
        }

        /// <summary>
        /// A control's private member, as the screen's own handlers see it.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            // Looks only at fields declared on the runtime type itself; a wrong name gives null,
            // and GetValue then throws.
            FieldInfo field = owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            return (T)field.GetValue(owner);
        }

        public static void Click(object owner, string button)
        {
            // Runs the button's Click handlers, then pumps messages so the screen change they
            // cause has settled.
            Field<Button>(owner, button).PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// Types a number on the sign-in keypad and presses OK.
        /// </summary>
        public void SignIn(string number)
        {
            var keypad = Field<Views.Keypad>(ScreenAs<Views.ScreenSaver>(), "k");
            // The number is set directly instead of typed key by key, then OK submits it.
            keypad.TextBoxValue = number;
            Click(keypad, "btnOK");
        }

        public string Message
        {
            get { return Field<Label>(Screen, "lblMessage").Text; }
        }

        public object Scalar(string sql, params object[] values)
        {
            // Opens a fresh connection to the kiosk database in the current folder on each call;
            // values bind to @p0, @p1 and so on, in argument order.
            using (var connection = new SQLiteConnection("Data Source=kiosk.db;Version=3;"))
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = sql;
                for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i]);
                return command.ExecuteScalar();
            }
        }

        public void Dispose()
        {
            Form.Close();
            Form.Dispose();
            Controller.Dispose();
            Application.DoEvents();
            Environment.CurrentDirectory = mPreviousFolder;
            // Pooled connections keep the database file open; clearing them lets the folder be
            // deleted.
            SQLiteConnection.ClearAllPools();
            try
            {
                // An IOException from a file still in use is swallowed, so the folder is left
                // behind instead of failing the test.
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
