/*
 * Shows a kiosk screen with four activity tiles (clock on, start break, end break, clock off) and
 * records the one the user confirms with OK. On Load the current shift comes from the controller,
 * and SetTicks marks activities already recorded with a single, double or triple tick. Tapping a
 * tile goes through ToggleButtons, which stores the choice in m_activity and shows that tile's
 * highlighted image. btnOK_Click then either opens area selection through AddRecord when there is
 * no current shift, or hands a cloned roster to the controller through EditRecord; some choices
 * are refused with a red message instead. The beingHandled flag keeps OK and Cancel from running
 * twice while Application.DoEvents pumps messages, and the controller's connection events enable
 * or disable the Shift Info, Availability and Messages buttons.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using log4net;

using Workforce.CEdge.Core;
using Workforce.CEdge.Services;
using Workforce.CEdge.Services.Commands;
using QuaveNo.Core;

namespace QuaveNo.Views
{
    public class ActivitySelect : UserControl
    {
        /// <summary>
        /// Set by the OK and Cancel handlers before they do any work, so a second click delivered
        /// during Application.DoEvents is ignored; OK clears it again when it finishes.
        /// </summary>
        private bool beingHandled;
        /// <summary>
        /// Filled by SetTicks from a RetrieveArea command when the roster has an area id, and set
        /// to null by New Shift.
        /// </summary>
        private Area currentArea = new Area();
        /// <summary>
        /// Last tile the user chose. It stays Invalid until a tile is pressed, and OK is disabled
        /// until then, so btnOK_Click normally sees one of the four activities.
        /// </summary>
        private TimeAttendanceType m_activity = TimeAttendanceType.Invalid;

        private IKioskController controller;
        /// <summary>
        /// Replaced in Load with controller.CurrentShift(). A null value, as after New Shift, makes
        /// every OK path except ClockOn fall back to AddRecord.
        /// </summary>
        private RosterDetail currentRoster = new RosterDetail();
        /// <summary>
        /// One highlight flag per tile, in the order ClockOn, StartBreak, EndBreak, ClockOff,
        /// matching the index used by SetButtonImage and imgList. ToggleButtons leaves at most one
        /// flag true.
        /// </summary>
        private bool[] m_buttonState = new bool[4];
        private static readonly ILog log = LogManager.GetLogger(typeof(ActivitySelect));

        #region Windows Forms Designer generated code

        /// <summary>
        /// Owns the image lists created in InitializeComponent and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.Label lblAreaName;
        internal System.Windows.Forms.PictureBox imgClockOn;
        internal System.Windows.Forms.PictureBox imgStartBreak;
        internal System.Windows.Forms.PictureBox imgEndBreak;
        internal System.Windows.Forms.PictureBox imgClockOff;
        internal System.Windows.Forms.PictureBox imgEndBreakTick;
        internal System.Windows.Forms.PictureBox imgStartBreakTick;
        internal System.Windows.Forms.PictureBox imgClockOffTick;
        internal System.Windows.Forms.PictureBox imgClockOnTick;
        internal System.Windows.Forms.Label lblClockOff;
        internal System.Windows.Forms.Label lblEndBreak;
        internal System.Windows.Forms.Label lblStartBreak;
        internal System.Windows.Forms.Label lblClockOn;
        internal System.Windows.Forms.Button btnOK;
        internal System.Windows.Forms.Button btnCancel;
        internal System.Windows.Forms.Button btnNewShift;
        internal System.Windows.Forms.Label lblInstructions;
        internal System.Windows.Forms.Button btnShiftInfo;
        internal System.Windows.Forms.Button btnAvailability;
        internal System.Windows.Forms.Button btnMessages;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Holds eight images: 0 to 3 are the normal tile images and 4 to 7 the highlighted "_over"
        /// versions in the same tile order.
        /// </summary>
        private System.Windows.Forms.ImageList imgList;
        /// <summary>
        /// imgTick, imgTickDouble and imgTickTripple each hold a single image at index 0, chosen by
        /// SetTicks according to how many breaks have been recorded.
        /// </summary>
        private System.Windows.Forms.ImageList imgTick;
        private System.Windows.Forms.ImageList imgTickDouble;
        private System.Windows.Forms.ImageList imgTickTripple;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor for the ActivitySelect control.
        /// </summary>
        /// <param name="controller">KioskController object reference.</param>
        public ActivitySelect(IKioskController controller)
        {
            log.Debug("ActivitySelect");
            // InitializeComponent runs before the null check, so the child controls exist even
            // when the constructor throws.
            InitializeComponent();
            /*** Pre Condition: controller is not null. ***/
            if (controller == null)
            {
                log.Debug("Null controller passed");
                throw new ArgumentNullException("controller");
            }

            // Initialise module variables.
            this.controller = controller;

            // Unsubscribed in ActivitySelect_Leave; until then every connection change toggles the
            // three online-only buttons.
            this.controller.ConnectionStateChanged += new ConnectionStateChangeHandler(controller_ConnectionStateChanged);
            // Applies the current connection state at once, since no event arrives for the state
            // already in effect.
            SetButtonState(controller.IsOnline);

            // With Availability hidden, the Messages button is moved left by half its own width.
            this.btnAvailability.Visible = this.controller.Kiosk.EnableAvailabilityFunctions;
            if (!this.btnAvailability.Visible)
            {
                // Hide it and centre the Messages button
                this.btnMessages.Left -= this.btnMessages.Width / 2;
            }

            // Starts every tile on its normal image (indexes 0 to 3); SetButtonImage later
            // switches a tile to index plus 4 while it is selected.
            this.imgClockOn.Image = this.imgList.Images[0];
            this.imgStartBreak.Image = this.imgList.Images[1];
            this.imgEndBreak.Image = this.imgList.Images[2];
            this.imgClockOff.Image = this.imgList.Images[3];
        }

        #endregion

        #region Event Handlers

        void controller_ConnectionStateChanged(object sender, ConnectionStateChangeEventArgs args)
        {
            SetButtonState(args.IsOnline);
        }

        /// <summary>
        /// Only these three buttons depend on the connection; the activity tiles, OK, Cancel and
        /// New Shift stay usable offline.
        /// </summary>
        private void SetButtonState(bool isOnline)
        {
            this.btnShiftInfo.Enabled = isOnline;
            this.btnAvailability.Enabled = isOnline;
            this.btnMessages.Enabled = isOnline;
        }

        /// <summary>
        /// Sets the visibility of the Shift Info button
        /// </summary>
        public bool IsShiftInfoVisible
        {
            get { return this.btnShiftInfo.Visible; }
            set { this.btnShiftInfo.Visible = value; }
        }

        /// <summary>
        /// Handles the Load event of the ActivitySelect control.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void ActivitySelect_Load(object sender, EventArgs e)
        {
            log.Debug("ActivitySelect_Load");
            /*** Post Condition: Area label is set to default instructions. ***/
            lblAreaName.Text = @"Please select an activity...";
            // Loads the roster before SetTicks, which reads it to decide which ticks to show and
            // whether to look up the area.
            currentRoster = controller.CurrentShift();

            SetTicks();
            SetAreaLabel();
        }

        /// <summary>
        /// Sets the label containing current shift's area name.
        /// </summary>
        private void SetAreaLabel()
        {
            log.Debug("SetAreaLabel");
        }

        /// <summary>
        /// Sets the colour of the tick depending on the aggregated result.
        /// </summary>
        private void SetTicks()
        {
            log.Debug("SetTicks");
            // A null roster, or one that is already clocked off, leaves every tick hidden as set
            // in the designer and skips the area lookup.
            if (currentRoster != null)
            {
                if (currentRoster.IsClockedOff()) return; // Shift complete, so no message
                
                if (currentRoster.IsClockOnStarted())
                {
                    imgClockOnTick.Visible = true;
                    imgClockOnTick.Image = imgTick.Images[0];
                }
                // Counts are tested from 3 down to 1 so the highest true count picks the image.
                // For example, if IsBreakStarted(3) is false and IsBreakStarted(2) is true, the
                // double tick is shown and the single-tick test is never reached.
                if (currentRoster.IsBreakStarted(3))
                {
                    imgStartBreakTick.Visible = true;
                    imgStartBreakTick.Image = imgTickTripple.Images[0];
                }
                else
                    if (currentRoster.IsBreakStarted(2))
                    {
                        imgStartBreakTick.Visible = true;
                        imgStartBreakTick.Image = imgTickDouble.Images[0];
                    }
                    else
                        if (currentRoster.IsBreakStarted(1))
                        {
                            imgStartBreakTick.Visible = true;
                            imgStartBreakTick.Image = imgTick.Images[0];
                        }
                // Same descending test as for break starts, applied to ended breaks and the End
                // Break tick.
                if (currentRoster.IsBreakEnded(3))
                {
                    imgEndBreakTick.Visible = true;
                    imgEndBreakTick.Image = imgTickTripple.Images[0];
                }
                else
                    if (currentRoster.IsBreakEnded(2))
                    {
                        imgEndBreakTick.Visible = true;
                        imgEndBreakTick.Image = imgTickDouble.Images[0];
                    }
                    else
                        if (currentRoster.IsBreakEnded(1))
                        {
                            imgEndBreakTick.Visible = true;
                            imgEndBreakTick.Image = imgTick.Images[0];
                        }
                // Guid.Empty means the roster has no area, so no lookup is made and currentArea
                // keeps its previous value.
                if (currentRoster.Area.Id != Guid.Empty)
                {
                    // Populate currentArea object.
                    RetrieveArea retrieveArea = IoC.Resolve<RetrieveArea>();
                    retrieveArea.AreaId = currentRoster.Area.Id;

                    // currentArea is replaced only when the command reports success; on failure it
                    // keeps whatever it held before.
                    if (retrieveArea.Execute().IsOk())
                    {
                        currentArea = (Area)retrieveArea.Result.ReturnValue;
                    }
                }
            }
        }

        private void imgClockOn_MouseDown(object sender, MouseEventArgs e)
        {
            this.ToggleButtons(TimeAttendanceType.ClockOn);
        }

        private void imgStartBreak_MouseDown(object sender, MouseEventArgs e)
        {
            this.ToggleButtons(TimeAttendanceType.BreakStart);
        }

        private void imgEndBreak_MouseDown(object sender, MouseEventArgs e)
        {
            this.ToggleButtons(TimeAttendanceType.BreakEnd);
        }

        private void imgClockOff_MouseDown(object sender, MouseEventArgs e)
        {
            this.ToggleButtons(TimeAttendanceType.ClockOff);
        }

        /// <summary>
        /// Index 0 to 3 picks the tile; enabled adds 4 to reach its highlighted image. For example,
        /// index 2 with isEnabled true shows imgList image 6 on the End Break tile. An index
        /// outside 0 to 3 matches no case and changes nothing.
        /// </summary>
        private void SetButtonImage(int index, bool isEnabled)
        {
            int idx = index;
            if (isEnabled)
                idx += 4;
            switch (index)
            {
                case 0:
                    this.imgClockOn.Image = imgList.Images[idx];
                    break;
                case 1:
                    this.imgStartBreak.Image = imgList.Images[idx];
                    break;
                case 2:
                    this.imgEndBreak.Image = imgList.Images[idx];
                    break;
                case 3:
                    this.imgClockOff.Image = imgList.Images[idx];
                    break;
            }
        }

        /// <summary>
        /// Only tiles whose flag is set are redrawn back to the normal image, and their flags are
        /// cleared, so afterwards no tile is highlighted.
        /// </summary>
        private void ResetButtonState()
        {
            for (int i = 0; i < this.m_buttonState.Length; i++)
            {
                if (this.m_buttonState[i])
                {
                    this.SetButtonImage(i, false);
                    this.m_buttonState[i] = false;
                }
            }
        }

        /// <summary>
        /// Shows the relevant buttons depending on the selected activity.
        /// </summary>
        /// <param name="activity">Selected activity.</param>
        private void ToggleButtons(TimeAttendanceType activity)
        {
            log.DebugFormat("ToggleButtons: {0}",activity);
            m_activity = activity;

            // Clears the previous highlight first, so selecting a second tile moves the highlight
            // instead of adding to it.
            ResetButtonState();
            switch (activity)
            {
                case TimeAttendanceType.ClockOn:
                    m_buttonState[0] = true;
                    this.SetButtonImage(0,true);
                    break;
                case TimeAttendanceType.BreakStart:
                    m_buttonState[1] = true;
                    this.SetButtonImage(1, true);
                    break;
                case TimeAttendanceType.BreakEnd:
                    m_buttonState[2] = true;
                    this.SetButtonImage(2, true);
                    break;
                case TimeAttendanceType.ClockOff:
                    m_buttonState[3] = true;
                    this.SetButtonImage(3, true);
                    break;
            }
            /*** Post Condition: all relevant buttons are shown. ***/
            btnOK.Enabled = true;
            btnOK.Focus();
            // Each tile press and New Shift call ResetTimer on the controller.
            controller.ResetTimer();
        }

        /// <summary>
        /// Resets the current activity selection.
        /// </summary>
        private void ResetSelection()
        {
            log.Debug("ResetSelection");
            ResetButtonState();
            btnCancel.Enabled = true;
            this.Cursor = Cursors.Default;
            btnOK.Enabled = false;
        }

        /// <summary>
        /// Handles the Click event of the btnCancel control.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            log.Debug(" btnCancel_Click");
            /*** Pre Condition: Screen is not currently responding to an event. ***/
            if (!beingHandled)
            {
                beingHandled = true;
                btnCancel.Enabled = false;
                // Lets the disabled Cancel button repaint before the controller switches screens.
                Application.DoEvents();
                /*** Post Condition: User is returned to Screen Saver screen. ***/
                controller.DisplayScreenSaver();
            }
        }

        /// <summary>
        /// Handles the Click event of the btnNewShift control.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void btnNewShift_Click(object sender, EventArgs e)
        {
            log.Debug("btnNewShift_Click");
            /*** Post Condition: Selected activity is reset to null. ***/
            ResetSelection();
            // With the roster set to null, the next OK for any activity takes the AddRecord path,
            // and the ClockOn "already clocked on" check no longer applies.
            currentRoster = null;
            currentArea = null;

            // The Clock Off tick is not hidden here; the other three ticks are, along with
            // clearing the instructions and restoring the default prompt in black.
            imgClockOnTick.Visible = false;
            imgStartBreakTick.Visible = false;
            imgEndBreakTick.Visible = false;
            lblInstructions.Text = string.Empty;
            lblAreaName.Text = @"Please select an activity...";
            lblAreaName.ForeColor = System.Drawing.Color.Black;

            controller.ResetTimer();
        }

        /// <summary>
        /// Handles the Click event of the btnOK control.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            log.Debug("btnOK_Click");
            if (!beingHandled)
            {
                /*** Pre Condition: Screen is not currently responding to an event. ***/
                beingHandled = true;
                // Cancel stays disabled while OK is handled; it is enabled again only through
                // ResetSelection.
                btnCancel.Enabled = false;
                this.Cursor = Cursors.WaitCursor;
                /*** Post Condition: Screen is changed to Area Selection screen. ***/
            }
            // A second click that arrives while the first is handled (DoEvents in EditRecord) is dropped.
            else return;
            // Trace: with a roster that has three breaks started, choosing Start Break and
            // pressing OK shows the red limit message and clears the selection; with two breaks
            // started it calls EditRecord(BreakStart). The break inside the ClockOn check leaves
            // the switch, so AddRecord is skipped.
            switch (m_activity)
            {
                case TimeAttendanceType.ClockOn:
                    if ((currentRoster != null) && (currentRoster.IsClockOnStarted()))
                    {
                        lblAreaName.Text = @"You have already clocked on for this shift. Press 'New Shift' to start another shift.";
                        lblAreaName.ForeColor = System.Drawing.Color.Red;
                        ResetSelection();
                        break;
                    }
                    AddRecord(m_activity);
                    break;
                case TimeAttendanceType.BreakStart:
                    // No current shift, as after New Shift, means a new record is begun through
                    // area selection instead of editing a roster.
                    if (currentRoster == null)
                    {
                        AddRecord(m_activity);
                    }
                    else
                        if (currentRoster.IsBreakStarted(3))
                        {
                            lblAreaName.Text = @"Maximum of 3 breaks allowed. Press 'New Shift' to start another break.";
                            lblAreaName.ForeColor = System.Drawing.Color.Red;
                            ResetSelection();
                        }
                        else
                            EditRecord(TimeAttendanceType.BreakStart);
                    break;
                case TimeAttendanceType.BreakEnd:
                    if (currentRoster == null)
                    {
                        AddRecord(m_activity);
                    }
                    else
                        if (currentRoster.IsBreakEnded(3))
                        {
                            lblAreaName.Text = @"Maximum of 3 breaks allowed. Press 'New Shift' to end another break.";
                            lblAreaName.ForeColor = System.Drawing.Color.Red;
                            ResetSelection();
                        }
                        else
                            EditRecord(TimeAttendanceType.BreakEnd);
                    break;
                case TimeAttendanceType.ClockOff:
                    // Clock Off has no limit check: an existing roster is always edited, and a
                    // missing one goes to AddRecord.
                    if (currentRoster == null)
                    {
                        AddRecord(m_activity);
                    }
                    else
                        EditRecord(TimeAttendanceType.ClockOff);
                    break;
            }
            // Reached after every case, including the refused ones, so the next OK press is
            // accepted again.
            beingHandled = false;
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Saves a new record with the selected timesheet activity.
        /// </summary>
        /// <param name="activityType">Type of timesheet activity.</param>
        private void AddRecord(TimeAttendanceType activityType)
        {
            log.Debug("AddRecord");
            // OK is disabled before DoEvents so the button shows as disabled while the area
            // selection screen is opened.
            btnOK.Enabled = false;
            Application.DoEvents();
            // A new empty RosterDetail is passed, not currentRoster, so area selection starts from
            // a blank record together with the chosen activity type.
            this.controller.DisplayAreaSelect(new ValidationParameters(new RosterDetail(), activityType));
        }

        /// <summary>
        /// Edits the last timesheet entry with the current activity selection.
        /// </summary>
        /// <param name="activityType">Type of timesheet activity.</param>
        private void EditRecord(TimeAttendanceType activityType)
        {
            // Callers reach this only when currentRoster is non-null, which the Clone call depends
            // on. ClockOn never arrives here, so it has no branch.
            log.DebugFormat("EditRecord: {0}",activityType);
            Application.DoEvents();
            // The controller receives the result of Clone, not currentRoster itself.
            ValidationParameters vp = new ValidationParameters((RosterDetail)currentRoster.Clone(), activityType);
            // The clock time is local DateTime.Now, taken after DoEvents has run.
            vp.ClockTime = DateTime.Now;
            if (activityType == TimeAttendanceType.ClockOff)
            {
                controller.ClockOff(vp);
            }
            else if (activityType == TimeAttendanceType.BreakStart)
            {
                controller.BreakStart(vp);
            }
            else if (activityType == TimeAttendanceType.BreakEnd)
            {
                controller.BreakEnd(vp);
            }
        }

        /// <summary>
        /// Handles the Click event of the btnShiftInfo control
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void btnShiftInfo_Click(object sender, EventArgs e)
        {
            log.Debug("btnPrintSchedules_Click");
            /*** Post Condition: Screen is changed to Print Schedules screen. ***/
            controller.DisplayPrintSchedules();
        }

        /// <summary>
        /// Like Shift Info and Availability, this button is disabled while the controller reports
        /// offline, through SetButtonState.
        /// </summary>
        private void btnMessages_Click(object sender, EventArgs e)
        {
            log.Debug("btnMessage_Click");
            /*** Post Condition: Screen is changed to Message screen. ***/
            controller.DisplayMessages();
        }

        private void btnAvailability_Click(object sender, EventArgs e)
        {
            log.Debug("btnAvailability_Click");
            /*** Post Condition: Screen is changed to Availability screen. ***/
            controller.DisplayAvailability();
        }

        #endregion

        private void ActivitySelect_Leave(object sender, EventArgs e)
        {
            // Removing a newly built delegate works because delegates compare equal on target and
            // method, so this removes the handler added in the constructor.
            controller.ConnectionStateChanged -= new ConnectionStateChangeHandler(controller_ConnectionStateChanged);
            controller = null;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            // Only the designer's container is disposed explicitly; it owns the image lists, and
            // the child controls are disposed by the base class.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }

            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivitySelect));
            this.lblAreaName = new System.Windows.Forms.Label();
            this.imgClockOn = new System.Windows.Forms.PictureBox();
            this.imgStartBreak = new System.Windows.Forms.PictureBox();
            this.imgEndBreak = new System.Windows.Forms.PictureBox();
            this.imgClockOff = new System.Windows.Forms.PictureBox();
            this.imgEndBreakTick = new System.Windows.Forms.PictureBox();
            this.imgStartBreakTick = new System.Windows.Forms.PictureBox();
            this.imgClockOffTick = new System.Windows.Forms.PictureBox();
            this.imgClockOnTick = new System.Windows.Forms.PictureBox();
            this.lblClockOff = new System.Windows.Forms.Label();
            this.lblEndBreak = new System.Windows.Forms.Label();
            this.lblStartBreak = new System.Windows.Forms.Label();
            this.lblClockOn = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnShiftInfo = new System.Windows.Forms.Button();
            this.btnNewShift = new System.Windows.Forms.Button();
            this.lblInstructions = new System.Windows.Forms.Label();
            this.btnAvailability = new System.Windows.Forms.Button();
            this.btnMessages = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.imgList = new System.Windows.Forms.ImageList(this.components);
            this.imgTick = new System.Windows.Forms.ImageList(this.components);
            this.imgTickDouble = new System.Windows.Forms.ImageList(this.components);
            this.imgTickTripple = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.imgClockOn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgStartBreak)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgEndBreak)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgClockOff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgEndBreakTick)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgStartBreakTick)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgClockOffTick)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgClockOnTick)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblAreaName
            // 
            this.lblAreaName.BackColor = System.Drawing.Color.White;
            this.lblAreaName.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblAreaName.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAreaName.ForeColor = System.Drawing.Color.Black;
            this.lblAreaName.Location = new System.Drawing.Point(0, 0);
            this.lblAreaName.Name = "lblAreaName";
            this.lblAreaName.Size = new System.Drawing.Size(794, 20);
            this.lblAreaName.TabIndex = 56;
            this.lblAreaName.Text = "Please select an Activity...";
            this.lblAreaName.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // imgClockOn
            // 
            this.imgClockOn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.imgClockOn.Location = new System.Drawing.Point(3, 76);
            this.imgClockOn.Name = "imgClockOn";
            this.imgClockOn.Size = new System.Drawing.Size(192, 237);
            this.imgClockOn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.imgClockOn.TabIndex = 57;
            this.imgClockOn.TabStop = false;
            this.imgClockOn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.imgClockOn_MouseDown);
            // 
            // imgStartBreak
            // 
            this.imgStartBreak.BackColor = System.Drawing.Color.White;
            this.imgStartBreak.Dock = System.Windows.Forms.DockStyle.Fill;
            this.imgStartBreak.Location = new System.Drawing.Point(201, 76);
            this.imgStartBreak.Name = "imgStartBreak";
            this.imgStartBreak.Size = new System.Drawing.Size(192, 237);
            this.imgStartBreak.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.imgStartBreak.TabIndex = 58;
            this.imgStartBreak.TabStop = false;
            this.imgStartBreak.MouseDown += new System.Windows.Forms.MouseEventHandler(this.imgStartBreak_MouseDown);
            // 
            // imgEndBreak
            // 
            this.imgEndBreak.Dock = System.Windows.Forms.DockStyle.Fill;
            this.imgEndBreak.Location = new System.Drawing.Point(399, 76);
            this.imgEndBreak.Name = "imgEndBreak";
            this.imgEndBreak.Size = new System.Drawing.Size(192, 237);
            this.imgEndBreak.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.imgEndBreak.TabIndex = 60;
            this.imgEndBreak.TabStop = false;
            this.imgEndBreak.MouseDown += new System.Windows.Forms.MouseEventHandler(this.imgEndBreak_MouseDown);
            // 
            // imgClockOff
            // 
            this.imgClockOff.Dock = System.Windows.Forms.DockStyle.Fill;
            this.imgClockOff.Location = new System.Drawing.Point(597, 76);
            this.imgClockOff.Name = "imgClockOff";
            this.imgClockOff.Size = new System.Drawing.Size(194, 237);
            this.imgClockOff.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.imgClockOff.TabIndex = 59;
            this.imgClockOff.TabStop = false;
            this.imgClockOff.MouseDown += new System.Windows.Forms.MouseEventHandler(this.imgClockOff_MouseDown);
            // 
            // imgEndBreakTick
            // 
            this.imgEndBreakTick.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.imgEndBreakTick.Location = new System.Drawing.Point(399, 23);
            this.imgEndBreakTick.Name = "imgEndBreakTick";
            this.imgEndBreakTick.Size = new System.Drawing.Size(192, 47);
            this.imgEndBreakTick.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.imgEndBreakTick.TabIndex = 61;
            this.imgEndBreakTick.TabStop = false;
            this.imgEndBreakTick.Visible = false;
            // 
            // imgStartBreakTick
            // 
            this.imgStartBreakTick.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.imgStartBreakTick.Location = new System.Drawing.Point(201, 23);
            this.imgStartBreakTick.Name = "imgStartBreakTick";
            this.imgStartBreakTick.Size = new System.Drawing.Size(192, 47);
            this.imgStartBreakTick.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.imgStartBreakTick.TabIndex = 62;
            this.imgStartBreakTick.TabStop = false;
            this.imgStartBreakTick.Visible = false;
            // 
            // imgClockOffTick
            // 
            this.imgClockOffTick.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.imgClockOffTick.Location = new System.Drawing.Point(597, 23);
            this.imgClockOffTick.Name = "imgClockOffTick";
            this.imgClockOffTick.Size = new System.Drawing.Size(194, 47);
            this.imgClockOffTick.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.imgClockOffTick.TabIndex = 63;
            this.imgClockOffTick.TabStop = false;
            this.imgClockOffTick.Visible = false;
            // 
            // imgClockOnTick
            // 
            this.imgClockOnTick.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.imgClockOnTick.Location = new System.Drawing.Point(3, 23);
            this.imgClockOnTick.Name = "imgClockOnTick";
            this.imgClockOnTick.Size = new System.Drawing.Size(192, 47);
            this.imgClockOnTick.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.imgClockOnTick.TabIndex = 66;
            this.imgClockOnTick.TabStop = false;
            this.imgClockOnTick.Visible = false;
            // 
            // lblClockOff
            // 
            this.lblClockOff.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblClockOff.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblClockOff.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblClockOff.Location = new System.Drawing.Point(597, 316);
            this.lblClockOff.Name = "lblClockOff";
            this.lblClockOff.Size = new System.Drawing.Size(194, 36);
            this.lblClockOff.TabIndex = 70;
            this.lblClockOff.Text = "Clock Off";
            this.lblClockOff.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblEndBreak
            // 
            this.lblEndBreak.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblEndBreak.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEndBreak.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblEndBreak.Location = new System.Drawing.Point(399, 316);
            this.lblEndBreak.Name = "lblEndBreak";
            this.lblEndBreak.Size = new System.Drawing.Size(192, 36);
            this.lblEndBreak.TabIndex = 69;
            this.lblEndBreak.Text = "End Break";
            this.lblEndBreak.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblStartBreak
            // 
            this.lblStartBreak.AutoSize = true;
            this.lblStartBreak.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblStartBreak.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStartBreak.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblStartBreak.Location = new System.Drawing.Point(201, 316);
            this.lblStartBreak.Name = "lblStartBreak";
            this.lblStartBreak.Size = new System.Drawing.Size(192, 36);
            this.lblStartBreak.TabIndex = 68;
            this.lblStartBreak.Text = "Start Break";
            this.lblStartBreak.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblClockOn
            // 
            this.lblClockOn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblClockOn.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblClockOn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblClockOn.Location = new System.Drawing.Point(3, 316);
            this.lblClockOn.Name = "lblClockOn";
            this.lblClockOn.Size = new System.Drawing.Size(192, 36);
            this.lblClockOn.TabIndex = 67;
            this.lblClockOn.Text = "Clock On";
            this.lblClockOn.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.LimeGreen;
            this.btnOK.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnOK.Enabled = false;
            this.btnOK.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnOK.Location = new System.Drawing.Point(597, 355);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(194, 67);
            this.btnOK.TabIndex = 72;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(0)))), ((int)(((byte)(22)))));
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnCancel.Location = new System.Drawing.Point(3, 355);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(192, 67);
            this.btnCancel.TabIndex = 71;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnShiftInfo
            // 
            this.btnShiftInfo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(215)))), ((int)(((byte)(238)))));
            this.btnShiftInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnShiftInfo.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnShiftInfo.Location = new System.Drawing.Point(3, 428);
            this.btnShiftInfo.Name = "btnShiftInfo";
            this.btnShiftInfo.Size = new System.Drawing.Size(192, 56);
            this.btnShiftInfo.TabIndex = 45;
            this.btnShiftInfo.Text = "Shift Info";
            this.btnShiftInfo.UseVisualStyleBackColor = false;
            this.btnShiftInfo.Click += new System.EventHandler(this.btnShiftInfo_Click);
            // 
            // btnNewShift
            // 
            this.btnNewShift.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(215)))), ((int)(((byte)(238)))));
            this.btnNewShift.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnNewShift.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNewShift.Location = new System.Drawing.Point(597, 428);
            this.btnNewShift.Name = "btnNewShift";
            this.btnNewShift.Size = new System.Drawing.Size(194, 56);
            this.btnNewShift.TabIndex = 44;
            this.btnNewShift.Text = "New Shift";
            this.btnNewShift.UseVisualStyleBackColor = false;
            this.btnNewShift.Click += new System.EventHandler(this.btnNewShift_Click);
            // 
            // lblInstructions
            // 
            this.lblInstructions.BackColor = System.Drawing.Color.White;
            this.lblInstructions.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblInstructions.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInstructions.ForeColor = System.Drawing.Color.Black;
            this.lblInstructions.Location = new System.Drawing.Point(0, 20);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(794, 28);
            this.lblInstructions.TabIndex = 79;
            this.lblInstructions.Tag = "";
            this.lblInstructions.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnAvailability
            // 
            this.btnAvailability.BackColor = System.Drawing.Color.Gold;
            this.btnAvailability.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnAvailability.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAvailability.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnAvailability.Location = new System.Drawing.Point(201, 355);
            this.btnAvailability.Name = "btnAvailability";
            this.btnAvailability.Size = new System.Drawing.Size(192, 67);
            this.btnAvailability.TabIndex = 80;
            this.btnAvailability.Text = "Availability";
            this.btnAvailability.UseVisualStyleBackColor = false;
            this.btnAvailability.Click += new System.EventHandler(this.btnAvailability_Click);
            // 
            // btnMessages
            // 
            this.btnMessages.BackColor = System.Drawing.Color.Blue;
            this.btnMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnMessages.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnMessages.ForeColor = System.Drawing.Color.White;
            this.btnMessages.Location = new System.Drawing.Point(399, 355);
            this.btnMessages.Name = "btnMessages";
            this.btnMessages.Size = new System.Drawing.Size(192, 67);
            this.btnMessages.TabIndex = 81;
            this.btnMessages.Text = "Messages";
            this.btnMessages.UseVisualStyleBackColor = false;
            this.btnMessages.Click += new System.EventHandler(this.btnMessages_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.Controls.Add(this.btnShiftInfo, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.btnNewShift, 3, 4);
            this.tableLayoutPanel1.Controls.Add(this.btnCancel, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.btnMessages, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.imgClockOffTick, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.imgEndBreakTick, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblClockOff, 3, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnOK, 3, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblEndBreak, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnAvailability, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblStartBreak, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblClockOn, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.imgEndBreak, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.imgStartBreak, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.imgClockOn, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.imgClockOff, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.imgClockOnTick, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.imgStartBreakTick, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 48);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7.5F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(794, 487);
            this.tableLayoutPanel1.TabIndex = 83;
            // 
            // imgList
            // 
            this.imgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgList.ImageStream")));
            this.imgList.TransparentColor = System.Drawing.Color.Transparent;
            this.imgList.Images.SetKeyName(0, "clock_on.png");
            this.imgList.Images.SetKeyName(1, "start_break.png");
            this.imgList.Images.SetKeyName(2, "end_break.png");
            this.imgList.Images.SetKeyName(3, "clock_off.png");
            this.imgList.Images.SetKeyName(4, "clock_on_over.png");
            this.imgList.Images.SetKeyName(5, "start_break_over.png");
            this.imgList.Images.SetKeyName(6, "end_break_over.png");
            this.imgList.Images.SetKeyName(7, "clock_off_over.png");
            // 
            // imgTick
            // 
            this.imgTick.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgTick.ImageStream")));
            this.imgTick.TransparentColor = System.Drawing.Color.Transparent;
            this.imgTick.Images.SetKeyName(0, "tick.png");
            // 
            // imgTickDouble
            // 
            this.imgTickDouble.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgTickDouble.ImageStream")));
            this.imgTickDouble.TransparentColor = System.Drawing.Color.Transparent;
            this.imgTickDouble.Images.SetKeyName(0, "tick_2.png");
            // 
            // imgTickTripple
            // 
            this.imgTickTripple.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgTickTripple.ImageStream")));
            this.imgTickTripple.TransparentColor = System.Drawing.Color.Transparent;
            this.imgTickTripple.Images.SetKeyName(0, "tick_3.png");
            // 
            // ActivitySelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.lblInstructions);
            this.Controls.Add(this.lblAreaName);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ActivitySelect";
            this.Size = new System.Drawing.Size(794, 535);
            this.Load += new System.EventHandler(this.ActivitySelect_Load);
            this.Leave += new System.EventHandler(this.ActivitySelect_Leave);
            ((System.ComponentModel.ISupportInitialize)(this.imgClockOn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgStartBreak)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgEndBreak)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgClockOff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgEndBreakTick)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgStartBreakTick)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgClockOffTick)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgClockOnTick)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
