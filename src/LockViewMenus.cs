/*
 * While locked, the state it starts in, copies the Cardboard head rotation into this object's
 * local rotation every frame.
 */
using UnityEngine;

public class LockViewMenus : MonoBehaviour {
    private Quaternion lockr;

    private bool locked = true;

    private void Update() {

        if(!locked) {
            return;
        }

        Vector3 Euler = Cardboard.SDK.HeadRotation.eulerAngles;

        Quaternion AdjRot = Quaternion.Euler(Euler);

        transform.localRotation = AdjRot;
    }

    public void LockNow() {
        locked = true;
    }

    public void UnLockNow() {
        locked = false;
    }
}
