using System.Windows.Forms;

namespace QuaveNo.Views
{
    /// <summary>
	/// The kinds of calendar cell.
	/// </summary>
	internal enum CellType
	{
		/// <summary>
		/// Plain cell with no leave or availability marking.
		/// </summary>
		None,
		ApprovedLeave,
		Blocked,
		Request,
		CancelRequest,
        NotAvailable
	}

    /// <summary>
    /// Encapsulates the text changed event.
    /// </summary>
    /// <param name="text">The text.</param>
    public delegate void TextChangedEvent(string text);
}
