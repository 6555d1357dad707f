/*
 * Shows a smoothed frame rate next to the target frame rate and the fixed step.
 */
using TMPro;
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
	[SerializeField] 
	private TMP_Text _fpsText;
	private float _deltaTime;

	private void Update()
	{
		if(_fpsText == null)
		{
			return;
		}

		// Each frame moves the average 10% of the way toward the latest unscaled frame time; a
		// steady 0.02 s settles at 50 fps.
		_deltaTime += (Time.unscaledDeltaTime - _deltaTime) * 0.1f;
		float fps = 1f / _deltaTime;

		_fpsText.text = $"targetFrameRate { Application.targetFrameRate } fixedDeltaTime {Time.fixedDeltaTime} fps {Mathf.Ceil(fps)}";
	}
}
