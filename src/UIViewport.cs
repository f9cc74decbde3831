using UnityEngine;

/// <summary>
/// This script lets you parent an object to a specific point on the screen.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    Camera mCam;

    /// <summary>
    /// Camera.main is used only when no source camera is set in the inspector.
    /// </summary>
    void Start() { mCam = GetComponent<Camera>(); if (sourceCamera == null) sourceCamera = Camera.main; }

    /// <summary>
    /// Update the camera's viewport rectangle.
    /// </summary>
    void LateUpdate()
    {
        if (topLeft != null && bottomRight != null)
        {
            Vector3 v0 = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 v1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // Screen y grows upward, so the bottom edge comes from bottomRight. For example, on a
            // 1000x1000 screen, corners at (100,500) and (300,200) give the rect (0.1, 0.2, 0.2,
            // 0.3).
            Rect rect = new Rect(
                v0.x / Screen.width,
                v1.y / Screen.height,
                (v1.x - v0.x) / Screen.width,
                (v0.y - v1.y) / Screen.height );

            // Orthographic size scales with the viewport height. For example, a fullSize of 1 at
            // height 0.3 gives 0.3.
            float size = fullSize * rect.height;

            // Only update the rect if it changes, as Unity refreshes the camera even if the rect is the same
            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != size) mCam.orthographicSize = size;
        }
    }
}
