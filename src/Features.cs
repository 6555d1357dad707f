/*
 * Registry of FeatureData keyed by type. GetFeature returns null for an unregistered type, and
 * Init raises each feature's OnInit with that feature.
 */
using System.Collections.Generic;
using UnityEngine;

public class Features
{
    private List<FeatureData> _featureDatas = new List<FeatureData>();
    private Dictionary<FeatureType, FeatureData> _featureDatasByType = 
                                new Dictionary<FeatureType, FeatureData>();

    public void RegisterFeature(FeatureData featureData)
    {
        _featureDatas.Add(featureData);
        // Dictionary.Add throws on a second feature of the same type, after the list has already
        // taken it.
        _featureDatasByType.Add(featureData.type, featureData);
    }

    public FeatureData GetFeature(FeatureType type)
    {
       return _featureDatasByType.GetValueOrDefault(type, null);
    }

    public void Init()
    {
        foreach(var feature in _featureDatasByType.Values)
        {
            feature.OnInit?.Invoke(feature);
        }
    }
}
