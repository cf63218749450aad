/*
 * Implements a WinForms numeric keypad control. Each digit button appends its own label to a
 * masked text box, Clear empties the box, and OK and Cancel pass the press on to the host through
 * events. Any change to the text raises TxtChanged and enables OK, so every path that clears the
 * entry disables OK afterwards. The host reads or sets the entry through TextBoxValue, and can
 * switch masking, move OK, or enable and disable the controls as a group. InitializeComponent must
 * run before any other member, because it creates every control the other members use.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuaveNo.Views
{
    public class Keypad : UserControl
    {
        private Button btn1;
        private Button btn2;
        private Button btn3;
        private Button btn4;
        private Button btn5;
        private Button btn6;
        private Button btn7;
        private Button btn8;
        private Button btn9;
        private Button btnCancel;
        private Button btn0;
        private Button btnClear;
        private TextBox txtUserNumber;
        private Button btnOK;
        private TableLayoutPanel gridPanel;
        private IContainer components = null;

        /// <summary>
        /// Cancel only clears the entry and disables OK when at least one handler is subscribed
        /// here.
        /// </summary>
        public event EventHandler CancelBtn;
        public event EventHandler ButtonClick;
        public event EventHandler TxtChanged;

        public Keypad()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Assigning through this setter raises TextChanged like a key press does, so it also
        /// enables OK.
        /// </summary>
        public string TextBoxValue
        {
            get { return txtUserNumber.Text; }
            set { txtUserNumber.Text = value; }
        }

        /// <summary>
        /// Wired to the text box's TextChanged event and passes the keypad, not the text box, as
        /// sender. Clearing counts as a change too, so OK is enabled even when the entry becomes
        /// empty.
        /// </summary>
        private void OnTxtChanged(object sender, EventArgs e)
        {
            if (this.TxtChanged != null)
                this.TxtChanged(this, e);
            btnOK.Enabled = true;
        }

        /// <summary>
        /// Uses the same clear-then-disable order as OK. With no subscriber, the entry and OK are
        /// left as they were.
        /// </summary>
        private void OnCancelClick(EventArgs e)
        {
            if (this.CancelBtn != null)
            {
                this.CancelBtn(this, e);
                txtUserNumber.Text = string.Empty;
                btnOK.Enabled = false;
            }
        }

        private void OnButtonClicked(EventArgs e)
        {
            if (this.ButtonClick != null)
            {
                // The handler runs before the entry is cleared, so it can still read TextBoxValue.
                // Nothing happens when no ButtonClick handler is attached. The entry is cleared
                // before OK is disabled, because clearing raises TextChanged, which enables OK.
                this.ButtonClick(this, e);
                txtUserNumber.Text = "";
                btnOK.Enabled = false;
            }
        }

        /// <summary>
        /// The arguments come in the order left, top, height, width, so height comes before width.
        /// </summary>
        public void btnOKResize(int leftPos, int topPos, int height, int width)
        {
                btnOK.Left = leftPos;
                btnOK.Top = topPos;
                btnOK.Height = height;
                btnOK.Width = width;
        }

        /// <summary>
        /// '\0' turns masking off. InitializeComponent starts the box masked with '*'.
        /// </summary>
        public void btnOKPasswordChar(bool mask)
        {
            if (mask)
                txtUserNumber.PasswordChar = '*';
            else
                txtUserNumber.PasswordChar = '\0';
        }

        /// <summary>
        /// Only sets the current state. The next text change enables OK again, whatever was passed
        /// here.
        /// </summary>
        public void btnOKEnabled(bool b)
        {
            if (b)
                btnOK.Enabled = true;
            else
                btnOK.Enabled = false;
        }


        /// <summary>
        /// Appends with no length check, so the entry grows with each press. The change goes
        /// through OnTxtChanged, which enables OK.
        /// </summary>
        private void UpdateUserNumber(string strButton)
        {            
            txtUserNumber.Text = txtUserNumber.Text + strButton;            
        }

        private void btn1_Click(object sender, EventArgs e)
        {
            UpdateUserNumber(btn1.Text);
        }

        private void btn2_Click(object sender, EventArgs e)
        {
            UpdateUserNumber(btn2.Text);
        }

        private void btn3_Click(object sender, EventArgs e)
        {
            UpdateUserNumber(btn3.Text);
        }

        private void btn4_Click(object sender, EventArgs e)
        {
            UpdateUserNumber(btn4.Text);
        }

        private void btn5_Click(object sender, EventArgs e)
        {
            UpdateUserNumber(btn5.Text);
        }

        private void btn6_Click(object sender, EventArgs e)
        {
            UpdateUserNumber(btn6.Text);
        }

        private void btn7_Click(object sender, EventArgs e)
        {
            UpdateUserNumber(btn7.Text);
        }

        private void btn8_Click(object sender, EventArgs e)
        {
            UpdateUserNumber(btn8.Text);
        }

        private void btn9_Click(object sender, EventArgs e)
        {
            UpdateUserNumber(btn9.Text);
        }

        private void btn0_Click(object sender, EventArgs e)
        {
            UpdateUserNumber(btn0.Text);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {                               
            OnButtonClicked(e);
        }

        /// <summary>
        /// Clearing raises TextChanged, which enables OK, so OK is disabled after the clear.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            txtUserNumber.Text = "";
            btnOK.Enabled = false;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            OnCancelClick(e);
               
        }

        /// <summary>
        /// Unlike Clear, this does not disable OK. If the box had text, the TextChanged raised by
        /// clearing it leaves OK enabled on an empty entry.
        /// </summary>
        public void ClearDisplay()
        {
            txtUserNumber.Text = string.Empty;
            txtUserNumber.Focus();
        }

        /// <summary>
        /// With All false, Cancel keeps its current state and everything else is disabled.
        /// </summary>
        public void deactivateButtons(Boolean All)
        {
            btn1.Enabled = false;
            btn2.Enabled = false;
            btn3.Enabled = false;
            btn4.Enabled = false;
            btn5.Enabled = false;
            btn6.Enabled = false;
            btn7.Enabled = false;
            btn8.Enabled = false;
            btn9.Enabled = false;
            btn0.Enabled = false;
            btnClear.Enabled = false;
            btnOK.Enabled = false;
            txtUserNumber.Enabled = false;
            if(All)
                btnCancel.Enabled = false;
        }

        /// <summary>
        /// Enables OK even when the entry is empty.
        /// </summary>
        public void activateButtons(Boolean All)
        {
            btn1.Enabled = true;
            btn2.Enabled = true;
            btn3.Enabled = true;
            btn4.Enabled = true;
            btn5.Enabled = true;
            btn6.Enabled = true;
            btn7.Enabled = true;
            btn8.Enabled = true;
            btn9.Enabled = true;
            btn0.Enabled = true;
            btnClear.Enabled = true;
            btnOK.Enabled = true;
            txtUserNumber.Enabled = true;
            if (All)
                btnCancel.Enabled = true;            
        }

        private void Keypad_Load(object sender, EventArgs e)
        {            
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gives digit, Cancel and Clear buttons their common style and click handler. Because of
        /// Dock Fill, the button takes its size from its grid cell, so Location and Size are only
        /// starting values.
        /// </summary>
        private void SetupDigitButton(Button button, string name, string text, Point location, int tabIndex, EventHandler click)
        {
            button.BackColor = SystemColors.InactiveBorder;
            button.Dock = DockStyle.Fill;
            button.ForeColor = SystemColors.ControlText;
            button.Location = location;
            button.Name = name;
            button.Size = new Size(75, 43);
            button.TabIndex = tabIndex;
            button.TabStop = false;
            button.Text = text;
            button.UseVisualStyleBackColor = false;
            button.Click += click;
        }

        /// <summary>
        /// Columns alternate 2.5% gutters with 30% cells (4×2.5 + 3×30 = 100). The loop adds 12
        /// rows that alternate between 1.020408% spacers on even indexes and 15.30612% content rows
        /// on odd ones, and a last row of 2.040816% brings the total to about 100. Digits sit in
        /// columns 1, 3 and 5 on rows 3 to 9. The text box and OK span columns 2 to 4 on rows 1 and
        /// 11.
        /// </summary>
        private void InitializeComponent()
        {
            this.btn1 = new Button();
            this.btn2 = new Button();
            this.btn3 = new Button();
            this.btn4 = new Button();
            this.btn5 = new Button();
            this.btn6 = new Button();
            this.btn7 = new Button();
            this.btn8 = new Button();
            this.btn9 = new Button();
            this.btnCancel = new Button();
            this.btn0 = new Button();
            this.btnClear = new Button();
            this.txtUserNumber = new TextBox();
            this.btnOK = new Button();
            this.gridPanel = new TableLayoutPanel();
            this.gridPanel.SuspendLayout();
            this.SuspendLayout();

            SetupDigitButton(this.btn1, "btn1", "1", new Point(9, 58), 0, new EventHandler(this.btn1_Click));
            SetupDigitButton(this.btn2, "btn2", "2", new Point(96, 58), 1, new EventHandler(this.btn2_Click));
            SetupDigitButton(this.btn3, "btn3", "3", new Point(183, 58), 2, new EventHandler(this.btn3_Click));
            SetupDigitButton(this.btn4, "btn4", "4", new Point(9, 110), 3, new EventHandler(this.btn4_Click));
            SetupDigitButton(this.btn5, "btn5", "5", new Point(96, 110), 4, new EventHandler(this.btn5_Click));
            SetupDigitButton(this.btn6, "btn6", "6", new Point(183, 110), 5, new EventHandler(this.btn6_Click));
            SetupDigitButton(this.btn7, "btn7", "7", new Point(9, 162), 6, new EventHandler(this.btn7_Click));
            SetupDigitButton(this.btn8, "btn8", "8", new Point(96, 162), 7, new EventHandler(this.btn8_Click));
            SetupDigitButton(this.btn9, "btn9", "9", new Point(183, 162), 8, new EventHandler(this.btn9_Click));

            SetupDigitButton(this.btnCancel, "btnCancel", "Cancel", new Point(9, 214), 9, new EventHandler(this.btnCancel_Click));
            this.btnCancel.ForeColor = Color.FromArgb(236, 0, 22);

            SetupDigitButton(this.btn0, "btn0", "0", new Point(96, 214), 10, new EventHandler(this.btn0_Click));
            SetupDigitButton(this.btnClear, "btnClear", "Clear", new Point(183, 214), 11, new EventHandler(this.btnClear_Click));

            this.gridPanel.SetColumnSpan(this.txtUserNumber, 3);
            this.txtUserNumber.Dock = DockStyle.Fill;
            this.txtUserNumber.Font = new Font("Tahoma", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtUserNumber.Location = new Point(90, 6);
            this.txtUserNumber.Name = "txtUserNumber";
            this.txtUserNumber.PasswordChar = '*';
            this.txtUserNumber.Size = new Size(87, 33);
            this.txtUserNumber.TabIndex = 13;
            this.txtUserNumber.TabStop = false;
            this.txtUserNumber.TextAlign = HorizontalAlignment.Center;
            this.txtUserNumber.TextChanged += new EventHandler(this.OnTxtChanged);

            this.btnOK.BackColor = Color.LimeGreen;
            this.gridPanel.SetColumnSpan(this.btnOK, 3);
            this.btnOK.Dock = DockStyle.Fill;
            this.btnOK.Enabled = false;
            this.btnOK.Location = new Point(90, 266);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(87, 43);
            this.btnOK.TabIndex = 14;
            this.btnOK.TabStop = false;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.gridPanel.ColumnCount = 7;
            this.gridPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 2.5F));
            this.gridPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
            this.gridPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 2.5F));
            this.gridPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
            this.gridPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 2.5F));
            this.gridPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
            this.gridPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 2.5F));
            this.gridPanel.Controls.Add(this.btnOK, 2, 11);
            this.gridPanel.Controls.Add(this.btn1, 1, 3);
            this.gridPanel.Controls.Add(this.btn4, 1, 5);
            this.gridPanel.Controls.Add(this.btn3, 5, 3);
            this.gridPanel.Controls.Add(this.btn6, 5, 5);
            this.gridPanel.Controls.Add(this.btn9, 5, 7);
            this.gridPanel.Controls.Add(this.btnClear, 5, 9);
            this.gridPanel.Controls.Add(this.btn7, 1, 7);
            this.gridPanel.Controls.Add(this.btn0, 3, 9);
            this.gridPanel.Controls.Add(this.btn8, 3, 7);
            this.gridPanel.Controls.Add(this.btn5, 3, 5);
            this.gridPanel.Controls.Add(this.btn2, 3, 3);
            this.gridPanel.Controls.Add(this.btnCancel, 1, 9);
            this.gridPanel.Controls.Add(this.txtUserNumber, 2, 1);
            this.gridPanel.Dock = DockStyle.Fill;
            this.gridPanel.Location = new Point(0, 0);
            this.gridPanel.Name = "gridPanel";
            this.gridPanel.RowCount = 13;
            for (int row = 0; row < 12; row++)
            {
                if (row % 2 == 0)
                    this.gridPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 1.020408F));
                else
                    this.gridPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 15.30612F));
            }
            this.gridPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 2.040816F));
            this.gridPanel.Size = new Size(273, 325);
            this.gridPanel.TabIndex = 15;

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.gridPanel);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "Keypad";
            this.Size = new Size(273, 325);
            this.Load += new EventHandler(this.Keypad_Load);
            this.gridPanel.ResumeLayout(false);
            this.gridPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
