/*
 * Reads fixed-length frames from a serial proxy reader and turns valid ones into employee ID
 * events. The constructor builds the port from the Proxy settings and sets Globals.gProxyEnabled
 * on success. Start must then attach the data handler and open the port. Each handler call reads
 * one frame of bufferThreshold bytes, checks it by XOR, raises OnEmployeeInput and reattaches
 * itself through Start.
 */
using System;
using System.IO.Ports;
using Workforce.CEdge.Core;

namespace QuaveNo
{
    public class ProxyReader : IEmployeeInputDevice, IDisposable
    {
        static readonly int DefaultBufferThreshold = 12;
        private SerialPort serialPort;
        private int bufferThreshold;
        private int timeout;
        /// <summary>
        /// Occurs when an employee input event has been detected
        /// </summary>
        public event EmployeeInputEvent OnEmployeeInput;

        private event EmployeeVerificationEvent m_onEmployeeVerification;
        
        /// <summary>
        /// Port 3 becomes "COM3". The port is created here but not opened. If creation fails, the
        /// kiosk shows an error and asks the application to exit, leaving serialPort null.
        /// </summary>
        public ProxyReader(Proxy proxy)
        {
            this.bufferThreshold = proxy.RXBufferThreshold;
            this.timeout = proxy.Timeout;

            try
            {
                this.serialPort = new SerialPort("COM" + proxy.Port.ToString(), proxy.BaudRate, (System.IO.Ports.Parity)proxy.Parity, proxy.DataBit, (StopBits)proxy.StopBit);
                Globals.gProxyEnabled = true; 
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("Please ensure that the Kiosk's Proxy Reader has been correctly set up in Workforce Management Kiosk Edit screen.", "Error"
                    , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                System.Windows.Forms.Application.Exit();       // Exit the Kiosk Application
            }
        }

        public event EmployeeVerificationEvent OnEmployeeVerification
        {
            add { m_onEmployeeVerification += value; }
            remove { m_onEmployeeVerification -= value; }
        }

        private void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // A frame shorter than 12 bytes cannot hold bytes 9 and 10, so the handler returns
            // without reading and the data stays in the port buffer.
            if (this.bufferThreshold < DefaultBufferThreshold) return;

            // Need to validate buffer threshold
            if (this.serialPort.BytesToRead >= this.bufferThreshold)
            {
                // Detaching keeps further DataReceived calls from reading while this frame is
                // handled; the finally block reattaches through Start.
                this.serialPort.DataReceived -= new SerialDataReceivedEventHandler(serialPort_DataReceived);
                try
                {
                    string employeeID = string.Empty;
                    byte[] buffer = new byte[this.bufferThreshold];
                    int checksum = 0;
                    this.serialPort.Read(buffer, 0, buffer.Length);
                    // A valid frame XORs to zero: 0x12 ^ 0x34 gives 0x26, and a third byte 0x26
                    // brings the result to 0.
                    foreach (byte b in buffer)
                    {
                        // Checksum it by performing bitwise XOR
                        checksum ^= b;
                    }

                    // Checksum should be 0 if data is valid.
                    if (checksum == 0)
                    {
                        // Data is valid. Capture employee ID here
                        employeeID = Convert.ToString(((256 * buffer[9]) + buffer[10]) % 60000);
                        // The ID is bytes 9 and 10, read big-endian, modulo 60000: 0xEA and 0x61
                        // give 234*256+97 = 60001, so the ID is "1".
                        if (OnEmployeeInput != null)
                            this.OnEmployeeInput(this, employeeID);
                    }

                    // Drops any bytes received beyond this frame.
                    this.serialPort.DiscardInBuffer();
                }
                finally
                {
                    this.Start();
                }
            }
        }

        public SerialPort SerialPort
        {
            get { return this.serialPort; }
        }

        #region IEmployeeInputDevice Members

        public void Start()
        {
            this.serialPort.DataReceived += new SerialDataReceivedEventHandler(serialPort_DataReceived);
            if (!this.serialPort.IsOpen) this.serialPort.Open();
        }

        /// <summary>
        /// Leaves the port open; Dispose closes it.
        /// </summary>
        public void Stop()
        {
            this.serialPort.DataReceived -= new SerialDataReceivedEventHandler(serialPort_DataReceived);
            this.serialPort.DiscardInBuffer();
            this.serialPort.DiscardOutBuffer();
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // The port is null only where the constructor failed and the kiosk is closing.
            if (this.serialPort != null) this.serialPort.Close();
        }

        #endregion
    }
}
