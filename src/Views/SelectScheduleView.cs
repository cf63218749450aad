/*
 * A modal picker that lists the roster week-ending dates supplied by the controller in a
 * one-column, read-only grid and returns the date the user chooses. Display fills the grid and
 * shows the form. Clicking Preview, or double-clicking a row, stores that row's date and closes
 * the form with OK. DateTime.MinValue means "nothing chosen": Display returns it on cancel, and it
 * is used to ignore clicks on the header row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QuaveNo.Objects;
using C1.Win.C1FlexGrid;

namespace QuaveNo.Views
{
    public class SelectScheduleView : Form
    {
        #region Private Fields

        private C1FlexGrid grid;
        /// <summary>
        /// Set only by Print, so it stays MinValue unless a date row was chosen.
        /// </summary>
        private DateTime m_weekEnding;
        private IKioskController mController;

        private Panel pnlGrid;
        private Panel pnlButtons;
        internal Label lblCopyright;
        internal Button btnPrint;
        internal Button btnCancel;
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Constructor

        public SelectScheduleView(IKioskController controller)
        {
            InitializeComponent();
            Icon = IconHandler.ExtractSmallIconFromLibrary(Application.ExecutablePath);

            mController = controller;
            lblCopyright.Text = Copyright.Current;

            m_weekEnding = DateTime.MinValue;

            grid = new C1FlexGrid();
            grid.Parent = pnlGrid;
            grid.Dock = DockStyle.Fill;
            grid.AllowDragging = AllowDraggingEnum.None;
            grid.AllowEditing = false;
            grid.AllowSorting = AllowSortingEnum.None;
            grid.SelectionMode = SelectionModeEnum.Row;
            grid.FocusRect = FocusRectEnum.None;
            grid.ScrollOptions = ScrollFlags.None;
            grid.ScrollBars = ScrollBars.None;
            grid.AutoResize = false;
            grid.MouseDoubleClick += new MouseEventHandler(grid_MouseDoubleClick);

            SetupGrid();
        }

        #endregion

        #region Public methods

        public DateTime Display()
        {
            // Rows are appended under the header that SetupGrid created in the constructor.
            IEnumerable<DateTime> weekEndings = RetrieveRosterDates();
            
            foreach (DateTime date in weekEndings)
                AddWeekEndingDate(date);
            
            grid.Select(0, 0);

            // Only Print sets OK; the Cancel button and Esc (the form's CancelButton) close the
            // form with Cancel.
            if (ShowDialog() == DialogResult.OK)
                return m_weekEnding;
            else
                return DateTime.MinValue;
        }

        #endregion

        #region Private methods

        private IEnumerable<DateTime> RetrieveRosterDates()
        {
            return mController.RetrieveEmployeeRosterDates();
        }

        private void AddWeekEndingDate(DateTime weekEnding)
        {
            // Shows the day as two digits, then the full month name and a four-digit year.
            Row row = grid.AddItem(new object[] { weekEnding.ToString("dd MMMM yyyy") });
            // The date, with its time removed, is kept in UserData and cast back when a row is
            // chosen, so the shown text is never parsed.
            row.UserData = weekEnding.Date;
        }

        private void SetupGrid()
        {
            // Clearing both counts first drops any earlier layout before the single column is set.
            grid.Rows.Count = 0;
            grid.Cols.Count = 0;

            grid.Cols.Count = 1;

            // Adds the caption as row 0, and setting Rows.Fixed to 1 then makes it the header, so
            // date rows start at index 1.
            grid.AddItem("Week Ending");
            
            grid.Rows.Fixed = 1;
            grid.Cols.Fixed = 0;

            grid.Rows.DefaultSize = 30;

            grid.ExtendLastCol = true;
        }

        private DateTime SelectedWeekEndingDate()
        {
            return SelectedWeekEndingDate(grid.RowSel);
        }

        private DateTime SelectedWeekEndingDate(int row)
        {
            // Any index below Rows.Fixed, such as the header or a negative index, gives MinValue,
            // which the callers ignore.
            if (row >= grid.Rows.Fixed)
                return (DateTime)grid.Rows[row].UserData;
            else
                return DateTime.MinValue;
        }

        private void Print(DateTime weekEnding)
        {
            // The date is stored before DialogResult is set, because setting DialogResult closes
            // the modal form.
            m_weekEnding = weekEnding;
            DialogResult = DialogResult.OK;
        }

        #endregion

        #region Event handlers

        private void btnPrint_Click(object sender, EventArgs e)
        {
            DateTime weekEnding = SelectedWeekEndingDate();
            if (weekEnding != DateTime.MinValue)
                Print(weekEnding);
        }

        private void grid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Uses the row under the pointer rather than the selected row.
            DateTime weekEnding = SelectedWeekEndingDate(grid.MouseRow);
            if (weekEnding != DateTime.MinValue)
                Print(weekEnding);
        }

        #endregion

        #region Designer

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
            this.pnlGrid = new Panel();
            this.pnlButtons = new Panel();
            this.btnPrint = new Button();
            this.btnCancel = new Button();
            this.lblCopyright = new Label();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlGrid
            // 
            this.pnlGrid.Dock = DockStyle.Fill;
            this.pnlGrid.Location = new Point(0, 0);
            this.pnlGrid.Name = "pnlGrid";
            this.pnlGrid.Size = new Size(584, 364);
            this.pnlGrid.TabIndex = 0;
            // 
            // pnlButtons
            // 
            this.pnlButtons.BackColor = Color.FromArgb(0, 102, 209);
            this.pnlButtons.Controls.Add(this.btnPrint);
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Controls.Add(this.lblCopyright);
            this.pnlButtons.Dock = DockStyle.Bottom;
            this.pnlButtons.Location = new Point(0, 294);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new Size(584, 70);
            this.pnlButtons.TabIndex = 1;
            // 
            // btnPrint
            // 
            this.btnPrint.BackColor = Color.LimeGreen;
            this.btnPrint.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnPrint.ForeColor = SystemColors.ControlText;
            this.btnPrint.Location = new Point(12, 13);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new Size(100, 45);
            this.btnPrint.TabIndex = 81;
            this.btnPrint.Text = "Preview";
            this.btnPrint.UseVisualStyleBackColor = false;
            this.btnPrint.Click += new EventHandler(this.btnPrint_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnCancel.BackColor = Color.FromArgb(236, 0, 22);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.ForeColor = SystemColors.ControlText;
            this.btnCancel.Location = new Point(472, 12);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(100, 45);
            this.btnCancel.TabIndex = 80;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            // 
            // lblCopyright
            // 
            this.lblCopyright.AutoSize = true;
            this.lblCopyright.Font = new Font("Tahoma", 7.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblCopyright.ForeColor = SystemColors.ActiveCaptionText;
            this.lblCopyright.Location = new Point(161, 29);
            this.lblCopyright.Name = "lblCopyright";
            this.lblCopyright.Size = new Size(262, 12);
            this.lblCopyright.TabIndex = 44;
            this.lblCopyright.Text = "Copyright 2009 Northwind Systems Pty Ltd. All rights reserved.";
            this.lblCopyright.TextAlign = ContentAlignment.TopCenter;
            // 
            // SelectScheduleView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(584, 364);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.pnlGrid);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "SelectScheduleView";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Select Schedule";
            this.pnlButtons.ResumeLayout(false);
            this.pnlButtons.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
