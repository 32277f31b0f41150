/*
 * Holds the score and combo multiplier for the UI. Setting score animates the displayed number and
 * stores it in GameSettings. Setting combo updates its text and the combo bar's color.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScorePanel : MonoBehaviour {
    public Text scoreText;
    public Text comboText;
    public ComboBar comboBar;

    private bool _recording = false;

    private int _score = 0;
    private int _combo = 1;

    public int score {
        get { return _score; }
        set {
            // Any running count-up is cancelled first, so the new tween starts from the stored old
            // score, not a half-shown value.
            LeanTween.cancel(scoreText.gameObject);
            LeanTween.value(scoreText.gameObject, _score, value, 0.4f)
                .setOnUpdate((float val) => {
                    scoreText.text = val.ToString("0");
                });

            _score = value;
            GameSettings.settings.currscore = (uint)_score;
        }
    }

    public int combo {
        get { return _combo; }
        set {

            // Setting the same combo only refreshes the bar's scale and skips the text and color.
            if (value == combo) {
                comboBar.UpdateScale();
                return;
            }

            // Combo never goes below 1.
            _combo = Mathf.Max(1, value);
            comboText.text = "x" + _combo.ToString();
            comboBar.SetColor(_combo);
        }

    }

    private bool _animate;
    public bool animate {
        get { return comboBar.animate; }
        set { comboBar.animate = value; }
    }

    void Start() {
        combo = 1;
    }

    public void AddScore(int value) {
        // Points are doubled and multiplied by the combo. 5 points at combo 3 add 30.
        score += value * 2 *_combo;
    }

    public void AddCombo(int value) {
        combo += value;
    }


}
