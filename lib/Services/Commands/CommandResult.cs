namespace Workforce.CEdge.Services.Commands
{
    /// <summary>
    /// The outcome of a command: whether it succeeded and what it returned.
    /// </summary>
    public class CommandResult
    {
        private readonly bool mOk;

        public CommandResult(bool ok, object returnValue)
        {
            mOk = ok;
            ReturnValue = returnValue;
        }

        public object ReturnValue { get; private set; }

        public bool IsOk()
        {
            return mOk;
        }
    }
}
