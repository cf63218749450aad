/*
 * Builds a plain-text weekly schedule of an employee's shifts, in a narrow or a wide layout. It
 * follows the same steps as ActualsReport, but passes true to RetrieveEmployeeRosterSummary. Each
 * shift row shows the day, area, start and end, or "req". A duty line follows when there is a
 * duty, then a blank line. The header is put in front only when at least one row was written, and
 * is computed once in the constructor.
 */
namespace QuaveNo.Reports
{
  using QuaveNo;
  using System;
  using System.Collections.Generic;
  using System.Text;
  using Workforce.CEdge.Core;
  using System.Runtime.Versioning;

  public class SchedulesReport
  {
    private Employee m_employee;
    private Guid m_groupId;
    private DateTime m_weekEnding;
    private string m_report;
    private bool smallWidth;
    private IKioskController mController;

    public SchedulesReport(IKioskController controller, Employee employee, DateTime weekEnding, Guid groupId, bool isSmallWidth)
    {
      this.m_employee = employee;
      this.m_weekEnding = weekEnding;
      this.m_groupId = groupId;
      this.smallWidth = isSmallWidth;
      this.mController = controller;
      this.Report = RetrieveSchedule();
    }

    public string Report
    {
      get { return this.m_report; }
      set { this.m_report = value; }
    }

    private string RetrieveSchedule()
    {
      StringBuilder sbData = new StringBuilder();
      IEnumerable<RosterDetailSummary> rosterDetailList = mController.RetrieveEmployeeRosterSummary(this.m_weekEnding.Date, true);

      foreach (RosterDetailSummary detail in rosterDetailList)
      {
        // Shifts whose Clock.Start is DateTime.MinValue are skipped, as in the actuals report.
        if (detail.Clock.Start != DateTime.MinValue)
        {
          // A shift without a duty prints no duty line.
          string duty = detail.Duty ?? string.Empty;
          string contract = detail.Area;

          if (smallWidth)
          {
            // In the narrow layout the duty is cut to 17 characters and the area is made exactly 8
            // wide. "Kitchen" becomes "Kitchen " and "Warehouse A" becomes "Warehous", so Start
            // lines up under "Day Area     Start End".
            if (duty.Length > 17)
              duty = duty.Substring(0, 17);
            if (contract.Length < 8)
              contract = contract.PadRight(8, ' ');
            else
              contract = contract.Substring(0, 8);
          }
          else
          {
            // In the wide layout the duty is cut to 23 characters and the area is padded to 15.
            // Longer areas are not cut, so they push the time columns right.
            if (duty.Length > 23)
              duty = duty.Substring(0, 23);
            if (contract.Length < 15)
              contract = contract.PadRight(15, ' ');
          }

          // A shift worked until required prints lowercase "req" in place of the end time.
          sbData.AppendLine(String.Format("{0} {1} {2} {3}", detail.RosterDetailDate.ToString("ddd"), contract, detail.Clock.Start.ToString("HH:mm"), detail.UntilRequired ? "req" : detail.Clock.End.ToString("HH:mm")));
          if (!string.IsNullOrEmpty(duty))
            sbData.AppendLine(String.Format(" Duty: {0}", duty));
          sbData.AppendLine();
        }
      }

      // With no shifts the result is an empty string with no header.
      if (sbData.Length == 0)
        return string.Empty;

      // The rows are saved and the builder is reused so the header comes before them.
      string reportDetails = sbData.ToString();
      sbData.Remove(0, sbData.Length);
      sbData.AppendLine(DateTime.Now.ToString("dd MMMM yyyy HH:mm"));
      sbData.AppendLine();
      sbData.AppendLine(String.Format("Employee: {0} {1}", this.m_employee.FirstName.Substring(0, 1), this.m_employee.LastName));
      sbData.AppendLine(String.Format("For W/E: {0}", this.m_weekEnding.ToString("dd MMMM yyyy")));
      sbData.AppendLine();
      sbData.AppendLine();
      if (smallWidth)
        sbData.AppendLine("Day Area     Start End");
      else
        sbData.AppendLine("Day Area            Start End");
      sbData.AppendLine();
      sbData.AppendLine(reportDetails);

      sbData.AppendLine();

      return sbData.ToString();
    }
  }
}
