/*
 * Shows the combo timer as a bar that shrinks horizontally. Each time the bar empties, it
 * decrements the combo held by the parent ScorePanel and restarts while the combo stays above 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboBar : MonoBehaviour {

	private Image _image;
	private ScorePanel _scorePanel;
	private bool _animate;

	public bool animate {
		get { return _animate; }
		set { 
			// Both start and stop are ignored while the combo is 1 or less, and when the state is
			// unchanged.
			if (combo <= 1 || _animate == value) return; 

			_animate = value;
			if (_animate) {
				Play(); 
			}else {
				Stop();
			}
		}
	}

	public int combo {
		get { return _scorePanel.combo; }
		set { _scorePanel.combo = value; }
	}

	void Awake () {
		_image = GetComponent<Image> ();
		_scorePanel = transform.parent.GetComponent<ScorePanel> ();
	}
	
	void Play () {
		// The duration is scale.x / 0.2, so a full bar (x = 1) takes 5s to empty.
		LeanTween.scaleX (gameObject, 0f, transform.localScale.x / 0.2f).setOnComplete (delegate () {
			this.combo--;
			if (combo > 1) {
				UpdateScale ();
				Play ();
			}
		});
	}

	void Stop () {
		LeanTween.cancel (gameObject);
	}

	public void SetColor (int value) {
		// A value of 1 or less makes the bar invisible.
		_image.color = value <= 1 ? Color.clear : GameManager.ColorToNumber (combo - 1);
	}

	public void UpdateScale () {
		Vector3 scale = transform.localScale;
		scale.x = 1f;
		transform.localScale = scale;
	}
}
