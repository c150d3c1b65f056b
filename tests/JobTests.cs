/*
 * Drives the whole game through the Engine and Scenes classes and checks each gameplay rule
 * through tower labels, owners, materials, unit pools and the current scene number. The
 * constructor installs Scenes.Build, loads scene 1 with a text command and runs one frame. Each
 * test then advances time with Engine.Play(seconds) or single frames with Engine.Frame, and issues
 * further commands such as "click N", "start" or "load N". Engine and Scenes state is static and
 * shared, so each test depends on the constructor's reload to start from the same match.
 */
using ISettlement = RTS.DataModel.ISettlement;
using RTS.Logic;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in engine is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each job of the game, through the example's scenes: each starts after the first
/// frame of the game scene.
/// </summary>
public class JobTests
{
    /// <summary>
    /// xUnit creates a new instance for each Fact, so this reload and first frame reset the match
    /// before every test.
    /// </summary>
    public JobTests()
    {
        Engine.SceneBuilder = Scenes.Build;
        Program.Run("load 1");
        Engine.Frame();
    }

    /// <summary>
    /// Looked up again on each access by current owner, so after a capture Neutral can name a
    /// different tower. Tests that capture a tower copy it into a local first.
    /// </summary>
    private static Tower Mine { get { return Scenes.Towers.First(t => Scenes.Owner(t) == "player"); } }
    private static Tower Theirs { get { return Scenes.Towers.First(t => Scenes.Owner(t) == "ai"); } }
    private static Tower Neutral { get { return Scenes.Towers.First(t => Scenes.Owner(t) == "neutral"); } }

    /// <summary>
    /// The first Text under the tower shows its count over 150, for example 10/150.
    /// </summary>
    private static string Label(Tower tower)
    {
        return tower.GetComponentsInChildren<Text>()[0].text;
    }

    /// <summary>
    /// Towers are addressed by their index in Scenes.Towers.
    /// </summary>
    private static void Click(Tower tower)
    {
        Program.Run("click " + Scenes.Towers.IndexOf(tower));
    }

    // A unit of the pool's side set down on the tower, so that it arrives in the next frame.
    private static void Arrive(PooleableBehaviour pool, Tower tower)
    {
        pool.Get().GetComponent<Creature>().CallToArms(tower.transform.position, tower.transform.position);
    }

    private static List<GameObject> Units(PooleableBehaviour pool)
    {
        return pool.GetComponentsInChildren<Creature>().Select(unit => unit.gameObject).ToList();
    }

    private static Transform Find(string name)
    {
        return Scenes.Objects.First(o => o.name == name).transform;
    }

    [Fact]
    public void MatchStartsWithOneTowerForEachSide()
    {
        // The sorted owners show one tower each for ai and player and two neutral ones. Each
        // tower's material name matches its owner.
        Assert.Equal(new[] { "ai", "neutral", "neutral", "player" }, Scenes.Towers.Select(Scenes.Owner).OrderBy(o => o));
        foreach (Tower tower in Scenes.Towers)
        {
            Assert.Equal(Scenes.Owner(tower) == "neutral" ? "0/150" : "10/150", Label(tower));
            Assert.Equal(Scenes.Owner(tower), tower.GetComponentsInChildren<Renderer>()[0].material.name);
        }
        Assert.Equal(new ISettlement[] { Mine.Settlement }, Scenes.GameManager.Player.ConqueredSettlements);
        Assert.Equal(new ISettlement[] { Theirs.Settlement }, Scenes.GameManager.AI.ConqueredSettlements);
    }

    [Fact]
    public void OwnedTowersGrowOneUnitASecond()
    {
        // Owned towers start at 10 and gain one unit a second, so 3 s gives 13. Neutral towers
        // stay at 0.
        Engine.Play(3);
        Assert.Equal("13/150", Label(Mine));
        Assert.Equal("13/150", Label(Theirs));
        Assert.Equal("0/150", Label(Neutral));
    }

    [Fact]
    public void ClickingOwnTowerTogglesSelection()
    {
        Click(Mine);
        // After 0.3 s the selected tower has scaled to 1.1, and it returns to 1 after deselection.
        Engine.Play(0.3f);
        Assert.True(Mine.Settlement.Selected);
        Assert.Equal(1.1f, Mine.transform.localScale.x, 3);
        Click(Mine);
        Engine.Play(0.3f);
        Assert.False(Mine.Settlement.Selected);
        Assert.Equal(1f, Mine.transform.localScale.x, 3);
    }

