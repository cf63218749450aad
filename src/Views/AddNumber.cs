/*
 * Lets a kiosk user pick an employee from a grid and assign them a new number, typed on an
 * on-screen Keypad or read from an optional input device. Load fills the grid from the controller
 * and wires up the keypad events. Device input is marshalled to the UI thread and put into the
 * keypad through AddRecord. Both the keypad OK button and Apply check the number for duplicates
 * and require a selected row before calling AddEmployeeCard. OK then returns to the menu, while
 * Apply stays on this screen so more numbers can be added.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Workforce.CEdge.Core;
using log4net;


namespace QuaveNo.Views
{
    /// <summary>
    /// The employee to update is read from empGrid.CurrentRow, so the scroll buttons must move
    /// CurrentCell and not only the row highlight.
    /// </summary>
    public class AddNumber : UserControl
	{
		private IKioskController controller;
        private int maxRows = 0;
        /// <summary>
        /// Set while the keypad OK or Cancel handler runs. Application.DoEvents inside the OK
        /// handler can dispatch another click, and this flag makes such a click do nothing.
        /// </summary>
        private bool beingHandled = false;
        private IEmployeeInputDevice proxyReader;

        /// <summary>
        /// Created only when a device is given; it wraps AddRecord so proxyReader_OnEmployeeInput
        /// can pass it to Invoke.
        /// </summary>
        private AddNumberEmployeeInputHandler ProxyInputHandler;
        private static readonly ILog log = LogManager.GetLogger(typeof(AddNumber));
        /// <summary>
        /// One Keypad per screen, placed at Load; its TextBoxValue is the number that OK and Apply
        /// submit.
        /// </summary>
        Keypad k = new Keypad();

        internal System.Windows.Forms.Label lblConfirmDetails;
        internal System.Windows.Forms.Label Label5;
        private System.Windows.Forms.DataGridView empGrid;
        internal System.Windows.Forms.Button btnDownBlock;
        internal System.Windows.Forms.Button btnUpBlock;
        internal System.Windows.Forms.Button btnUp;
        internal System.Windows.Forms.Button btnDown;
        internal System.Windows.Forms.Button btnApply;
        internal System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox txtHiddenKey;
        private System.ComponentModel.IContainer components = null;
		
		 public AddNumber(IKioskController controller, IEmployeeInputDevice device)
		 {
             log.Debug("AddNumber");
            InitializeComponent();
            this.controller = controller;
            proxyReader = device;

            // Without a device the handler stays null, and Load does not subscribe to the reader.
            if (proxyReader != null)
                ProxyInputHandler = new AddNumberEmployeeInputHandler(AddRecord);

            txtHiddenKey.Visible = false;
		 }
        private void ShowKeyPad()
        {
            k.Parent = this;
            k.Left = 500;
            k.Top = 70;
        }
        private void AddNumber_Load(object sender, EventArgs e)
        {
            log.Debug("AddNumber_Load");
            if (proxyReader != null)
            {
                // Removed again in Dispose; a subscription left behind would keep this control
                // reachable from the reader for as long as the reader lives.
                proxyReader.OnEmployeeInput += new EmployeeInputEvent(proxyReader_OnEmployeeInput);
            }
            ShowKeyPad();
            k.btnOKResize(81, 265, 45, 100);
            k.btnOKPasswordChar(false);
            k.ButtonClick += new System.EventHandler(Keypad_ButtonClick);
            k.TxtChanged += new System.EventHandler(TxtBoxChanged);
            k.CancelBtn += new System.EventHandler(cancelClick);
            btnCancel.Enabled = true;

            // Each Employee is copied into an EmployeeList row, so the grid binds to just the id
            // and the two names.
            IEnumerable<Employee> emps = controller.RetrieveEmployeeList(controller.Employee);
            List<EmployeeList> empList = new List<EmployeeList>();
            EmployeeList items;

                foreach (Employee item in emps)
                {
                    items = new EmployeeList();
                    items.EmpID = item.Id;
                    items.FirstName = item.FirstName;
                    items.LastName = item.LastName;
                    empList.Add(items);
                }

            maxRows = empList.Count();

            empGrid.DataSource = empList;
            // Columns are addressed by index in EmployeeList's property order. Column 0 is EmpID:
            // it is hidden but still read by name in the click handlers.
            empGrid.Columns[0].Visible = false;
            empGrid.Columns[1].Width = 160;
            empGrid.Columns[1].HeaderText = "First Name";
            empGrid.Columns[2].Width = 160;
            empGrid.Columns[2].HeaderText = "Last Name";
		}
        void proxyReader_OnEmployeeInput(object sender, string employeeNumber)
        {
            // Reader events may arrive on another thread; Invoke runs AddRecord on the UI thread
            // and waits for it to finish.
            if (this.InvokeRequired)
            {
                this.Invoke(ProxyInputHandler, new object[] { employeeNumber });
            }
        }
        void cancelClick(object sender, EventArgs e)
        {
        }
		 private void TxtBoxChanged(object sender, EventArgs e)
        {
            // Apply is enabled only while the keypad holds text, so an empty value cannot be
            // submitted through Apply.
            if (k.TextBoxValue == "")
            {
                btnApply.Enabled = false;
            }
            else
            {
                btnApply.Enabled = true;
            }
            controller.ResetTimer();
        }
		private void Keypad_ButtonClick(object sender, EventArgs e)
        {
            log.Debug("Keypad_ButtonClick");
            if (!beingHandled)
            {
                beingHandled = true;
                // The duplicate check comes first, so a taken number is reported even when no
                // employee is selected.
                if (CheckIfNumberExists(k.TextBoxValue))
                {
                    lblConfirmDetails.Text = "Number already exists. Please try another number.";
                    lblConfirmDetails.ForeColor = System.Drawing.Color.Red;
                }
                else if (empGrid.CurrentRow == null)
                {
                    lblConfirmDetails.Text = "Please select an employee.";
                    lblConfirmDetails.ForeColor = System.Drawing.Color.Red;
                }
                else
                {
                    Guid empID = (Guid)empGrid["EmpID", empGrid.CurrentRow.Index].Value;
                    this.AddUserNumber(k.TextBoxValue, empID);
                    // Lets the UI repaint before DisplayMenu replaces this screen; clicks
                    // dispatched here are the reason for beingHandled.
                    Application.DoEvents();

                    // DisplayMenu is passed whether the current user has access to the AddNumber
                    // operation.
                    controller.DisplayMenu(controller.SecurityManager.HasAccessTo((int)LegacyOperations.AddNumber));
                }
                // Runs on every outcome, including a rejected or failed number, so the user must
                // type the number again.
                DisableButtons();
                k.ClearDisplay();
                beingHandled = false;
            }
            
            controller.ResetTimer();
        }
		 private void btnApply_Click(object sender, EventArgs e)
		{
            log.Debug("btnApply_Click");
            if (CheckIfNumberExists(k.TextBoxValue))
            {
                lblConfirmDetails.Text = "Number already exists. Please try another number.";
                lblConfirmDetails.ForeColor = System.Drawing.Color.Red;
            }
            else if (empGrid.CurrentRow == null)
            {
                lblConfirmDetails.Text = "Please select an employee.";
                lblConfirmDetails.ForeColor = System.Drawing.Color.Red;
            }
            else
            {
                Guid empID = (Guid)empGrid["EmpID", empGrid.CurrentRow.Index].Value;
                // Only success changes the label. On failure, the message box from AddUserNumber
                // is the only feedback, and the label keeps its previous text.
                if (this.AddUserNumber(k.TextBoxValue, empID))
                {
                    lblConfirmDetails.Text = "PIN Number added successfully!";
                    lblConfirmDetails.ForeColor = System.Drawing.Color.LimeGreen;
                }
                Application.DoEvents();
            }

            DisableButtons();
            k.ClearDisplay();
            k.btnOKEnabled(false);
            controller.ResetTimer();
		}
		 /// <summary>
		 /// Returns false instead of throwing, after logging the exception and showing a message
		 /// box. Callers therefore only decide whether to show the success text.
		 /// </summary>
		 private bool AddUserNumber(string number, Guid empID)
        {
            log.Debug("AddUserNumber");
            try
            {
                controller.AddEmployeeCard(empID, number);
                return true;
            }
            catch (Exception exception)
            {
                log.Error(exception.Message, exception);
                MessageBox.Show("Unable to add number. Please contact your Systems Administrator", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
		}
		 private Boolean CheckIfNumberExists(string number)
        {
            log.Debug("CheckIfNumberExists");
            return controller.EmployeeCardExists(number);
        }
        private void btnUpBlock_Click(object sender, EventArgs e)
        {
            ScrollGrid(-8);
        }
        private void btnDownBlock_Click(object sender, EventArgs e)
        {
            ScrollGrid(8);
        }
        private void btnDown_Click(object sender, EventArgs e)
        {
            ScrollGrid(1);
        }
        private void btnUp_Click(object sender, EventArgs e)
        {
            ScrollGrid(-1);
        }
        /// <summary>
        /// Moves the selection by offset rows and clamps it to the ends. With 20 rows and row 5
        /// selected, Page Up (-8) gives -3 and lands on row 0. From row 15, Page Down (+8) gives
        /// 23, which is at least 20, and lands on row 19.
        /// </summary>
        private void ScrollGrid(int offset)
        {
            controller.ResetTimer();
            if (empGrid.Rows.Count > 0)
            {
                int rowIndex = 0;
                if (empGrid.SelectedCells.Count > 0)
                {
                    // With full-row selection and MultiSelect off, all selected cells belong to
                    // one row, so the row index can be taken from any of them.
                    rowIndex = empGrid.SelectedCells[1].RowIndex;
                }
                int ubound = empGrid.RowCount;
                int lbound = 0;
                int newRowInd = rowIndex;
                newRowInd += offset;
                if (newRowInd <= lbound || newRowInd >= ubound)
                {
                    if (offset < 0)
                        newRowInd = lbound;
                    else
                        newRowInd = ubound - 1;
                }
                empGrid.Rows[rowIndex].Selected = false;
                empGrid.Rows[newRowInd].Selected = true;
                // Setting CurrentCell moves CurrentRow, which OK and Apply read. It also scrolls
                // the grid, which has no scroll bars of its own.
                empGrid.CurrentCell = empGrid.SelectedCells[1];
            }
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            log.Debug("btnCancel_Click");
            if (!beingHandled)
            {
                beingHandled = true;
                // beingHandled is not cleared here, so keypad OK presses on this screen are
                // ignored from then on.
                DisableButtons();
                controller.DisplayMenu(controller.SecurityManager.HasAccessTo((int)LegacyOperations.AddNumber));
            }
        }
        private void DisableButtons()
        {
            log.Debug("DisableButtons");
            // Apply is enabled again through TxtBoxChanged once the keypad holds text.
            k.btnOKEnabled(false);
            btnApply.Enabled = false;
        }
        public void AddRecord(String employeeNumber)
        {
            log.Debug("addRecord");
            txtHiddenKey.Text = employeeNumber;
            // Routing the value through the hidden multiline box keeps only its first line, so
            // "1234\r\n" from a reader reaches the keypad as "1234".
            k.TextBoxValue = txtHiddenKey.Lines[0];
        }

        protected override void Dispose(bool disposing)
        {
            // The reader is the kiosk's own and keeps running; only this screen's handler goes.
            if (disposing && proxyReader != null)
            {
                // A new delegate instance still removes the earlier subscription, because
                // delegates compare equal by target and method.
                proxyReader.OnEmployeeInput -= new EmployeeInputEvent(proxyReader_OnEmployeeInput);
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Apply starts disabled. The grid is read-only, selects one whole row at a time and has no
        /// scroll bars, so moving through the employees relies on the four scroll buttons.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle alternatingStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.lblConfirmDetails = new System.Windows.Forms.Label();
            this.Label5 = new System.Windows.Forms.Label();
            this.empGrid = new System.Windows.Forms.DataGridView();
            this.btnDownBlock = new System.Windows.Forms.Button();
            this.btnUpBlock = new System.Windows.Forms.Button();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.txtHiddenKey = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.empGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // lblConfirmDetails
            // 
            this.lblConfirmDetails.AutoSize = true;
            this.lblConfirmDetails.Font = new System.Drawing.Font("Tahoma", 12.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConfirmDetails.Location = new System.Drawing.Point(90, 19);
            this.lblConfirmDetails.Name = "lblConfirmDetails";
            this.lblConfirmDetails.Size = new System.Drawing.Size(516, 21);
            this.lblConfirmDetails.TabIndex = 55;
            this.lblConfirmDetails.Text = "Please select an employee, enter new number and click OK.";
            this.lblConfirmDetails.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // Label5
            // 
            this.Label5.AutoSize = true;
            this.Label5.Font = new System.Drawing.Font("Tahoma", 12.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label5.Location = new System.Drawing.Point(15, 45);
            this.Label5.Name = "Label5";
            this.Label5.Size = new System.Drawing.Size(717, 21);
            this.Label5.TabIndex = 56;
            this.Label5.Text = "If you wish to add more than one card, follow the same procedure and click Apply.";
            this.Label5.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // empGrid
            // 
            this.empGrid.AllowUserToAddRows = false;
            this.empGrid.AllowUserToDeleteRows = false;
            this.empGrid.AllowUserToResizeColumns = false;
            this.empGrid.AllowUserToResizeRows = false;
            alternatingStyle.BackColor = System.Drawing.SystemColors.ControlLight;
            alternatingStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            alternatingStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            alternatingStyle.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(110)))), ((int)(((byte)(146)))), ((int)(((byte)(249)))));
            alternatingStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.empGrid.AlternatingRowsDefaultCellStyle = alternatingStyle;
            this.empGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.empGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.empGrid.ColumnHeadersHeight = 25;
            this.empGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            defaultStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultStyle.BackColor = System.Drawing.SystemColors.Window;
            defaultStyle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            defaultStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            defaultStyle.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(110)))), ((int)(((byte)(146)))), ((int)(((byte)(249)))));
            defaultStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            defaultStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.empGrid.DefaultCellStyle = defaultStyle;
            this.empGrid.EnableHeadersVisualStyles = false;
            this.empGrid.GridColor = System.Drawing.Color.Gainsboro;
            this.empGrid.Location = new System.Drawing.Point(13, 69);
            this.empGrid.MultiSelect = false;
            this.empGrid.Name = "empGrid";
            this.empGrid.ReadOnly = true;
            rowHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            rowHeaderStyle.BackColor = System.Drawing.SystemColors.Control;
            rowHeaderStyle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            rowHeaderStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            rowHeaderStyle.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(110)))), ((int)(((byte)(146)))), ((int)(((byte)(249)))));
            rowHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            rowHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.empGrid.RowHeadersDefaultCellStyle = rowHeaderStyle;
            this.empGrid.RowHeadersWidth = 25;
            this.empGrid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.empGrid.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.empGrid.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(110)))), ((int)(((byte)(146)))), ((int)(((byte)(249)))));
            this.empGrid.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.empGrid.RowTemplate.Height = 35;
            this.empGrid.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.empGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.empGrid.Size = new System.Drawing.Size(343, 311);
            this.empGrid.TabIndex = 86;
            // 
            // btnDownBlock
            // 
            this.btnDownBlock.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnDownBlock.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDownBlock.ForeColor = System.Drawing.Color.Black;
            this.btnDownBlock.Location = new System.Drawing.Point(372, 319);
            this.btnDownBlock.Name = "btnDownBlock";
            this.btnDownBlock.Size = new System.Drawing.Size(57, 44);
            this.btnDownBlock.TabIndex = 90;
            this.btnDownBlock.Text = "Page Down";
            this.btnDownBlock.UseVisualStyleBackColor = false;
            this.btnDownBlock.Click += new System.EventHandler(this.btnDownBlock_Click);
            // 
            // btnUpBlock
            // 
            this.btnUpBlock.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnUpBlock.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUpBlock.ForeColor = System.Drawing.Color.Black;
            this.btnUpBlock.Location = new System.Drawing.Point(372, 86);
            this.btnUpBlock.Name = "btnUpBlock";
            this.btnUpBlock.Size = new System.Drawing.Size(57, 44);
            this.btnUpBlock.TabIndex = 89;
            this.btnUpBlock.Text = "Page Up";
            this.btnUpBlock.UseVisualStyleBackColor = false;
            this.btnUpBlock.Click += new System.EventHandler(this.btnUpBlock_Click);
            // 
            // btnUp
            // 
            this.btnUp.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnUp.Font = new System.Drawing.Font("Webdings", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btnUp.ForeColor = System.Drawing.Color.Black;
            this.btnUp.Location = new System.Drawing.Point(372, 172);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(57, 44);
            this.btnUp.TabIndex = 87;
            this.btnUp.Text = "5";
            this.btnUp.UseVisualStyleBackColor = false;
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            this.btnDown.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnDown.Font = new System.Drawing.Font("Webdings", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.btnDown.ForeColor = System.Drawing.Color.Black;
            this.btnDown.Location = new System.Drawing.Point(372, 232);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(57, 44);
            this.btnDown.TabIndex = 88;
            this.btnDown.Text = "6";
            this.btnDown.UseVisualStyleBackColor = false;
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // btnApply
            // 
            this.btnApply.BackColor = System.Drawing.Color.Gold;
            this.btnApply.Enabled = false;
            this.btnApply.Location = new System.Drawing.Point(697, 336);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(87, 43);
            this.btnApply.TabIndex = 91;
            this.btnApply.TabStop = false;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = false;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(0)))), ((int)(((byte)(22)))));
            this.btnCancel.Location = new System.Drawing.Point(477, 336);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(87, 43);
            this.btnCancel.TabIndex = 92;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // txtHiddenKey
            // 
            this.txtHiddenKey.AcceptsReturn = true;
            this.txtHiddenKey.Location = new System.Drawing.Point(552, 86);
            this.txtHiddenKey.MaxLength = 20;
            this.txtHiddenKey.Multiline = true;
            this.txtHiddenKey.Name = "txtHiddenKey";
            this.txtHiddenKey.PasswordChar = '*';
            this.txtHiddenKey.Size = new System.Drawing.Size(123, 20);
            this.txtHiddenKey.TabIndex = 105;
            this.txtHiddenKey.Visible = false;
            // 
            // AddNumber
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.txtHiddenKey);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnDownBlock);
            this.Controls.Add(this.btnUpBlock);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.empGrid);
            this.Controls.Add(this.Label5);
            this.Controls.Add(this.lblConfirmDetails);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "AddNumber";
            this.Size = new System.Drawing.Size(794, 397);
            this.Load += new System.EventHandler(this.AddNumber_Load);
            ((System.ComponentModel.ISupportInitialize)(this.empGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
	}

    /// <summary>
    /// Row type bound to empGrid. The grid builds its columns from these three properties, not from
    /// the public fields.
    /// </summary>
    internal class EmployeeList
    {
        public Guid empID;
        public string firstName;
        public string lastName;
        
        public Guid EmpID 
        { 
            get { return empID; } 
            set { empID = value; } 
        }
        public string FirstName
        {
            get { return firstName; }
            set { firstName = value; }
        }
        public string LastName
        {
            get { return lastName; }
            set { lastName = value; }
        }
    }
}
