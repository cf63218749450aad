/*
 * A user control that shows a keypad, compares what is typed with the kiosk's admin PIN from the
 * controller, and runs the close callback supplied by its creator when they match. Each keypad
 * event first restarts the controller's timer, and cancel returns to the menu.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using log4net;

namespace QuaveNo.Views
{
    /// <summary>
    /// Asks for the kiosk's admin PIN and closes the kiosk when it matches.
    /// </summary>
    public class CloseKiosk : UserControl
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CloseKiosk));
        private IKioskController controller;
        private Action close;

        private Label lblMessage;
        private Keypad k;

        public CloseKiosk(IKioskController controller, Action close)
        {
            log.Debug("CloseKiosk");
            if (controller == null)
                throw new ArgumentNullException("controller");
            InitializeComponent();
            this.controller = controller;
            this.close = close;
        }

        private void Keypad_ButtonClick(object sender, EventArgs e)
        {
            log.Debug("Keypad_ButtonClick");
            controller.ResetTimer();
            // The comparison is an exact string match. On failure the label turns red and keeps
            // that colour and text for the rest of this control's life, and the typed digits are
            // cleared for another try.
            if (k.TextBoxValue == controller.Kiosk.AdminPin)
            {
                close();
            }
            else
            {
                lblMessage.ForeColor = Color.Red;
                lblMessage.Text = "Invalid PIN";
                k.ClearDisplay();
            }
        }

        private void Keypad_TxtChanged(object sender, EventArgs e)
        {
            controller.ResetTimer();
        }

        private void Keypad_CancelBtn(object sender, EventArgs e)
        {
            log.Debug("Keypad_CancelBtn");
            controller.ResetTimer();
            controller.DisplayMenu(true);
        }

        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.k = new Keypad();
            this.SuspendLayout();

            this.lblMessage.Dock = DockStyle.Top;
            this.lblMessage.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage.ForeColor = SystemColors.WindowText;
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(794, 45);
            this.lblMessage.Text = "Enter the admin PIN and select 'OK' to close the kiosk...";
            this.lblMessage.TextAlign = ContentAlignment.MiddleCenter;

            // Anchored to the top only, so it stays centred across the screen.
            this.k.Anchor = AnchorStyles.Top;
            this.k.Location = new Point(217, 60);
            this.k.Name = "k";
            this.k.Size = new Size(360, 430);
            this.k.ButtonClick += new EventHandler(this.Keypad_ButtonClick);
            this.k.TxtChanged += new EventHandler(this.Keypad_TxtChanged);
            this.k.CancelBtn += new EventHandler(this.Keypad_CancelBtn);

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.k);
            this.Controls.Add(this.lblMessage);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "CloseKiosk";
            this.Size = new Size(794, 535);
            this.ResumeLayout(false);
        }
    }
}
