using System.Collections.Generic;

namespace RTS.DataModel
{
    /// <summary>
    /// One side of the match and the settlements it holds.
    /// </summary>
    public interface IPlayer
    {
        List<ISettlement> ConqueredSettlements { get; }
    }
}
