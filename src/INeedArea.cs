/// <summary>
/// An area that asks for amounts of feature types.
/// </summary>
public interface INeedArea
{
    Need[] GetNeeds();
}
