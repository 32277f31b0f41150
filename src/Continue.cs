/*
 * Runs the continue prompt. It fades in a background, title, buttons and a countdown bar. If the
 * countdown runs out it is treated as a cancel, which fades the prompt out, collapses the contour
 * and loads the GameOver scene. Disappear instead resumes play through GamePlay. Every tween
 * ignores time scale, so the prompt animates while the game is paused.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Continue : MonoBehaviour {
	
	public RectTransform background;
	public RectTransform progressBar;
	public RectTransform buttons;
	public RectTransform title;
	public Contour contour;
	public GamePlay gameplay;
	public float duration = 1f;

	private CanvasGroup _group;


	void Awake () {
		_group = GetComponent<CanvasGroup> ();
	}

	public void Init () {
		Animate (UIAEvent.UIAIn);
	}

	void Animate (UIAEvent e) {
		// f is 1 when showing and 0 when hiding, and it scales every target value.
		float f = e == UIAEvent.UIAIn ? 1f : 0f;

		LTDescr a_background = LeanTween.alpha (this.background, 0.88235295f * f, duration).setIgnoreTimeScale (true);
		LTDescr a_progress = LeanTween.alpha (progressBar, f, duration).setIgnoreTimeScale (true);
		LTDescr a_title = LeanTween.alphaText (title, f, duration).setIgnoreTimeScale (true);
		LTDescr a_buttons = LeanTween.scale (this.buttons, Vector3.one * f, duration).setIgnoreTimeScale (true);

		if (e == UIAEvent.UIAIn) {
			// When showing, the background fades in first and everything else follows after
			// duration seconds.
			a_buttons.setDelay (duration).setEaseOutBack ();
			a_progress.setDelay (duration);
			a_title.setDelay (duration);

			// The countdown ends by calling OnCancel, so letting the bar run out ends the game.
			progressBar.GetComponent<CPProgressBar>().Animate().setIgnoreTimeScale(true).setDelay(duration).setOnComplete(delegate () {
				OnCancel();
			});
			SetGroup (true);
		} else {
			a_buttons.setEaseInBack ();
			// When hiding, the background fades last so the other elements disappear over it.
			a_background.setDelay (duration);
			SetGroup (false);
		}
	}

	public void OnCancel () {
		GameManager.instance.soundManager.Tap ();

		// Stopping the countdown keeps its completion from calling OnCancel a second time.
		LeanTween.cancel (progressBar.gameObject);
		Animate (UIAEvent.UIAOut);
		// After 1s the contour collapses, and the scene loads only after that collapse finishes.
		LeanTween.delayedCall (1.0f, delegate() {
			contour.Disappear (delegate() {
				SceneManager.LoadScene ("GameOver");
			});
		});
	}

	public void Disappear () {
		LeanTween.cancel (progressBar.gameObject);
		Animate (UIAEvent.UIAOut);
		gameplay.ContinueGame ();
	}

	public void OnContinue () {
		GameManager.instance.soundManager.Tap ();
	}

	void SetGroup (bool value) {
		_group.interactable = value;
		_group.blocksRaycasts = value;
	}
}
