using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    [Fact]
    public void IntroPlaysThenLoadsTheMenu()
    {
        Example.Start();
        // Two seconds in, the logo scene is still active; 1.1 seconds more, 3.1 in total, and the
        // menu has replaced it. Each report begins with the active scene's build index and name.
        Assert.StartsWith("scene 0 Logo", Example.Execute("wait 2"));
        Assert.StartsWith("scene 1 Menu", Example.Execute("wait 1.1"));
    }

    [Fact]
    public void PlayLoadsTheGameAndCloseQuits()
    {
        Example.Start();
        Example.Execute("wait 3.1");
        // A name that matches no button is reported as such, and the menu scene stays active.
        Assert.StartsWith("no button Nothing\nscene 1 Menu", Example.Execute("press Nothing"));
        Assert.StartsWith("scene 2 Game", Example.Execute("press Play"));
        // Play has left the menu, so the example is started again to reach the Close button.
        Example.Start();
        Example.Execute("wait 3.1");
        Assert.Equal("quit", Example.Execute("press Close"));
    }
}

public class WorldTests
{
    [Fact]
    public void WorldStartSpawnsCellsCountedOnTheirBarsAndScaledEnemies()
    {
        Game.Enter();
        // The Game scene is expected to hold 100 cells under the object named Cells.
        Assert.Equal(100, Game.Find("Cells").transform.childCount);
        foreach (FeatureType type in new[] { FeatureType.Health, FeatureType.Intelligence, FeatureType.Happiness, FeatureType.Food, FeatureType.Angry })
        {
            // Each bar's fill is the count of active cells of its type divided by 50, so 10 Health
            // cells give 0.2, checked to 3 decimals. Every cell sits on a sphere of radius 5.
            Assert.Equal(Game.Cells(type).Length / 50f, Game.Fill("Feature " + type), 3);
            Assert.All(Game.Cells(type), c => Assert.Equal(5f, c.transform.position.magnitude, 2));
        }
        // No cells count toward Love, so its bar stays empty.
        Assert.Equal(0f, Game.Fill("Feature Love"));
        var enemies = Engine.Objects.Select(o => o.GetComponent<EnemyController>()).Where(e => e).ToArray();
        Assert.Equal(20, enemies.Length);
        // All 20 enemies have a scale between 0.5 and 0.8, and at least one has exactly the lower
        // bound.
        Assert.All(enemies, e => Assert.InRange(e.moveEntity.scale, 0.5f, 0.8f));
        Assert.Contains(enemies, e => e.moveEntity.scale == 0.5f);
    }

    [Fact]
    public void CellsRoamAlongTheSurface()
    {
        Game.Enter();
        Cell[] cells = Game.Cells(FeatureType.Food);
        Vector3[] before = cells.Select(c => c.transform.position).ToArray();
        Game.Run("wait 0.5");
        for (int i = 0; i < cells.Length; i++)
        {
            // A cell that went inactive during the wait is skipped, since only moving cells are
            // compared.
            if (!cells[i].gameObject.activeSelf)
            {
                continue;
            }
            Assert.NotEqual(before[i], cells[i].transform.position);
            Assert.Equal(5f, cells[i].transform.position.magnitude, 2);
        }
    }

    [Fact]
    public void PlayerCrawlsToThePointUnderThePointer()
    {
        Game.Enter();
        Game.Run("mouse 400 420");
        Vector3 point = Game.Find("Cursor").transform.position;
        Assert.Equal(5f, point.magnitude, 2);
        Assert.True(point.z > 1);
        // After 0.6 seconds, the player must be within 0.5 of the cursor and still on the surface,
        // and Section 1 must be within 0.6 of the player.
        Game.Run("wait 0.6");
        Vector3 player = Game.Player.transform.position;
        Assert.True(Vector3.Distance(player, point) < 0.5f);
        Assert.Equal(5f, player.magnitude, 2);
        Assert.True(Vector3.Distance(Game.Find("Section 1").transform.position, player) < 0.6f);
    }

    [Fact]
    public void ClickCyclesTheModesAndTheirSkills()
    {
        // Each click moves to the next mode in turn (transport, then division, then eating) and
        // enables only that mode's component. The mode names are asserted exactly as the HUD shows
        // them.
        Game.Enter();
        Assert.Contains("text Mode: Транспортировка", Game.Run("click"));
        Assert.True(Game.Player.GetComponent<Transporter>().isEnabled);
        Assert.False(Game.Player.GetComponent<Picker>().isEnabled);
        Assert.Contains("text Mode: Деление", Game.Run("click"));
        Assert.True(Game.Player.GetComponent<Divisioner>().isEnabled);
        Assert.Contains("text Mode: Поедание", Game.Run("click"));
        Assert.True(Game.Player.GetComponent<Picker>().isEnabled);
        Assert.False(Game.Player.GetComponent<Divisioner>().isEnabled);
    }

