/*
 * Picks up any IPickupable that enters this trigger and raises OnPickup, unless the entity is
 * paused or the skill is disabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class Picker : GameEntity, ISkill {
    private bool _isEnable = true;
    /// <summary>
    /// Never assigned here, so GetMode reports the enum's default value.
    /// </summary>
    private ModeType _mode;
    public UnityEvent OnPickup = new UnityEvent();

    public bool isEnabled {
        get { return _isEnable; }
        set { _isEnable = value; }
    }

    public ModeType GetMode() {
        return _mode;
    }
    
    private void OnTriggerEnter(Collider other) {
        if (_isPaused) {
            return;
        }
        
        if (!_isEnable)
            return;
        
        if (other.TryGetComponent<IPickupable>(out var pickupable)) {
            pickupable.Pickup();
            OnPickup?.Invoke();
        }
    }
}
