/*
 * Holds one employee's name with a card range and card numbers, all kept as strings that start
 * empty rather than null.
 */
namespace QuaveNo
{
    public class EmployeeCardRange
    {
        public EmployeeCardRange()
        {
            EmployeeName = string.Empty;
            CardRange = string.Empty;
            CardNumbers = string.Empty;
        }

        public string EmployeeName { get; set; }
        public string CardRange { get; set; }
        public string CardNumbers { get; set; }
    }
}
