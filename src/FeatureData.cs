/*
 * Holds one feature's amount and maximum. Features raises OnInit with it, and Change raises
 * OnChangeFeature.
 */
using UnityEngine;
using UnityEngine.Events;

public class FeatureData
{
    public FeatureType type;
    public bool isBlock;
    public float maxAmount;
    public float amount;

    public UnityEvent<FeatureData> OnInit = new UnityEvent<FeatureData>();
    
    public UnityEvent<float> OnChangeFeature = new UnityEvent<float>();

    public FeatureData(FeatureType type, bool isBlock, float maxAmount, float amount)
    {
        this.type = type;
        this.isBlock = isBlock;
        this.maxAmount = maxAmount;
        this.amount = amount;
    }

    public void Change(float amount)
    {
        // A blocked feature ignores every change and raises no event. The amount is not clamped to
        // maxAmount or to zero.
        if(!isBlock)
        {
            this.amount += amount;
            OnChangeFeature?.Invoke(this.amount);
        }
    }
}
