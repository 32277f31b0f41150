/*
 * Shows the player's level, lap count and XP bar, and animates XP gains. Progress tweens the bar
 * toward the new fill ratio, and when the bar fills, LevelUp bumps the level, resets the bar and
 * plays a particle. Any XP beyond the level's requirement is fed back into Progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelXP : MonoBehaviour {

    public Text text;
    public GameObject bar;
    public GameObject levelupParticle;
    public Transform particlePosition;

    public float speed = 4f;

    void Start()
    {
        UpdateText();
        UpdateBar(GameSettings.settings.currxpnormalized);
        // The first level-up particle plays 3 seconds after the scene starts.
        LeanTween.delayedCall(3f, () => {
            Particle();
        });
    }

    void UpdateText() {
        if (text == null) return;
        GameSettings settings = GameSettings.settings;
        // Level is stored zero-based, so it is shown plus one.
        text.text = "LEVEL " + (settings.level+1) + " - " + settings.laps + " LAPS";
    }

    void UpdateBar(float x) { 
        bar.transform.localScale = new Vector3(x,1,1);
    }


    /// <summary>
    /// Gains of zero or less are ignored. Example: xpForLevel 100, currxp 80, value 50 gives cur
    /// 130, scale 1.3 and mod 30; the bar fills to 1, the level rises, then Progress(30) runs.
    /// </summary>
    public void Progress(int value) { 
        if (value <= 0) return;

        var settings = GameSettings.settings;

        int xp = settings.xpForLevel;
        int cur = settings.currxp + value;
        float scale = (float)cur / xp;

        int mod = cur - xp;

        // The bar is capped at full width even when the gain overshoots the level.
        float d = Mathf.Min(scale, 1f);
        // Tween time grows with the distance the bar moves. Going from 0.8 to 1 at speed 4 takes
        // 0.8 seconds.
        float duration = Mathf.Abs(bar.transform.localScale.x - d)*speed;

        LeanTween.scaleX(bar, d, duration)
            .setOnComplete(() => {
                if(scale >= 1){
                    settings.level+=1;
                    LevelUp();
                }else{
                    settings.currxp = cur;
                }


                if(mod > 0f){
                    Progress(mod);
                }

            });
    }

    void LevelUp() {
        UpdateText();
        UpdateBar(0f);
        Particle();
    }

    void Particle() {
        if (levelupParticle == null || particlePosition == null) return;
        var go = GameObject.Instantiate(levelupParticle,
                    particlePosition.position,
                    Quaternion.identity,
                    transform);

        var particleRenderer = go.GetComponent<ParticleSystemRenderer>();
        particleRenderer.sortingOrder = 10;
        particleRenderer.sortingLayerName = "NumberText";
    }

}