    [Fact]
    public void ClickingAnotherTowerSendsAllButOneUnitOneAFrame()
    {
        Tower mine = Mine, target = Neutral;
        Click(mine);
        Engine.Play(0.3f);
        Click(target);
        // The count drops to 1 at once (10 minus the 9 released), while the units leave only one
        // per frame.
        Assert.Equal(1, mine.Settlement.CurrentCapacity);
        GameObject first = Units(Scenes.Humans).Single(unit => unit.activeSelf);
        // Units appear at exactly 0.8 times the tower's position vector.
        Assert.Equal(mine.transform.position * 0.8f, first.transform.position);
        float shake = 0;
        // Each frame from the second puts one more unit out. Meanwhile the source tower's scale
        // shakes more than 0.05 away from 1.1.
        for (int i = 2; i <= 6; i++)
        {
            Engine.Frame();
            Assert.Equal(i, Scenes.UnitsOut(Scenes.Humans));
            shake = System.Math.Max(shake, System.Math.Abs(mine.transform.localScale.x - 1.1f));
        }
        Assert.True(shake > 0.05f);
        // By now all 9 units are out and none of the AI's. The first unit is more than one unit
        // closer to the target than its spawn point, and the source is deselected and settles back
        // to scale 1.
        Engine.Play(0.4f);
        Assert.Equal(9, Scenes.UnitsOut(Scenes.Humans));
        Assert.Equal(0, Scenes.UnitsOut(Scenes.Orcs));
        Assert.True((target.transform.position - first.transform.position).magnitude < (target.transform.position - mine.transform.position * 0.8f).magnitude - 1);
        Assert.False(mine.Settlement.Selected);
        Engine.Play(0.3f);
        Assert.Equal(1f, mine.transform.localScale.x, 3);
    }

    [Fact]
    public void ArrivingEnemiesConquerAndOwnUnitsPass()
    {
        // Stopping the AI coroutine keeps its moves out of the counts and unit totals.
        Scenes.IA.StopCoroutine("MakeMovement");
        Tower mine = Mine, target = Neutral;
        target.Settlement.CurrentCapacity = 5;
        List<int> counts = new List<int>();
        target.Settlement.OnCurrentCapacityChanged += counts.Add;
        Click(mine);
        Click(target);
        // The 9 units that set out count the neutral tower's 5 down to 0 and capture it. Four
        // units are still out after 9 s.
        Engine.Play(9);
        Assert.Equal(new[] { 4, 3, 2, 1, 0 }, counts.Take(5));
        Assert.Equal("player", Scenes.Owner(target));
        Assert.Contains(target.Settlement, Scenes.GameManager.Player.ConqueredSettlements);
        Assert.Equal("player", target.GetComponentsInChildren<Renderer>()[0].material.name);
        Assert.Equal(4, Scenes.UnitsOut(Scenes.Humans));

        // With one defender left, a single arriving orc flips the tower to ai on the next frame.
        // The settlement moves from the player's list to the AI's and the tower is recoloured.
        target.Settlement.CurrentCapacity = 1;
        Arrive(Scenes.Orcs, target);
        Engine.Frame();
        Assert.Equal("ai", Scenes.Owner(target));
        Assert.DoesNotContain(target.Settlement, Scenes.GameManager.Player.ConqueredSettlements);
        Assert.Contains(target.Settlement, Scenes.GameManager.AI.ConqueredSettlements);
        Assert.Equal("ai", target.GetComponentsInChildren<Renderer>()[0].material.name);
    }

    [Fact]
    public void ComputerSendsAllButOneEveryFiveToTenSeconds()
    {
        Tower theirs = Theirs;
        List<string> moves = new List<string>();
        // The logged number is the count minus the release, read inside the handler, so "1" means
        // all but one unit left. The target tower is found by matching TargetTower against tower
        // positions.
        theirs.Settlement.OnMinionsReleased += count => moves.Add((theirs.Settlement.CurrentCapacity - count) + " "
            + Scenes.Owner(Scenes.Towers.Single(t => t.Settlement.Position.Equals(theirs.Settlement.TargetTower))));
        // No move happens before 4.9 s, and exactly one happens by 10.1 s.
        Engine.Play(4.9f);
        Assert.Empty(moves);
        Engine.Play(5.2f);
        Assert.Single(moves);
        Assert.Matches("^1 (player|neutral)$", moves[0]);
    }

    [Fact]
    public void LosingTheLastTowerEndsTheMatch()
    {
        // Taking the AI's last tower loads scene 3. After a fresh load, losing the player's last
        // tower loads scene 2.
        Theirs.Settlement.CurrentCapacity = 1;
        Arrive(Scenes.Humans, Theirs);
        Engine.Frame();
        Assert.Equal(3, Scenes.Current);

        Program.Run("load 1");
        Engine.Frame();
        Mine.Settlement.CurrentCapacity = 1;
        Arrive(Scenes.Orcs, Mine);
        Engine.Frame();
        Assert.Equal(2, Scenes.Current);
    }

    [Fact]
    public void StartButtonRestartsGrowthAndOpponentOnce()
    {
        int moves = 0;
        Theirs.Settlement.OnMinionsReleased += count => moves++;
        // Pressing start again must not double anything: growth stays one unit a second (13 after
        // 3 s), and the AI makes only one move by 10.1 s.
        Program.Run("start");
        Engine.Play(3);
        Assert.Equal(13, Mine.Settlement.CurrentCapacity);
        Engine.Play(7.1f);
        Assert.Equal(1, moves);
    }

