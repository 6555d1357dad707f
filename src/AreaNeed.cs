/*
 * On Start, builds one Need per serialized FeatureNeed, copying its type and amount. GetNeeds
 * returns that array, or null before Start has run.
 */
using UnityEngine;

public class AreaNeed : MonoBehaviour, INeedArea
{
    [SerializeField]
    private FeatureNeed[] _featureNeeds;
    
    private Need[] _needs;

    private void Start() 
    {
        _needs = new Need[_featureNeeds.Length];

        for(int i=0; i<_featureNeeds.Length; i++)
        {
            _needs[i] = new Need(_featureNeeds[i].type, _featureNeeds[i].amount);
        }
    }

    public Need[] GetNeeds() => _needs;
}
