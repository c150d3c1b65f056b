namespace RTS.DataModel
{
    /// <summary>
    /// A settlement as its owner sees it: selection, target and sending units.
    /// </summary>
    public interface ISettlement
    {
        bool Selected { get; set; }
        Position TargetTower { get; set; }

        void ReleaseAllMinions();
    }
}
