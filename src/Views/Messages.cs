using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using log4net;
using Workforce.CEdge.Core;

namespace QuaveNo.Views
{
    /// <summary>
    /// The employee's head-office messages. The controller fills the list through ShowMessages.
    /// </summary>
    public class Messages : UserControl
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Messages));
        private IKioskController controller;

        private Label lblTitle;
        private ListView lvMessages;
        private ColumnHeader colSubject;
        private ColumnHeader colRead;
        private TextBox txtBody;
        private TableLayoutPanel buttonPanel;
        private Button btnSkip;
        private Button btnMarkRead;
        private Button btnDone;

        public Messages(IKioskController controller)
        {
            log.Debug("Messages");
            if (controller == null)
                throw new ArgumentNullException("controller");
            InitializeComponent();
            this.controller = controller;
            controller.LoadMessages(this);
        }

        /// <summary>
        /// Lists the given messages, each with whether the employee has read it.
        /// </summary>
        public void ShowMessages(IEnumerable<EmployeeMessage> messages)
        {
            log.Debug("ShowMessages");
            lvMessages.Items.Clear();
            txtBody.Text = string.Empty;
            foreach (EmployeeMessage message in messages)
            {
                EmployeeMessageRecipient recipient = controller.RetrieveMessageRecipient(message);
                bool isRead = recipient != null && recipient.IsRead;
                ListViewItem item = new ListViewItem(new[] { message.Subject, isRead ? "Yes" : "No" });
                item.Tag = message;
                lvMessages.Items.Add(item);
            }
            btnMarkRead.Enabled = false;
        }

        private void lvMessages_SelectedIndexChanged(object sender, EventArgs e)
        {
            controller.ResetTimer();
            if (lvMessages.SelectedItems.Count == 0)
            {
                txtBody.Text = string.Empty;
                btnMarkRead.Enabled = false;
                return;
            }
            ListViewItem item = lvMessages.SelectedItems[0];
            txtBody.Text = ((EmployeeMessage)item.Tag).Body;
            btnMarkRead.Enabled = item.SubItems[1].Text == "No";
        }

        private void btnMarkRead_Click(object sender, EventArgs e)
        {
            log.Debug("btnMarkRead_Click");
            controller.ResetTimer();
            if (lvMessages.SelectedItems.Count == 0)
                return;
            ListViewItem item = lvMessages.SelectedItems[0];
            if (controller.ReadMessage((EmployeeMessage)item.Tag))
            {
                item.SubItems[1].Text = "Yes";
                btnMarkRead.Enabled = false;
            }
        }

        private void btnSkip_Click(object sender, EventArgs e)
        {
            log.Debug("btnSkip_Click");
            controller.ResetTimer();
            controller.SkipMessages();
            controller.DisplayMenu(controller.SecurityManager.HasAccessTo(216));
        }

        private void btnDone_Click(object sender, EventArgs e)
        {
            log.Debug("btnDone_Click");
            controller.ResetTimer();
            controller.DisplayMenu(controller.SecurityManager.HasAccessTo(216));
        }

        private void SetupButton(Button button, string name, string text, Color backColor, int column, EventHandler click)
        {
            button.BackColor = backColor;
            button.Dock = DockStyle.Fill;
            button.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            button.Margin = new Padding(10);
            button.Name = name;
            button.Text = text;
            button.UseVisualStyleBackColor = false;
            button.Click += click;
            this.buttonPanel.Controls.Add(button, column, 0);
        }

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.lvMessages = new ListView();
            this.colSubject = new ColumnHeader();
            this.colRead = new ColumnHeader();
            this.txtBody = new TextBox();
            this.buttonPanel = new TableLayoutPanel();
            this.btnSkip = new Button();
            this.btnMarkRead = new Button();
            this.btnDone = new Button();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();

            this.lblTitle.Dock = DockStyle.Top;
            this.lblTitle.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = SystemColors.WindowText;
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(794, 45);
            this.lblTitle.Text = "Select a message to read it...";
            this.lblTitle.TextAlign = ContentAlignment.MiddleCenter;

            this.colSubject.Text = "Subject";
            this.colSubject.Width = 600;
            this.colRead.Text = "Read";
            this.colRead.Width = 120;

            this.lvMessages.Columns.AddRange(new[] { this.colSubject, this.colRead });
            this.lvMessages.Dock = DockStyle.Top;
            this.lvMessages.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lvMessages.FullRowSelect = true;
            this.lvMessages.GridLines = true;
            this.lvMessages.HideSelection = false;
            this.lvMessages.MultiSelect = false;
            this.lvMessages.Name = "lvMessages";
            this.lvMessages.Size = new Size(794, 200);
            this.lvMessages.View = View.Details;
            this.lvMessages.SelectedIndexChanged += new EventHandler(this.lvMessages_SelectedIndexChanged);

            this.txtBody.BackColor = Color.White;
            this.txtBody.Dock = DockStyle.Fill;
            this.txtBody.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtBody.Multiline = true;
            this.txtBody.Name = "txtBody";
            this.txtBody.ReadOnly = true;
            this.txtBody.ScrollBars = ScrollBars.Vertical;

            this.buttonPanel.ColumnCount = 3;
            this.buttonPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.3F));
            this.buttonPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.3F));
            this.buttonPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.3F));
            this.buttonPanel.Dock = DockStyle.Bottom;
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.RowCount = 1;
            this.buttonPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.buttonPanel.Size = new Size(794, 90);
            SetupButton(this.btnSkip, "btnSkip", "Skip", Color.FromArgb(236, 0, 22), 0, new EventHandler(this.btnSkip_Click));
            SetupButton(this.btnMarkRead, "btnMarkRead", "Mark Read", Color.Gold, 1, new EventHandler(this.btnMarkRead_Click));
            this.btnMarkRead.Enabled = false;
            SetupButton(this.btnDone, "btnDone", "Done", Color.LimeGreen, 2, new EventHandler(this.btnDone_Click));

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.txtBody);
            this.Controls.Add(this.lvMessages);
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.lblTitle);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "Messages";
            this.Size = new Size(794, 535);
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
