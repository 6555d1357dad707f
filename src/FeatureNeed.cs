/*
 * Inspector-editable pair of a feature type and a whole amount, which AreaNeed turns into a Need.
 */
using System;
using UnityEngine;

[Serializable]
public class FeatureNeed
{
    public FeatureType type;
    public int amount;
}
