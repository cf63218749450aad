/*
 * Shows one employee's scheduled or actual roster times for one week in a read-only modal grid.
 * Display stores the employee, week and mode, rebuilds the header and column visibility through
 * SetupGrid, asks the controller for roster summaries, and adds one row per summary before showing
 * the dialog. The actuals flag decides which columns are visible and how the start and end headers
 * read. The column index fields tie the header order to the order of each row's values. The up and
 * down buttons move the row selection, because the grid's own scrolling and editing are turned
 * off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Workforce.CEdge.Core;
using QuaveNo.Objects;
using log4net;
using C1.Win.C1FlexGrid;

namespace QuaveNo.Views
{
	public class RosterGridView : Form
	{
		private C1FlexGrid grid;
		/// <summary>
		/// When true, the break, length and approval columns are shown and Duty is hidden; when
		/// false, the reverse.
		/// </summary>
		private bool m_actuals; // otherwise its scheduled.
		private DateTime m_weekEnding;
		private Employee m_employee;
		private IKioskController mController;
		private Panel pnlButtons;
		internal Button btnPrint;
		internal Button btnCancel;
		private Panel pnlControl;
		internal Button btnUp;
		internal Button btnDown;
		internal Label lblCopyright;
		/// <summary>
		/// These indexes follow the order of the header array in SetupGrid and the value array in
		/// AddRosterDetail, so all three must change together.
		/// </summary>
		private static readonly int DayColumn = 0;
		private static readonly int AreaColumn = 1;
		private static readonly int StartColumn = 2;
		private static readonly int EndColumn = 3;
		private static readonly int DutyColumn = 4;
		private static readonly int Break1StartColumn = 5;
		private static readonly int Break1EndColumn = 6;
		private static readonly int Break2StartColumn = 7;
		private static readonly int Break2EndColumn = 8;
		private static readonly int BreakMinsColumn = 9;
		private static readonly int ShiftLengthColumn = 10;
		private static readonly int ApprovedColumn = 11;
		private Panel pnlMain;
		private IContainer components = null;

		public RosterGridView(IKioskController controller)
		{
			InitializeComponent();

			Icon = IconHandler.ExtractSmallIconFromLibrary(Application.ExecutablePath);
			// Replaces the label text set in InitializeComponent.
			lblCopyright.Text = Copyright.Current;
			mController = controller;

			// initial defaults.
			m_actuals = false;
			m_weekEnding = DateTime.MinValue;

			// setup grid
			grid = new C1FlexGrid();
			// The grid is built here rather than in InitializeComponent, and it fills pnlMain, the
			// space left beside the button strip and the up/down panel.
			grid.Parent = pnlMain;
			grid.Dock = DockStyle.Fill;
			// With dragging, editing, sorting, scrolling, scroll bars and auto-resize all off, the
			// selection moves only through the up and down buttons.
			grid.AllowDragging = AllowDraggingEnum.None;
			grid.AllowEditing = false;
			grid.AllowSorting = AllowSortingEnum.None;
			grid.SelectionMode = SelectionModeEnum.Row;
			grid.FocusRect = FocusRectEnum.None;
			grid.ScrollOptions = ScrollFlags.None;
			grid.ScrollBars = ScrollBars.None;
			grid.AutoResize = false;
		}

		public bool Display(Employee employee, DateTime weekEnding, bool isActuals)
		{
			// Either guard returns false without building the grid or showing the dialog, which
			// looks the same to a caller as a cancelled dialog.
			if(employee == null) return false;
			if(weekEnding == DateTime.MinValue) return false;

			// Set data variables.
			m_employee = employee;
			// Only the date part is kept, so the time of day never reaches the controller.
			m_weekEnding = weekEnding.Date;
			m_actuals = isActuals;

			if(m_actuals) this.Text = String.Format("Actual Times for {0} for W/E {1}", employee, weekEnding.ToString("dd/MM/yyyy"));
			else this.Text = String.Format("Scheduled Times for {0} for W/E {1}", employee, weekEnding.ToString("dd/MM/yyyy"));

			// The grid is rebuilt on every call because its headers and visible columns depend on
			// m_actuals.
			SetupGrid();

			// get details.
			IEnumerable<RosterDetailSummary> details = RetrieveRoster();

			// add each row.
			foreach(RosterDetailSummary detail in details)
			{
				AddRosterDetail(detail);
			}

			// Blocks until the form closes. Print carries DialogResult.OK, so only Print yields
			// true; Cancel or closing the window yields false.
			return (ShowDialog() == DialogResult.OK);
		}

		private void SetupGrid()
		{
			// cleanup
			grid.Rows.Count = 0;
			// Clearing rows and columns drops everything left by an earlier Display call before
			// the twelve columns are recreated.
			grid.Cols.Count = 0;

			// setup columns
			grid.Cols.Count = 12;

			// setup headers
			grid.AddItem(new object[] { "Day", "Area", m_actuals ? "Start" : "Start Time", m_actuals ? "Finish" : "End Time", "Duty", "Break 1\r\nStart", "Break 1\r\nEnd", "Break 2\r\nStart", "Break 2\r\nEnd", "Break\r\nMins", "Shift\r\nLength", "Approved" });
			// The header becomes fixed row 0, so data rows start at index 1, which the up and down
			// handlers rely on.
			grid.Rows.Fixed = 1;
			grid.Cols.Fixed = 0;

			grid.Rows.DefaultSize = 30;

			grid.Cols[DutyColumn].Width = 40;
			grid.Cols[Break1StartColumn].Width = 45;
			grid.Cols[Break1EndColumn].Width = 45;
			grid.Cols[Break2StartColumn].Width = 45;
			grid.Cols[Break2EndColumn].Width = 45;
			grid.Cols[BreakMinsColumn].Width = 40;
			grid.Cols[ShiftLengthColumn].Width = 40;
			grid.Cols[ApprovedColumn].Width = 40;

			// hide as applicable
			if(m_actuals)
			{
				// hide duty, show break columns
				grid.Cols[DutyColumn].Visible = false;
				grid.Cols[Break1StartColumn].Visible = true;
				grid.Cols[Break1EndColumn].Visible = true;
				grid.Cols[Break2StartColumn].Visible = true;
				grid.Cols[Break2EndColumn].Visible = true;
				grid.Cols[BreakMinsColumn].Visible = true;
				grid.Cols[ShiftLengthColumn].Visible = true;
				grid.Cols[ApprovedColumn].Visible = true;

				// More columns are visible in actuals mode, so Day, Area, Start and End are
				// narrower than in scheduled mode.
				grid.Cols[DayColumn].Width = 35;
				grid.Cols[AreaColumn].Width = 90;
				grid.Cols[StartColumn].Width = 40;
				grid.Cols[EndColumn].Width = 40;
			}
			else
			{
				// show duty, hide break columns
				grid.Cols[DutyColumn].Visible = true;
				grid.Cols[Break1StartColumn].Visible = false;
				grid.Cols[Break1EndColumn].Visible = false;
				grid.Cols[Break2StartColumn].Visible = false;
				grid.Cols[Break2EndColumn].Visible = false;
				grid.Cols[BreakMinsColumn].Visible = false;
				grid.Cols[ShiftLengthColumn].Visible = false;
				grid.Cols[ApprovedColumn].Visible = false;

				grid.Cols[DayColumn].Width = 40;
				grid.Cols[AreaColumn].Width = 130;
				grid.Cols[StartColumn].Width = 80;
				grid.Cols[EndColumn].Width = 80;
			}

			grid.ExtendLastCol = true;
		}

		private IEnumerable<RosterDetailSummary> RetrieveRoster()
		{
			// The second argument is true when scheduled times are shown and false for actuals.
			return mController.RetrieveEmployeeRosterSummary(m_weekEnding, !m_actuals);
		}

		private static string GetDateFormat(DateTime date)
		{
			// MinValue marks an unset time and becomes five spaces, the same length as an HH:mm
			// value such as 07:45.
			if(date != DateTime.MinValue)
			{
				return date.ToString("HH:mm");
			}
			return "     ";
		}

		private static String GetEndDateFormat(RosterDetailSummary detail)
		{
			if( detail.UntilRequired )
			{
				// When UntilRequired is set, Clock.End is not read and the cell shows this
				// five-character text instead.
				return "Req  ";
			}
			else
			{
				return GetDateFormat(detail.Clock.End);
			}
		}

		/// <summary>
		/// Example: ShiftLength 510 gives "8:30"; hours and minutes both come from ShiftLength. A
		/// length of zero or less shows "0:00".
		/// </summary>
		private static String GetShiftLength(RosterDetailSummary detail)
		{
			decimal computedMinutes = 0;
			string computedLength = "0";
			if(detail.ShiftLength > 0)
			{
				computedMinutes =  detail.ShiftLength % 60;	// Remove Hours
				computedLength = detail.ShiftLength / 60 +":"+ computedMinutes.ToString("00");
			}
			else{
				computedLength = "0:00";
			}
			
			return computedLength;
		}

		/// <summary>
		/// A Wednesday date gives "WED" in the day cell. The Break Mins cell is always empty, and
		/// columns hidden in the current mode still receive values.
		/// </summary>
		private void AddRosterDetail(RosterDetailSummary detail)
		{
			// add.
			Row row = grid.AddItem(new object[] {
				detail.RosterDetailDate.DayOfWeek.ToString().ToUpperInvariant().Substring(0,3),
				detail.Area,
				GetDateFormat(detail.Clock.Start),
				GetEndDateFormat(detail),
				detail.Duty,
				GetDateFormat(detail.Break1.Start),
				GetDateFormat(detail.Break1.End),
				GetDateFormat(detail.Break2.Start),
				GetDateFormat(detail.Break2.End),
				string.Empty,
				GetShiftLength(detail),
				detail.IsApproved ? "Yes" : "No"
			});
			// The row keeps its source summary, so it can be mapped back to its detail.
			row.UserData = detail;
		}

		private void btnUp_Click(object sender, EventArgs e)
		{
			// Each press calls ResetTimer first, even when the selection cannot move.
			mController.ResetTimer();

			int row = grid.RowSel;
			// With Rows.Fixed at 1, row 1 cannot move up onto the header, and a selection outside
			// the rows is ignored.
			if( row > grid.Rows.Fixed && row < grid.Rows.Count )
			{
				grid.Select(row - 1, 0);
			}
		}

		private void btnDown_Click(object sender, EventArgs e)
		{
			mController.ResetTimer();

			int row = grid.RowSel;
			// With three data rows, Rows.Count is 4, so rows 1 and 2 can move down and row 3
			// stays.
			if( row >= grid.Rows.Fixed && row < grid.Rows.Count - 1 )
			{
				grid.Select(row + 1, 0);
			}
		}

		/// <summary>
		/// The handler has no body; the dialog closes with OK through the button's DialogResult.
		/// </summary>
		private void btnPrint_Click(object sender, EventArgs e)
		{
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.pnlButtons = new Panel();
			this.btnPrint = new Button();
			this.btnCancel = new Button();
			this.lblCopyright = new Label();
			this.pnlControl = new Panel();
			this.btnUp = new Button();
			this.btnDown = new Button();
			this.pnlMain = new Panel();
			this.pnlButtons.SuspendLayout();
			this.pnlControl.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlButtons
			// 
			this.pnlButtons.BackColor = Color.FromArgb(0, 102, 209);
			this.pnlButtons.Controls.Add(this.btnPrint);
			this.pnlButtons.Controls.Add(this.btnCancel);
			this.pnlButtons.Controls.Add(this.lblCopyright);
			this.pnlButtons.Dock = DockStyle.Bottom;
			this.pnlButtons.Location = new Point(0, 444);
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Size = new Size(684, 70);
			this.pnlButtons.TabIndex = 2;
			// 
			// btnPrint
			// 
			this.btnPrint.BackColor = Color.LimeGreen;
			this.btnPrint.DialogResult = DialogResult.OK;
			this.btnPrint.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.btnPrint.ForeColor = SystemColors.ControlText;
			this.btnPrint.Location = new Point(12, 13);
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.Size = new Size(100, 45);
			this.btnPrint.TabIndex = 81;
			this.btnPrint.Text = "Print";
			this.btnPrint.UseVisualStyleBackColor = false;
			this.btnPrint.Click += new EventHandler(this.btnPrint_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnCancel.BackColor = Color.FromArgb(236, 0, 22);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.btnCancel.ForeColor = SystemColors.ControlText;
			this.btnCancel.Location = new Point(572, 12);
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
			this.lblCopyright.Location = new Point(207, 29);
			this.lblCopyright.Name = "lblCopyright";
			this.lblCopyright.Size = new Size(262, 12);
			this.lblCopyright.TabIndex = 44;
			this.lblCopyright.Text = "Copyright 2009 Sample Software Pty Ltd. All rights reserved.";
			this.lblCopyright.TextAlign = ContentAlignment.TopCenter;
			// 
			// pnlControl
			// 
			this.pnlControl.Controls.Add(this.btnUp);
			this.pnlControl.Controls.Add(this.btnDown);
			this.pnlControl.Dock = DockStyle.Right;
			this.pnlControl.Location = new Point(552, 0);
			this.pnlControl.Name = "pnlControl";
			this.pnlControl.Size = new Size(132, 444);
			this.pnlControl.TabIndex = 3;
			// 
			// btnUp
			// 
			this.btnUp.BackColor = SystemColors.ActiveBorder;
			this.btnUp.Font = new Font("Webdings", 15.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(2)));
			this.btnUp.ForeColor = Color.Black;
			this.btnUp.Location = new Point(38, 73);
			this.btnUp.Name = "btnUp";
			this.btnUp.Size = new Size(57, 44);
			this.btnUp.TabIndex = 94;
			this.btnUp.Text = "5";
			this.btnUp.UseVisualStyleBackColor = false;
			this.btnUp.Click += new EventHandler(this.btnUp_Click);
			// 
			// btnDown
			// 
			this.btnDown.BackColor = SystemColors.ActiveBorder;
			this.btnDown.Font = new Font("Webdings", 15.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(2)));
			this.btnDown.ForeColor = Color.Black;
			this.btnDown.Location = new Point(38, 287);
			this.btnDown.Name = "btnDown";
			this.btnDown.Size = new Size(57, 44);
			this.btnDown.TabIndex = 95;
			this.btnDown.Text = "6";
			this.btnDown.UseVisualStyleBackColor = false;
			this.btnDown.Click += new EventHandler(this.btnDown_Click);
			// 
			// pnlMain
			// 
			this.pnlMain.Dock = DockStyle.Fill;
			this.pnlMain.Location = new Point(0, 0);
			this.pnlMain.Name = "pnlMain";
			this.pnlMain.Size = new Size(552, 444);
			this.pnlMain.TabIndex = 4;
			// 
			// RosterGridView
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(684, 514);
			this.Controls.Add(this.pnlMain);
			this.Controls.Add(this.pnlControl);
			this.Controls.Add(this.pnlButtons);
			this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.Name = "RosterGridView";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Print Schedules";
			this.pnlButtons.ResumeLayout(false);
			this.pnlButtons.PerformLayout();
			this.pnlControl.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
