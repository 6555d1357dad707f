/// <summary>
/// A player skill that is on only while the player is in its mode.
/// </summary>
public interface ISkill
{
    bool isEnabled { get; set; }

    ModeType GetMode();
}
