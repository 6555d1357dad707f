/*
 * Shows amount as a fraction of a maximum by scaling the fill's x axis, clamped to 0..1.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
    private float _amount;
    private float _maxAmount;
    [SerializeField] private Transform _fill;

    public void Init(float maxAmount, float amount) {
        _maxAmount = maxAmount;
        _amount = amount;
        _fill.localScale = new Vector3(Mathf.Clamp(_amount / _maxAmount, 0f, 1f), 1, 1);
    }

    public void UpdateProgress(float amount) {
        // Ignored until Init sets a non-zero maximum; max 10 and amount 4 gives width 0.4.
        if (_maxAmount == 0) {
            return;
        }
        _amount = amount;
        _fill.localScale = new Vector3(Mathf.Clamp(_amount / _maxAmount, 0f, 1f), 1, 1);
    }
}
