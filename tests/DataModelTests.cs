/*
 * Unit tests for the settlement data model and the list Shuffle extension. They check that
 * generation stops at the capacity limit, that releases leave one unit behind, that placing
 * another player's units counts a settlement down to capture, and that shuffling only reorders the
 * items.
 */
using RTS.DataModel;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class DataModelTests
{
    [Fact]
    public void GenerateMinionStopsAtMaxCapacity()
    {
        // The third argument caps the count. Two generations already reach 12, and
        // OnMaxCapacityReached fires only on the third call, which finds the settlement full.
        Settlement settlement = new Settlement(new Position(), null, 12);
        bool full = false;
        settlement.OnMaxCapacityReached += () => full = true;
        settlement.GenerateMinion();
        settlement.GenerateMinion();
        Assert.Equal(12, settlement.CurrentCapacity);
        Assert.False(full);
        settlement.GenerateMinion();
        Assert.Equal(12, settlement.CurrentCapacity);
        Assert.True(full);
    }

    [Fact]
    public void ReleaseKeepsOneUnitAndCutsRequestsAboveTheCount()
    {
        Settlement settlement = new Settlement(new Position());
        List<int> released = new List<int>();
        settlement.OnMinionsReleased += released.Add;
        settlement.ReleaseAllMinions();
        Assert.Equal(1, settlement.CurrentCapacity);
        settlement.CurrentCapacity = 5;
        settlement.ReleaseMinions(8);
        // A default settlement holds 10, so ReleaseAllMinions reports 9. With 5 set, the request
        // for 8 is cut to 4, leaving 1 again.
        Assert.Equal(new[] { 9, 4 }, released);
        Assert.Equal(1, settlement.CurrentCapacity);
    }

    [Fact]
    public void PlaceMinionConquersAtZero()
    {
        Player player = new Player("#0000ff");
        Settlement settlement = new Settlement(new Position()) { CurrentCapacity = 2 };
        IPlayer conqueror = null;
        settlement.OnConquered += p => conqueror = p;
        // Each unit placed by a non-owner takes one from the count. Going from 2 to 1 leaves the
        // settlement neutral, and going from 1 to 0 hands it over and raises OnConquered.
        settlement.PlaceMinion(player);
        Assert.Same(Player.Neutral, settlement.Owner);
        Assert.Null(conqueror);
        settlement.PlaceMinion(player);
        Assert.Equal(0, settlement.CurrentCapacity);
        Assert.Same(player, settlement.Owner);
        Assert.Same(player, conqueror);
    }

    [Fact]
    public void ShuffleKeepsEveryItem()
    {
        List<int> items = Enumerable.Range(0, 50).ToList();
        List<int> shuffled = items.ToList().Shuffle();
        Assert.Equal(items, shuffled.OrderBy(i => i));
    }
}
