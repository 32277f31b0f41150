/*
 * Drains an Image's fill from 1 to 0 over duration seconds and returns the tween so callers can
 * chain settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class CPProgressBar : MonoBehaviour {
	public float duration = 5f;

	private Image _image;

	// Use this for initialization
	void Start () {
		_image = GetComponent<Image> ();
	}
	
	public LTDescr Animate () {
		// The returned tween lets callers add a delay, ignore time scale or attach a completion
		// handler.
		return LeanTween.value (gameObject, 1f, 0f, duration).setOnUpdate (delegate(float v) {
			_image.fillAmount = v;
		});
	}
	
}
