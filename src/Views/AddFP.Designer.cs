namespace QuaveNo.Views
{
  partial class AddFP
  {
    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.DataGridView empGrid;
    internal System.Windows.Forms.Button btnDownBlock;
    internal System.Windows.Forms.Button btnUpBlock;
    internal System.Windows.Forms.Button btnUp;
    internal System.Windows.Forms.Button btnDown;
    internal System.Windows.Forms.Button btnOK;
    internal System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Panel panel2;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.Windows.Forms.DataGridViewCellStyle alternatingRowStyle = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle rowHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
      this.empGrid = new System.Windows.Forms.DataGridView();
      this.btnDownBlock = new System.Windows.Forms.Button();
      this.btnUpBlock = new System.Windows.Forms.Button();
      this.btnUp = new System.Windows.Forms.Button();
      this.btnDown = new System.Windows.Forms.Button();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.panel2 = new System.Windows.Forms.Panel();
      ((System.ComponentModel.ISupportInitialize)(this.empGrid)).BeginInit();
      this.SuspendLayout();
      // 
      // empGrid
      // 
      this.empGrid.AllowUserToAddRows = false;
      this.empGrid.AllowUserToDeleteRows = false;
      this.empGrid.AllowUserToResizeColumns = false;
      this.empGrid.AllowUserToResizeRows = false;
      alternatingRowStyle.BackColor = System.Drawing.SystemColors.ControlLight;
      alternatingRowStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      alternatingRowStyle.ForeColor = System.Drawing.SystemColors.WindowText;
      alternatingRowStyle.SelectionBackColor = System.Drawing.Color.FromArgb(110, 146, 249);
      alternatingRowStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
      this.empGrid.AlternatingRowsDefaultCellStyle = alternatingRowStyle;
      this.empGrid.BackgroundColor = System.Drawing.SystemColors.Window;
      this.empGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.empGrid.ColumnHeadersHeight = 25;
      this.empGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
      defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      defaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
      defaultCellStyle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
      defaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(110, 146, 249);
      defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
      defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.empGrid.DefaultCellStyle = defaultCellStyle;
      this.empGrid.EnableHeadersVisualStyles = false;
      this.empGrid.GridColor = System.Drawing.Color.Gainsboro;
      this.empGrid.Location = new System.Drawing.Point(12, 3);
      this.empGrid.MultiSelect = false;
      this.empGrid.Name = "empGrid";
      this.empGrid.ReadOnly = true;
      rowHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      rowHeaderStyle.BackColor = System.Drawing.SystemColors.Control;
      rowHeaderStyle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      rowHeaderStyle.ForeColor = System.Drawing.SystemColors.WindowText;
      rowHeaderStyle.SelectionBackColor = System.Drawing.Color.FromArgb(110, 146, 249);
      rowHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.WindowText;
      rowHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.empGrid.RowHeadersDefaultCellStyle = rowHeaderStyle;
      this.empGrid.RowHeadersWidth = 25;
      this.empGrid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
      this.empGrid.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.empGrid.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(110, 146, 249);
      this.empGrid.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
      this.empGrid.RowTemplate.Height = 35;
      this.empGrid.ScrollBars = System.Windows.Forms.ScrollBars.None;
      this.empGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.empGrid.Size = new System.Drawing.Size(241, 326);
      this.empGrid.TabIndex = 89;
      this.empGrid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.empGrid_MouseUp);
      // 
      // btnDownBlock
      // 
      this.btnDownBlock.BackColor = System.Drawing.SystemColors.ActiveBorder;
      this.btnDownBlock.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.btnDownBlock.ForeColor = System.Drawing.Color.Black;
      this.btnDownBlock.Location = new System.Drawing.Point(234, 335);
      this.btnDownBlock.Name = "btnDownBlock";
      this.btnDownBlock.Size = new System.Drawing.Size(57, 44);
      this.btnDownBlock.TabIndex = 94;
      this.btnDownBlock.Text = "Page Down";
      this.btnDownBlock.UseVisualStyleBackColor = false;
      this.btnDownBlock.Click += new System.EventHandler(this.btnDownBlock_Click);
      // 
      // btnUpBlock
      // 
      this.btnUpBlock.BackColor = System.Drawing.SystemColors.ActiveBorder;
      this.btnUpBlock.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.btnUpBlock.ForeColor = System.Drawing.Color.Black;
      this.btnUpBlock.Location = new System.Drawing.Point(23, 335);
      this.btnUpBlock.Name = "btnUpBlock";
      this.btnUpBlock.Size = new System.Drawing.Size(57, 44);
      this.btnUpBlock.TabIndex = 93;
      this.btnUpBlock.Text = "Page Up";
      this.btnUpBlock.UseVisualStyleBackColor = false;
      this.btnUpBlock.Click += new System.EventHandler(this.btnUpBlock_Click);
      // 
      // btnUp
      // 
      this.btnUp.BackColor = System.Drawing.SystemColors.ActiveBorder;
      this.btnUp.Font = new System.Drawing.Font("Webdings", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
      this.btnUp.ForeColor = System.Drawing.Color.Black;
      this.btnUp.Location = new System.Drawing.Point(98, 335);
      this.btnUp.Name = "btnUp";
      this.btnUp.Size = new System.Drawing.Size(57, 44);
      this.btnUp.TabIndex = 91;
      this.btnUp.Text = "5";
      this.btnUp.UseVisualStyleBackColor = false;
      this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
      // 
      // btnDown
      // 
      this.btnDown.BackColor = System.Drawing.SystemColors.ActiveBorder;
      this.btnDown.Font = new System.Drawing.Font("Webdings", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
      this.btnDown.ForeColor = System.Drawing.Color.Black;
      this.btnDown.Location = new System.Drawing.Point(161, 335);
      this.btnDown.Name = "btnDown";
      this.btnDown.Size = new System.Drawing.Size(57, 44);
      this.btnDown.TabIndex = 92;
      this.btnDown.Text = "6";
      this.btnDown.UseVisualStyleBackColor = false;
      this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
      // 
      // btnOK
      // 
      this.btnOK.BackColor = System.Drawing.Color.LimeGreen;
      this.btnOK.Location = new System.Drawing.Point(596, 333);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(100, 45);
      this.btnOK.TabIndex = 97;
      this.btnOK.Text = "OK";
      this.btnOK.UseVisualStyleBackColor = false;
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.BackColor = System.Drawing.Color.FromArgb(236, 0, 22);
      this.btnCancel.Location = new System.Drawing.Point(464, 334);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(100, 45);
      this.btnCancel.TabIndex = 96;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = false;
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // panel2
      // 
      this.panel2.Location = new System.Drawing.Point(259, 3);
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size(535, 326);
      this.panel2.TabIndex = 101;
      // 
      // AddFP
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.White;
      this.Controls.Add(this.panel2);
      this.Controls.Add(this.empGrid);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.btnDownBlock);
      this.Controls.Add(this.btnUpBlock);
      this.Controls.Add(this.btnUp);
      this.Controls.Add(this.btnDown);
      this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.Name = "AddFP";
      this.Size = new System.Drawing.Size(794, 397);
      this.Load += new System.EventHandler(this.AddFP_Load);
      this.Leave += new System.EventHandler(this.AddFP_Leave);
      ((System.ComponentModel.ISupportInitialize)(this.empGrid)).EndInit();
      this.ResumeLayout(false);
    }
  }
}
