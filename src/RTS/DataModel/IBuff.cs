namespace RTS.DataModel
{
    /// <summary>
    /// A bonus that a settlement can hold.
    /// </summary>
    public interface IBuff
    {
    }
}
