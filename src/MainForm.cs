using System;
using System.Drawing;
using System.Windows.Forms;
using log4net;

namespace QuaveNo
{
    /// <summary>
    /// The kiosk window. It shows one screen at a time; the controller swaps them with ShowScreen.
    /// </summary>
    public class MainForm : Form
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(MainForm));
        private Control currentScreen;

        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the given screen in place of the current one, which is disposed.
        /// </summary>
        public void ShowScreen(Control screen)
        {
            log.DebugFormat("ShowScreen: {0}", screen.GetType().Name);
            Control old = currentScreen;
            currentScreen = screen;
            screen.Dock = DockStyle.Fill;
            this.Controls.Add(screen);
            // Focusing the new screen first raises Leave on the old one, where screens drop their
            // controller subscriptions.
            screen.Focus();
            if (old != null)
            {
                this.Controls.Remove(old);
                // The old screen may be the one whose click handler called us, so it is disposed
                // once that handler has returned.
                if (this.IsHandleCreated)
                    this.BeginInvoke(new Action(old.Dispose));
                else
                    old.Dispose();
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Size = new Size(1024, 768);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Icon = IconHandler.ExtractSmallIconFromLibrary(Application.ExecutablePath);
            this.Name = "MainForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "QuaveNo Kiosk";
            this.ResumeLayout(false);
        }
    }
}
