/*
 * Fills a five-column details list from the calendar entries given at construction and offers only
 * a Back button that returns to the menu. Selecting a row does nothing but restart the
 * controller's timer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using log4net;
using Workforce.CEdge.Core;

namespace QuaveNo.Views
{
    /// <summary>
    /// A read-only list of the employee's calendar entries and their request status.
    /// </summary>
    public class EmployeeCalendarAudit : UserControl
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(EmployeeCalendarAudit));
        private IKioskController controller;

        private Label lblTitle;
        private ListView lvEntries;
        private ColumnHeader colDate;
        private ColumnHeader colDayType;
        private ColumnHeader colTime;
        private ColumnHeader colStatus;
        private ColumnHeader colComments;
        private Panel buttonPanel;
        private Button btnBack;

        public EmployeeCalendarAudit(IKioskController controller, IEnumerable<CalendarEmployee> entries)
        {
            log.Debug("EmployeeCalendarAudit");
            if (controller == null)
                throw new ArgumentNullException("controller");
            InitializeComponent();
            this.controller = controller;

            // Entries must not be null. Each one becomes a row whose five texts line up with the
            // column headers in InitializeComponent, so adding a column means changing both
            // places.
            foreach (CalendarEmployee entry in entries)
            {
                // Full-day entries show "Full day". Otherwise DateUtilities.EncodeTime combines
                // the start time with the entry's date, and the result is shown as hours and
                // minutes, such as 09:30.
                string time = entry.NotAvailable.IsFullDay
                    ? "Full day"
                    : DateUtilities.EncodeTime(entry.CalendarDate, entry.NotAvailable.StartTime).ToString("HH:mm");
                lvEntries.Items.Add(new ListViewItem(new[]
                {
                    entry.CalendarDate.ToString("ddd dd/MM/yyyy"),
                    entry.NotAvailable.DayType.Description,
                    time,
                    entry.Status.ToString(),
                    entry.UserComments
                }));
            }
        }

        private void lvEntries_SelectedIndexChanged(object sender, EventArgs e)
        {
            controller.ResetTimer();
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            log.Debug("btnBack_Click");
            controller.ResetTimer();
            // The menu flag comes from a live access check rather than a fixed value.
            controller.DisplayMenu(controller.SecurityManager.HasAccessTo(216));
        }

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.lvEntries = new ListView();
            this.colDate = new ColumnHeader();
            this.colDayType = new ColumnHeader();
            this.colTime = new ColumnHeader();
            this.colStatus = new ColumnHeader();
            this.colComments = new ColumnHeader();
            this.buttonPanel = new Panel();
            this.btnBack = new Button();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();

            this.lblTitle.Dock = DockStyle.Top;
            this.lblTitle.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = SystemColors.WindowText;
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(794, 45);
            this.lblTitle.Text = "Calendar audit";
            this.lblTitle.TextAlign = ContentAlignment.MiddleCenter;

            this.colDate.Text = "Date";
            this.colDate.Width = 170;
            this.colDayType.Text = "Day Type";
            this.colDayType.Width = 170;
            this.colTime.Text = "From";
            this.colTime.Width = 100;
            this.colStatus.Text = "Status";
            this.colStatus.Width = 120;
            this.colComments.Text = "Comments";
            this.colComments.Width = 220;

            this.lvEntries.Columns.AddRange(new[] { this.colDate, this.colDayType, this.colTime, this.colStatus, this.colComments });
            this.lvEntries.Dock = DockStyle.Fill;
            this.lvEntries.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lvEntries.FullRowSelect = true;
            this.lvEntries.GridLines = true;
            this.lvEntries.MultiSelect = false;
            this.lvEntries.Name = "lvEntries";
            this.lvEntries.View = View.Details;
            this.lvEntries.SelectedIndexChanged += new EventHandler(this.lvEntries_SelectedIndexChanged);

            this.btnBack.BackColor = Color.FromArgb(236, 0, 22);
            this.btnBack.Dock = DockStyle.Left;
            this.btnBack.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new Size(200, 70);
            this.btnBack.Text = "Back";
            this.btnBack.UseVisualStyleBackColor = false;
            this.btnBack.Click += new EventHandler(this.btnBack_Click);

            this.buttonPanel.Controls.Add(this.btnBack);
            this.buttonPanel.Dock = DockStyle.Bottom;
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Padding = new Padding(10);
            this.buttonPanel.Size = new Size(794, 90);

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.lvEntries);
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.lblTitle);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "EmployeeCalendarAudit";
            this.Size = new Size(794, 535);
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
