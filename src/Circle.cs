/*
 * Represents one board slot that holds at most one CircleColor piece as a child, plus a list of
 * neighboring slots. Occupancy is not stored; it is looked up each time through FindByTag with the
 * CircleColor tag, and hasChild, GetChildNumber and HasEmptyNeighbor all rest on that lookup.
 * Appear and Disappear animate the slot with LeanTween, staggered by idx.
 */
using System.Collections.Generic;
using UnityEngine;

public class Circle : MonoBehaviour
{
    public bool hasChild
    {
        get {return GetChild() != null;}
    }

    public GameObject bgSprite;

    public List<Circle> neighbors;

    public int row, idx;
    void Awake()
    {
        // Created in Awake, so neighbors can be added only after this object has woken.
        neighbors = new List<Circle>();
    }

    public void AddNeighbor(Circle neighbor)
    {
        if (ContainsNeighbor(neighbor))
            return;

        neighbors.Add(neighbor);
    }

    public void RemoveNeighbor(Circle neighbor)
    {
        if (!ContainsNeighbor(neighbor))
            return;

        neighbors.Remove(neighbor);
    }

    public bool ContainsNeighbor(Circle neighbor)
    {
        return neighbors.Contains(neighbor);
    }

    public CircleColor GetChild()
    {
        var found = transform.FindByTag("CircleColor");
        return found == null ? null : found.GetComponent<CircleColor>();
    }

    public int GetChildNumber()
    {
        return hasChild ? GetChild().number : -1;
    }

    public void AddChild(CircleColor child)
    {
        // A slot that already holds a piece ignores the new one and leaves its parent unchanged.
        if (hasChild)
            return;

        child.transform.parent = transform;
    }

    public void DestroyChild()
    {
        var child = GetChild();

        if (child == null)
            return;

        Destroy(child.gameObject);
    }

    public float CostTo(Transform t)
    {
        return Vector3.Distance(transform.position, t.position);
    }

    public void Appear(float delay)
    {
        // The delay grows with idx: a delay of 0.05 puts idx 4 at 0.2 seconds, so the slots pop in
        // one after another.
        delay *= idx;
       
        LeanTween.scale(gameObject, Vector3.one, 1f).
            setEaseOutElastic().setDelay(delay);
        Color newColor = new Color(0.1f,0.1f,0.1f,0.5f);
        LeanTween.color(bgSprite, newColor, .9f)
            .setDelay(delay);

    }

    public void Disappear(float delay)
    {
        delay *= idx;
       
        LeanTween.scale(gameObject, Vector3.zero, .4f).
            setEaseInBack().setDelay(delay);

        LeanTween.color(bgSprite, Color.clear, .3f).
            setDelay(delay);
    }

    public bool HasEmptyNeighbor()
    {
        bool roomFound = false;

        // Stops at the first neighbor with no piece; with no neighbors it returns false.
        for (int i = 0; i < neighbors.Count && !roomFound; i++)
            roomFound = neighbors[i].GetChild() == null;

        return roomFound;
    }
}
