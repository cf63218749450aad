/*
 * Shows the signed-in employee's menu as a flow of coloured buttons, each of which restarts the
 * controller's timer and asks the controller to show one screen. Visibility is fixed at
 * construction from the kiosk's availability setting and the duty-manager flag. Enabled state
 * follows the controller's connection events. The control subscribes to those events in its
 * constructor and unsubscribes on Leave or Disposed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using log4net;
using QuaveNo.Core;

namespace QuaveNo.Views
{
    /// <summary>
    /// The signed-in employee's menu. The duty-manager jobs are shown only to duty managers, and
    /// the jobs that need head office are disabled while the kiosk is offline.
    /// </summary>
    public class Menu : UserControl
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Menu));
        private IKioskController controller;

        private Label lblTitle;
        private FlowLayoutPanel buttonPanel;
        private Button btnActivity;
        private Button btnMessages;
        private Button btnShiftInfo;
        private Button btnAvailability;
        private Button btnCalendarAudit;
        private Button btnLogOut;
        private Button btnAddNumber;
        private Button btnAddCard;
        private Button btnAddFingerprint;
        private Button btnAvailablePins;
        private Button btnPinNumbers;
        private Button btnSynchronise;
        private Button btnCloseKiosk;

        /// <summary>
        /// isDutyManager comes from the caller, and this control makes no access check of its own.
        /// </summary>
        public Menu(IKioskController controller, bool isDutyManager)
        {
            log.Debug("Menu");
            if (controller == null)
                throw new ArgumentNullException("controller");
            InitializeComponent();
            this.controller = controller;

            // Availability depends only on the kiosk setting, for every employee, and can be
            // hidden even for duty managers.
            btnAvailability.Visible = controller.Kiosk.EnableAvailabilityFunctions;
            // The seven duty-manager buttons are hidden rather than disabled, so the flow panel
            // closes the gap they would leave.
            btnAddNumber.Visible = isDutyManager;
            btnAddCard.Visible = isDutyManager;
            btnAddFingerprint.Visible = isDutyManager;
            btnAvailablePins.Visible = isDutyManager;
            btnPinNumbers.Visible = isDutyManager;
            btnSynchronise.Visible = isDutyManager;
            btnCloseKiosk.Visible = isDutyManager;

            // The controller holds a reference to this control through the handler until
            // Unsubscribe runs.
            controller.ConnectionStateChanged += controller_ConnectionStateChanged;
            SetButtonState(controller.IsOnline);
        }

        private void controller_ConnectionStateChanged(object sender, ConnectionStateChangeEventArgs args)
        {
            // The event may be raised off the UI thread, so the update is posted to the control's
            // thread with BeginInvoke, which returns without waiting.
            if (this.InvokeRequired)
                this.BeginInvoke(new Action<bool>(SetButtonState), args.IsOnline);
            else
                SetButtonState(args.IsOnline);
        }

        /// <summary>
        /// Ten buttons follow the connection. Activity, Log Out and Close Kiosk are never disabled
        /// here, so they stay usable offline. A button hidden in the constructor still gets its
        /// Enabled value set.
        /// </summary>
        private void SetButtonState(bool isOnline)
        {
            btnMessages.Enabled = isOnline;
            btnShiftInfo.Enabled = isOnline;
            btnAvailability.Enabled = isOnline;
            btnCalendarAudit.Enabled = isOnline;
            btnSynchronise.Enabled = isOnline;
            btnAddNumber.Enabled = isOnline;
            btnAddCard.Enabled = isOnline;
            btnAddFingerprint.Enabled = isOnline;
            btnAvailablePins.Enabled = isOnline;
            btnPinNumbers.Enabled = isOnline;
        }

        /// <summary>
        /// Runs on both Leave and Disposed, so it can run twice. After Leave, the buttons keep the
        /// last state they were given.
        /// </summary>
        private void Unsubscribe(object sender, EventArgs e)
        {
            if (controller != null)
                controller.ConnectionStateChanged -= controller_ConnectionStateChanged;
        }

        private void btnActivity_Click(object sender, EventArgs e)
        {
            log.Debug("btnActivity_Click");
            // Every click handler restarts the timer before asking for the next screen.
            controller.ResetTimer();
            controller.DisplayActivitySelect();
        }

        private void btnMessages_Click(object sender, EventArgs e)
        {
            log.Debug("btnMessages_Click");
            controller.ResetTimer();
            controller.DisplayMessages();
        }

        private void btnShiftInfo_Click(object sender, EventArgs e)
        {
            log.Debug("btnShiftInfo_Click");
            controller.ResetTimer();
            controller.DisplayPrintSchedules();
        }

        private void btnAvailability_Click(object sender, EventArgs e)
        {
            log.Debug("btnAvailability_Click");
            controller.ResetTimer();
            controller.DisplayAvailability();
        }

        private void btnCalendarAudit_Click(object sender, EventArgs e)
        {
            log.Debug("btnCalendarAudit_Click");
            controller.ResetTimer();
            controller.DisplayEmployeeCalendarAudit();
        }

        private void btnLogOut_Click(object sender, EventArgs e)
        {
            log.Debug("btnLogOut_Click");
            controller.ResetTimer();
            controller.DisplayScreenSaver();
        }

        private void btnAddNumber_Click(object sender, EventArgs e)
        {
            log.Debug("btnAddNumber_Click");
            controller.ResetTimer();
            controller.DisplayAddNumber();
        }

        private void btnAddCard_Click(object sender, EventArgs e)
        {
            log.Debug("btnAddCard_Click");
            controller.ResetTimer();
            controller.DisplayAddCard();
        }

        private void btnAddFingerprint_Click(object sender, EventArgs e)
        {
            log.Debug("btnAddFingerprint_Click");
            controller.ResetTimer();
            controller.DisplayAddFingerprint();
        }

        private void btnAvailablePins_Click(object sender, EventArgs e)
        {
            log.Debug("btnAvailablePins_Click");
            controller.ResetTimer();
            // Available Pins and Pin Numbers open the same controller screen and differ only by
            // this flag.
            controller.DisplayPinNumbers(true);
        }

        private void btnPinNumbers_Click(object sender, EventArgs e)
        {
            log.Debug("btnPinNumbers_Click");
            controller.ResetTimer();
            controller.DisplayPinNumbers(false);
        }

        private void btnSynchronise_Click(object sender, EventArgs e)
        {
            log.Debug("btnSynchronise_Click");
            controller.ResetTimer();
            controller.DisplaySynchroniseScreen();
        }

        private void btnCloseKiosk_Click(object sender, EventArgs e)
        {
            log.Debug("btnCloseKiosk_Click");
            controller.ResetTimer();
            controller.DisplayCloseKiosk();
        }

        /// <summary>
        /// Gives every menu button the same font, size and margin, hooks its click handler and adds
        /// it to the flow panel. The order of calls in InitializeComponent is therefore the order
        /// on screen, with Log Out last.
        /// </summary>
        private void SetupButton(Button button, string name, string text, Color backColor, EventHandler click)
        {
            button.BackColor = backColor;
            button.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            button.Margin = new Padding(10);
            button.Name = name;
            button.Size = new Size(230, 80);
            button.Text = text;
            button.UseVisualStyleBackColor = false;
            button.Click += click;
            this.buttonPanel.Controls.Add(button);
        }

        private void InitializeComponent()
        {
            Color menuBlue = Color.FromArgb(202, 215, 238);
            Color red = Color.FromArgb(236, 0, 22);
            this.lblTitle = new Label();
            this.buttonPanel = new FlowLayoutPanel();
            this.btnActivity = new Button();
            this.btnMessages = new Button();
            this.btnShiftInfo = new Button();
            this.btnAvailability = new Button();
            this.btnCalendarAudit = new Button();
            this.btnLogOut = new Button();
            this.btnAddNumber = new Button();
            this.btnAddCard = new Button();
            this.btnAddFingerprint = new Button();
            this.btnAvailablePins = new Button();
            this.btnPinNumbers = new Button();
            this.btnSynchronise = new Button();
            this.btnCloseKiosk = new Button();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();

            this.lblTitle.Dock = DockStyle.Top;
            this.lblTitle.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = SystemColors.WindowText;
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(794, 45);
            this.lblTitle.Text = "Please select an option...";
            this.lblTitle.TextAlign = ContentAlignment.MiddleCenter;

            this.buttonPanel.Dock = DockStyle.Fill;
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Padding = new Padding(20);

            SetupButton(this.btnActivity, "btnActivity", "Activity", Color.LimeGreen, new EventHandler(this.btnActivity_Click));
            SetupButton(this.btnMessages, "btnMessages", "Messages", Color.Blue, new EventHandler(this.btnMessages_Click));
            this.btnMessages.ForeColor = Color.White;
            SetupButton(this.btnShiftInfo, "btnShiftInfo", "Shift Info", menuBlue, new EventHandler(this.btnShiftInfo_Click));
            SetupButton(this.btnAvailability, "btnAvailability", "Availability", Color.Gold, new EventHandler(this.btnAvailability_Click));
            SetupButton(this.btnCalendarAudit, "btnCalendarAudit", "Calendar Audit", menuBlue, new EventHandler(this.btnCalendarAudit_Click));
            SetupButton(this.btnAddNumber, "btnAddNumber", "Add Number", menuBlue, new EventHandler(this.btnAddNumber_Click));
            SetupButton(this.btnAddCard, "btnAddCard", "Add Card", menuBlue, new EventHandler(this.btnAddCard_Click));
            SetupButton(this.btnAddFingerprint, "btnAddFingerprint", "Add Fingerprint", menuBlue, new EventHandler(this.btnAddFingerprint_Click));
            SetupButton(this.btnAvailablePins, "btnAvailablePins", "Available Pins", menuBlue, new EventHandler(this.btnAvailablePins_Click));
            SetupButton(this.btnPinNumbers, "btnPinNumbers", "Pin Numbers", menuBlue, new EventHandler(this.btnPinNumbers_Click));
            SetupButton(this.btnSynchronise, "btnSynchronise", "Synchronise", menuBlue, new EventHandler(this.btnSynchronise_Click));
            SetupButton(this.btnCloseKiosk, "btnCloseKiosk", "Close Kiosk", red, new EventHandler(this.btnCloseKiosk_Click));
            SetupButton(this.btnLogOut, "btnLogOut", "Log Out", red, new EventHandler(this.btnLogOut_Click));

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.lblTitle);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "Menu";
            this.Size = new Size(794, 535);
            this.Leave += new EventHandler(this.Unsubscribe);
            this.Disposed += new EventHandler(this.Unsubscribe);
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
