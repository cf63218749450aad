/*
 * Prints a string over as many pages as it needs: each page callback fits what it can of the
 * remaining text, draws it, and moves a shared offset forward until the text runs out.
 */
using System.Drawing;
using System.Drawing.Printing;

namespace QuaveNo.Reports
{
    public class ReportDocument : PrintDocument
    {
        /// <summary>
        /// Offset into TextToPrint where the next page begins; it carries over from one page
        /// callback to the next.
        /// </summary>
        int currentChar;

        public ReportDocument()
            : base()
        {
            TextToPrint = string.Empty;
            Font = new Font("Courier New", 8.0f);
            currentChar = 0;
        }

        public string TextToPrint { get; set; }
        public Font Font { get; set; }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            RectangleF area = DefaultPageSettings.PrintableArea;
            // Mono leaves the printable area empty, where nothing would fit and pages would never
            // end; the margin bounds stand in for it.
            if (area.IsEmpty) area = e.MarginBounds;
            int height = (int)area.Height;
            int width = (int)area.Width;
            int left = (int)area.Left;
            int top = (int)area.Top;
            int numLines, numChars;
            if (DefaultPageSettings.Landscape == true)
            {
                // In landscape the printable width and height are swapped, so the text is laid out
                // to match the rotated page.
                int temp = height;
                height = width;
                width = temp;
            }
            int numLinesPerPage = height / Font.Height;
            RectangleF layout = new RectangleF(left, top, width, height);
            StringFormat format = new StringFormat(StringFormatFlags.LineLimit);
            // LineLimit lays out only whole lines, so numChars counts just the characters actually
            // shown; for example, if 3000 remain and 2400 fit, the next page starts at offset
            // 2400.
            e.Graphics.MeasureString(TextToPrint.Substring(currentChar), Font, new SizeF(width, height), format, out numChars, out numLines);
            e.Graphics.DrawString(TextToPrint.Substring(currentChar), Font, Brushes.Black, layout, format);
            format.Dispose();
            currentChar += numChars;
            if (currentChar < TextToPrint.Length)
            {
                e.HasMorePages = true;
            }
            else
            {
                e.HasMorePages = false;
                // The offset goes back to zero so a later print run starts from the beginning of
                // the text.
                currentChar = 0;
            }
        }
    }
}
