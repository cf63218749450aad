// Stands in for DPCtlUruNet.IdentificationControl of the DigitalPersona U.are.U SDK (DPCtlUruNet.dll).
// It captures once when identification starts (a finger is on the simulated reader while its sample file
// is there), and again when Scan is called or the control is clicked.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DPUruNet;

namespace DPCtlUruNet
{
    public class IdentificationControl : UserControl
    {
        public delegate void FinishIdentification(IdentificationControl control, IdentifyResult result);

        private readonly Reader mReader;
        private readonly List<Fmd> mFmds;
        private readonly int mMaximumResult;
        private bool mIdentifying;

        public IdentificationControl(Reader reader, IEnumerable<Fmd> fmds, int thresholdScore, int maximumResult, Constants.CapturePriority priority)
        {
            mReader = reader;
            mFmds = fmds.ToList();
            mMaximumResult = maximumResult;
        }

        public event FinishIdentification OnIdentify;

        public void StartIdentification()
        {
            mIdentifying = true;
            byte[] sample = mReader?.Capture();
            if (sample != null)
            {
                Scan(sample);
            }
        }

        public void StopIdentification()
        {
            mIdentifying = false;
        }

        public void Scan()
        {
            Scan(mReader?.Capture());
        }

        /// <summary>
        /// Matches the sample against the given Fmds (equal bytes match) and raises OnIdentify; ignored while
        /// identification is stopped. An empty or missing sample is a failed capture.
        /// </summary>
        public void Scan(byte[] sample)
        {
            if (!mIdentifying)
            {
                return;
            }
            IdentifyResult result;
            if (sample == null || sample.Length == 0)
            {
                result = new IdentifyResult(Constants.ResultCode.DP_FAILURE, new int[0][]);
            }
            else
            {
                int[][] indexes = Enumerable.Range(0, mFmds.Count)
                    .Where(i => mFmds[i].Bytes.SequenceEqual(sample))
                    .Take(mMaximumResult)
                    .Select(i => new[] { i })
                    .ToArray();
                result = new IdentifyResult(Constants.ResultCode.DP_SUCCESS, indexes);
            }
            OnIdentify?.Invoke(this, result);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Scan();
        }
    }
}
