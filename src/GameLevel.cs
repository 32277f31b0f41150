/*
 * Builds the board as concentric rings of slots: one centre slot and 6 × ring slots in each outer
 * ring. It wires the rings' neighbours and animates the slots in and out. It also settles coloured
 * pieces into their nearest slots, working outward ring by ring, and reports the longest move
 * time.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GameLevel : MonoBehaviour {
	
	public float spacing = 1f;
	public Transform startPosition;
	public GameObject slotPrefab;
	[HideInInspector] public List<List<Circle>> circleList;

	private Vector2 _center;

	// Use this for initialization
	void Start () {
		_center = startPosition.position;
		// Three rings give 1, 6 and 12 slots.
		circleList = CreateCircleArea (3);
	}


	public List<List<Circle>> CreateCircleArea (int area) {
		List<List<Circle>> list = new List<List<Circle>> ();
		for (int i = 0; i < area; i++) {
			list.Add(CreateCircleRow (CircleCountForArea(i), i));
		}
		GetComponent<FindCircleNeighbors> ().FindNeighbors (list);
		return list;
	}

	List<Circle> CreateCircleRow (int count, int area) {
		List<Circle> list = new List<Circle> ();
		for (int i = 0; i < count; i++) {
			Circle c = CreateCircle (VectorForAngle (AngleForIndex (i, count), area), area);
			// idx is the slot's position within its ring.
			c.idx = list.Count;
			list.Add(c);
		}
		return list;
	}

	public void Appear () {
		circleList.ForEach (delegate(List<Circle> list) {
			list.ForEach (delegate(Circle i) {
				i.Appear (0.1f);
			});
		});
	}

	public void Disappear () {
		circleList.ForEach (delegate(List<Circle> list) {
			list.ForEach (delegate(Circle i) {
				i.Disappear (0.05f);
			});
		});
	}


	Circle CreateCircle (Vector2 position, int area) {
		GameObject c = Instantiate (slotPrefab, position, Quaternion.identity);
		c.transform.parent = transform;
		Circle v = c.GetComponent<Circle> ();
		v.row = area;
		return v;
	}

	public void IterateThroughCircles (System.Action<CircleColor> callback) {
		List<Circle> circles;

		int group;
		// The centre ring is skipped. Within each ring, slots with a higher GetChildNumber are
		// handled first.
		for (group = 1; group < circleList.Count; ++group) {
			circles = circleList [group].OrderByDescending (c => c.GetChildNumber()).ToList();
			circles.ForEach (delegate(Circle obj) {
				CircleColor coloredCircle = obj.GetChild ();
				if (coloredCircle != null){
					callback (coloredCircle);
				}
			});
		}
	}

	public List<CircleColor> GetMovedCircles (CircleColor curr, out float delay) {
		float d = 0f;
		List<CircleColor> moved = new List<CircleColor> ();
		moved.Add (curr);

		// Only pieces that find a target slot are moved and recorded. Contains keeps each piece in
		// the list once.
		System.Action<CircleColor> callback = delegate(CircleColor c) {
			Circle circle = IntersectingCircleFor (c);
			if (circle == null)
				return;
			if (!moved.Contains(c)){
				moved.Add (c);
			}
			circle.AddChild (c);
			// d keeps the longest move time, so callers can wait for every move to finish.
			d = Mathf.Max (d, Utilities.MoveTo (c.gameObject, circle.gameObject, c.speed).time);
		};

		// The given piece is settled before the rings are scanned.
		callback (curr);
		IterateThroughCircles (callback);

		delay = d;

		return moved;
	}

	public void ContinueGame () {
		// Clears the pieces from the outermost ring's slots.
		List<Circle> circles = circleList.Last().ToList ();
		foreach (Circle c in circles){
			c.DestroyChild ();
		}
	}

	public Circle IntersectingCircleFor (CircleColor curr) {
		return Constants.FIND_NEAREST_METHOD == 0 ? curr.NearestCircle (circleList) : curr.StartLineCast (CentroidCircle ());
	}

	float AngleForIndex (int idx, float count) {
		// Passing count as a float avoids integer division: index 1 of 6 gives 60° in radians.
		return idx / count * 360.0f * Mathf.Deg2Rad;
	}

	Vector2 VectorForAngle (float angle, int area) {
		// Angle 0 points up (+y) and angles increase clockwise. Ring 1, index 1 sits at centre +
		// spacing × (0.866, 0.5). Ring 0 always lands on the centre.
		return _center + spacing * area * new Vector2( Mathf.Sin(angle), Mathf.Cos(angle) );
	}

	int CircleCountForArea (int area) {
		return area == 0 ? 1 : area * 6;
	}

	public Transform CentroidCircle () {
		// The first slot of ring 0 is the centre.
		return circleList [0][0].transform;
	}
}
