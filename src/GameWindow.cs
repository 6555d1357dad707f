/*
 * Opens or closes a window by activating or deactivating its content object. Both methods are
 * virtual so subclasses can add behaviour.
 */
using UnityEngine;

public class GameWindow : MonoBehaviour
{
    [SerializeField]
    private GameObject _content;

    public virtual void Open()
    {
        _content.SetActive(true);
    }
    
    public virtual void Close()
    {
        _content.SetActive(false);
    }
}
