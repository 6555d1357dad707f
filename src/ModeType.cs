/// <summary>
/// The player's modes, in the order that Player.ChangeMode cycles them; Eat is the starting one.
/// </summary>
public enum ModeType
{
    Eat,
    Transport,
    Division
}
