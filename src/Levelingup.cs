/*
 * Plays its enter animation as soon as it is initialised. On close, it plays a tap, stops taking
 * input and plays its exit animation.
 */
using UnityEngine;

public class Levelingup : UIAnimation
{

	public override void Init()
    {
		base.Init();

        Enter();
    }

    public void OnClose()
    {
        GameManager.instance.soundManager.Tap();

        CanvasGroup cg = GetComponent<CanvasGroup>();
        cg.interactable = false;
        cg.blocksRaycasts = false;
        Exit();
    }


}
