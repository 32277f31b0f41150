/*
 * Empty component whose Start does nothing, so attaching it adds no behaviour.
 */
using UnityEngine;

public class ContinuePlaying : MonoBehaviour {

    void Start() { }

}
