using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using log4net;
using QuaveNo.Database;

namespace QuaveNo.Views
{
    /// <summary>
    /// Runs the head-office import on request and shows its progress.
    /// </summary>
    public class Synchronise : UserControl
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Synchronise));
        private IKioskController controller;
        private SQLiteDataImporter importer;
        private Action import;

        private Label lblStatus;
        private ProgressBar progressBar;
        private Button btnStart;
        private Button btnBack;

        public Synchronise(IKioskController controller, SQLiteDataImporter importer, Action import)
        {
            log.Debug("Synchronise");
            if (controller == null)
                throw new ArgumentNullException("controller");
            InitializeComponent();
            this.controller = controller;
            this.importer = importer;
            this.import = import;
            importer.ProgressChanged += importer_ProgressChanged;
            this.Disposed += (sender, e) => importer.ProgressChanged -= importer_ProgressChanged;
        }

        private void importer_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar.Value = e.ProgressPercentage;
            lblStatus.Text = Convert.ToString(e.UserState);
            // The import runs on this thread, so the controls are repainted here.
            progressBar.Refresh();
            lblStatus.Refresh();
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            log.Debug("btnStart_Click");
            controller.ResetTimer();
            btnStart.Enabled = false;
            btnBack.Enabled = false;
            lblStatus.ForeColor = SystemColors.WindowText;
            controller.ControlTimeout(true);
            try
            {
                import();
                lblStatus.Text = "Synchronise complete";
            }
            catch (Exception exception)
            {
                log.Error(exception.Message, exception);
                lblStatus.ForeColor = Color.Red;
                lblStatus.Text = "Synchronise failed: " + exception.Message;
            }
            finally
            {
                controller.ControlTimeout(false);
                btnStart.Enabled = true;
                btnBack.Enabled = true;
            }
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            log.Debug("btnBack_Click");
            controller.ResetTimer();
            controller.DisplayMenu(true);
        }

        private void InitializeComponent()
        {
            this.lblStatus = new Label();
            this.progressBar = new ProgressBar();
            this.btnStart = new Button();
            this.btnBack = new Button();
            this.SuspendLayout();

            this.lblStatus.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus.ForeColor = SystemColors.WindowText;
            this.lblStatus.Anchor = AnchorStyles.Top;
            this.lblStatus.Location = new Point(47, 120);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(700, 60);
            this.lblStatus.Text = "Select 'Start' to synchronise the kiosk with head office.";
            this.lblStatus.TextAlign = ContentAlignment.MiddleCenter;

            this.progressBar.Anchor = AnchorStyles.Top;
            this.progressBar.Location = new Point(47, 200);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(700, 40);

            this.btnStart.BackColor = Color.LimeGreen;
            this.btnStart.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnStart.Anchor = AnchorStyles.Top;
            this.btnStart.Location = new Point(547, 300);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new Size(200, 70);
            this.btnStart.Text = "Start";
            this.btnStart.UseVisualStyleBackColor = false;
            this.btnStart.Click += new EventHandler(this.btnStart_Click);

            this.btnBack.BackColor = Color.FromArgb(236, 0, 22);
            this.btnBack.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnBack.Anchor = AnchorStyles.Top;
            this.btnBack.Location = new Point(47, 300);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new Size(200, 70);
            this.btnBack.Text = "Back";
            this.btnBack.UseVisualStyleBackColor = false;
            this.btnBack.Click += new EventHandler(this.btnBack_Click);

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.btnBack);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "Synchronise";
            this.Size = new Size(794, 535);
            this.ResumeLayout(false);
        }
    }
}
