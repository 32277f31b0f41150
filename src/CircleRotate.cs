using UnityEngine;


/// <summary>
/// Has no behaviour yet.
/// </summary>
public class CircleRotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
}
