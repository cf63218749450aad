/*
 * Matches fingerprints read at the kiosk against stored templates and reports a match as an
 * employee verification. Start asks the controller for the stored fingerprints, turns each one's
 * features into an Fmd, and replaces any earlier IdentificationControl before starting
 * identification. The identify callback only sets mVerified. A 100 ms WinForms timer polls that
 * flag, raises OnEmployeeVerification from its tick, and clears the flag. Stop halts
 * identification but keeps the control, and Dispose releases the timer and the control.
 */
namespace QuaveNo
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows.Forms;
  using DPCtlUruNet;
  using DPUruNet;
  using Workforce.CEdge.Core;
  using log4net;
  public class FingerPrintReader : IEmployeeInputDevice, IDisposable
  {
    private static readonly ILog log = LogManager.GetLogger(typeof(FingerPrintReader));

    private IdentificationControl mControl;
    private Timer t;
    /// <summary>
    /// Written by mControl_OnIdentify and read by t_Tick. It stays true until a tick finds a
    /// subscriber or a later failed identification clears it.
    /// </summary>
    private bool mVerified;
    private IKioskController m_controller;
    private EmployeeInputEvent m_OnEmployeeInput;
    private event EmployeeVerificationEvent m_onEmployeeVerification;

    public event EmployeeVerificationEvent OnEmployeeVerification
    {
      add { this.m_onEmployeeVerification += value; }
      remove { this.m_onEmployeeVerification -= value; }
    }

    public FingerPrintReader(Control parent, IKioskController controller)
    {
      this.m_controller = controller;
      this.mVerified = false;

      t = new System.Windows.Forms.Timer();
      t.Tick += new EventHandler(this.t_Tick);
      t.Interval = 100;
      // The timer runs from construction, so polling goes on even before Start is called.
      t.Enabled = true;
    }

    private void t_Tick(object sender, EventArgs e)
    {
      // The flag is cleared only after the event is raised, so each match is reported once. For
      // example, a match at 0 ms is reported on the next tick, no more than 100 ms later.
      if (mVerified && m_onEmployeeVerification != null)
      {
        m_onEmployeeVerification(this, VerificationResult.Verified);
        this.mVerified = false;
      }
    }

    private void mControl_OnIdentify(IdentificationControl IdentificationControl, DPUruNet.IdentifyResult IdentificationResult)
    {
      // A match needs both DP_SUCCESS and at least one matched index. Any other result clears the
      // flag, which drops a match not yet delivered.
      if (IdentificationResult.ResultCode == Constants.ResultCode.DP_SUCCESS && IdentificationResult.Indexes.Count() > 0)
      {
        this.mVerified = true;
      }
      else
      {
        this.mVerified = false;
      }
    }

    public event EmployeeInputEvent OnEmployeeInput
    {
      add { this.m_OnEmployeeInput += value; }
      remove { this.m_OnEmployeeInput -= value; }
    }

    public void Start()
    {
      log.Debug("Fingerprint reader starting");
      IEnumerable<Fingerprint> fpList = this.m_controller.RetrieveFingerPrints();

      var fmds = new List<Fmd>();
      foreach (var fp in fpList)
      {
        fmds.Add(new Fmd(fp.Features, 1, "1.0.0"));
      }

      // Calling Start again disposes the old control and builds a new one, so templates are
      // reloaded from the controller each time.
      if (this.mControl != null)
      {
        mControl.Dispose();
      }
      // Uses the first reader in the collection.
      mControl = new IdentificationControl(ReaderCollection.GetReaders().FirstOrDefault(), fmds, 2147483, 10, Constants.CapturePriority.DP_PRIORITY_COOPERATIVE);
      mControl.OnIdentify += mControl_OnIdentify;

      mControl.StartIdentification();
    }

    public void Stop()
    {
      log.Debug("Fingerprint reader finished");
      if (mControl != null)
      {
        // Identification is only stopped here, not disposed; the next Start disposes and replaces
        // the control.
        mControl.StopIdentification();
      }
    }

    public void Dispose()
    {
      t.Dispose();
      if (mControl != null)
      {
        mControl.Dispose();
      }
      this.m_controller = null;
    }

  }

}
