/*
 * Pops a "+ N LAPS" label: it scales the text up with a spring, holds it for wait seconds, scales
 * it back down, and then clears the stored lap count.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboReward : MonoBehaviour {

	public float wait;

	private Vector3 _startScale;
	private Text _text;
	private int _laps;

	public int val;

	public int laps {
		get { return _laps; }
		set {
			// Values that are zero, negative or equal to the current count are ignored.
			if (value == _laps || value <= 0) return;

			_laps = value;
			SetValue (_laps);
		}
	}

	// Use this for initialization
	void Awake () {
		_text = GetComponent<Text> ();
		_startScale = _text.rectTransform.localScale;
	}
	
	public void SetValue (int value) {
		_text.text = "+ " + value + " LAPS";
		Animate (0.3f);
	}

	void Animate (float duration) {
		// Cancelling any running tween and resetting the scale lets a new reward restart the pop
		// cleanly.
		LeanTween.cancel (_text.rectTransform);
		_text.rectTransform.localScale = _startScale;

		LTSeq seq = LeanTween.sequence (true);
		seq.append (LeanTween.scale (_text.rectTransform, Vector3.one, duration).setEaseSpring ());
		seq.append (wait);
		seq.append (LeanTween.scale (_text.rectTransform, _startScale, duration));
		seq.append (delegate() {
			// Clearing _laps lets the same value trigger the label again later.
			_laps = 0;
		});
	}
}
