/*
 * Loads the scene after the active one in build order when this object's button is clicked; the
 * listener is removed on destroy.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayBtn : MonoBehaviour
{
    private Button _btn;
    void Start()
    {
        _btn = transform.GetComponent<Button>();
        _btn.onClick.AddListener(Play);
    }

    private void Play() {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
    private void OnDestroy() {
        _btn.onClick.RemoveListener(Play);
    }
}
