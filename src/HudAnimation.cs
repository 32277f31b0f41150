/*
 * Shows and hides the game HUD. The panel scales vertically between 0 and 1 over 0.8 s, the score
 * fades over 0.6 s, and the laps fade over 0.4 s while scaling over 0.6 s. Appear runs from Start
 * and hands contour.Appear to the panel tween as its completion. Disappear with no argument loads
 * the GameOver scene once the panel has closed.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HudAnimation : UIAnimation
{

	public RectTransform panel;

	public CanvasGroup laps;
	public CanvasGroup score;

	public Contour contour;

	void Start()
	{
		Appear();
	}

	public void Appear()
	{
		Init();
		PanelAnimation(UIAEvent.UIAIn, contour.Appear);
		ScoreAnimation(UIAEvent.UIAIn);
		LapAnimation(UIAEvent.UIAIn);
		Enter();
	}

	public void Disappear()
	{
		Disappear(GameOverScene);
	}

	public void Disappear(System.Action action)
	{
		PanelAnimation(UIAEvent.UIAOut, action);
		ScoreAnimation(UIAEvent.UIAOut);
		LapAnimation(UIAEvent.UIAOut);
		Exit();
	}

	private void PanelAnimation(UIAEvent e, System.Action action)
	{
		// Each tween first sets its start value, so it plays from the full start state even if an
		// earlier tween stopped midway.
		panel.localScale = (e == UIAEvent.UIAIn) ? new Vector3(1f, 0f, 1f) : Vector3.one;
		float dest = (e == UIAEvent.UIAIn) ? 1f : 0f;

		var desc = LeanTween.scale(panel, new Vector3(1f, dest, 1f), 0.8f);

		switch (e)
		{
			case (UIAEvent.UIAIn):
				desc.setEaseOutBack();
				break;
			case (UIAEvent.UIAOut):
				desc.setEaseInBack();
				break;
		}

		// With a null action, the panel tween gets no completion callback.
		if (action != null)
		{
			desc.setOnComplete(action);
		}
	}

	private void ScoreAnimation(UIAEvent e)
	{
		score.alpha = (e == UIAEvent.UIAIn) ? 0f : 1f;
		LeanTween.alphaCanvas(score, (e == UIAEvent.UIAIn) ? 1f : 0f, 0.6f);

	}

	private void LapAnimation(UIAEvent e)
	{
		laps.alpha = (e == UIAEvent.UIAIn) ? 0f : 1f;
		LeanTween.alphaCanvas(laps, (e == UIAEvent.UIAIn) ? 1f : 0f, 0.4f);

		laps.gameObject.transform.localScale = (e == UIAEvent.UIAIn) ? Vector3.zero : Vector3.one;
		// The laps scale uses ease-out-back in both directions, unlike the panel.
		LeanTween.scale(laps.gameObject, (e == UIAEvent.UIAIn) ? Vector3.one : Vector3.zero, 0.6f).setEaseOutBack();
	}

	private void GameOverScene()
	{
		SceneManager.LoadScene("GameOver");
	}
}
