/*
 * Holds a preview of the upcoming circle as a child. Next turns the preview into a playable circle
 * from prefab with the same number, destroys the preview and creates a fresh one. Swap turns the
 * preview into a playable circle and the given circle into the new preview, so the two numbers
 * trade places. Start must run first so that _current is set.
 */
using UnityEngine;

public class NextObject : MonoBehaviour
{
    public GameObject prefab;
    public GameObject nextPrefab;

    private CircleColor _current;

    void Start()
    {
        UpdateCurrent();
    }

    public CircleColor Next()
    {
        CircleColor prevNode = this._current;
        CircleColor nextNode = Convert(prevNode, prefab, true);

        Destroy(prevNode.gameObject);

        UpdateCurrent();

        return nextNode;
    }
     

    public CircleColor Swap(CircleColor current) {
        CircleColor prevNode = this._current;
        // Unlike Next, the returned circle gets no previous number. The new preview made from
        // current does get one, through Convert's default.
        CircleColor nextNode = Convert(prevNode, prefab, false);

        Destroy(prevNode.gameObject);

        AddChild(Convert(current, nextPrefab).gameObject);

        Destroy(current.gameObject);

        return nextNode;
    }


    private void UpdateCurrent()
    {
        AddChild(CreateNextCircleColor());
    }

    private GameObject CreateNextCircleColor()
    {
        // The fresh preview keeps whatever number nextPrefab gives it.
        return Instantiate(nextPrefab, Vector3.zero, Quaternion.identity);
    }

    /// <summary>
    /// Copies the node's number onto a new instance of obj. When prev is true, it also records that
    /// number as the previous number.
    /// </summary>
    private CircleColor Convert(CircleColor node, GameObject obj, bool prev = true)
    {
        CircleColor circle = Instantiate(obj, Vector3.zero, Quaternion.identity).GetComponent<CircleColor>();
        circle.number = node.number;
        if (prev)
        {
            circle.SetPreviousNumber(node.number);
        }

        return circle;
    }

    private void AddChild(GameObject child)
    {
        this._current = child.GetComponent<CircleColor>();
        // The child is moved to this object's position and then given the final scale: 1.25 with
        // Constants.CIRCLE_SPRITE, otherwise 1.14.
        child.transform.SetParent(transform);
        child.transform.localScale = Vector3.one;
        child.transform.position = transform.position;
		child.transform.localScale = Vector3.one * (Constants.CIRCLE_SPRITE ? 1.25f: 1.14f);


    }
}
