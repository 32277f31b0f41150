/*
 * Groups the level's slots and the rotating pivot under one scaled object. Appear and Disappear
 * drive the level, the pivot and its own scale together, and after collapsing it hands off to the
 * HUD animation.
 */
using UnityEngine;

public class Contour : MonoBehaviour {

	public GameLevel gameLevel;
	public HudAnimation hudAnimation;
	private PivotRotation _pivot;
	
	void Awake () {

	}


	// Use this for initialization
	void Start () {
		_pivot = transform.Find ("Pivot").GetComponent<PivotRotation> ();
		// Starting at zero scale lets Appear grow the contour into view.
		gameObject.transform.localScale = Vector3.zero;
	}

	public void Appear () {
		gameLevel.Appear ();
		_pivot.Appear ();
		LeanTween.scale(gameObject, Vector3.one, 1.5f).setEaseSpring();
	}

	public void Disappear (System.Action action) {
		gameLevel.Disappear ();
		_pivot.Disappear ();
		
			// action runs only after the contour has shrunk and the HUD's own disappear animation
			// has finished.
			LeanTween.scale (gameObject, Vector3.zero, 0.8f).setEaseInBack().setOvershoot(0.9f).setOnComplete(delegate() {
				hudAnimation.Disappear(action);
			});
	}

	public void ContinueGame () {
		_pivot.ContinuePlay ();
	}

}
