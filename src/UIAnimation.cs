/*
 * Slides groups of UI objects on and off screen with staggered elastic tweens and fades a
 * background image. Init must run before Enter, since entering moves each object to the start
 * position recorded in Init. Tweens ignore time scale, so they still run while time scale is zero.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIAnimation : MonoBehaviour
{
    public RectTransform background;
    public List<AnimateData> data;

    public LTDescr AnimateBg(float alpha) {
        if (background == null) return null;
        var color = background.GetComponent<Image>().color;
        color.a = alpha;
        return LeanTween.color(background, color, 0.5f).setIgnoreTimeScale(true);
    }

    public virtual void Init() {
        // Each AnimateData records its objects' positions only the first time this runs.
        data.ForEach((i) => i.UpdateStartPosition());
    }
    public void Enter() {
        AnimateBg(0.9f);
        foreach (var item in data) {
            foreach (var x in item.Animate(UIAEvent.UIAIn)) {
                x.setEaseInOutElastic().setPeriod(0.8f);
            }
        }
    }
    public void Exit() {
        foreach (var item in data) {
            foreach (var x in item.Animate(UIAEvent.UIAOut)) {
                x.setEaseInOutElastic().setPeriod(0.8f);
            }
        }
        // The background fades out half a second after the exit tweens begin.
        LeanTween.delayedCall(0.5f, () => { AnimateBg(0); });
    }

}
[System.Serializable]
public class AnimateData : System.Object
{
    public enum UIADirection
    {
        UIANone, UIAUp, UIARight, UIADown, UIALeft
    }

    public List<GameObject> list;
    public UIADirection dirStart;
    public UIADirection dirIn;
    public UIADirection dirOut;
    public float delay = 0.1f;
    public float duration = 0.7f;

    private Dictionary<GameObject, Vector3> startPositions = new Dictionary<GameObject, Vector3>();

    /// <summary>
    /// The tweens are created lazily, as the sequence is iterated. Entry goes in list order to the
    /// recorded positions; exit goes in reverse order to the off-screen spot for dirOut. Delays
    /// step by delay: 0.1, 0.2, 0.3 seconds with the default.
    /// </summary>
    public IEnumerable<LTDescr> Animate(UIAEvent e)
    {
        var l = new List<GameObject>(list);
        if (e != UIAEvent.UIAIn) l.Reverse();

        for (int i = 0; i < l.Count; ++i)
        {
            // startPositions must already hold every object, or this lookup throws.
            Vector3 offset = (e == UIAEvent.UIAIn) ? startPositions[l[i]] : GetOffset(l[i],dirOut);
            yield return Action(l[i], offset, delay * (i + 1));
        }
    }

    public void UpdateStartPosition() {
       // This returns once positions are recorded, so a later call cannot overwrite the on-screen
       // positions with off-screen ones.
       if (list == null || startPositions.Count > 0) return;
       foreach (var item in list) {
            startPositions.Add(item,item.transform.position);
            item.transform.position = GetOffset(item, dirStart);
        }
    }

    /// <summary>
    /// Places the object just past a screen edge by its rect size on one axis and keeps the other
    /// axis. UIANone returns the current position unchanged.
    /// </summary>
    Vector3 GetOffset(GameObject obj, UIADirection direction) 
    {
        var bounds = obj.GetComponent<RectTransform>().rect;
        var v = obj.transform.position;

        switch (direction)
        {
            case UIADirection.UIAUp: v.y = Screen.height + bounds.height; break;
            case UIADirection.UIARight: v.x = Screen.width + bounds.width; break;
            case UIADirection.UIADown: v.y = -bounds.height; break;
            case UIADirection.UIALeft: v.x = -bounds.width; break;
        }

        return v;
    }

    LTDescr Action(GameObject obj, Vector3 end, float delay) {
        // Earlier tweens on the object are cancelled so that in and out moves do not fight.
        LeanTween.cancel(obj);
        return LeanTween.move(obj, end, duration).setDelay(delay).setIgnoreTimeScale(true);
    }
}
