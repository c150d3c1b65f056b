namespace Global.DataModel
{
    /// <summary>
    /// Something that stands at a position in the world.
    /// </summary>
    public interface IPositionable
    {
    }
}
