/// <summary>
/// The world stats that cells, needs and bars refer to.
/// </summary>
public enum FeatureType
{
    Health,
    Intelligence,
    Happiness,
    Food,
    Angry,
    Love,
    Stress
}
