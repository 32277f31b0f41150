/*
 * A persistent singleton that holds the game mode, sound and purchase managers, the piece sprites,
 * and a fixed colour palette. Static helpers map a piece's exponent to its colour or sprite.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {

	public static GameManager instance = null;
	[HideInInspector] public IAPManager iapManager;
	[HideInInspector] public SoundManager soundManager;
	public GamePlayMode gameMode;

	public enum GamePlayMode {Classic, Infinity};
	public Sprite[] sprites;

	public static readonly Color[] Colors = {
		new Color(0.9019608f, 0.09803922f, 0.29411766f), 
		new Color(0.23529412f, 0.7058824f, 0.29411766f), 
		new Color(1, 0.88235295f, 0.09803922f), 
		new Color(0, 0.50980395f, 0.78431374f),
		new Color(0.9607843f, 0.50980395f, 0.1882353f),
		new Color(0.5686275f, 0.11764706f, 0.7058824f),
		new Color(0.27450982f, 0.9411765f, 0.9411765f),
		new Color(0.9411765f, 0.19607843f, 0.9019608f),
		new Color(0.8235294f, 0.9607843f, 0.23529412f),
		new Color(0.98039216f, 0.74509805f, 0.74509805f),
		new Color(0, 0.5019608f, 0.5019608f),
		new Color(0.9019608f, 0.74509805f, 1),
		new Color(0.6666667f, 0.43137255f, 0.15686275f),
		new Color(1, 0.76f, 0.78431374f),
		new Color(0.5019608f, 0, 0),
		new Color(0.6666667f, 1, 0.7647059f),
		new Color(0.5019608f, 0.5019608f, 0),
		new Color(1, 0.84313726f, 0.7058824f),
		new Color(0, 0, 0.5019608f),
		new Color(0.5019608f, 0.5019608f, 0.5019608f)
	};

	void Awake () {
		// The first instance survives scene loads; later copies are destroyed.
		if (instance == null) {
			DontDestroyOnLoad (gameObject);
			instance = this;
		} else if (instance != this){
			Destroy (gameObject);
		}
		Init ();
	}

	void Init () {
		soundManager = gameObject.GetComponent<SoundManager> ();
		iapManager = InitializeIAP ();
	}

	IAPManager InitializeIAP () {
		// Registers a single consumable product.
		return new IAPManager (new List<IAPProduct> () {
			new IAPProduct (Constants.IAP_ENDLESS_MODE, ProductType.Consumable)});
	}

	public static Color ColorToNumber (int n) {
		// Exponent 0 maps to white.
		if (n == 0)
			return Color.white;
		
		n--;

		int j = Colors.Length;
		// The exponent wraps around the 20-entry palette: 21 becomes 20, then 0, which gives
		// Colors[0].
		for (; n >= j; n = n - j){}

		return Colors [n];
	}

	public static Sprite SpriteForNumber (int n) {
		// The sprite index is the exponent itself.
		return instance.sprites [n];
	}
}
