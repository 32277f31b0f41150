/*
 * When endless mode is saved as on, hides every listed GameObject. Start checks this once, and
 * UpdateButton can check it again later.
 */
using System.Collections.Generic;
using UnityEngine;


public class EndlessButton : MonoBehaviour {

	public List<Transform> destroy;

	private void Start() {
		UpdateButton();
	}

	public void UpdateButton() {
		if (GameSettings.settings.endlessmode) {
			EnableEndless();
		}
	}

	private void EnableEndless() {
		destroy.ForEach(i => i.gameObject.SetActive(false));
	}
}
