using UnityEngine;

public class PlayerCameraController : MonoBehaviour
{

		Vector3 firstpoint;
		Vector3 secondpoint;
		//so that we can calculate the delta
		float xAngle = 0.0f;
		//camera starting point
		float yAngle = 0.0f;
		float xAngTemp = 0.0f;
		//temp variable for the final rotation
		float yAngTemp = 0.0f;
		//temp variable for the final rotation
		[SerializeField]
		private Transform m_Player;

		[SerializeField]
		private Transform m_CameraContainerNormal;

		[SerializeField]
		private float m_LookDownPauseThreshold;

		[SerializeField]
		private bool m_Sway;
		private float swaySpeed = 1;
		private float baseSwayAmount = 0.015f;
		private float _lookDownRot = 0;

		// Use this for initialization
		public void Init (float angleX, float angleY)
		{
				xAngle = angleX;
				yAngle = angleY;
				m_Player.localRotation = Quaternion.Euler (xAngle, yAngle, 0f);
		}

		// Update is called once per frame
		void LateUpdate ()
		{
				if (GameManager.Instance.CardboardMode) {
						// In Cardboard mode touch and mouse look are skipped; the headset drives
						// the view and looking down opens the menu.
						if (IsPauseActivatedVR()) {
							Singleton<UIMainGameManager>.Instance.ShowMenuVR();
						}
				} else {
						if (GameManager.Instance.isPaused) {
								return;
						}
						// Desktop and editor use mouse drag; everything else uses touch.
						if (Application.isEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer) {
								UpdateCamera_Editor ();
						} else {
								UpdateCamera();
						}

						if (m_Sway) {
								// Cosine sway added each frame to the container, so the pitch
								// drifts by at most 0.015 degrees per frame with a period of about
								// 6.3 s.
								float ang = Mathf.Cos (Time.time * swaySpeed);
								ang *= baseSwayAmount;
								m_CameraContainerNormal.Rotate (ang, 0, 0);
						}
				}
		}

		private bool IsPauseActivatedVR(){
			if(!GameManager.Instance.hasGameStarted){
				return false;

			}
			if(Singleton<UIMainGameManager>.Instance.IsAnimating()){
				return false;
			}
			bool retVal = false;
			Vector3 rot = Application.isEditor ? Cardboard.SDK.GetComponentInChildren<CardboardHead>().transform.eulerAngles : Cardboard.SDK.HeadRotation.eulerAngles;
			// True only on the frame the head pitch crosses the threshold: _lookDownRot holds the
			// pitch of the last frame checked.
			if(Mathf.DeltaAngle(_lookDownRot,0) > m_LookDownPauseThreshold && Mathf.DeltaAngle(rot.x,0) <= m_LookDownPauseThreshold ){
				retVal = true;
			}
			_lookDownRot = rot.x;
			return retVal;
		}

		void UpdateCamera_Editor ()
		{
				if (Input.GetMouseButtonDown (0)) {
						firstpoint.x = Input.mousePosition.x;
						firstpoint.y = Input.mousePosition.y;
						xAngTemp = xAngle;
						yAngTemp = yAngle;
				}
				if (Input.GetMouseButton (0)) {
						secondpoint.x = Input.mousePosition.x;
						secondpoint.y = Input.mousePosition.y;
						// A full-height drag turns pitch by 90 degrees and a full-width drag turns
						// yaw by 180; angles come from the values saved at press, so drags do not
						// accumulate error.
						xAngle = xAngTemp - (secondpoint.y - firstpoint.y) * 90.0f / Screen.height;
						yAngle = yAngTemp + (secondpoint.x - firstpoint.x) * 180.0f / Screen.width;
						// Pitch is held within -70 to 70 degrees; yaw is unbounded.
						xAngle = Mathf.Clamp (xAngle, -70, 70);
						//this will limit the camera to the floor and ceiling
						m_Player.localRotation = Quaternion.Euler (xAngle, yAngle, 0.0f);
				}
		}

		void UpdateCamera ()
		{
				// Only the first touch steers; other fingers are ignored.
				if (Input.touchCount > 0) {
						//basic touch controls for the mobile device to change the direction we are facing
						if (Input.GetTouch (0).phase == TouchPhase.Began) {
								//get the first point of the touch as it begins to move
								firstpoint = Input.GetTouch (0).position;
								xAngTemp = xAngle;
								yAngTemp = yAngle;
						}
						if (Input.GetTouch (0).phase == TouchPhase.Moved) {
								//now get the second point
								secondpoint = Input.GetTouch (0).position;
								//we simple subtract the first position from the second one and offset the camera direction by that amount
								xAngle = xAngTemp - (secondpoint.y - firstpoint.y) * 90.0f / Screen.height;
								yAngle = yAngTemp + (secondpoint.x - firstpoint.x) * 180.0f / Screen.width;
								xAngle = Mathf.Clamp (xAngle, -70, 70);
								m_Player.localRotation = Quaternion.Euler (xAngle, yAngle, 0.0f);
						}
				}
		}

}
