/*
 * Binds a progress bar to one feature. OnInit sets the bar's maximum and current value, then
 * forwards each later change to UpdateProgress.
 */
using UnityEngine;

public class FeatureUI : MonoBehaviour
{
    [SerializeField]
    private FeatureType _featureType;
    
    [SerializeField]
    private ProgressBar _progressBar;

    private FeatureData _featureData;

    private void Start()
    {
        _featureData = GameManager.instance.Features.GetFeature(_featureType);
        // This subscription must happen before GameManager calls Features.Init, which waits until
        // the end of the first frame.
        _featureData.OnInit?.AddListener(Init);
    }

    private void Init(FeatureData featureData)
    {
        _progressBar.Init(featureData.maxAmount, featureData.amount);
        featureData.OnChangeFeature?.AddListener(_progressBar.UpdateProgress);
    }

    private void OnDestroy() 
    {
        // If Start never ran, there is nothing to unsubscribe.
        if(_featureData == null)
        {
            return;
        }

        _featureData.OnInit.RemoveListener(Init);
        _featureData.OnChangeFeature.RemoveListener(_progressBar.UpdateProgress);
    }
}
