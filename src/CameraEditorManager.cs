/*
 * Places the editor camera at one of two anchor transforms, copying its position and rotation, and
 * starts on the side view.
 */
using UnityEngine;

/// <summary>
/// Moves the editor camera between its side and top views.
/// </summary>
public class CameraEditorManager : Singleton<CameraEditorManager>
{
    [SerializeField]
    private Transform m_Camera;
    [SerializeField]
    private Transform m_SideView;
    [SerializeField]
    private Transform m_TopView;

    /// <summary>
    /// Records the current view, so SwitchCameraView can flip to the other one.
    /// </summary>
    private MapEnums.eCameraView m_CameraView;

    void Start()
    {
        SetCameraView(MapEnums.eCameraView.SIDE);
    }

    public void SwitchCameraView()
    {
        // Each call toggles between the two views.
        SetCameraView(m_CameraView == MapEnums.eCameraView.SIDE ? MapEnums.eCameraView.TOP : MapEnums.eCameraView.SIDE);
    }

    private void SetCameraView(MapEnums.eCameraView view)
    {
        m_CameraView = view;
        Transform anchor = (view == MapEnums.eCameraView.TOP) ? m_TopView : m_SideView;
        m_Camera.position = anchor.position;
        m_Camera.rotation = anchor.rotation;
    }
}
