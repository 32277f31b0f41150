/*
 * Drives a rotating pivot whose remaining lap count is a float that tweens toward zero while
 * playing. The fractional part of laps sets the pivot's z rotation, and the integer part raises
 * the lap events. Reaching zero stops play and raises game over. play starts and stops the single
 * tracked tween, whose id is kept in _id. It also toggles the tail particle and the current
 * circle's glow. The circle-handling methods swap, discard or replace the colored circle that
 * rides on the CircleRotate child. A circle must exist before play becomes true, because Play
 * dereferences it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class PivotRotation : MonoBehaviour {

    public ParticleSystem tailParticle;

    public NextObject nextObjectScript;
    public GameObject linePrefab;

    private int lapCount;

    private bool _play = false;
    private float _laps = 3;
    private int _id = 0;
    private int _lapsInt = 0;
    private bool _enableTail = false;

    private Coroutine _rotateBy;
    private Line _lineScript;
    private Transform _circleRotate;
    private CircleColor _currentCircle;

    public event StateChangedEvent stateDidChanged;
    public event ValueChangedEvent lapsDidChanged;
    public event ValueChangedEvent lapsDidIncreased;
    public event System.Action<GamePlay.GameOverType> gameOverEvent;
    public event System.Action gameStartEvent;

    public float speed = 3f;
    public float rotationOffset = 45f;

    public bool play {
        get { return _play; }
        set {
            // Setting the same value is a no-op, so the tween is never restarted twice or events
            // raised for nothing.
            if (_play == value) return;
            _play = value;
            enableTail = _play;

            Play(_play);
            if (stateDidChanged != null) stateDidChanged(_play);
        }
    }

    public float laps {
        get { return _laps; }
        set {

            // Laps are clamped at 0. Example: laps 2.25 gives rot 90 degrees and lapsInt 2.
            _laps = Mathf.Max(value, 0);
            float val = _laps % 1;
            float rot = val * 360f;
            transform.eulerAngles = new Vector3(0, 0, rot);

            lapsInt = (int)_laps;

            if (_currentCircle != null) {
                _currentCircle.Rotated(rot);
            }

            // player is dead
            if (_laps <= 0) {
                play = false;
                if (gameOverEvent != null) {
                    gameOverEvent(GamePlay.GameOverType.LapsFinshed);
                }
            }
        }
    }

    public int lapsInt {
        get { return _lapsInt; }
        set {
            // Events fire only on a change of the whole-lap count. lapsDidIncreased gets the size
            // of the increase, for example 3 to 5 reports 2.
            if (value == _lapsInt) return;
            if (value > _lapsInt && lapsDidIncreased != null) lapsDidIncreased(value - _lapsInt);
            _lapsInt = value;
            if (lapsDidChanged == null) return;
            lapsDidChanged(_lapsInt);
        }
    }

    /// <summary>
    /// Reading this property has side effects. While playing, it stops play, turns off the glow and
    /// returns the circle; otherwise it returns null, so a second read gives null.
    /// </summary>
    public CircleColor CurrentCircle
    {
        get {
            if (play)
            {
                play = false;
                _currentCircle.showTailGlow = false;
                return _currentCircle;
            }
            return null;
        }
    }

    public bool enableTail{
        get { return _enableTail; }
        set{
            _enableTail = value;
            if (_enableTail) {
                tailParticle.Play();
                if (_currentCircle != null) {
                    // The tail fades from opaque to transparent in the current circle's color.
                    Gradient g = GetGradient();
                    var colLife = tailParticle.colorOverLifetime;

                    colLife.color = g;
                }
            }
            else{
                tailParticle.Stop();
            }
        }
    }

    void Awake() {
        // One extra lap is added; Infinity mode uses 99999 instead.
        lapCount = GameSettings.settings.laps + 1;
        if (GameManager.instance.gameMode == GameManager.GamePlayMode.Infinity) lapCount = 99999;

        _circleRotate = transform.Find("CircleRotate").transform;
        // The backing fields are set directly so no events fire. _lapsInt is one below (int)_laps,
        // so when laps first drops below the whole number the integer part already matches.
        // Example: 4 laps drops to 3.99, lapsInt stays 3 and nothing fires.
        _laps = lapCount;
        _lapsInt = lapCount - 1;
        enableTail = false;

    }

    public void Appear() {
        transform.eulerAngles = new Vector3(0f, 0f, 180f);

        LTSeq seq = LeanTween.sequence();

        // The pivot spins from 180 to 360 degrees. Then a circle is created without play, and play
        // starts one second later.
        seq.append(LeanTween.rotate(gameObject, new Vector3(0f, 0f, 360f), 1.5f));
        seq.append(() =>
        {
            CreateCircleColor(false);
        });
        seq.append(1f);
        seq.append(() =>
        {
            play = true;
            if (gameStartEvent != null) gameStartEvent();
        });
    }

    public void Disappear() {
        play = false;
    }

    public void CreateCircleColor(bool withPlay) {
        _currentCircle = nextObjectScript.Next();
        _currentCircle.transform.parent = _circleRotate;
        _currentCircle.transform.localEulerAngles = Vector3.zero;
        _currentCircle.transform.position = _circleRotate.position;
        _currentCircle.Appear();

        play = withPlay;
    }

    public void CreateCircleColor() {
        CreateCircleColor(true);
    }

    public void DiscardCircleColor() {
        play = false;
        _currentCircle.Delete();
        // This overload starts play again once the new circle is in place.
        CreateCircleColor();
    }

    public void ContinuePlay() {
        // Six laps are added directly, bypassing the setter, and lapsInt is realigned the same way
        // Awake does so that no increase event fires.
        _laps += 6;
        _lapsInt = (int)_laps - 1;
        play = true;
    }

    public void Swap()
    {
        play = false;
        LTSeq seq = LeanTween.sequence();

        // The current circle shrinks to 0.4 scale over 0.2 seconds before it is exchanged with the
        // next one, which starts at the same scale.
        seq.append(LeanTween.scale(_currentCircle.gameObject, Vector3.one * 0.4f, 0.2f));
        seq.append(() =>
        {
            CircleColor t = NextObject();
            t.Appear();
            _currentCircle = t;
            play = true;
        });
    }

    public void notSwap()
    {
        play = true;
    }

    CircleColor NextObject() {
        CircleColor newCircle = nextObjectScript.Swap(_currentCircle);
        newCircle.transform.parent = _circleRotate;
        newCircle.transform.localEulerAngles = Vector3.zero;
        newCircle.transform.position = _circleRotate.position;
        newCircle.transform.localScale = Vector3.one * 0.4f;
        return newCircle;
    }

    // rotate methods
    void Play(bool val) {
        _currentCircle.showTailGlow = val;
        if (val) {
            Rotate();
        }
        else {
            StopRotation();
        }
    }

    LTDescr Rotate() {
        // The tween runs from the current laps down to 0, taking speed seconds per lap, so the
        // angular speed stays constant.
        return Rotate(_laps, 0f, speed * _laps, null);
    }

    public LTDescr Offset() {
        CreateLine();
        // The tween adds rotationOffset degrees as a fraction of a lap. 45 degrees is 0.125 lap,
        // which takes 3 × 0.5 × 0.125 = 0.1875 seconds at speed 3.
        float val = rotationOffset / 360;
        return Rotate(_laps, _laps + val, speed * 0.5f * val, (v) => {
            if (_lineScript) {
                // The line is kept turning with the pivot, plus whole turns for the laps gained
                // since the line was created.
                _lineScript.SetAngle(transform.eulerAngles + new Vector3(0, 0, 360 * ((int)v - (int)_lineScript.laps)));
            }
        });
    }

    public LTDescr Rotate(float f, float t, float duration, System.Action<float> callback) {
        float previous = f;
        // Each update applies only the change since the last one. A falling value lowers laps, and
        // a rising one (as in Offset) raises them.
        var rotateBy = LeanTween.value(f, t, duration).setOnUpdate((v) => {
            laps -= previous - v;
            previous = v;

            if (callback != null) {
                callback(v);
            }
        });
        // Only the latest tween's id is kept, so StopRotation cancels just that one.
        _id = rotateBy.id;

        return rotateBy;
    }


    void StopRotation() {
        if (!LeanTween.isTweening(_id)) return;
        LeanTween.cancel(_id);
    }

    public void CreateLine() {
        if (_lineScript != null) return;
        _lineScript = Instantiate(linePrefab, transform).GetComponent<Line>();
        _lineScript.Init(transform.eulerAngles, _laps);
    }

    public void DeleteLine() {
        if (_lineScript == null) return;
        Destroy(_lineScript.gameObject);
        _lineScript = null;

        // Removing the line also brings in a new circle and resumes play.
        CreateCircleColor();
    }

    public void AddLap(float v)
    {
        // Additions below 2 laps are ignored. Play is stopped and restarted so that the new
        // tween's duration covers the enlarged lap count.
        if (v < 2 ) return;
        play = false;
        _laps += v;
        play = true;
    }

    Gradient GetGradient() {

        Color startCol = _currentCircle.GetColor();

        Gradient gradient = new Gradient();
        gradient.SetKeys(
          new GradientColorKey[] {
               new GradientColorKey(startCol, 0.0f)
          },
          new GradientAlphaKey[] {
              new GradientAlphaKey(1.0f, 0.0f),
              new GradientAlphaKey(0.0f, 1.0f)
          }
      );
        return gradient;
    }

}
