using System.Text.RegularExpressions;

namespace Workforce.CEdge.Services.Commands
{
    /// <summary>
    /// Checks that a swiped card reads as a magnetic track: ';', digits, '?'.
    /// </summary>
    public class IsValidCardFormatCommand
    {
        private static readonly Regex CardFormat = new Regex(@"^;\d+\?\z");

        public string CardNumber { get; set; }

        public CommandResult Execute()
        {
            bool ok = CardNumber != null && CardFormat.IsMatch(CardNumber);
            return new CommandResult(ok, CardNumber);
        }
    }
}
