namespace QuaveNo.Views
{
    partial class EmployeeAvailability
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOk = new System.Windows.Forms.Button();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnAvailabilityRequest = new System.Windows.Forms.Button();
            this.btnLeaveRequest = new System.Windows.Forms.Button();
            this.btnCancelRequest = new System.Windows.Forms.Button();
            this.pnlGrid = new System.Windows.Forms.Panel();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.Color.LimeGreen;
            this.btnOk.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOk.Location = new System.Drawing.Point(17, 317);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(122, 63);
            this.btnOk.TabIndex = 48;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnOk);
            this.pnlButtons.Controls.Add(this.btnAvailabilityRequest);
            this.pnlButtons.Controls.Add(this.btnLeaveRequest);
            this.pnlButtons.Controls.Add(this.btnCancelRequest);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlButtons.Location = new System.Drawing.Point(643, 0);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(151, 397);
            this.pnlButtons.TabIndex = 78;
            // 
            // btnAvailabilityRequest
            // 
            this.btnAvailabilityRequest.BackColor = System.Drawing.Color.Gold;
            this.btnAvailabilityRequest.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnAvailabilityRequest.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAvailabilityRequest.Location = new System.Drawing.Point(17, 212);
            this.btnAvailabilityRequest.Name = "btnAvailabilityRequest";
            this.btnAvailabilityRequest.Size = new System.Drawing.Size(122, 63);
            this.btnAvailabilityRequest.TabIndex = 51;
            this.btnAvailabilityRequest.Text = "Edit Ongoing Availability";
            this.btnAvailabilityRequest.UseVisualStyleBackColor = false;
            this.btnAvailabilityRequest.Click += new System.EventHandler(this.btnAvailabilityRequest_Click);
            // 
            // btnLeaveRequest
            // 
            this.btnLeaveRequest.BackColor = System.Drawing.Color.Gold;
            this.btnLeaveRequest.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnLeaveRequest.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnLeaveRequest.Location = new System.Drawing.Point(17, 127);
            this.btnLeaveRequest.Name = "btnLeaveRequest";
            this.btnLeaveRequest.Size = new System.Drawing.Size(122, 63);
            this.btnLeaveRequest.TabIndex = 50;
            this.btnLeaveRequest.Text = "Edit Weekly Availability";
            this.btnLeaveRequest.UseVisualStyleBackColor = false;
            this.btnLeaveRequest.Click += new System.EventHandler(this.btnLeaveRequest_Click);
            // 
            // btnCancelRequest
            // 
            this.btnCancelRequest.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(0)))), ((int)(((byte)(22)))));
            this.btnCancelRequest.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnCancelRequest.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancelRequest.Location = new System.Drawing.Point(17, 17);
            this.btnCancelRequest.Name = "btnCancelRequest";
            this.btnCancelRequest.Size = new System.Drawing.Size(122, 63);
            this.btnCancelRequest.TabIndex = 49;
            this.btnCancelRequest.Text = "Cancel Request";
            this.btnCancelRequest.UseVisualStyleBackColor = false;
            this.btnCancelRequest.Click += new System.EventHandler(this.btnCancelRequest_Click);
            // 
            // pnlGrid
            // 
            this.pnlGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlGrid.Location = new System.Drawing.Point(0, 0);
            this.pnlGrid.Name = "pnlGrid";
            this.pnlGrid.Size = new System.Drawing.Size(643, 397);
            this.pnlGrid.TabIndex = 79;
            // 
            // EmployeeAvailability
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pnlGrid);
            this.Controls.Add(this.pnlButtons);
            this.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "EmployeeAvailability";
            this.Size = new System.Drawing.Size(794, 397);
            this.Load += new System.EventHandler(this.EmployeeAvailability_Load);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private C1.Win.C1FlexGrid.C1FlexGrid grid;
        internal System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.Panel pnlGrid;
        internal System.Windows.Forms.Button btnCancelRequest;
        internal System.Windows.Forms.Button btnLeaveRequest;
        internal System.Windows.Forms.Button btnAvailabilityRequest;
    }
}
