/*
 * Pause menu. Init copies the sound and music settings into the toggles before entering. OnClose
 * sets timeScale back to 1, stops blocking raycasts and exits. OnQuit closes, waits 1 second, then
 * fades the contour and loads MainMenu. The sound and music handlers flip the toggle and store its
 * state; the music handler also starts or stops the background track.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class Pause : UIAnimation, IPointerClickHandler
{

    public ButtonToggle sound;
    public ButtonToggle music;
    public Contour contour;

    /// <summary>
    /// An empty handler, which makes clicks on this panel end here instead of reaching a click
    /// handler on a parent object.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
		
    }

	public override void Init()
	{
	    sound.IsOn(GameSettings.settings.sound);
	    music.IsOn(GameSettings.settings.music);
		base.Init();
		Enter();
	}

    public void OnClose()
    {
        GameManager.instance.soundManager.Tap();
        // Time scale is set back to 1 before the exit animation plays.
        Time.timeScale = 1;

        CanvasGroup cg = GetComponent<CanvasGroup>();
        cg.blocksRaycasts = false;
        Exit();
    }

    public void OnQuit() {
        OnClose();
        // The one-second wait gives the exit animation time to run before the contour fade.
        LeanTween.delayedCall(1, () =>
        {
            contour.Disappear(() => {
                SceneManager.LoadScene("MainMenu");

            });
        });
    }

    public void OnSound() {
	    sound.Toggle();
        GameSettings.settings.sound = sound.isOn;
        GameManager.instance.soundManager.Tap();
    }

    public void OnMusic() {
	    music.Toggle();
        GameSettings.settings.music = music.isOn;
        SoundManager sm = GameManager.instance.soundManager;
        sm.Tap();
        if (music.isOn)
        {
            
            sm.PlayMusic("background_music");
        }
        else
        {
            sm.StopMusic("background_music");
        }
    }

}
