/*
 * Shows a floating "+N" reward label. It starts invisible at zero scale. Animate sets the text,
 * then moves it up and scales it in and back out, and the object is destroyed when the scale tween
 * ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardText : MonoBehaviour
{
    private float _duration = 2f;
    public  float offset    = 25f;

    private void Awake()
    {
       gameObject.transform.localScale = Vector3.zero;
    }

    public void Animate(int value)
    {
        gameObject.GetComponent<Text>().text = "+" + value.ToString();
        LeanTween.moveY(gameObject,transform.position.y + offset,_duration).setEaseInOutExpo();
        // The label scales 0 to 1 in 1 second, ping-pongs back to 0 in another second, then is
        // destroyed.
        LeanTween.scale(gameObject, Vector3.one, _duration / 2f)
                .setLoopPingPong(1)
                .setEaseInOutExpo()
                .setDestroyOnComplete(true);
    }
}
