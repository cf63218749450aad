/*
 * Edits one weekday's availability window for an employee in a modal WinForms dialog. Display
 * fills the day list from a given first weekday, loads the times, clears the change flag and shows
 * the form. It returns true only when Save closes it with OK after some edit. Each edit handler
 * sets m_changed, and the time handlers rebuild Current against FullDay, the site's operating
 * window, to show or hide a warning that Save checks. After a true result, callers read DayOfWeek,
 * IsFullDay and Current.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MyTimePicker;
using Workforce.CEdge.Core;

#endregion

namespace QuaveNo.Views
{
    public class EmployeeAvailabilityDetailView : Form
    {
        /// <summary>
        /// Set by every edit handler and cleared at the end of Display's loading, so only user
        /// edits make Display return true.
        /// </summary>
        private bool m_changed;
        /// <summary>
        /// Time-of-day value given to DateUtilities.EncodeTime to place the start of FullDay.
        /// </summary>
        private int m_siteStartOfDay;
        /// <summary>
        /// Minutes added to the start of FullDay to get its end.
        /// </summary>
        private int m_operationalMinutes;
        private DayOfWeek m_currentDayOfWeek;

        private Panel pnlBottom;
        internal Button btnCancel;
        internal Button btnSave;
        private Panel pnlMain;
        private Label lblDayOfWeek;
        private ComboBox cbxDayOfWeek;
        private TimePicker tpTo;
        private TimePicker tpFrom;
        private Label lblTo;
        private Label lblFrom;
        private CheckBox chbFullDay;
        private Label lblWarning;
        private IContainer components = null;

        public EmployeeAvailabilityDetailView(int siteStartOfDay, int operationalMinutes)
        {
            InitializeComponent();

            Icon = IconHandler.ExtractSmallIconFromLibrary(Application.ExecutablePath);
            m_siteStartOfDay = siteStartOfDay;
            m_operationalMinutes = operationalMinutes;
        }

        public bool IsFullDay
        {
            get { return chbFullDay.Checked; }
        }

        public DayOfWeek DayOfWeek
        {
            get { return (DayOfWeek) cbxDayOfWeek.SelectedItem; }
        }

        /// <summary>
        /// Builds the operating window on the selected weekday's date in the week found by
        /// DateInWeekending from now. It needs a selected item, because casting a null SelectedItem
        /// to DayOfWeek throws. LoadDaysOfWeek makes that selection before LoadTime reads this.
        /// </summary>
        private RosterTimeSpan FullDay
        {
            get
            {
                DateTime start = DateUtilities.EncodeTime(DateUtilities.DateInWeekending(DateTime.Now, (DayOfWeek) cbxDayOfWeek.SelectedItem),
                    m_siteStartOfDay);
                DateTime end = start.AddMinutes(m_operationalMinutes);
                return new RosterTimeSpan(start, end);
            }
        }

        /// <summary>
        /// Order matters: the day must be selected before LoadTime, because LoadTime reads FullDay.
        /// </summary>
        public bool Display(int startDayOfWeek, DayOfWeek dayOfWeek, RosterTimeSpan timespan)
        {
            m_currentDayOfWeek = dayOfWeek;
            LoadDaysOfWeek(startDayOfWeek);
            LoadTime(timespan);
            // Cleared after loading, because setting chbFullDay.Checked in LoadTime raises
            // CheckedChanged, which sets the flag.
            m_changed = false;
            return (ShowDialog() == DialogResult.OK && m_changed);
        }

        private void LoadDaysOfWeek(int startDayOfWeek)
        {
            DayOfWeek start = (DayOfWeek) startDayOfWeek;

            for (int i = 0; i < 7; i++)
            {
                // Rotates the week to begin at startDayOfWeek. With start 3 (Wednesday), i = 4
                // gives (3 + 4) % 7 = 0, Sunday.
                DayOfWeek current = (DayOfWeek) (((int) start + i) % 7);
                cbxDayOfWeek.Items.Add(current);
                if (m_currentDayOfWeek == current)
                {
                    cbxDayOfWeek.SelectedIndex = i;
                }
            }
        }

        private void LoadTime(RosterTimeSpan timespan)
        {
            tpFrom.Value = new TimeSpan(timespan.Start.Hour, timespan.Start.Minute, 0);
            tpTo.Value = new TimeSpan(timespan.End.Hour, timespan.End.Minute, 0);
            RosterTimeSpan fullDay = FullDay;
            // A span counts as All Day when it matches FullDay exactly, or when both ends decode
            // to 0. In either case the pickers are then set to the site's window.
            if ((fullDay.Start == timespan.Start && fullDay.End == timespan.End) ||
                (DateUtilities.DecodeTime(timespan.Start) == 0 && DateUtilities.DecodeTime(timespan.End) == 0))
            {
                chbFullDay.Checked = true;
                tpFrom.Value = fullDay.Start.TimeOfDay;
                tpTo.Value = fullDay.End.TimeOfDay;
            }
            else
                chbFullDay.Checked = false;
        }

        private void cbxDayOfWeek_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (cbxDayOfWeek.SelectedItem != null)
            {
                m_changed = true;
            }
        }

        private void chbFullDay_CheckedChanged(object sender, EventArgs e)
        {
            bool isChecked = chbFullDay.Checked;
            // While All Day is checked, the pickers are locked and Current returns FullDay instead
            // of their values.
            tpFrom.Enabled = !isChecked;
            tpTo.Enabled = !isChecked;
            // All Day stands in for the picked times, so their warning goes; unchecking checks them again.
            if (isChecked) lblWarning.Visible = false;
            else tpFrom_ValueChanged(sender, e);
            m_changed = true;
        }

        public RosterTimeSpan Current
        {
            get
            {
                if (IsFullDay)
                {
                    return FullDay;
                }

                RosterTimeSpan day = FullDay;
                // From is placed on FullDay's start date. If that is earlier than the start of
                // day, it moves to the next day, so with a 06:30 start a From of 02:00 becomes
                // 02:00 the following day.
                DateTime from = DateUtilities.EncodeTime(day.Start, DateUtilities.ToInteger(tpFrom.Value));

                if (from < day.Start) from = from.AddDays(1);

                DateTime to;
                // To gets the same treatment. With a 06:30 start, a To of 06:10 is placed after
                // midnight.
                if (tpTo.Value < day.Start.TimeOfDay)
                    to = DateUtilities.EncodeTime(day.Start, DateUtilities.ToInteger(tpTo.Value) + 2400);
                else
                    to = DateUtilities.EncodeTime(day.Start, DateUtilities.ToInteger(tpTo.Value));

                return new RosterTimeSpan(from, to);
            }
        }

        /// <summary>
        /// The checks run in order and only the first match sets the message. Both ends come from
        /// Current, so a change to either picker is judged against the whole span.
        /// </summary>
        private void tpFrom_ValueChanged(object sender, EventArgs e)
        {
            RosterTimeSpan day = FullDay;
            RosterTimeSpan current = Current;
            if (current.Start < day.Start)
            {
                lblWarning.Visible = true;
                lblWarning.Text = "Chosen time is before the start of day";
            }
            else if (current.Start > current.End)
            {
                lblWarning.Visible = true;
                lblWarning.Text = "Chosen start time must be before the chosen end time.";
            }
            else if (current.End > day.End)
            {
                lblWarning.Visible = true;
                lblWarning.Text = "Chosen time is after the end of day";
            }
            else if (current.Start == current.End)
            {
                lblWarning.Visible = true;
                lblWarning.Text = "Must define a range of times";
            }
            else
                lblWarning.Visible = false;

            m_changed = true;
        }

        private void tpTo_ValueChanged(object sender, EventArgs e)
        {
            RosterTimeSpan day = FullDay;
            RosterTimeSpan current = Current;
            // This handler runs one check fewer than the From handler: it does not compare Start
            // with the start of day.
            if (current.End > day.End)
            {
                lblWarning.Visible = true;
                lblWarning.Text = "Chosen time is after the end of day";
            }
            else if (current.End < current.Start)
            {
                lblWarning.Text = "Chosen end time must be after the start time given";
                lblWarning.Visible = true;
            }
            else if (current.Start == current.End)
            {
                lblWarning.Visible = true;
                lblWarning.Text = "Must define a range of times";
            }
            else
                lblWarning.Visible = false;

            m_changed = true;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Save is refused while any warning is shown. Cancel needs no handler, because its
            // DialogResult closes the form.
            if (lblWarning.Visible)
            {
                MessageBox.Show(@"Invalid times specified please fix.", @"Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
                DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only Cancel carries a DialogResult here. Save has none, so btnSave_Click must set OK
        /// itself for Display to see it.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlBottom = new Panel();
            this.btnCancel = new Button();
            this.btnSave = new Button();
            this.pnlMain = new Panel();
            this.chbFullDay = new CheckBox();
            this.tpTo = new TimePicker();
            this.tpFrom = new TimePicker();
            this.lblTo = new Label();
            this.lblFrom = new Label();
            this.cbxDayOfWeek = new ComboBox();
            this.lblDayOfWeek = new Label();
            this.lblWarning = new Label();
            this.pnlBottom.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.BackColor = Color.FromArgb(0, 102, 209);
            this.pnlBottom.Controls.Add(this.btnCancel);
            this.pnlBottom.Controls.Add(this.btnSave);
            this.pnlBottom.Dock = DockStyle.Bottom;
            this.pnlBottom.Location = new Point(0, 272);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new Size(334, 74);
            this.pnlBottom.TabIndex = 4;
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = Color.FromArgb(236, 0, 22);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
            this.btnCancel.Location = new Point(75, 20);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(115, 42);
            this.btnCancel.TabIndex = 51;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            // 
            // btnSave
            // 
            this.btnSave.BackColor = Color.LimeGreen;
            this.btnSave.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
            this.btnSave.Location = new Point(196, 20);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(115, 42);
            this.btnSave.TabIndex = 50;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = SystemColors.Control;
            this.pnlMain.Controls.Add(this.lblWarning);
            this.pnlMain.Controls.Add(this.chbFullDay);
            this.pnlMain.Controls.Add(this.tpTo);
            this.pnlMain.Controls.Add(this.tpFrom);
            this.pnlMain.Controls.Add(this.lblTo);
            this.pnlMain.Controls.Add(this.lblFrom);
            this.pnlMain.Controls.Add(this.cbxDayOfWeek);
            this.pnlMain.Controls.Add(this.lblDayOfWeek);
            this.pnlMain.Dock = DockStyle.Fill;
            this.pnlMain.Location = new Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new Size(334, 272);
            this.pnlMain.TabIndex = 5;
            // 
            // chbFullDay
            // 
            this.chbFullDay.Appearance = Appearance.Button;
            this.chbFullDay.AutoSize = true;
            this.chbFullDay.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (0)));
            this.chbFullDay.Location = new Point(138, 77);
            this.chbFullDay.Name = "chbFullDay";
            this.chbFullDay.Size = new Size(77, 29);
            this.chbFullDay.TabIndex = 14;
            this.chbFullDay.Text = "All Day";
            this.chbFullDay.UseVisualStyleBackColor = true;
            this.chbFullDay.CheckedChanged += new EventHandler(this.chbFullDay_CheckedChanged);
            // 
            // tpTo
            // 
            this.tpTo.BackColor = SystemColors.Control;
            this.tpTo.ButtonColor = Color.LightSteelBlue;
            this.tpTo.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
            this.tpTo.KeyToHidePicker = Keys.None;
            this.tpTo.Location = new Point(138, 176);
            this.tpTo.Name = "tpTo";
            this.tpTo.RightToLeft = RightToLeft.No;
            this.tpTo.SelectedColor = Color.LimeGreen;
            this.tpTo.SeparatorColor = Color.FromArgb(0, 102, 209);
            this.tpTo.Size = new Size(173, 39);
            this.tpTo.TabIndex = 13;
            this.tpTo.Value = TimeSpan.Parse("17:30:00");
            this.tpTo.ValueChanged += new EventHandler(this.tpTo_ValueChanged);
            // 
            // tpFrom
            // 
            this.tpFrom.BackColor = SystemColors.Control;
            this.tpFrom.ButtonColor = Color.LightSteelBlue;
            this.tpFrom.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
            this.tpFrom.KeyToHidePicker = Keys.None;
            this.tpFrom.Location = new Point(138, 123);
            this.tpFrom.Name = "tpFrom";
            this.tpFrom.RightToLeft = RightToLeft.No;
            this.tpFrom.SelectedColor = Color.LimeGreen;
            this.tpFrom.SeparatorColor = Color.FromArgb(0, 102, 209);
            this.tpFrom.Size = new Size(173, 39);
            this.tpFrom.TabIndex = 12;
            this.tpFrom.Value = TimeSpan.Parse("09:00:00");
            this.tpFrom.ValueChanged += new EventHandler(this.tpFrom_ValueChanged);
            // 
            // lblTo
            // 
            this.lblTo.AutoSize = true;
            this.lblTo.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (0)));
            this.lblTo.Location = new Point(96, 187);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new Size(36, 19);
            this.lblTo.TabIndex = 11;
            this.lblTo.Text = "To:";
            // 
            // lblFrom
            // 
            this.lblFrom.AutoSize = true;
            this.lblFrom.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (0)));
            this.lblFrom.Location = new Point(76, 133);
            this.lblFrom.Name = "lblFrom";
            this.lblFrom.Size = new Size(56, 19);
            this.lblFrom.TabIndex = 10;
            this.lblFrom.Text = "From:";
            // 
            // cbxDayOfWeek
            // 
            this.cbxDayOfWeek.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxDayOfWeek.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
            this.cbxDayOfWeek.FormattingEnabled = true;
            this.cbxDayOfWeek.Location = new Point(138, 29);
            this.cbxDayOfWeek.Name = "cbxDayOfWeek";
            this.cbxDayOfWeek.Size = new Size(173, 27);
            this.cbxDayOfWeek.TabIndex = 1;
            this.cbxDayOfWeek.SelectionChangeCommitted += new EventHandler(this.cbxDayOfWeek_SelectionChangeCommitted);
            // 
            // lblDayOfWeek
            // 
            this.lblDayOfWeek.AutoSize = true;
            this.lblDayOfWeek.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (0)));
            this.lblDayOfWeek.Location = new Point(12, 32);
            this.lblDayOfWeek.Name = "lblDayOfWeek";
            this.lblDayOfWeek.Size = new Size(120, 19);
            this.lblDayOfWeek.TabIndex = 0;
            this.lblDayOfWeek.Text = "Day Of Week:";
            // 
            // lblWarning
            // 
            this.lblWarning.Dock = DockStyle.Bottom;
            this.lblWarning.ForeColor = Color.Red;
            this.lblWarning.Location = new Point(0, 259);
            this.lblWarning.Name = "lblWarning";
            this.lblWarning.Size = new Size(334, 13);
            this.lblWarning.TabIndex = 15;
            this.lblWarning.Text = "Warning";
            this.lblWarning.TextAlign = ContentAlignment.TopCenter;
            this.lblWarning.Visible = false;
            // 
            // EmployeeAvailabilityDetailView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(334, 346);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.pnlBottom);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
            this.Name = "EmployeeAvailabilityDetailView";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Edit Availability";
            this.pnlBottom.ResumeLayout(false);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
