// Stands in for DPCtlUruNet.EnrollmentControl of the DigitalPersona U.are.U SDK (DPCtlUruNet.dll).
// It draws the ten fingers as boxes (filled when enrolled). Clicking a free finger chooses it and scans;
// clicking an enrolled finger deletes it. Scan enrols the chosen finger.
using System.Drawing;
using System.Windows.Forms;
using DPUruNet;

namespace DPCtlUruNet
{
    public class EnrollmentControl : UserControl
    {
        public delegate void FinishEnrollment(EnrollmentControl control, DataResult<Fmd> result, int fingerPosition);

        public delegate void DeleteEnrollment(EnrollmentControl control, Constants.ResultCode result, int fingerPosition);

        private readonly Reader mReader;
        private int mEnrolledFingerMask;
        private int mSelectedFinger = -1;

        public EnrollmentControl(Reader reader, Constants.CapturePriority priority)
        {
            mReader = reader;
            ResizeRedraw = true;
        }

        public event FinishEnrollment OnEnroll;

        public event DeleteEnrollment OnDelete;

        public Constants.Formats.Fmd FormatEnrollmentFmd { get; set; }

        /// <summary>Bit i set means finger i (0 to 9) is enrolled.</summary>
        public int EnrolledFingerMask
        {
            get { return mEnrolledFingerMask; }
            set
            {
                mEnrolledFingerMask = value;
                Invalidate();
            }
        }

        /// <summary>The finger (0 to 9) the next scan enrols, or -1 for none.</summary>
        public int SelectedFinger
        {
            get { return mSelectedFinger; }
            set
            {
                mSelectedFinger = value;
                Invalidate();
            }
        }

        public void Scan()
        {
            Scan(mReader?.Capture());
        }

        /// <summary>
        /// Enrols the sample as the selected finger and raises OnEnroll; does nothing when no finger is selected.
        /// An empty or missing sample is a failed capture (DP_FAILURE, no Fmd).
        /// </summary>
        public void Scan(byte[] sample)
        {
            int finger = SelectedFinger;
            if (finger < 0)
            {
                return;
            }
            SelectedFinger = -1;
            DataResult<Fmd> result;
            if (sample == null || sample.Length == 0)
            {
                result = new DataResult<Fmd>(Constants.ResultCode.DP_FAILURE, null);
            }
            else
            {
                result = new DataResult<Fmd>(Constants.ResultCode.DP_SUCCESS, new Fmd(sample, (int)FormatEnrollmentFmd, "1.0.0"));
                EnrolledFingerMask |= 1 << finger;
            }
            OnEnroll?.Invoke(this, result, finger);
        }

        public void Delete(int fingerPosition)
        {
            EnrolledFingerMask &= ~(1 << fingerPosition);
            OnDelete?.Invoke(this, Constants.ResultCode.DP_SUCCESS, fingerPosition);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            for (int finger = 0; finger < 10; finger++)
            {
                if (FingerBox(finger).Contains(e.Location))
                {
                    if ((EnrolledFingerMask & (1 << finger)) != 0)
                    {
                        Delete(finger);
                    }
                    else
                    {
                        SelectedFinger = finger;
                        Scan();
                    }
                    return;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int finger = 0; finger < 10; finger++)
            {
                Rectangle box = FingerBox(finger);
                if ((EnrolledFingerMask & (1 << finger)) != 0)
                {
                    e.Graphics.FillRectangle(Brushes.SteelBlue, box);
                }
                e.Graphics.DrawRectangle(finger == SelectedFinger ? Pens.Red : Pens.Black, box);
            }
        }

        // Two rows of five: fingers 0 to 4, then 5 to 9.
        private Rectangle FingerBox(int finger)
        {
            int width = ClientSize.Width / 5;
            int height = ClientSize.Height / 2;
            return new Rectangle(finger % 5 * width + width / 4, finger / 5 * height + height / 4, width / 2, height / 2);
        }
    }
}
