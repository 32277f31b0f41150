/*
 * Settings panel that mirrors the saved sound and music flags on its toggle buttons. Each button
 * writes its new state back to GameSettings. The panel also opens a support email and asks the IAP
 * manager to restore purchases. Its CanvasGroup is shown before the enter animation and hidden one
 * second after the exit animation starts.
 */
using System;
using UnityEngine;


public class Settings : UIAnimation {

	public ButtonToggle sound;
	public ButtonToggle music;

	private CanvasGroup _group;
	

	private void Start() {
		_group = GetComponent<CanvasGroup>();
		// Syncs the toggles to the stored values, because ButtonToggle does not pick a sprite by
		// itself.
		sound.IsOn(GameSettings.settings.sound);
		music.IsOn(GameSettings.settings.music);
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
		// Hides the group only after a delay, so the exit animation stays visible and clickable
		// until then.
		LeanTween.delayedCall(1, () => { Group(false);});
	}

	private void Group(bool value) {
		if (_group == null) return;
		_group.alpha = value ? 1 : 0;
		_group.interactable = value;
		_group.blocksRaycasts = value;
	}

	public void OnSound() {
		sound.Toggle();
		// The toggle runs first, so isOn already holds the new state when it is saved; after sound
		// is turned off, the following Tap plays nothing.
		GameSettings.settings.sound = sound.isOn;
		GameManager.instance.soundManager.Tap();
	}

	public void OnMusic() {
		music.Toggle();
		GameSettings.settings.music = music.isOn;
		var _soundManager = GameManager.instance.soundManager;
		_soundManager.Tap();
		// PlayMusic reads the setting saved just above, so the order of these steps matters.
		if (music.isOn) {
			_soundManager.PlayMusic("background_music");
		} else {
			_soundManager.StopMusic("background_music");
		}
	}

	public void OnCostumerSupport() {
		GameManager.instance.soundManager.Tap();
		SendEmail(Constants.COSTUMER_SUPPORT_EMAIL, "Hi", String.Empty);
	}
	
	public void OnRestorePurchase() {
		GameManager.instance.soundManager.Tap();
		GameManager.instance.iapManager.RestorePurchases();
	}

	private void SendEmail(string email, string subject, string body) {
		string subjectEscaped = MyEscapeURL(subject);
		string bodyEscaped = MyEscapeURL(body);
		Application.OpenURL("mailto:" + email + "?subject=" + subjectEscaped + "&body=" + bodyEscaped);
	}

	private string MyEscapeURL (string url) {
		return WWW.EscapeURL(url).Replace("+","%20");
	}
}
