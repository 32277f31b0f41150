/*
 * Grows its object to five times unit scale over two seconds, then destroys it.
 */
using UnityEngine;

public class Wave : MonoBehaviour {

    void Start() {
        LeanTween.scale(gameObject, Vector3.one* 5f, 2).setDestroyOnComplete(true);
    }
  
}
