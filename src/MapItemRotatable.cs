/*
 * Item that turns about the y axis by a stored angle in degrees, applied as its local rotation.
 */
using UnityEngine;

public class MapItemRotatable : MapItem
{
    #region Private vars
    
    protected float m_rotationValue;
    protected Quaternion m_rotation;
    protected Vector3 m_rotationVector;
    
    #endregion

    #region Public vars

    public bool canBeRotated = true;

    #endregion

    protected override void Init()
    {
        base.Init();
        // The rotation state starts at zero and is applied through the virtual SetRotation, so
        // subclass overrides run during Init.
        isRotatableOrEdged = canBeRotated;
        m_rotationValue = 0;
        m_rotation = Quaternion.identity;
        m_rotationVector = Vector3.zero;
        SetRotation(GetRotation());
    }

    #region Rotation

    public virtual float GetRotation()
    {
        return m_rotationValue;
    }

    public virtual void SetRotation(float value)
    {
        // Angles of 360 or more reset to 0, so stepping 270 by 90 wraps to 0. Negative values pass
        // through unchanged.
        if (value >= 360)
        {
            value = 0f;
        }

        m_rotationValue = value;
        m_rotationVector.y = value;
        m_rotation.eulerAngles = m_rotationVector;
        transform.localRotation = m_rotation;
    }

    #endregion
}
