using System.Windows.Forms;

namespace QuaveNo.Views
{
    /// <summary>
    /// Encapsulates the Add Number employee input handler definiton.
    /// </summary>
    /// <param name="employeeNumber">The employee number.</param>
    public delegate void AddNumberEmployeeInputHandler(string employeeNumber);
}
