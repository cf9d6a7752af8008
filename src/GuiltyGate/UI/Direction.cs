namespace GuiltyGate.UI
{
    /// <summary>
    /// The four views of a room, in the order a right turn steps through them.
    /// </summary>
    public enum Direction
    {
        N,
        E,
        S,
        W
    }
}
