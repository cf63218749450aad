// Stands in for DPUruNet.Reader and DPUruNet.ReaderCollection of the DigitalPersona U.are.U SDK (DPUruNet.dll).
// No reader is attached here: the one simulated reader "captures" the bytes of the file named by the
// appSetting FingerprintSampleFile.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.IO;

namespace DPUruNet
{
    public class Reader
    {
        /// <summary>The sample file's bytes, or null (a failed capture) when the setting or the file is missing.</summary>
        internal byte[] Capture()
        {
            string file = ConfigurationManager.AppSettings["FingerprintSampleFile"];
            return string.IsNullOrEmpty(file) || !File.Exists(file) ? null : File.ReadAllBytes(file);
        }
    }

    public class ReaderCollection : ReadOnlyCollection<Reader>
    {
        private ReaderCollection(IList<Reader> readers)
            : base(readers)
        {
        }

        public static ReaderCollection GetReaders()
        {
            return new ReaderCollection(new[] { new Reader() });
        }
    }
}
