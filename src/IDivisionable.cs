/// <summary>
/// Something that splits in two, unless it is still in its division cooldown.
/// </summary>
public interface IDivisionable
{
    void Division();

    bool GetTrueDivision();
}
