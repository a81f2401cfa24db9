namespace Core.UI
{
    /// <summary>
    /// Which corners of a drawable are rounded; none is the default.
    /// </summary>
    public enum ERoundCorner
    {
        none,
        all,
        top,
        right,
        left,
        bottom
    }
}
