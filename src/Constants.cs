/*
 * Static configuration shared across the game: outbound links, ad and purchase identifiers, and
 * switches that change gameplay behaviour.
 */
using UnityEngine;

public class Constants {

	public static readonly string FACEBOOK_LINK = "https://facebook.example/orbstudio";
	public static readonly string TWITTER_LINK = "https://twitter.example/orbstudio";
	public static readonly string APP_LINK_IOS = "https://appstore.example/app/id0000000000";
	public static readonly string APP_LINK_ANDROID = "https://play.example/store/apps/details?id=com.example.orbgame";
	public static readonly string COSTUMER_SUPPORT_EMAIL = "support@orbstudio.example";
	public static readonly string MORE_APP_LINS = "https://play.example/store/apps/dev?id=0000000000000000000";

	/// <summary>
	/// GameLevel.IntersectingCircleFor uses NearestCircle when this is 0 and a line cast from the
	/// centre slot otherwise.
	/// </summary>
	public static readonly int FIND_NEAREST_METHOD = 0; // 0 - NEAREST Psoition, 1 - LinCast
	public static readonly string AD_GOOGLE_PLAT_STORE = "YOUR_GOOGLE_PLAY_GAME_ID";
	public static readonly string AD_APPLE_APP_STORE = "YOUR_APPLE_APP_STORE_GAME_ID";
	public static string IAP_ENDLESS_MODE = "com.example.endlessmode";
	public static bool EVERYPLAY_ENABLED = false;

	/// <summary>
	/// Switches CircleColor between sprite display and tinted text display.
	/// </summary>
	public static bool CIRCLE_SPRITE = false;
}
