/*
 * Keeps a 750×1334 portrait layout fully visible. Screens wider than that ratio keep the camera's
 * starting orthographic size, and narrower ones enlarge it so the whole design width fits.
 */
using UnityEngine;

public class FitCamera : MonoBehaviour {
    public Camera myCamera;
    const float width = 750.0f;
    const float height = 1334.0f;
    float orthographicSize = 923.2697f;
    void Reset() {
        myCamera = GetComponent<Camera>();
    }
    void Awake() {
        // Replaces the field's initial value with the size set on the camera, then fits it at
        // once.
        orthographicSize = myCamera.orthographicSize;
        Update();
    }
    // Update is called once per frame
    void Update() {
        float w = Screen.width;
        float h = Screen.height;
        if(w/h > width/height) {
            myCamera.orthographicSize = orthographicSize;
        }
        else if(w/h < width/height) {
            // The design ratio is about 0.562, so a 0.5 screen with size 1000 gets about 1124.
            myCamera.orthographicSize = orthographicSize * width / height / (w / h);//计算新的显示区域高度
        }
        else {
            myCamera.orthographicSize = orthographicSize;
        }
    }
}
