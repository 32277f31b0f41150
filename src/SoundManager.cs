/*
 * Gives each configured Sound its own AudioSource in Awake and plays sounds by name. Effects and
 * music are gated by the saved sound and music flags, and unknown names are ignored.
 */
using System;
using UnityEngine;


[Serializable]
public class SoundManager : MonoBehaviour {

	public Sound[] sounds;

	private string _playingBg = string.Empty;

	private void Awake() {
		foreach (var _sound in sounds) {
			_sound.AddSource(gameObject.AddComponent<AudioSource>());
		}
	}

	public void Tap() {
		PlayEffect("tap");
	}

	public void PlayEffect(string name) {
		if (!GameSettings.settings.sound) return;
		Play(name);
	}

	public void PlayMusic(string name) {
		if (!GameSettings.settings.music) return;
		// Keeps the same background track from restarting; the name is recorded even if no sound
		// matches it.
		if (_playingBg == name) return;
		_playingBg = name;
		Play(name);
	}

	public void StopMusic(string name) {
		var _sound = Array.Find(sounds, s => s.name == name);
		if (_sound == null) return;
		
		// Clearing the name lets a later PlayMusic call start the track again.
		_playingBg = string.Empty;
		
		_sound.Stop();
	}	
	
	public void PauseMusic(string name)
	{
		Sound s = Array.Find(sounds, sound => sound.name == name);
		if (s == null) return;

		s.Pause();
	}	
	
	private void Play(string name) {
		// Array.Find returns the first Sound whose name matches.
		var _sound = Array.Find(sounds, s => s.name == name);
		if (_sound == null) return;
		
		_sound.Play();
	}
}
