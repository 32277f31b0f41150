/*
 * At start, gives the main camera a fixed orthographic projection: half-height orthographicSize,
 * half-width that times aspect, clip planes from cam.
 */
using UnityEngine;

public class CameraScale : MonoBehaviour {
       public Camera cam;
       public  float orthographicSize = 5f;
       public  float aspect = 1.33333f;
       void Start() {
              Camera.main.projectionMatrix = Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize,cam.nearClipPlane,cam.farClipPlane);
       }
}
