/*
 * A modal dialog that gathers a leave type, an optional part-day time range and a free-text
 * reason. The caller shows it and, on an OK result, reads the public properties. The OK and Cancel
 * buttons carry dialog results, so clicking either one closes the form without any handler. The
 * time pickers are enabled only while the part-day box is ticked.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using log4net;
using Workforce.CEdge.Core;
using Workforce.CEdge.Services.Interfaces;

namespace QuaveNo.Views
{
    /// <summary>
    /// Asks for the kind of leave, an optional part of the day and a reason for a leave request.
    /// </summary>
    public class EmployeeLeaveRequestDescription : Form
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(EmployeeLeaveRequestDescription));

        private Label lblDayType;
        private ComboBox cboDayType;
        private CheckBox chkPartialDay;
        private Label lblStartTime;
        private DateTimePicker dtpStartTime;
        private Label lblEndTime;
        private DateTimePicker dtpEndTime;
        private Label lblDescription;
        private TextBox txtDescription;
        private Button btnOK;
        private Button btnCancel;

        public EmployeeLeaveRequestDescription(IDayTypeManager dayTypeManager)
        {
            log.Debug("EmployeeLeaveRequestDescription");
            InitializeComponent();
            // The combo holds the DayType objects themselves and displays their Description
            // property, which is why the DayType property can cast SelectedItem back.
            cboDayType.DisplayMember = "Description";
            cboDayType.Items.AddRange(dayTypeManager.RetrieveLeaveTypes().ToArray());
            if (cboDayType.Items.Count > 0)
                cboDayType.SelectedIndex = 0;
            // With no leave types OK is disabled, so the dialog can then only be cancelled.
            btnOK.Enabled = cboDayType.Items.Count > 0;
            // This call is needed because CheckedChanged does not fire for the initial unchecked
            // state, so without it the pickers would start enabled.
            SetTimesEnabled();
        }

        /// <summary>
        /// StartTime and EndTime return the pickers' values even when this is false.
        /// </summary>
        public bool IsPartialDayLeave
        {
            get { return chkPartialDay.Checked; }
        }

        /// <summary>
        /// Start of the part-day leave as HHmm.
        /// </summary>
        public int StartTime
        {
            get { return DateUtilities.DecodeTime(dtpStartTime.Value); }
        }

        /// <summary>
        /// End of the part-day leave as HHmm.
        /// </summary>
        public int EndTime
        {
            get { return DateUtilities.DecodeTime(dtpEndTime.Value); }
        }

        public string Description
        {
            get { return txtDescription.Text; }
        }

        public DayType DayType
        {
            get { return (DayType)cboDayType.SelectedItem; }
        }

        private void chkPartialDay_CheckedChanged(object sender, EventArgs e)
        {
            SetTimesEnabled();
        }

        private void SetTimesEnabled()
        {
            dtpStartTime.Enabled = chkPartialDay.Checked;
            dtpEndTime.Enabled = chkPartialDay.Checked;
        }

        private static DateTimePicker CreateTimePicker(string name, Point location, int hour)
        {
            DateTimePicker picker = new DateTimePicker();
            picker.CustomFormat = "HH:mm";
            picker.Format = DateTimePickerFormat.Custom;
            picker.Location = location;
            picker.Name = name;
            picker.ShowUpDown = true;
            picker.Size = new Size(120, 30);
            // Only the time part is used. The default hours 9 and 17 give 09:00 and 17:00 on
            // today's date.
            picker.Value = DateTime.Today.AddHours(hour);
            return picker;
        }

        private static Label CreateLabel(string name, string text, Point location)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Location = location;
            label.Name = name;
            label.Text = text;
            return label;
        }

        private void InitializeComponent()
        {
            this.lblDayType = CreateLabel("lblDayType", "Leave type:", new Point(20, 23));
            this.cboDayType = new ComboBox();
            this.chkPartialDay = new CheckBox();
            this.lblStartTime = CreateLabel("lblStartTime", "From:", new Point(20, 113));
            this.dtpStartTime = CreateTimePicker("dtpStartTime", new Point(160, 110), 9);
            this.lblEndTime = CreateLabel("lblEndTime", "To:", new Point(300, 113));
            this.dtpEndTime = CreateTimePicker("dtpEndTime", new Point(350, 110), 17);
            this.lblDescription = CreateLabel("lblDescription", "Reason:", new Point(20, 163));
            this.txtDescription = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.cboDayType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboDayType.Location = new Point(160, 20);
            this.cboDayType.Name = "cboDayType";
            this.cboDayType.Size = new Size(310, 30);

            this.chkPartialDay.AutoSize = true;
            this.chkPartialDay.Location = new Point(20, 68);
            this.chkPartialDay.Name = "chkPartialDay";
            this.chkPartialDay.Text = "Part of the day only";
            this.chkPartialDay.CheckedChanged += new EventHandler(this.chkPartialDay_CheckedChanged);

            this.txtDescription.Location = new Point(160, 160);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new Size(310, 100);

            this.btnCancel.BackColor = Color.FromArgb(236, 0, 22);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(20, 280);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(150, 60);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;

            this.btnOK.BackColor = Color.LimeGreen;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(320, 280);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(150, 60);
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = false;

            this.AcceptButton = this.btnOK;
            this.BackColor = Color.White;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(490, 360);
            this.Controls.Add(this.lblDayType);
            this.Controls.Add(this.cboDayType);
            this.Controls.Add(this.chkPartialDay);
            this.Controls.Add(this.lblStartTime);
            this.Controls.Add(this.dtpStartTime);
            this.Controls.Add(this.lblEndTime);
            this.Controls.Add(this.dtpEndTime);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EmployeeLeaveRequestDescription";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Leave Request";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
