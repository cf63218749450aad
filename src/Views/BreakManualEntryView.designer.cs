namespace QuaveNo.Views
{
  using System;
  using System.ComponentModel;
  using System.Data;
  using System.Drawing;
  using System.Windows.Forms;
  using Workforce.CEdge.Core;
  using log4net;
  using System.Runtime.Versioning;
  using MyTimePicker;
  using QuaveNo.Core;

  public partial class BreakManualEntryView : UserControl
  {
    private int mUpdating = 0;

    public BreakManualEntryView(IKioskController controller)
    {
      InitializeComponent();

      this.mController = controller;

      chkUnpaid.Checked = true;

      chkUnpaid.Enabled = mController.Configuration().GetBoolean(KioskConfigurationSwitches.PromptForBreakType);
      chkPaid.Enabled = chkUnpaid.Enabled;
      chkUnpaid.BackColor = Color.DarkGray;
    }

    public void SetParameters(ValidationParameters parameters)
    {
      this.mParameters = parameters;
      RosterDetail currentShift = mParameters.CurrentShift;

      if (currentShift != null)
      {
        DateTime dtpStart = parameters.BreakPlacementSuggestion.StartTime;
        DateTime dtpEnd = parameters.BreakPlacementSuggestion.StartTime.AddMinutes(parameters.BreakPlacementSuggestion.Entitlement);
                  
        chkPaid.Checked = parameters.BreakPlacementSuggestion.IsPaid;
        dtpStartBreak.Value = new TimeSpan(dtpStart.Hour, dtpStart.Minute, 0);
        dtpEndBreak.Value = new TimeSpan(dtpEnd.Hour, dtpEnd.Minute, 0); 
        if (!ValidateBreakTime())
        {
          dtpStartBreak.Value = TimeSpan.Zero;
          dtpEndBreak.Value = TimeSpan.Zero;
        }
      }
    }

    private bool ValidateBreakTime()
    {
      if (mParameters.CurrentShift != null)
      {
        RosterTimeSpan actualTimeSpan = CalculateActualRosterTimeSpan();
        DateTime startBreakTime = CalculateBreakTime(actualTimeSpan, DateUtilities.ToInteger(dtpStartBreak.Value));
        DateTime endBreakTime = CalculateBreakTime(actualTimeSpan, DateUtilities.ToInteger(dtpEndBreak.Value));

        if (!actualTimeSpan.Overlaps(new RosterTimeSpan(startBreakTime, endBreakTime)) || endBreakTime > actualTimeSpan.End)
        {
          // Break not in the shift boundaries.
          return false;
        }
      }
      // With no shift there is nothing to place the break in.
      return mParameters.CurrentShift != null;
    }

    private RosterTimeSpan CalculateActualRosterTimeSpan()
    {
      RosterTimeSpan actualTimeSpan = new RosterTimeSpan(mParameters.CurrentShift.Actual.Clock.Start, mParameters.CurrentShift.Actual.Clock.End);
      if (actualTimeSpan.End == DateTime.MinValue)
      {
        actualTimeSpan.End = DateTime.Now;
      }

      return actualTimeSpan;
    }

    private DateTime CalculateBreakTime(RosterTimeSpan actual, int timeToEncode)
    {
      DateTime breakTime = DateUtilities.EncodeTime(mParameters.CurrentShift.RosterDetailDate, timeToEncode);
      if (breakTime < actual.Start)
        breakTime = breakTime.AddDays(1.0);

      return breakTime;
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      if (ValidateBreakTime())
      {
        RosterTimeSpan actualTimeSpan = CalculateActualRosterTimeSpan();
        DateTime startBreakTime = CalculateBreakTime(actualTimeSpan, DateUtilities.ToInteger(dtpStartBreak.Value));
        DateTime endBreakTime = CalculateBreakTime(actualTimeSpan, DateUtilities.ToInteger(dtpEndBreak.Value));
        RosterTimeSpan breakValues = new RosterTimeSpan(startBreakTime, endBreakTime);

        breakValues.IsPaid = chkPaid.Checked;

        mParameters.AddManualBreak(Guid.Empty, mParameters.BreakPlacementSuggestion.BreakNumber, breakValues);
        mController.ClockOff(mParameters);
      }
      else
      {
        MessageBox.Show("Break entered is not valid for the shift.", "Not Valid Break", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
      mController.ClockOff(mParameters);
    }

    private void chkUnpaid_CheckedChanged(object sender, EventArgs e)
    {
      if (mUpdating == 0)
      {
        mController.ResetTimer();
        mUpdating++;
        try
        {
          // One of the two stays checked: unchecking Unpaid checks Paid.
          chkPaid.Checked = !chkUnpaid.Checked;
          chkPaid.BackColor = chkPaid.Checked ? Color.DarkGray : Color.White;
          chkUnpaid.BackColor = chkUnpaid.Checked ? Color.DarkGray : Color.White;
        }
        finally
        {
          mUpdating--;
        }
      }
    }

    private void chkPaid_CheckedChanged(object sender, EventArgs e)
    {
      if (mUpdating == 0)
      {
        mController.ResetTimer();
        mUpdating++;
        try
        {
          chkUnpaid.Checked = !chkPaid.Checked;
          chkUnpaid.BackColor = chkUnpaid.Checked ? Color.DarkGray : Color.White;
          chkPaid.BackColor = chkPaid.Checked ? Color.DarkGray : Color.White;
        }
        finally
        {
          mUpdating--;
        }
      }
    }

    private void dtpStartBreak_ValueChanged(object sender, EventArgs e)
    {
      mController.ResetTimer();
    }

    private void dtpEndBreak_ValueChanged(object sender, EventArgs e)
    {
      mController.ResetTimer();
    }
  }

  partial class BreakManualEntryView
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
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.dtpEndBreak = new MyTimePicker.TimePicker();
      this.dtpStartBreak = new MyTimePicker.TimePicker();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnOK = new System.Windows.Forms.Button();
      this.chkPaid = new System.Windows.Forms.CheckBox();
      this.chkUnpaid = new System.Windows.Forms.CheckBox();
      this.tableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label1.Location = new System.Drawing.Point(186, 57);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(103, 19);
      this.label1.TabIndex = 7;
      this.label1.Text = "Start Break";
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label2.Location = new System.Drawing.Point(197, 101);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(92, 19);
      this.label2.TabIndex = 8;
      this.label2.Text = "End Break";
      // 
      // dtpEndBreak
      // 
      this.dtpEndBreak.BackColor = System.Drawing.Color.White;
      this.dtpEndBreak.ButtonColor = System.Drawing.SystemColors.Control;
      this.dtpEndBreak.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.dtpEndBreak.KeyToHidePicker = System.Windows.Forms.Keys.None;
      this.dtpEndBreak.Location = new System.Drawing.Point(308, 93);
      this.dtpEndBreak.Name = "dtpEndBreak";
      this.dtpEndBreak.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.dtpEndBreak.SelectedColor = System.Drawing.Color.White;
      this.dtpEndBreak.SeparatorColor = System.Drawing.Color.RosyBrown;
      this.dtpEndBreak.Size = new System.Drawing.Size(179, 39);
      this.dtpEndBreak.TabIndex = 9;
      this.dtpEndBreak.Value = System.TimeSpan.Parse("15:05:00");
      this.dtpEndBreak.ValueChanged += new System.EventHandler(this.dtpEndBreak_ValueChanged);
      // 
      // dtpStartBreak
      // 
      this.dtpStartBreak.BackColor = System.Drawing.Color.White;
      this.dtpStartBreak.ButtonColor = System.Drawing.SystemColors.Control;
      this.dtpStartBreak.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.dtpStartBreak.KeyToHidePicker = System.Windows.Forms.Keys.None;
      this.dtpStartBreak.Location = new System.Drawing.Point(308, 48);
      this.dtpStartBreak.Name = "dtpStartBreak";
      this.dtpStartBreak.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.dtpStartBreak.SelectedColor = System.Drawing.Color.White;
      this.dtpStartBreak.SeparatorColor = System.Drawing.Color.RosyBrown;
      this.dtpStartBreak.Size = new System.Drawing.Size(179, 39);
      this.dtpStartBreak.TabIndex = 10;
      this.dtpStartBreak.Value = System.TimeSpan.Parse("09:00:00");
      this.dtpStartBreak.ValueChanged += new System.EventHandler(this.dtpStartBreak_ValueChanged);
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.ColumnCount = 4;
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
      this.tableLayoutPanel1.Controls.Add(this.btnCancel, 1, 0);
      this.tableLayoutPanel1.Controls.Add(this.btnOK, 2, 0);
      this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 453);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 1;
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel1.Size = new System.Drawing.Size(670, 68);
      this.tableLayoutPanel1.TabIndex = 95;
      // 
      // btnCancel
      // 
      this.btnCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(0)))), ((int)(((byte)(22)))));
      this.btnCancel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.btnCancel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.btnCancel.Location = new System.Drawing.Point(170, 3);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(161, 62);
      this.btnCancel.TabIndex = 93;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = false;
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // btnOK
      // 
      this.btnOK.BackColor = System.Drawing.Color.LimeGreen;
      this.btnOK.Dock = System.Windows.Forms.DockStyle.Fill;
      this.btnOK.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.btnOK.Location = new System.Drawing.Point(337, 3);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(161, 62);
      this.btnOK.TabIndex = 92;
      this.btnOK.Text = "OK";
      this.btnOK.UseVisualStyleBackColor = false;
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // chkPaid
      // 
      this.chkPaid.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.chkPaid.Location = new System.Drawing.Point(308, 261);
      this.chkPaid.Name = "chkPaid";
      this.chkPaid.Size = new System.Drawing.Size(179, 56);
      this.chkPaid.TabIndex = 96;
      this.chkPaid.Text = "Paid";
      this.chkPaid.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.chkPaid.UseVisualStyleBackColor = true;
      this.chkPaid.CheckedChanged += new System.EventHandler(this.chkPaid_CheckedChanged);
      // 
      // chkUnpaid
      // 
      this.chkUnpaid.BackColor = System.Drawing.Color.White;
      this.chkUnpaid.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.chkUnpaid.Location = new System.Drawing.Point(308, 176);
      this.chkUnpaid.Name = "chkUnpaid";
      this.chkUnpaid.Size = new System.Drawing.Size(179, 60);
      this.chkUnpaid.TabIndex = 97;
      this.chkUnpaid.Text = "Unpaid";
      this.chkUnpaid.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.chkUnpaid.UseVisualStyleBackColor = false;
      this.chkUnpaid.CheckedChanged += new System.EventHandler(this.chkUnpaid_CheckedChanged);
      // 
      // BreakManualEntryView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.White;
      this.Controls.Add(this.chkUnpaid);
      this.Controls.Add(this.chkPaid);
      this.Controls.Add(this.tableLayoutPanel1);
      this.Controls.Add(this.dtpStartBreak);
      this.Controls.Add(this.dtpEndBreak);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.label1);
      this.Location = new System.Drawing.Point(100, 0);
      this.Name = "BreakManualEntryView";
      this.Size = new System.Drawing.Size(670, 521);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private IKioskController mController;
    private ValidationParameters mParameters;
    private Label label1;
    private Label label2;
    private TimePicker dtpEndBreak;
    private TimePicker dtpStartBreak;
    private TableLayoutPanel tableLayoutPanel1;
    internal Button btnCancel;
    internal Button btnOK;
    private CheckBox chkPaid;
    private CheckBox chkUnpaid;

  }
}
