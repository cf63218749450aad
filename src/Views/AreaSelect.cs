/*
 * Lets the employee pick an area. The constructor fills the list from the controller's employee
 * areas and preselects the employee's default area, or the first row if that area is not listed.
 * OK stores the chosen Area in the shared ValidationParameters and passes them on. It goes to duty
 * selection if any duties exist, otherwise to the summary if the kiosk shows one, otherwise it
 * finalises the session. Cancel returns to activity selection, and each handler resets the
 * controller's timer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using log4net;
using QuaveNo.Core;
using Workforce.CEdge.Core;

namespace QuaveNo.Views
{
    /// <summary>
    /// Lets the employee choose the area to clock into, starting on their default area.
    /// </summary>
    public class AreaSelect : UserControl
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(AreaSelect));
        private IKioskController controller;
        private ValidationParameters parameters;
        private List<Area> areas;

        private Label lblTitle;
        private ListBox lstAreas;
        private Panel buttonPanel;
        private Button btnOK;
        private Button btnCancel;

        public AreaSelect(IKioskController controller, ValidationParameters parameters)
        {
            log.Debug("AreaSelect");
            if (controller == null)
                throw new ArgumentNullException("controller");
            InitializeComponent();
            this.controller = controller;
            this.parameters = parameters;

            areas = controller.RetrieveEmployeeAreas().ToList();
            List<AreaList> rows = areas.Select(a => new AreaList { AreaID = a.Id, Area = a.Description }).ToList();
            lstAreas.DisplayMember = "Area";
            lstAreas.Items.AddRange(rows.ToArray());
            Guid defaultAreaId = controller.Employee.DefaultArea.Id;
            // FindIndex gives -1 when the default area is not in the list, which leaves nothing
            // selected, so the next check falls back to row 0.
            lstAreas.SelectedIndex = rows.FindIndex(r => r.AreaID == defaultAreaId);
            if (lstAreas.SelectedIndex < 0 && rows.Count > 0)
                lstAreas.SelectedIndex = 0;
            // With no rows, OK stays disabled, since its handler needs a selected row.
            btnOK.Enabled = rows.Count > 0;
        }

        private void lstAreas_SelectedIndexChanged(object sender, EventArgs e)
        {
            controller.ResetTimer();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            log.Debug("btnOK_Click");
            controller.ResetTimer();
            AreaList row = (AreaList)lstAreas.SelectedItem;
            // Each row was built from areas, so its AreaID maps back to the full Area object, and
            // the first match is used.
            parameters.Area = areas.First(a => a.Id == row.AreaID);
            if (controller.RetrieveEmployeeDuties(EmployeeClassificationDefaultReferenceType.None).Any())
                controller.DisplayDutySelection(parameters);
            else if (controller.Kiosk.DisplaySummaryScreen)
                controller.DisplaySummary(parameters);
            else
                controller.FinaliseSession(parameters);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            log.Debug("btnCancel_Click");
            controller.ResetTimer();
            controller.DisplayActivitySelect();
        }

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.lstAreas = new ListBox();
            this.buttonPanel = new Panel();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();

            this.lblTitle.Dock = DockStyle.Top;
            this.lblTitle.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = SystemColors.WindowText;
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(794, 45);
            this.lblTitle.Text = "Please select an area and select 'OK'...";
            this.lblTitle.TextAlign = ContentAlignment.MiddleCenter;

            this.lstAreas.Dock = DockStyle.Fill;
            this.lstAreas.Font = new Font("Tahoma", 16F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lstAreas.IntegralHeight = false;
            this.lstAreas.Name = "lstAreas";
            this.lstAreas.SelectedIndexChanged += new EventHandler(this.lstAreas_SelectedIndexChanged);

            this.btnCancel.BackColor = Color.FromArgb(236, 0, 22);
            this.btnCancel.Dock = DockStyle.Left;
            this.btnCancel.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(200, 70);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);

            this.btnOK.BackColor = Color.LimeGreen;
            this.btnOK.Dock = DockStyle.Right;
            this.btnOK.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(200, 70);
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.buttonPanel.Controls.Add(this.btnOK);
            this.buttonPanel.Controls.Add(this.btnCancel);
            this.buttonPanel.Dock = DockStyle.Bottom;
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Padding = new Padding(10);
            this.buttonPanel.Size = new Size(794, 90);

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.lstAreas);
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.lblTitle);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "AreaSelect";
            this.Size = new Size(794, 535);
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
