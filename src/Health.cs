/*
 * Health meter that starts full and clamps each change between zero and the maximum. It reports
 * the new value after every change.
 */
using UnityEngine;
using UnityEngine.Events;

public class Health : MonoBehaviour
{
    private float _health;
    
    [SerializeField]
    private float _maxHealth;

    public UnityEvent OnEndHealth = new UnityEvent();

    public UnityEvent<float> OnChangeHealth = new UnityEvent<float>();

    public UnityEvent<Property> OnPropertyInit = new UnityEvent<Property>();

    private void Start() 
    {
        _health = _maxHealth;
        OnPropertyInit?.Invoke(new Property(_maxHealth, _health));
    }

    public void Change(float amount)
    {
        _health += amount;

        if(_health > _maxHealth)
        {
            _health = _maxHealth;
        }

        // A change landing exactly on zero does not raise OnEndHealth. Each further negative
        // change raises it again.
        if(_health < 0)
        {
            _health = 0;
            OnEndHealth.Invoke();
        }

        OnChangeHealth?.Invoke(_health);
    }
}
