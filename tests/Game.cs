using System.Linq;
using UnityEngine;

/// <summary>
/// Starts the example, enters the Game scene through the menu and finds what the scene holds.
/// </summary>
public static class Game
{
    public static void Enter()
    {
        Example.Start();
        Example.Execute("wait 3.1");
        Example.Execute("press Play");
        Example.Execute("wait 0.1");
    }

    public static string Run(string command) => Example.Execute(command);

    public static string Frame() => Example.Execute("wait 0.02");

    public static GameObject Find(string name) => Engine.Objects.First(o => o.name == name);

    public static GameObject Player => Find("Player");

    public static float Fill(string bar) => Find(bar).transform.GetChild(0).localScale.x;

    public static Cell[] Cells(FeatureType type) =>
        Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Cell>()).Where(c => c && (FeatureType)c.GetTypeNeed() == type).ToArray();

    /// <summary>
    /// Puts a cell of the type into the player's mouth, as if it had crawled there.
    /// </summary>
    public static Cell Touch(FeatureType type)
    {
        Cell cell = Cells(type).First(c => Vector3.Distance(c.transform.position, Player.transform.position) > 2);
        cell.transform.position = Player.transform.position;
        Frame();
        return cell;
    }
}
