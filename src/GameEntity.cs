/*
 * Base class that subscribes an entity to the global pause event on Start and unsubscribes on
 * destroy. Subclasses overriding these methods call the base versions.
 */
using UnityEngine;

public class GameEntity : MonoBehaviour
{
    private protected bool _isPaused;

    private protected virtual void Start()
    {
        GameManager.instance.OnGamePaused?.AddListener(Pause);
    }

    private void Pause(bool value)
    {
        _isPaused = value;
    }

    private protected virtual void OnDestroy() 
    {
        GameManager.instance.OnGamePaused.RemoveListener(Pause);
    }
}
