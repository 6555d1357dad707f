/*
 * Loads the next scene in build order once the video player reaches its end point.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;


public class Logo : MonoBehaviour {
    [SerializeField] private VideoPlayer _videoPlayer;


    private void Start() {
        _videoPlayer.loopPointReached += End;
    }


    private void End(VideoPlayer source) {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    private void OnDestroy() {
        // Removes the handler so End cannot fire after this object is gone.
        _videoPlayer.loopPointReached -= End;
    }
}
