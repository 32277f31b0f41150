/*
 * Computes tween durations from distance and speed, and moves one object to another's position
 * with that duration. Example: 10 units at speed 5 takes 2 seconds. speed must be nonzero.
 */
using UnityEngine;

public static class Utilities {

    public static float CalculateDuration(Transform start,Transform end, float speed) {
        return Vector3.Distance(start.position, end.position)/speed;
    }

    public static LTDescr MoveTo(GameObject f,GameObject t, float speed) {
        float dur = Utilities.CalculateDuration(f.transform, t.transform, speed);
        return LeanTween.move(f, t.transform.position, dur).setEaseOutSine();
    }
    
}
