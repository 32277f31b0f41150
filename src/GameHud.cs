/*
 * The in-game HUD. It listens to the pivot's state and lap events to update the combo animation,
 * lap counter, contour pulse, wave effect and lap reward. It also forwards score and combo calls
 * to the score panel, pauses the game, and spawns floating reward labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameHud : MonoBehaviour { 

	public GameObject rewardText;
	public GameObject wavePrefab;
	public Text lapsText;
	public ScorePanel scorePanel;
	public PivotRotation pivotRotation;
	public GameObject contour;
	public CanvasGroup pause;
	public ComboReward comboReward;

	private GameManager.GamePlayMode _playMode {
		get { return GameManager.instance.gameMode; }
	}

	// Use this for initialization
	void Start () {
		// Subscriptions made here are removed in OnDestroy. Delegates built from the same method
		// compare equal, so the removal matches.
		pivotRotation.stateDidChanged += new StateChangedEvent (StateChanged);
		pivotRotation.lapsDidChanged += new ValueChangedEvent (LapsChanged);
		pivotRotation.lapsDidIncreased += new ValueChangedEvent (LapsIncreased);
		// Only Classic mode shows a finite lap count.
		lapsText.text = _playMode == GameManager.GamePlayMode.Classic ? GameSettings.settings.laps.ToString () : "∞";
	}

	void OnDestroy () {
		pivotRotation.stateDidChanged -= new StateChangedEvent (StateChanged);
		pivotRotation.lapsDidChanged -= new ValueChangedEvent (LapsChanged);
		pivotRotation.lapsDidIncreased -= new ValueChangedEvent (LapsIncreased);
	}

	public void AddScore (int value) {
		scorePanel.AddScore (value);
	}

	public void AddCombo (int value) {
		scorePanel.AddCombo (value);
	}

	public void StateChanged (bool value) {
		scorePanel.animate = value;
	}

	public void LapsChanged (int value) {
		if (_playMode == GameManager.GamePlayMode.Classic) {
			lapsText.text = value.ToString ();
			Scale (lapsText.gameObject);

			// Below 10 laps the counter flashes red and fades back to white over 0.3s.
			if (value < 10) {
				lapsText.color = Color.red;
				LeanTween.colorText (lapsText.rectTransform, Color.white, 0.3f);
			}
		}

		Scale (contour);

		AddWave ();
	}

	public void LapsIncreased (int value) {
		comboReward.laps = value;
	}

	void Scale (GameObject obj) {
		// Cancelling first keeps repeated pulses from stacking.
		LeanTween.cancel (obj);
		obj.transform.localScale = Vector3.one * 0.9f;
		LeanTween.scale (obj, Vector3.one, 0.9f).setEaseOutBack().setOvershoot(2);
	}

	void AddWave () {
		Instantiate (wavePrefab, pivotRotation.transform.position, Quaternion.identity);
	}

	public void OnPause () {
		GameManager.instance.soundManager.Tap ();

		// A time scale of 0 freezes tweens that do not ignore time scale.
		Time.timeScale = 0f;
		pause.alpha = 1f;
		pause.blocksRaycasts = true;
		pause.interactable = true;
		pause.GetComponent<Pause> ().Init ();
	}

	public void AddRewardLabel (Transform t, int score) {
		// The label is placed at the screen position of the world transform t.
		Vector3 v = Camera.main.WorldToScreenPoint(t.position);
		GameObject r = Instantiate (rewardText, v, Quaternion.identity, transform);
		r.GetComponent<RewardText> ().Animate (score);
	}

}
