/*
 * Swaps an Image's sprite to follow a Toggle: the highlighted sprite when on, the disabled sprite
 * when off.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonImageState : MonoBehaviour {

	public SpriteState states;
	public Image     image;


	public void StateChanged(Toggle toggle) {
		image.sprite = toggle.isOn ? states.highlightedSprite : states.disabledSprite;
	}

}
