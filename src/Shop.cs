/*
 * Shop panel that shows its CanvasGroup on Init and plays the enter animation. Closing it plays
 * the exit animation and hides the group one second later.
 */
using UnityEngine;
using CalsaRa;


public class Shop : UIAnimation {
	
	private CanvasGroup _group;


	private void Start() {
		_group = GetComponent<CanvasGroup>();
	}

	public override void Init() {
		Group(true);
		base.Init();
		Enter();
	}

	public void OnClose() {
		GameManager.instance.soundManager.Tap();
		GameManager.instance.soundManager.Tap();
		Exit();
		LeanTween.delayedCall(1, () => { Group(false);});
	}

	public void OnVideoDiscard() {
		GameManager.instance.soundManager.Tap();
		// Asks for a rewarded ad tagged "discard"; the reward itself is handled by AdDisplayer.
		AdDisplayer.Instance.ShowRewardedAd("discard");
	}

	private void Group(bool value) {
		if (_group == null) return;
		_group.alpha = value ? 1 : 0;
		_group.interactable = value;
		_group.blocksRaycasts = value;
	}
}
