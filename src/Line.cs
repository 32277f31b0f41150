/*
 * Draws an arc with a LineRenderer. SetAngle rotates the object and sets deltaAngle to the
 * rotation past eulerStart, capped at maxDelta. The setter rebuilds the arc with one point per 3
 * degrees. Start must run before the first assignment, because it fetches the renderer.
 */
using UnityEngine;

public class Line : MonoBehaviour
{
	public float laps;

	private LineRenderer lr;
	private float _deltaAngle;
	private float totalAngle;
	public float maxDelta = 180f;

	public float radius = 5f;
	public Vector3 eulerStart = Vector3.zero;

	private int segments = 10;

	public void Init(Vector3 start, float laps)
	{
		eulerStart = start;
		this.laps = laps;
	}

	public float deltaAngle
	{        
		get { return this._deltaAngle; }
		set
		{
			_deltaAngle = value;
			// For example, 90 degrees gives 30 points. Under 6 degrees, or a negative delta, gives
			// fewer than 2, and the line is cleared.
			segments = (int)(_deltaAngle / 3);
			CreateCircleWithSegments(segments);
		}
	}

	void Start()
	{
		lr = GetComponent<LineRenderer>();
		lr.sortingLayerName = "CircleColor";
	}

	public void SetAngle(Vector3 eulerCurrent)
	{
		transform.eulerAngles = eulerCurrent;
		deltaAngle = Mathf.Min(this.maxDelta, eulerCurrent.z - eulerStart.z);
	}

	private void CreateCircleWithSegments(int count)
	{
		if (count < 2) { lr.positionCount = 0; return; }

		lr.positionCount = count;

		for (int i = 0; i < count; ++i)
		{
			lr.SetPosition(i, VectorForIndex(i, count));
		}
	}

	private Vector3 VectorForIndex(int idx, float count)
	{
		// Point i sits at (i / count) of deltaAngle, measured from +y towards +x. With 30 points
		// over 90 degrees, the last point is at 87 degrees.
		float angle = Mathf.Deg2Rad * ((idx / count) * _deltaAngle);
		return radius * new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0.0f);
	}
}
