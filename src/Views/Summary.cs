using System;
using System.Drawing;
using System.Windows.Forms;
using log4net;
using QuaveNo.Core;

namespace QuaveNo.Views
{
    /// <summary>
    /// Shows what is about to be recorded so the employee can confirm it.
    /// </summary>
    public class Summary : UserControl
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Summary));
        private IKioskController controller;
        private ValidationParameters parameters;

        private Label lblTitle;
        private TableLayoutPanel detailsPanel;
        private Panel buttonPanel;
        private Button btnOK;
        private Button btnCancel;

        public Summary(IKioskController controller, ValidationParameters parameters)
        {
            log.Debug("Summary");
            if (controller == null)
                throw new ArgumentNullException("controller");
            InitializeComponent();
            this.controller = controller;
            this.parameters = parameters;

            AddDetail("Employee", Convert.ToString(controller.Employee));
            AddDetail("Activity", parameters.Activity.ToString());
            AddDetail("Area", parameters.Area == null ? string.Empty : parameters.Area.Description);
            AddDetail("Duty", parameters.Duty == null ? string.Empty : parameters.Duty.Description);
            AddDetail("Time", parameters.ClockTime.ToString("dd/MM/yyyy HH:mm"));
        }

        private void AddDetail(string caption, string value)
        {
            Font font = new Font("Tahoma", 14F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            detailsPanel.Controls.Add(new Label { AutoSize = true, Font = font, Text = caption + ":" });
            detailsPanel.Controls.Add(new Label { AutoSize = true, Font = font, ForeColor = Color.Blue, Text = value });
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            log.Debug("btnOK_Click");
            controller.ResetTimer();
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
            this.detailsPanel = new TableLayoutPanel();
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
            this.lblTitle.Text = "Please check the details and select 'OK'...";
            this.lblTitle.TextAlign = ContentAlignment.MiddleCenter;

            this.detailsPanel.ColumnCount = 2;
            this.detailsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
            this.detailsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 70F));
            this.detailsPanel.Dock = DockStyle.Fill;
            this.detailsPanel.Name = "detailsPanel";
            this.detailsPanel.Padding = new Padding(40, 20, 20, 20);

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
            this.Controls.Add(this.detailsPanel);
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.lblTitle);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "Summary";
            this.Size = new Size(794, 535);
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
