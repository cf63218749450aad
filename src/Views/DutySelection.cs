/*
 * Lists the duties the controller returns for the employee. On OK it stores the chosen duty in the
 * shared validation parameters, then passes them either to the summary screen or straight to
 * finalising the session, as the kiosk setting decides. Cancel returns to activity selection.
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
    /// Lets the employee choose the duty they clock on for.
    /// </summary>
    public class DutySelection : UserControl
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(DutySelection));
        private IKioskController controller;
        private ValidationParameters parameters;
        private List<ICode> duties;

        private Label lblTitle;
        private ListBox lstDuties;
        private Panel buttonPanel;
        private Button btnOK;
        private Button btnCancel;

        public DutySelection(IKioskController controller, ValidationParameters parameters)
        {
            log.Debug("DutySelection");
            if (controller == null)
                throw new ArgumentNullException("controller");
            InitializeComponent();
            this.controller = controller;
            this.parameters = parameters;

            // Descriptions are added in the same order as the list, so a list box index is also an
            // index into duties.
            duties = controller.RetrieveEmployeeDuties(EmployeeClassificationDefaultReferenceType.None).ToList();
            foreach (ICode duty in duties)
                lstDuties.Items.Add(duty.Description);
            // With no duties nothing is selected and OK stays disabled, which keeps btnOK_Click
            // from indexing with -1.
            if (duties.Count > 0)
                lstDuties.SelectedIndex = 0;
            btnOK.Enabled = duties.Count > 0;
        }

        private void lstDuties_SelectedIndexChanged(object sender, EventArgs e)
        {
            controller.ResetTimer();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            log.Debug("btnOK_Click");
            controller.ResetTimer();
            // The parameters object is changed in place, and the same instance goes on to the next
            // screen.
            parameters.Duty = duties[lstDuties.SelectedIndex];
            if (controller.Kiosk.DisplaySummaryScreen)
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
            this.lstDuties = new ListBox();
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
            this.lblTitle.Text = "Please select a duty and select 'OK'...";
            this.lblTitle.TextAlign = ContentAlignment.MiddleCenter;

            this.lstDuties.Dock = DockStyle.Fill;
            this.lstDuties.Font = new Font("Tahoma", 16F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lstDuties.IntegralHeight = false;
            this.lstDuties.Name = "lstDuties";
            this.lstDuties.SelectedIndexChanged += new EventHandler(this.lstDuties_SelectedIndexChanged);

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
            this.Controls.Add(this.lstDuties);
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.lblTitle);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "DutySelection";
            this.Size = new Size(794, 535);
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