    [Fact]
    public void PoolReusesItsUnitsAndAFixedOneRunsOut()
    {
        Scenes.IA.StopCoroutine("MakeMovement");
        List<GameObject> prewarmed = Units(Scenes.Humans);
        // The pool prewarms 10 inactive units and hands them out in that order. The eleventh Get
        // creates a new unit, which is handed out again once it is deactivated.
        Assert.Equal(10, prewarmed.Count);
        Assert.All(prewarmed, unit => Assert.False(unit.activeSelf));
        List<GameObject> handed = Enumerable.Range(0, 11).Select(i => Scenes.Humans.Get()).ToList();
        Assert.Equal(prewarmed, handed.Take(10));
        Assert.DoesNotContain(handed[10], prewarmed);
        handed[10].SetActive(false);
        Assert.Same(handed[10], Scenes.Humans.Get());

        // Clearing the private isDynamic flag by reflection stops the orc pool from growing, so
        // after its 10 units Get returns null.
        typeof(PooleableBehaviour).GetField("isDynamic", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(Scenes.Orcs, false);
        Assert.All(Enumerable.Range(0, 10), i => Assert.NotNull(Scenes.Orcs.Get()));
        Assert.Null(Scenes.Orcs.Get());

        // Handed-out units deactivate between 9.9 and 10.1 s.
        Engine.Play(9.9f);
        Assert.True(handed[0].activeSelf);
        Engine.Play(0.2f);
        Assert.False(handed[0].activeSelf);
    }

    [Fact]
    public void EndScenesLoadTheMenuAfterTenSeconds()
    {
        // An end scene loads the menu, scene 0, between 9.9 and 10.1 s.
        Program.Run("load 2");
        Engine.Play(9.9f);
        Assert.Equal(2, Scenes.Current);
        Engine.Play(0.2f);
        Assert.Equal(0, Scenes.Current);
    }

    [Fact]
    public void BillboardFacesTheCameraEveryFrame()
    {
        Program.Run("load 4");
        Transform billboard = Find("billboard"), camera = Find("camera");
        // With the camera 10 away along z the billboard's yaw is 0, and along x it is 90, so it
        // turns toward the camera each frame.
        camera.position = billboard.position + new Vector3(0, 0, 10);
        Engine.Frame();
        Assert.Equal(0f, billboard.rotation.eulerAngles.y, 3);
        camera.position = billboard.position + new Vector3(10, 0, 0);
        Engine.Frame();
        Assert.Equal(90f, billboard.rotation.eulerAngles.y, 3);
    }

    [Fact]
    public void DecalIsDestroyedAfterItsLifeTime()
    {
        Program.Run("load 4");
        GameObject decal = Find("decal").gameObject;
        Engine.Play(4.9f);
        // Assert.True(decal) relies on the object converting to false once destroyed, which
        // happens between 4.9 and 5.1 s.
        Assert.True(decal);
        Engine.Play(0.2f);
        Assert.False(decal);
    }

    [Fact]
    public void BasicsMoveBothCubesBackAndForth()
    {
        Program.Run("load 4");
        Transform cubeA = Find("cube A"), cubeB = Find("cube B");
        // Each second cube A moves through x = -5, -3, -5. Cube B stays 6 to its right and is
        // lifted to y = 2 whenever A is at -5.
        foreach (float x in new[] { -5f, -3f, -5f })
        {
            Engine.Play(1);
            Assert.Equal(x, cubeA.position.x, 3);
            Assert.Equal(x + 6, cubeB.position.x, 3);
            Assert.Equal(x == -5 ? 2f : 0f, cubeB.position.y, 3);
        }
    }

    [Fact]
    public void SequenceMovesTurnsSquashesAndEndsWhereItBegan()
    {
        Program.Run("load 4");
        Transform target = Find("target");
        Engine.Play(1);
        // After 1 s the target is at (2, 2) and turned 135 degrees. After 2 s it is at x = 4 and
        // squashed to 0.2 high, and after 8.5 s it is back at the origin, unturned.
        Assert.Equal(new[] { 2f, 2f, 135f, 1f }, Snapshot(target));
        Engine.Play(1);
        Assert.Equal(new[] { 4f, 2f, 135f, 0.2f }, Snapshot(target));
        Engine.Play(6.5f);
        Assert.Equal(new[] { 0f, 0f, 0f, 1f }, Snapshot(target));
    }

    private static float[] Snapshot(Transform target)
    {
        // Rounding to three places lets whole arrays be compared exactly despite float drift.
        return new[] { target.position.x, target.position.y, target.rotation.eulerAngles.y, target.localScale.y }
            .Select(value => (float)System.Math.Round(value, 3)).ToArray();
    }
}
