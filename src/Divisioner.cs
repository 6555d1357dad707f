/*
 * Trigger skill that, while enabled and unpaused, splits any entering IDivisionable that allows
 * division and then raises OnDivision.
 */
using UnityEngine;
using UnityEngine.Events;

public class Divisioner : GameEntity, ISkill
{
    private bool _isEnable;

    private ModeType _mode = ModeType.Division;

    public UnityEvent OnDivision = new UnityEvent();

    public bool isEnabled
    {
        get => _isEnable;
        set => _isEnable = value;
    }

    public ModeType GetMode() => _mode;

    private void OnTriggerEnter(Collider other)
    {
        if (_isPaused)
        {
            return;
        }

        if (_isEnable == false)
        {
            return;
        }

        if (other.TryGetComponent<IDivisionable>(out var division))
        {
            // For a Cell, this is false during the half-second cooldown after a split.
            if (division.GetTrueDivision())
            {
                division.Division();
                OnDivision?.Invoke();
            }
        }
    }
}
