/*
 * Hunger meter that starts at a tenth of its maximum and drains by _hunger per second of unpaused
 * time. Every unpaused frame it reports both its value and its fraction of the maximum.
 */
using UnityEngine;
using UnityEngine.Events;

public class Eat : GameEntity
{
    private float _eat;
    
    [SerializeField]
    private float _maxEat;

    [SerializeField]
    private float _hunger = 1;
    
    public UnityEvent OnEndEat = new UnityEvent();

    public UnityEvent<float> OnChangeEat = new UnityEvent<float>();

    public UnityEvent<float> OnChangeEatPercent = new UnityEvent<float>();

    public UnityEvent<Property> OnPropertyInit = new UnityEvent<Property>();
    
    private protected override void Start()
    {
        base.Start();
        // For example, _maxEat 100 starts at 10, which empties in 10 seconds at the default
        // _hunger of 1.
        _eat = _maxEat * 0.1f;
        OnPropertyInit?.Invoke(new Property(_maxEat, _eat));
    }

    public void Change(float amount)
    {
        _eat += amount;

        if(_eat > _maxEat)
        {
            _eat = _maxEat;
        }

        // Once the meter is empty and _hunger is positive, every later unpaused frame drops it
        // below zero again, so OnEndEat fires each frame.
        if(_eat < 0)
        {
            _eat = 0;
            OnEndEat.Invoke();
        }
    }

    private void Update()
    {
        if(_isPaused)
        {
            return;
        }

        Change(-_hunger * Time.deltaTime);
        OnChangeEat?.Invoke(_eat);
        OnChangeEatPercent?.Invoke(_eat / _maxEat);
    }
}
