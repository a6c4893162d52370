namespace CoreSHID
{
    /// <summary>
    /// A contact update kept in a list; the list is made but nothing is read from it yet.
    /// </summary>
    public class TouchPointDataUpdate
    {
    }
}