    [Fact]
    public void EatingPicksUpTouchedCellsAndFeedsTheEatMeter()
    {
        Game.Enter();
        // Touching one Health cell deactivates it, lowers its bar by one cell (1/50 = 0.02) and
        // raises Eat by more than 0.09.
        float count = Game.Fill("Feature Health"), eat = Game.Fill("Eat");
        Cell cell = Game.Touch(FeatureType.Health);
        Assert.False(cell.gameObject.activeSelf);
        Assert.Equal(count - 0.02f, Game.Fill("Feature Health"), 3);
        Assert.True(Game.Fill("Eat") > eat + 0.09f);
    }

    [Fact]
    public void HungerDrainsEatAndSizeThenHurtsHealth()
    {
        Game.Enter();
        // One click leaves eating mode, so no cell eaten during the waits disturbs the Eat meter.
        Game.Run("click");
        float eat = Game.Fill("Eat");
        Game.Run("wait 1");
        Assert.Equal(eat - 0.01f, Game.Fill("Eat"), 2);
        // Eat drains 0.01 a second, and the player's scale follows it: Eat 0.09 gives 1.5 × 0.09 +
        // 0.5 = 0.635.
        Assert.Equal(1.5f * Game.Fill("Eat") + 0.5f, Game.Player.GetComponent<MoveEntity>().scale, 3);
        Assert.Equal(1f, Game.Fill("Health"));
        // Waiting Eat × 100 seconds empties the meter at 0.01 a second, and the extra 0.5 seconds
        // lets hunger start to hurt. For example, Eat 0.09 means waiting 9.5 seconds.
        Game.Run("wait " + (Game.Fill("Eat") * 100 + 0.5f).ToString(CultureInfo.InvariantCulture));
        Assert.Equal(0f, Game.Fill("Eat"));
        Assert.True(Game.Fill("Health") < 1f);
    }

    [Fact]
    public void DivisionSplitsATouchedCellOnceDuringItsCooldown()
    {
        Game.Enter();
        // Two clicks select division mode.
        Game.Run("click");
        Game.Run("click");
        int count = Game.Cells(FeatureType.Food).Length;
        Cell cell = Game.Touch(FeatureType.Food);
        Game.Frame();
        Cell[] cells = Game.Cells(FeatureType.Food);
        Assert.Equal(count + 1, cells.Length);
        Assert.Equal(cells.Length / 50f, Game.Fill("Feature Food"), 3);
        // The split-off cell is the only other Food cell within 0.1 of the touched one.
        Cell clone = cells.Single(c => c != cell && Vector3.Distance(c.transform.position, cell.transform.position) < 0.1f);
        // Both cells are taken to the far side of the planet for a frame and then brought back
        // onto the player. The count must not grow again, because the cooldown is still running.
        cell.transform.position = clone.transform.position = -Game.Player.transform.position;
        Game.Frame();
        cell.transform.position = clone.transform.position = Game.Player.transform.position;
        Game.Frame();
        Assert.Equal(count + 1, Game.Cells(FeatureType.Food).Length);
    }

    [Fact]
    public void TransportCarriesCellsHandsThemToTheNeedAreaAndDrops()
    {
        Game.Enter();
        // One click selects transport mode. The Health cell is touched first, so it takes the
        // first slot.
        Game.Run("click");
        Cell health = Game.Touch(FeatureType.Health), other = Game.Touch(FeatureType.Intelligence);
        // GetTrueTransport is expected to be false while a cell is carried and true once the cell
        // is let go.
        Assert.False(health.GetTrueTransport());
        Game.Run("wait 1");
        Assert.True(Vector3.Distance(health.transform.position, Game.Find("Slot 0").transform.position) < 0.1f);
        GameObject area = Game.Find("NeedArea");
        // Holding the need area on the player for one frame hands over the carried Health cell, so
        // the area's Health need reads 2.
        area.transform.position = Game.Player.transform.position;
        Game.Frame();
        Need[] needs = area.GetComponent<AreaNeed>().GetNeeds();
        Assert.Equal(2, needs.Single(n => n.needType.Equals(FeatureType.Health)).amount);
        Assert.False(other.GetTrueTransport());
        // A right click drops the carried Intelligence cell.
        Game.Run("rightclick");
        Assert.True(other.GetTrueTransport());
        Cell food = Game.Touch(FeatureType.Food);
        // A click that switches the mode also drops what is carried.
        Game.Run("click");
        Assert.True(food.GetTrueTransport());
    }
}
