/*
 * Checks enemy patrol and chase, the message pause, the following camera, the HUD and tints, and
 * the smaller rules of features, bars, cells and the transporter. Enemy movement is watched
 * through each enemy's OnUpdatePositionGround event, and the test asserts on the points it
 * reports. The rule tests either build Features directly or call cell and bar methods by hand in
 * the running scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// This must run after Game.Enter, so that the enemies exist. It records every ground point
    /// each enemy reports from then on, keyed by enemy.
    /// </summary>
    private static Dictionary<EnemyController, List<Vector3>> Watch()
    {
        var enemies = Engine.Objects.Select(o => o.GetComponent<EnemyController>()).Where(e => e).ToArray();
        var points = enemies.ToDictionary(e => e, e => new List<Vector3>());
        foreach (var e in enemies)
        {
            e.OnUpdatePositionGround.AddListener(p => points[e].Add(p));
        }
        return points;
    }

    [Fact]
    public void EnemiesPatrolRandomPointsAroundTheirStart()
    {
        Game.Enter();
        // Only enemies that start more than 4 units from the player are kept, so that chasing does
        // not mix into their patrol.
        var far = Watch().Where(p => Vector3.Distance(p.Key.moveEntity.transform.position, Game.Player.transform.position) > 4).ToArray();
        var starts = far.ToDictionary(p => p.Key, p => p.Key.moveEntity.transform.position);
        Game.Run("wait 8");
        // Twenty objects whose names end in Marker are expected, and the last patrol point of each
        // watched enemy must match one of them.
        var markers = Engine.Objects.Where(o => o.name.EndsWith("Marker")).Select(o => o.transform.position).ToArray();
        Assert.Equal(20, markers.Length);
        Assert.All(far, p =>
        {
            Assert.True(p.Value.Distinct().Count() >= 2);
            // Patrol points lie at radius 4.95, within 1.1 of where the enemy started, and at
            // least two differ within the 8 seconds.
            Assert.All(p.Value, point => Assert.Equal(4.95f, point.magnitude, 3));
            Assert.All(p.Value, point => Assert.True(Vector3.Distance(point, starts[p.Key]) < 1.1f));
            Assert.Contains(markers, m => m == p.Value.Last());
        });
    }

    [Fact]
    public void AngryAreaChasesOnlyThePlayerWhileInside()
    {
        Game.Enter();
        // The first enemy that starts more than 4 units from the player is picked; the
        // deconstruction splits the dictionary entry into enemy and points.
        var (enemy, points) = Watch().First(p => Vector3.Distance(p.Key.moveEntity.transform.position, Game.Player.transform.position) > 4);
        Transform head = enemy.moveEntity.transform;
        // Next to a Food cell that is away from the player, the enemy keeps reporting patrol
        // points on the 4.95 sphere.
        head.position = Game.Cells(FeatureType.Food).First(c => Vector3.Distance(c.transform.position, Game.Player.transform.position) > 3).transform.position;
        Game.Frame();
        Assert.Equal(4.95f, points.Last().magnitude, 3);
        // One unit from the player, the enemy's reported point becomes exactly the player's
        // position within half a second.
        head.position = Game.Player.transform.position + new Vector3(1, 0, 0);
        Game.Run("wait 0.5");
        Assert.Equal(Game.Player.transform.position, points.Last());
        // On the far side of the planet, the enemy goes back to patrol points.
        head.position = -Game.Player.transform.position;
        Game.Frame();
        Assert.Equal(4.95f, points.Last().magnitude, 3);
    }
}

public class HudTests
{
    [Fact]
    public void MessagePausesEveryEntityUntilOk()
    {
        Game.Enter();
        // A click selects transport mode before the message opens.
        Game.Run("click");
        string screen = Game.Run("press Message");
        Assert.Contains("text Name: Test name", screen);
        Assert.Contains("text Description: Test description", screen);
        Cell[] cells = Game.Cells(FeatureType.Angry);
        Vector3[] before = cells.Select(c => c.transform.position).ToArray();
        float eat = Game.Fill("Eat");
        // While the message is open, the touched Happiness cell is expected to stay untaken, Eat
        // is expected to stay the same, and the Angry cells are expected not to move.
        Cell touched = Game.Touch(FeatureType.Happiness);
        Game.Run("wait 1");
        Assert.True(touched.GetTrueTransport());
        Assert.Equal(eat, Game.Fill("Eat"));
        Assert.Equal(before, cells.Select(c => c.transform.position));
        // OK closes the message, and within half a second Eat drains and the cells move again.
        screen = Game.Run("press OK");
        Assert.DoesNotContain("Test name", screen);
        Game.Run("wait 0.5");
        Assert.True(Game.Fill("Eat") < eat);
        Assert.NotEqual(before, cells.Select(c => c.transform.position));
    }

    [Fact]
    public void CameraStaysAboveThePlayerLookingAtIt()
    {
        Game.Enter();
        Transform camera = Camera.main.transform, player = Game.Player.transform;
        // The camera starts 5 units above the player along the direction from the planet's centre,
        // then 2 back along z. A player at (0, 5, 0) gives (0, 10, -2).
        Assert.Equal(player.position + player.position.normalized * 5 + Vector3.forward * -2, camera.position);
        Game.Run("mouse 500 300");
        Game.Run("wait 1");
        Vector3 toPlayer = player.position - camera.position;
        Assert.True(Vector3.Dot((camera.rotation * Vector3.forward).normalized, toPlayer.normalized) > 0.999f);
        Assert.True(Vector3.Dot(camera.position.normalized, player.position.normalized) > 0.9f);
        // Precision 0 rounds to whole numbers, so the distance only has to round to 5, about the
        // start's √(25 + 4) ≈ 5.39.
        Assert.Equal(5.4f, toPlayer.magnitude, 0);
    }

    [Fact]
    public void HudShowsFpsAndMetersAndRenderersAreTinted()
    {
        Example.Start();
        Example.Execute("wait 3.1");
        Example.Execute("press Play");
        // The first frame after Play already reports the FPS line and full meters: Eat 0.1 and
        // Health 1.
        Assert.Contains("text FPS: targetFrameRate -1 fixedDeltaTime 0.02 fps ", Game.Frame());
        Assert.Equal(0.1f, Game.Fill("Eat"), 2);
        Assert.Equal(1f, Game.Fill("Health"));
        Game.Frame();
        var block = new MaterialPropertyBlock();
        Color Tint(GameObject o)
        {
            o.GetComponent<MeshRenderer>().GetPropertyBlock(block);
            return block.GetColor("_BaseColor");
        }
        // Objects with MeshColor are grouped by name. Single makes each group share exactly one
        // tint, and the eight names must have eight different colours.
        var colors = Engine.Objects.Where(o => o.GetComponent<MeshColor>()).GroupBy(o => o.name).ToDictionary(g => g.Key, g => g.Select(Tint).Distinct().Single());
        Assert.Equal(8, colors.Count);
        Assert.Equal(8, colors.Values.Distinct().Count());
    }
}

public class RuleTests
{
    [Fact]
    public void BlockedFeatureIgnoresChangesAndUnknownTypeIsNull()
    {
        var features = new Features();
        // The second argument marks Love as blocked, so Change leaves it at 0 while Food takes the
        // 5. A type that was never registered gives null.
        features.RegisterFeature(new FeatureData(FeatureType.Love, true, 50, 0));
        features.RegisterFeature(new FeatureData(FeatureType.Food, false, 50, 0));
        features.GetFeature(FeatureType.Love).Change(5);
        features.GetFeature(FeatureType.Food).Change(5);
        Assert.Equal(0, features.GetFeature(FeatureType.Love).amount);
        Assert.Equal(5, features.GetFeature(FeatureType.Food).amount);
        Assert.Null(features.GetFeature(FeatureType.Stress));
    }

    [Fact]
    public void BarIgnoresUpdatesBeforeInit()
    {
        Example.Start();
        Example.Execute("wait 3.1");
        Example.Execute("press Play");
        // The call comes before any frame has run after Play, while the bar is not yet
        // initialised, so its fill stays 1.
        Game.Find("Feature Food").GetComponent<ProgressBar>().UpdateProgress(10);
        Assert.Equal(1f, Game.Fill("Feature Food"));
    }

    [Fact]
    public void CellPickedTwiceCountsOnce()
    {
        Game.Enter();
        float count = Game.Fill("Feature Angry");
        Cell cell = Game.Cells(FeatureType.Angry).First();
        // A second Pickup of the same cell must not lower the bar again, so the drop is one cell's
        // 0.02.
        cell.Pickup();
        cell.Pickup();
        Assert.Equal(count - 0.02f, Game.Fill("Feature Angry"), 3);
    }

    [Fact]
    public void FullTransporterTakesNoMore()
    {
        Game.Enter();
        Game.Run("click");
        // In transport mode, four Food cells are touched in turn. The first three are carried, and
        // the fourth is left alone because the transporter is full.
        Cell[] cells = Enumerable.Range(0, 4).Select(i => Game.Touch(FeatureType.Food)).ToArray();
        Assert.All(cells.Take(3), c => Assert.False(c.GetTrueTransport()));
        Assert.True(cells[3].GetTrueTransport());
    }
}
