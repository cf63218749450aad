namespace HAL.Security
{
    /// <summary>
    /// One right of an item: the flag it grants and the right's number (its AccessKey bit).
    /// </summary>
    public class PermissionItemEntry
    {
        public PermissionItemEntry(PermissionFlag flag, int number)
        {
            Flag = flag;
            Number = number;
        }

        public PermissionFlag Flag { get; private set; }

        public int Number { get; private set; }
    }
}
