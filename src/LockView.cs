/*
 * While locked, sets this object's local pitch to the head's pitch at locking minus its current
 * pitch, with yaw and roll held at zero.
 */
using UnityEngine;

public class LockView : MonoBehaviour {
    private bool locked;

    private Vector3 lockr;

    private void Update() {
        if(!locked) {
            return;
        }

        Vector3 Euler = Cardboard.SDK.GetComponentInChildren<CardboardHead>().transform.localRotation.eulerAngles;

        // E.g. locked at 10 and now at 25 gives −15; wrapped values such as 340 mean the same turn
        // as −20 to Quaternion.Euler.
        Euler.x = lockr.x - Euler.x;
        Euler.y = 0;
        Euler.z = 0;

        Quaternion AdjRot = Quaternion.Euler(Euler);

        transform.localRotation = AdjRot;
    }

    public void LockNow() {
        locked = true;

        lockr = Cardboard.SDK.GetComponentInChildren<CardboardHead>().transform.localRotation.eulerAngles;
    }

    public void UnLockNow() {
        locked = false;
    }
}
