/// <summary>
/// Pair of maximum and current value that Eat and Health send through OnPropertyInit.
/// </summary>
public struct Property
{
    public float max;
    public float amount;
    
    public Property(float max, float amount)
    {
        this.max = max;
        this.amount = amount;
    }
}
