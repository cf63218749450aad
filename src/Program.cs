using System;
using System.Windows.Forms;
using log4net;
using log4net.Config;

namespace QuaveNo
{
    static class Program
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Program));

        /// <summary>
        /// Starts the kiosk: logging, the main form and the controller that joins the screens.
        /// </summary>
        [STAThread]
        static void Main()
        {
            XmlConfigurator.Configure();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            log.Info("Kiosk starting");
            var form = new MainForm();
            using (var controller = new KioskController(form))
            {
                controller.Start();
                Application.Run(form);
            }
        }
    }
}
