/*
 * Shows a kiosk screen for enrolling and removing fingerprints, with a grid of employees from the
 * controller and a fingerprint enrollment control filling the right-hand panel. Picking a row by
 * touch or with the four step buttons loads that employee's enrolled-finger mask from the
 * controller and rebuilds the enrollment control with it. The control's enroll and delete events
 * go straight to the controller for the employee in m_selectedEmployeeId, so the grid selection
 * decides whose fingerprints change. The controller's timeout is enabled on construction and
 * disabled when the screen loses focus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DPCtlUruNet;
using DPUruNet;
using log4net;
using Workforce.CEdge.Core;

namespace QuaveNo.Views
{
  public partial class AddFP : UserControl
  {
    private static readonly ILog log = LogManager.GetLogger(typeof(AddFP));

    /// <summary>
    /// Not reused: SetEnrolledMask disposes it and SetupEnrollmentDevice builds a new one each time
    /// an employee is displayed.
    /// </summary>
    private EnrollmentControl enrollmentControll;
    private IKioskController mController;
    /// <summary>
    /// Row the step buttons move to; it is re-read from CurrentRow at the start of each click.
    /// </summary>
    private int gridRowPos;
    /// <summary>
    /// Employee count, set on load; the down buttons clamp to maxRows - 1, the last row.
    /// </summary>
    private int maxRows;
    /// <summary>
    /// Employee whose fingerprints the enroll and delete handlers change; set whenever a row is
    /// displayed.
    /// </summary>
    private Guid m_selectedEmployeeId;

    public AddFP(IKioskController controller)
    {
      log.Debug("AddFP");
      InitializeComponent();
      SetupEnrollmentDevice();
      mController = controller;
      // Paired with AddFP_Leave, which passes false.
      controller.ControlTimeout(true);
    }

    private void AddFP_Load(object sender, EventArgs e)
    {
      log.Debug("AddFP_Load");
      var employees = mController.RetrieveEmployeeList(mController.Employee);

      var empList = new List<EmployeeList>();
      foreach (var item in employees)
      {
        var emp = new EmployeeList { EmpID = item.Id, FirstName = item.FirstName, LastName = item.LastName };
        empList.Add(emp);
      }
      maxRows = employees.Count();
      empGrid.DataSource = empList;
      // Columns are addressed by position; the first holds the employee Id, hidden here but still
      // read back by the name "EmpID".
      empGrid.Columns[0].Visible = false;
      empGrid.Columns[1].Width = 132;
      empGrid.Columns[1].HeaderText = "First Name";
      empGrid.Columns[2].Width = 132;
      empGrid.Columns[2].HeaderText = "Last Name";

      // With no employees there is no row to show, so the enrollment control built in the
      // constructor stays without a mask.
      if (empList.Count != 0)
      {
        DisplaySelectedEmployeeFingerprint(0);
      }
    }

    /// <summary>
    /// Disposes the current enrollment control and builds a fresh one in panel2, then applies the
    /// mask of already enrolled fingers; layout is suspended so the swap is laid out once, and
    /// resumed in finally even if the rebuild throws.
    /// </summary>
    private void SetEnrolledMask(int mask)
    {
      SuspendLayout();
      panel2.SuspendLayout();
      try
      {
        enrollmentControll.Dispose();
        SetupEnrollmentDevice();
        enrollmentControll.EnrolledFingerMask = mask;
        enrollmentControll.Refresh();
      }
      finally
      {
        panel2.ResumeLayout();
        ResumeLayout();
      }
    }

    /// <summary>
    /// Reads the Id from the grid's current row, which the step buttons and a mouse click leave on
    /// the shown employee.
    /// </summary>
    private void DisplaySelectedEmployeeFingerprint()
    {
      m_selectedEmployeeId = (Guid)empGrid["EmpID", empGrid.CurrentRow.Index].Value;
      int mask = mController.RetrieveEnrolledFingerMask(m_selectedEmployeeId);
      SetEnrolledMask(mask);
    }

    private void DisplaySelectedEmployeeFingerprint(int index)
    {
      m_selectedEmployeeId = (Guid)empGrid["EmpID", index].Value;
      int mask = mController.RetrieveEnrolledFingerMask(m_selectedEmployeeId);
      SetEnrolledMask(mask);
    }

    private void btnUpBlock_Click(object sender, EventArgs e)
    {
      // Makes a cell of the selected row current so CurrentRow follows the highlighted row before
      // stepping.
      empGrid.CurrentCell = empGrid.SelectedCells[1];
      gridRowPos = empGrid.CurrentRow.Index;
      // Steps eight rows up, stopping at the first row: from row 12 it goes to 4; from row 5, 5 -
      // 8 = -3 fails the test and it goes to 0.
      if (gridRowPos - 8 > 0)
      {
        empGrid.Rows[empGrid.CurrentRow.Index].Selected = false;
        gridRowPos = empGrid.CurrentRow.Index - 8;
        empGrid.Rows[gridRowPos].Selected = true;
        empGrid.CurrentCell = empGrid.SelectedCells[1];
      }
      else
      {
        gridRowPos = 0;
        empGrid.Rows[empGrid.CurrentRow.Index].Selected = false;
        empGrid.Rows[gridRowPos].Selected = true;
        empGrid.CurrentCell = empGrid.SelectedCells[1];
      }
      DisplaySelectedEmployeeFingerprint();
      mController.ResetTimer();
    }

    private void btnDownBlock_Click(object sender, EventArgs e)
    {
      empGrid.CurrentCell = empGrid.SelectedCells[1];
      gridRowPos = empGrid.CurrentRow.Index;
      // Steps eight rows down, stopping at the last row: with 20 rows, row 5 goes to 13; row 15
      // gives 23, not below 19, so it goes to 19.
      if (gridRowPos + 8 < maxRows - 1)
      {
        empGrid.Rows[empGrid.CurrentRow.Index].Selected = false;
        gridRowPos = empGrid.CurrentRow.Index + 8;
        empGrid.Rows[gridRowPos].Selected = true;
        empGrid.CurrentCell = empGrid.SelectedCells[1];
      }
      else
      {
        gridRowPos = maxRows - 1;
        empGrid.Rows[empGrid.CurrentRow.Index].Selected = false;
        empGrid.Rows[gridRowPos].Selected = true;
        empGrid.CurrentCell = empGrid.SelectedCells[1];
      }
      DisplaySelectedEmployeeFingerprint();
      mController.ResetTimer();
    }

    private void btnDown_Click(object sender, EventArgs e)
    {
      empGrid.CurrentCell = empGrid.SelectedCells[1];
      gridRowPos = empGrid.CurrentRow.Index;
      // With 20 rows, row 17 moves to 18; at row 18, 19 is not below 19, so the else branch sets
      // 19, the same row.
      if (gridRowPos + 1 < maxRows - 1)
      {
        empGrid.Rows[empGrid.CurrentRow.Index].Selected = false;
        gridRowPos = empGrid.CurrentRow.Index + 1;
        empGrid.Rows[gridRowPos].Selected = true;
        empGrid.CurrentCell = empGrid.SelectedCells[1];
      }
      else
      {
        gridRowPos = maxRows - 1;
        empGrid.Rows[empGrid.CurrentRow.Index].Selected = false;
        empGrid.Rows[gridRowPos].Selected = true;
        empGrid.CurrentCell = empGrid.SelectedCells[1];
      }
      DisplaySelectedEmployeeFingerprint();
      mController.ResetTimer();
    }

    private void btnUp_Click(object sender, EventArgs e)
    {
      empGrid.CurrentCell = empGrid.SelectedCells[1];
      gridRowPos = empGrid.CurrentRow.Index;
      // From row 1, 0 is not above 0, so the else branch sets row 0, the same row the step would
      // reach.
      if (gridRowPos - 1 > 0)
      {
        empGrid.Rows[empGrid.CurrentRow.Index].Selected = false;
        gridRowPos = empGrid.CurrentRow.Index - 1;
        empGrid.Rows[gridRowPos].Selected = true;
        empGrid.CurrentCell = empGrid.SelectedCells[1];
      }
      else
      {
        gridRowPos = 0;
        empGrid.Rows[empGrid.CurrentRow.Index].Selected = false;
        empGrid.Rows[gridRowPos].Selected = true;
        empGrid.CurrentCell = empGrid.SelectedCells[1];
      }
      DisplaySelectedEmployeeFingerprint();
      mController.ResetTimer();
    }
    
    private void btnCancel_Click(object sender, EventArgs e)
    {
      log.Debug("btnCancel_Click");
      mController.DisplayMenu(mController.SecurityManager.HasAccessTo(216));
    }

    /// <summary>
    /// Enrollments and deletions have already gone to the controller through the event handlers, so
    /// OK, like Cancel, just returns to the menu.
    /// </summary>
    private void btnOK_Click(object sender, EventArgs e)
    {
      log.Debug("btnOK_Click");
      mController.DisplayMenu(mController.SecurityManager.HasAccessTo(216));
    }

    private void empGrid_MouseUp(object sender, MouseEventArgs e)
    {
      // An empty list has no current row to show.
      if (empGrid.CurrentRow != null) DisplaySelectedEmployeeFingerprint();
    }

    private void enrollmentControll_OnEnroll(EnrollmentControl enrollmentControl,
        DataResult<Fmd> enrollmentResult, int fingerPosition)
    {
      log.Debug("enrollmentControl_OnEnroll");
      if (enrollmentResult.ResultCode == Constants.ResultCode.DP_SUCCESS)
      {
        var fingerprint = new Fingerprint();
        // The control's finger positions start at 0; stored finger ids are one higher.
        fingerprint.FingerId = fingerPosition + 1;
        fingerprint.Features = enrollmentResult.Data.Bytes;
        mController.AddFingerprint(m_selectedEmployeeId, fingerprint);

      }
    }

    private void SetupEnrollmentDevice()
    {
      // Uses the first attached reader; with none, FirstOrDefault gives null, which is passed on
      // to the control as it is.
      ReaderCollection mReaderCollection = ReaderCollection.GetReaders();
      DPUruNet.Reader mReader = mReaderCollection.FirstOrDefault();
      enrollmentControll = new EnrollmentControl(mReader, Constants.CapturePriority.DP_PRIORITY_COOPERATIVE);
      enrollmentControll.Parent = panel2;
      enrollmentControll.Dock = DockStyle.Fill;
      enrollmentControll.FormatEnrollmentFmd = Constants.Formats.Fmd.ISO;
      enrollmentControll.OnEnroll += new EnrollmentControl.FinishEnrollment(enrollmentControll_OnEnroll);
      // Subscribe to the delete enrollment-finger event.
      enrollmentControll.OnDelete += new EnrollmentControl.DeleteEnrollment(enrollmentControll_OnDelete);
    }

    private void enrollmentControll_OnDelete(EnrollmentControl enrollmentControl,
        Constants.ResultCode result, int fingerPosition)
    {
      log.Debug("enrollmentControl_OnDelete");
      if (result == Constants.ResultCode.DP_SUCCESS)
      {
        // Uses the same +1 offset as enrollment, so the id removed matches the one stored.
        mController.DeleteFingerprint(m_selectedEmployeeId, fingerPosition + 1);
      }
    }

    private void AddFP_Leave(object sender, EventArgs e)
    {
      // Turns off the timeout that the constructor turned on.
      mController.ControlTimeout(false);
    }

    private void button1_Click(object sender, EventArgs e)
    {

    }

  }
}
