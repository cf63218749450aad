/*
 * Builds a plain-text weekly report of an employee's clocked actuals, in a narrow or a wide
 * layout. The constructor produces the report at once and stores it in Report. RetrieveActuals
 * asks the controller for roster summaries for the week-ending date, passing false. It writes one
 * row per summary that has a clock start. If there is at least one row, it puts a header before
 * the rows: the current time, the employee's initial and surname, the week ending, and column
 * titles.
 */
namespace QuaveNo.Reports
{
  using QuaveNo;
  using System;
  using System.Collections.Generic;
  using System.Text;
  using Workforce.CEdge.Core;
  using System.Runtime.Versioning;
  using HAL.Database.Core;

  public class ActualsReport
  {
    private Employee m_employee;
    private Guid m_groupId;
    private DateTime m_weekEnding;
    private string m_report;
    private bool m_smallWidth;
    private IKioskController mController;

    public ActualsReport(IKioskController controller, Employee employee, DateTime weekEnding, Guid groupId, bool isSmallWidth)
    {
      this.m_employee = employee;
      this.m_weekEnding = weekEnding;
      this.m_groupId = groupId;
      this.m_smallWidth = isSmallWidth;
      this.mController = controller;
      // The text is built only here. Later changes in the controller's data show up only if Report
      // is set again.
      this.Report = RetrieveActuals();
    }

    public string Report
    {
      get { return this.m_report; }
      set { this.m_report = value; }
    }

    private static string GetDateFormat(DateTime date)
    {
      // HH is a 24-hour clock, so 2:05 pm prints as 14:05.
      return date.ToString("HH:mm");
    }

    private static string GetEndDateFormat(RosterDetailSummary detail)
    {
      // A shift worked until required shows "Req" in place of an end time.
      if (detail.UntilRequired)
      {
        return "Req";
      }
      else
      {
        return GetDateFormat(detail.Clock.End);
      }
    }

    private string RetrieveActuals()
    {
      
      StringBuilder sbData = new StringBuilder();
      IEnumerable<RosterDetailSummary> padData = mController.RetrieveEmployeeRosterSummary(this.m_weekEnding.Date, false);
      foreach (RosterDetailSummary detail in padData)
      {
        // A summary whose Clock.Start is DateTime.MinValue counts as not clocked and gets no row.
        if (detail.Clock.Start != DateTime.MinValue)
        {
          if (this.m_smallWidth)
          {
            // The break column adds up the minutes of all three breaks: 30 + 15 + 0 prints 45.
            // TotalMinutes is a double, so 22.5 minutes prints as 22.5. The narrow layout uses
            // single spaces to match the short header.
            sbData.AppendLine(String.Format("{0} {1} {2} {3}  {4}",
              detail.RosterDetailDate.ToString("ddd"),
              GetDateFormat(detail.Clock.Start),
              GetDateFormat(detail.Clock.End),
              detail.Break1.Duration.TotalMinutes + detail.Break2.Duration.TotalMinutes + detail.Break3.Duration.TotalMinutes,
              detail.IsApproved ? "Yes" : "No"));
          }
          else
          {
            sbData.AppendLine(String.Format("{0}  {1}  {2}   {3}       {4}",
              detail.RosterDetailDate.ToString("ddd"),
              GetDateFormat(detail.Clock.Start),
              GetDateFormat(detail.Clock.End),
              detail.Break1.Duration.TotalMinutes + detail.Break2.Duration.TotalMinutes + detail.Break3.Duration.TotalMinutes,
              detail.IsApproved ? "Yes" : "No"));
          }
        }
      }

      // With no rows the result is an empty string with no header, so there is nothing to print.
      if (sbData.Length == 0)
      {
        return string.Empty;
      }

      // The rows are saved, then the builder is cleared and reused so the header comes before
      // them.
      string reportDetails = sbData.ToString();
      sbData.Remove(0, sbData.Length);
      sbData.AppendLine(DateTime.Now.ToString("dd MMMM yyyy HH:mm"));
      sbData.AppendLine();
      sbData.AppendLine(String.Format("Employee: {0} {1}", this.m_employee.FirstName.Substring(0, 1), this.m_employee.LastName));
      sbData.AppendLine(String.Format("For W/E: {0}", this.m_weekEnding.ToString("dd MMMM yyyy")));
      sbData.AppendLine();
      sbData.AppendLine();
      if (this.m_smallWidth)
        sbData.AppendLine("Day Start End   Brk Appv");
      else
        sbData.AppendLine("Day  Start   End   Break  Approved");
      sbData.AppendLine();
      // Each row already ends in a newline, so AppendLine here adds a blank line after the last
      // row.
      sbData.AppendLine(reportDetails);

      sbData.AppendLine();

      return sbData.ToString();
    }
  }
}
