/*
 * Sweeps a copy of prefab across this UI element in a loop. Start places the copy behind the
 * element's other children and turns animate on. Each pass resets the glimmer, waits delay
 * seconds, moves it for one second and then calls Animate again. Turning animate off cancels the
 * running sequence by its stored id.
 */
using UnityEngine;

public class Glimmer : MonoBehaviour
{

    public GameObject prefab;

    private RectTransform _glimmer;
    private RectTransform _rt;

    public float delay = 1.2f;

    /// <summary>
    /// Id of the newest LeanTween sequence; it is replaced on each pass, so cancel stops the one
    /// running now.
    /// </summary>
    private int _id;
    private bool _animate;
    
    public bool animate {
        get {
            return _animate;
        }

        set {
            // Assigning the current value is ignored, which keeps a second Animate chain from
            // starting next to the running one.
            if (value == _animate) { return; }
            _animate = value;
            if (_animate) { Animate(); } else { LeanTween.cancel(_id); }
        }
    }

    void Start()
    {
        _rt = GetComponent<RectTransform>();
        _glimmer = CreateGlimmer();

        animate = true;
    }

    RectTransform CreateGlimmer()
    {
        return SetAsFirstSibling(Instantiate(prefab, Vector3.zero, prefab.transform.rotation, this.transform));
    }

    void Animate()
    {
        // Before Start has run, these fields are null and a pass does nothing.
        if (_glimmer == null || _rt == null) { return; }

        _glimmer.position = _rt.position + GetPosition();
        LTSeq seq = LeanTween.sequence(true);

        seq.append(delay);
        seq.append(LeanTween.move(_glimmer, GetPosition(-1f), 1f));
        seq.append(Animate);

        _id = seq.id;
    }

    /// <summary>
    /// Returns one element width to the left and half its height up, scaled by mult. For a 200 by
    /// 50 rect it gives (-200, 25, 0), or (200, -25, 0) with mult -1.
    /// </summary>
    Vector3 GetPosition(float mult = 1f) {
        return new Vector3(-_rt.rect.size.x, _rt.rect.size.y * 0.5f, 0) * mult;
    }

    RectTransform SetAsFirstSibling(GameObject obj)
    {
        RectTransform rect = obj.GetComponent<RectTransform>();
        rect.SetAsFirstSibling();
        return rect;
    }

}
