/*
 * Fills its progress bar from a Property's maximum and current amount.
 */
using UnityEngine;

public class PropertyUI : MonoBehaviour
{
    [SerializeField] private ProgressBar _progressBar;

    public void Init(Property p) {
        _progressBar.Init(p.max, p.amount);
    }

}
