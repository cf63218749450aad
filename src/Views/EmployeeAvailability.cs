/*
 * Shows an employee's leave and availability requests in a read-only FlexGrid and routes every
 * button to the kiosk controller. ReloadList first calls SetupGrid to empty the grid and re-add
 * its header, then passes this control to Controller.LoadLeaveRequests; rows are added through
 * AddLeaveRequest. Each row keeps its request in UserData, which the selection helpers read back
 * for cancelling and for the double-click detail box. After a cancel, leave or availability action
 * reports success, the list is rebuilt from scratch.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using log4net;
using C1.Win.C1FlexGrid;
using Workforce.CEdge.Core;
using Workforce.CEdge.Services;
using QuaveNo;

namespace QuaveNo.Views
{
    public partial class EmployeeAvailability : UserControl
    {
        #region Variables

        /// <summary>
        /// Grid column indices; the fifth column, approval date at index 4, has no constant and
        /// takes the remaining width through ExtendLastCol.
        /// </summary>
        private static readonly int FromColumn = 0;
        private static readonly int ToColumn = 1;
        private static readonly int StatusColumn = 2;
        private static readonly int RequestDateColumn = 3;
        /// <summary>
        /// Timed entries show day, month, year and 24-hour time with seconds; full-day leave shows
        /// the date alone.
        /// </summary>
        private static readonly string LeaveDateFormat = "dd/MM/yyyy HH:mm:ss";
        private static readonly string FullDayLeaveDateFormat = "dd/MM/yyyy";
        private static readonly ILog log = LogManager.GetLogger(typeof(EmployeeAvailability));

        /// <summary>
        /// Backing field for Controller, set once in the constructor.
        /// </summary>
        IKioskController ak;

        #endregion

        #region Constructor

        public EmployeeAvailability(IKioskController controller)
        {
            // The grid is built here rather than in InitializeComponent, so it is parented into
            // pnlGrid and configured by hand: no dragging, editing or sorting, whole-row
            // selection, and a double-click handler for request details.
            InitializeComponent();
            Controller = controller;

            grid = new C1FlexGrid();

            grid.Parent = pnlGrid;
            grid.BackColor = Color.FromKnownColor(KnownColor.Control);
            grid.Dock = DockStyle.Fill;
            grid.AllowDragging = AllowDraggingEnum.None;
            grid.AllowEditing = false;
            grid.AllowSorting = AllowSortingEnum.None;
            grid.SelectionMode = SelectionModeEnum.Row;
            grid.Font = new System.Drawing.Font("Tahoma", 9);
            grid.FocusRect = FocusRectEnum.None;
            grid.MouseDoubleClick += new MouseEventHandler(grid_MouseDoubleClick);
            // SetupGrid gives the empty grid its header row, column widths and status styles
            // before any request is added.
            SetupGrid();
        }
        #endregion

        #region Properties

        public IKioskController Controller
        {
            get { return ak; }
            private set { ak = value; }
        }

        #endregion

        # region Methods

        /// <summary>
        /// Appends one row per call, in the column order SetupGrid set up; nothing here sorts or
        /// removes rows.
        /// </summary>
        public void AddLeaveRequest(EmployeeLeaveRequest request)
        {
            string fromTimeFormat;
            string toTimeFormat = string.Empty;

            // Check if entire day of leave
            if (request.ToDateTime == DateTime.MinValue)
            {
                fromTimeFormat = request.FromDateTime.ToString(FullDayLeaveDateFormat);
            }
            else
            {
                fromTimeFormat = request.FromDateTime.ToString(LeaveDateFormat);
                toTimeFormat = request.ToDateTime.ToString(LeaveDateFormat);
            }

            // Values fill the five columns in order; an unset approval time becomes an empty cell
            // rather than a MinValue date.
            Row row = grid.AddItem(new object[] {
                fromTimeFormat,                                                          
                toTimeFormat,
                request.ApprovalStatus,                                           
                request.RequestedDateTime.ToString(LeaveDateFormat),                     
                (request.ApprovalDateTime == DateTime.MinValue ? string.Empty : request.ApprovalDateTime.ToString(LeaveDateFormat))
            });
            // Keeping the request on the row lets SelectedRequest map a grid row back to it.
            row.UserData = request;

            // Each of the four known statuses picks a style added in SetupGrid; any other status
            // leaves the row's style unchanged.
            if (request.ApprovalStatus == EmployeeLeaveRequestApprovalStatus.Requested) row.Style = grid.Styles["Normal"];
            else if (request.ApprovalStatus == EmployeeLeaveRequestApprovalStatus.Cancelled) row.Style = grid.Styles["Cancelled"];
            else if (request.ApprovalStatus == EmployeeLeaveRequestApprovalStatus.Approved) row.Style = grid.Styles["Approved"];
            else if (request.ApprovalStatus == EmployeeLeaveRequestApprovalStatus.Denied) row.Style = grid.Styles["Denied"];
        }

        #endregion

        # region Private Methods

        /// <summary>
        /// Resets the grid to a header row only, so calling it again, as ReloadList does, drops
        /// every request row.
        /// </summary>
        private void SetupGrid()
        {
            // Because FlexGrid's Rows.Clear method won't make Row.IsNode = false...
            grid.Rows.Count = 0;
            grid.AutoResize = false;
            // So the FlexGrid 'visually clears' it's header when you call "grid.Rows.Count = 0"
            grid.Cols.Count = 0;
            // Five columns match the five values each AddLeaveRequest row supplies.
            grid.Cols.Count = 5;
            grid.ScrollOptions = ScrollFlags.DelayedScroll;
            grid.ScrollBars = ScrollBars.Vertical;

            // The header is added as an ordinary row, then turned into the single fixed row, so
            // data rows start at index 1.
            grid.AddItem(new object[] { "From" , "To" , "Status" , "Requested Date" , "Approval Date" });
            grid.Rows.Fixed = 1;
            grid.Rows.DefaultSize = 30;
            // No fixed columns, so FromColumn is the first visible column.
            grid.Cols.Fixed = 0;
            grid.Cols[FromColumn].Width = 130;
            grid.Cols[ToColumn].Width = 130;
            grid.Cols[StatusColumn].Width = 100;
            grid.Cols[RequestDateColumn].Width = 130;

            // Extend last column to the end of the control to prevent too much whitespace
            grid.ExtendLastCol = true;

            // Add a 'normal' style
            CellStyle norm = grid.Styles.Add("Normal");
            
            // Add a 'approved' style
            CellStyle approved = grid.Styles.Add("Approved");
            approved.ForeColor = Color.LimeGreen;

            // Add a 'Denied' style
            CellStyle denied = grid.Styles.Add("Denied");
            denied.ForeColor = Color.Red;

            // Add a 'Cancelled' style
            CellStyle cancelled = grid.Styles.Add("Cancelled");
            // Cancelled rows keep the grid font but struck through; Normal has no changes, so
            // pending rows look like default cells.
            cancelled.Font = new Font(grid.Font, FontStyle.Strikeout);
        }

        /// <summary>
        /// Uses the current selection; a selected row index below Rows.Fixed gives null.
        /// </summary>
        private EmployeeLeaveRequest SelectedRequest()
        {
            return SelectedRequest(grid.RowSel);
        }

        private EmployeeLeaveRequest SelectedRequest(int row)
        {
            // Rows below Rows.Fixed are the header, so any index under 1, including a negative
            // one, yields null; the as cast also yields null if UserData holds something else.
            if (row >= grid.Rows.Fixed) return grid.Rows[row].UserData as EmployeeLeaveRequest;
            else return null;
        }

        private void ReloadList()
        {
            // The finally pairs every BeginInit with EndInit even if SetupGrid or the load throws.
            grid.BeginInit();
            try
            {
                SetupGrid();
                // Passes this control itself; AddLeaveRequest is the public way to put rows into
                // it.
                Controller.LoadLeaveRequests(this);
            }
            finally
            {
                grid.EndInit();
            }
        }
        #endregion

        # region Events

        private void btnOk_Click(object sender, EventArgs e)
        {
            Controller.DisplayActivitySelect();
        }

        private void btnCancelRequest_Click(object sender, EventArgs e)
        {
            EmployeeLeaveRequest request = SelectedRequest();
            if (request != null)
            {
                // Only requests still in the Requested state can be cancelled; others get a
                // warning, and nothing is reloaded unless the user confirms and CancelLeaveRequest
                // returns true.
                if (request.ApprovalStatus == EmployeeLeaveRequestApprovalStatus.Requested)
                {
                    if (MessageBox.Show("Are you sure you wish to cancel the selected request?", "Please confirm...", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        if (Controller.CancelLeaveRequest(request)) ReloadList();
                    }
                }
                else MessageBox.Show("It is only possible to cancel unapproved requests.", "Cannot Cancel Request", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // Runs whether or not a row was selected, confirmed or cancelled.
            Controller.ResetTimer();
        }

        private void btnLeaveRequest_Click(object sender, EventArgs e)
        {
            // ControlTimeout(true) and ControlTimeout(false) bracket the request call, the finally
            // making sure the second runs even if the call throws; the list reloads only when the
            // call returns true.
            Controller.ControlTimeout(true);
            try
            {
                if (Controller.AddLeaveRequest()) ReloadList();
            }
            finally
            {
                Controller.ControlTimeout(false);
            }
        }

        private void btnAvailabilityRequest_Click(object sender, EventArgs e)
        {
            // Same bracketing and reload-on-true pattern as btnLeaveRequest_Click.
            Controller.ControlTimeout(true);
            try
            {
                if (Controller.AddAvailabilityRequest()) ReloadList();
            }
            finally
            {
                Controller.ControlTimeout(false);
            }
        }

        private void grid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Controller.ControlTimeout(true);
            try
            {
                // Reads the row under the pointer rather than the selection, so double-clicking
                // the header gives null and no box appears.
                EmployeeLeaveRequest request = SelectedRequest(grid.MouseRow);
                if (request != null)
                {
                    string message = string.Empty;
                    string title = string.Empty;

                    // A status outside these four leaves title and message empty, yet the box
                    // below still appears.
                    switch (request.ApprovalStatus)
                    {
                        case EmployeeLeaveRequestApprovalStatus.Requested:
                            title = "Request Pending";
                            message = "Yet to be approved.";
                            break;

                        case EmployeeLeaveRequestApprovalStatus.Cancelled:
                            title = "Request Cancelled";
                            message = "Cancelled.";
                            break;

                        case EmployeeLeaveRequestApprovalStatus.Approved:
                            title = "Request Approved";
                            // Approved and Denied messages read Approver.UserName and
                            // ApprovalDateTime.
                            message = string.Format("Approved by {0} at {1}."
                                                , request.Approver.UserName
                                                , request.ApprovalDateTime.ToString(LeaveDateFormat));
                            break;

                        case EmployeeLeaveRequestApprovalStatus.Denied:
                            title = "Request Denied";
                            message = string.Format("Denied by {0} at {1}.\r\n"
                                                , request.Approver.UserName
                                                , request.ApprovalDateTime.ToString(LeaveDateFormat));
                            // Denied adds the reason on new lines, or a fixed note when
                            // DenialReason is null or empty.
                            if (string.IsNullOrEmpty(request.DenialReason)) message += "No reason given.";
                            else message += string.Format("Reason:\r\n{0}", request.DenialReason);
                            break;
                    }

                    // Show message box
                    MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            finally
            {
                Controller.ControlTimeout(false);
            }
        }
        #endregion

        private void EmployeeAvailability_Load(object sender, EventArgs e) {
            // A WorkType Id of 0 keeps the availability wording; any other value relabels
            // btnLeaveRequest, which still calls Controller.AddLeaveRequest either way.
            if (Controller.Employee.WorkType.Id == 0) {
                btnLeaveRequest.Text = "Edit Weekly Availability";
            } else {
                btnLeaveRequest.Text = "Add Leave Request";
            }
        }
        
    }
}
