namespace Global.DataModel
{
    /// <summary>
    /// Something the player can select.
    /// </summary>
    public interface ISelectable
    {
    }
}
