/*
 * Shows an on/off icon. Awake builds a 125×125 child Image tinted with iconColor, and Toggle or
 * IsOn then store the flag and pick the enable or disable sprite.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonToggle : MonoBehaviour {

	public bool isOn;
	public Sprite enable;
	public Sprite disable;
	public Color  iconColor;

	private Image _image;


	private void Awake() {
		_image = CreateImage();
	}

	private Image CreateImage() {
		var _iconGO = new GameObject("Image");
		_iconGO.transform.parent = transform;
		_iconGO.transform.position = transform.position;
		_iconGO.transform.localPosition = Vector3.zero;
		_iconGO.transform.localScale = Vector3.one;
		_iconGO.AddComponent<RectTransform>().sizeDelta = new Vector2(125,125);
		var image = _iconGO.AddComponent<Image>();
		image.color = iconColor;
		return image;
	}

	public void Toggle() {
		IsOn(!isOn);
	}

	public void IsOn(bool value) {
		isOn = value;
		// Before Awake has run the image does not exist yet, so only the flag changes and the
		// sprite is left unset.
		if (_image) {
			_image.sprite = value ? enable : disable;
		}
	}
}
