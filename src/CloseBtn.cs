/*
 * Quits the application when the Button on the same object is clicked, and removes the listener
 * when destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloseBtn : MonoBehaviour
{
    private Button _btn;

    private void Start() 
    {
        _btn = transform.GetComponent<Button>();
        _btn.onClick.AddListener(Close);
    }

    private void Close()
    {
        Application.Quit();
    }

    private void OnDestroy() 
    {
        _btn.onClick.RemoveListener(Close);
    }
}
