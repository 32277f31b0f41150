/*
 * A numbered, coloured piece whose value is always a power of two. When it is moved into a slot it
 * asks PathFind for matching pieces. It pulls any matches into itself, doubles its value, and then
 * hands control to GamePlay to rearrange the board. Constants.CIRCLE_SPRITE switches between two
 * looks: a sprite chosen by exponent, or a tinted shape with the value shown as text. A static
 * _previousNumber is shared by every instance, so two rolls in a row never give the same value.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CircleColor : MonoBehaviour {
	public LayerMask mask;
	public float speed;
	public Text text;
	public GameObject tailGlow;

	private int _number;
	private PathFind _pathFind = new PathFind();
	private GamePlay _gamePlay;
	private Animator _animator;
	private LineCast _lineCast;
	private Transform _circleGlow;
	private Color _color;
	private Sprite _sprite;
	private bool _showTailGlow;

	/// <summary>
	/// Shared by all instances and read by RandomSequencesNumber; SetPreviousNumber overwrites it.
	/// </summary>
	private static int _previousNumber = 0;

	public int number {
		get { return _number; }
		set {
			// num is the exponent, so 8 gives 3. It is also written to
			// GameSettings.settings.maxNumber, which bounds the next random roll.
			int num = ReverseSequencesNumber(value);
			GameSettings.settings.maxNumber = num;

			_number = value;
			// In sprite mode the colour is only stored, not applied. In text mode the colour
			// setter tints the renderer.
			if (Constants.CIRCLE_SPRITE) {
				sprite = GameManager.SpriteForNumber(num);
				_color = GameManager.ColorToNumber(num);
			} else {
				text.text = _number.ToString();
				color = GameManager.ColorToNumber(num);
			}
		}
	}

	public Color color {
		get { return _color; }
		set {
			_color = value;

			SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer> ();
			if (spriteRenderer != null) {
				spriteRenderer.color = color;	
			}

			Image image = gameObject.GetComponent<Image> ();
			if (image != null) {
				image.color = color;
			}

			// The text stays black whatever tint the body gets.
			text.color = Color.black;
		}
	}

	public Sprite sprite {
		get { return _sprite; }
		set { 
			// The sprite goes to the SpriteRenderer if there is one, otherwise to the Image.
			_sprite = value;

			SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer> ();
			if (spriteRenderer != null) {
				spriteRenderer.sprite = value;
				return;
			}

			Image image = gameObject.GetComponent<Image> ();
			if (image != null) {
				image.sprite = value;
				return;
			}
		}
	}

	public int Row {
		get {
			Circle circle = transform.parent.GetComponent<Circle>();
			// Returns -1 when the parent has no Circle.
			return circle == null ? -1 : circle.row;
		}
	}

	public bool showTailGlow {
		get { return _showTailGlow; }
		set {
			// Returning early here avoids reactivating and recolouring the glow when the value is
			// unchanged.
			if (value == _showTailGlow) return;

			_showTailGlow = value;

			if (tailGlow != null) {
				tailGlow.SetActive (_showTailGlow);

				if (_showTailGlow) {
					tailGlow.GetComponent<SpriteRenderer> ().color = GetColor ();
				}
			}
		}
	}

	void Awake () {
		// The number is rolled before the other components are looked up. GamePlay is found by its
		// object name.
		number = RandomSequencesNumber();
		_animator = GetComponent<Animator>();
		_gamePlay = GameObject.Find("GamePlay").GetComponent<GamePlay>();

		_lineCast = new LineCast (mask);
		_circleGlow = transform.Find ("CircleGlow").GetComponent<Transform> ();

		if (Constants.CIRCLE_SPRITE) {
			_circleGlow.gameObject.SetActive (false);
			text.gameObject.SetActive (false);
		}
	}

	public Circle NearestCircle(List<List<Circle>> list) {
		return _lineCast.NearestCircle (this, list);
	}

	public Circle StartLineCast (Transform f) {
		return _lineCast.StartLineCast (f, transform);
	}

	public void MoveTo (Circle parent, System.Action callback) {
		// Any running tween on this object is cancelled first. The piece then grows from 0.75 to 1
		// in 0.2s and moves to parent. AddChild runs when the move starts. callback fires only
		// when no match is found; otherwise the flow continues through GamePlay.Rearrange.
		LeanTween.cancel (gameObject);
		transform.localScale = Vector3.one * 0.75f;

		LTSeq seq = LeanTween.sequence (true);
		seq.append (LeanTween.scale (gameObject, Vector3.one, 0.2f));
		seq.append (Utilities.MoveTo(gameObject, parent.gameObject, speed).setOnStart(delegate() {
			parent.AddChild(this);
		}));

		seq.append (delegate() {
			if (!CoroutineFindMatch()){
				callback();
			}
		});
	}

	public bool CoroutineFindMatch () {
		MatchPath matchPath = _pathFind.FindMatchPath(this);

		// A null or empty path means no match, and the caller handles the move itself.
		if (matchPath == null || matchPath.count == 0) {
			return false;
		}

		float delay = 0;
		// Each matched piece flies into this one and is destroyed when it arrives. delay is the
		// longest flight time.
		matchPath.path.ForEach (delegate(CircleColor obj) {
			delay = Mathf.Max (delay, Utilities.MoveTo(obj.gameObject, gameObject, speed).setDestroyOnComplete(true).time);
		});

		_gamePlay.MatchFound (this);

		LTSeq seq = LeanTween.sequence (true);
		// After delay+0.1s the piece shrinks to 0.75 and doubles its number. It then springs back
		// to 1, and only after that does Rearrange run.
		seq.append (delay + 0.1f);
		seq.append (LeanTween.scale(gameObject, Vector3.one * 0.75f, 0.1f).setOnComplete(IncreaseNumber));
		seq.append (LeanTween.scale(gameObject, Vector3.one, 0.2f).setEaseOutBack().setOnComplete(delegate() {
				_gamePlay.Rearrange(this);
		}));

		return true;
	}

	public float PlayAnimationWithName (string name) {
		_animator.Play (name);
		// Returns 0 when no clip of that name exists.
		return _animator.GetAnimationLength (name);
	}

	public void Delete () {
		Destroy(gameObject);
	}

	public int RandomSequencesNumber() {
		int num = _previousNumber;
		while ( num == _previousNumber ) {
			// Random.Range with ints excludes the upper bound, so the exponent runs from 0 to
			// maxNumber. With maxNumber 3 the value is 1, 2, 4 or 8, and the loop rerolls until it
			// differs from the previous value.
			num = (int) Mathf.Pow(2, Random.Range(0, GameSettings.settings.maxNumber + 1));
		}
		_previousNumber = num;
		return num;
	}

	public int ReverseSequencesNumber(int n) {
		// The cast truncates; the result is exact for powers of two.
		return (int) Mathf.Log(n, 2);
	}

	public void IncreaseNumber () {
		_gamePlay.BeforeIncreaseNumber (this);

		// Doubling 4 gives 8, and through the setter the exponent rises from 2 to 3.
		number += number;
		TextAppear ();

		Debug.Log ("Number: " + number);
	}

	public void TextAppear () {
		LeanTween.cancel (text.gameObject);
		// The text is flattened to zero height and then grows back to full height over 0.2s.
		text.transform.localScale = new Vector3 (1f, 0f, 1f);
		LeanTween.scaleY (text.gameObject, 1f, 0.2f);
	}

	public Color GetColor () {
		// Reads the live renderer colour rather than _color.
		SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer> ();
		if (spriteRenderer != null) {
			return spriteRenderer.color;	
		}

		Image image = gameObject.GetComponent<Image> ();
		if (image != null) {
			return image.color;
		}
	
		return gameObject.GetComponent<SpriteRenderer> ().color;
	}

	public void Appear () {
		gameObject.transform.localScale = Vector3.zero;
		LeanTween.scale (gameObject, Vector3.one, 1f).setEaseOutElastic().setOvershoot(0.5f);
		TextAppear ();
	}

	public void Rotated (float angle) {
		if (Constants.CIRCLE_SPRITE) {
			// eulerAngles is in world space, so zeroing it keeps these parts upright whatever the
			// parent's rotation. Only the tail glow follows the angle.
			gameObject.transform.eulerAngles = Vector3.zero;
			if (tailGlow != null)
				tailGlow.transform.eulerAngles = new Vector3 (0, 0, angle);
		} else {
			text.transform.eulerAngles = Vector3.zero;
			_circleGlow.transform.eulerAngles = Vector3.zero;
		}
	}

	public void SetPreviousNumber (int prev) {
		_previousNumber = prev;
	}

}
