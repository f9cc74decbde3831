/*
 * Rotatable item whose overrides all pass unchanged to MapItemRotatable's initialisation and
 * rotation.
 */
using UnityEngine;

public class MapItemEdged : MapItemRotatable
{
    protected override void Init()
    {
        base.Init();
    }

    public override float GetRotation()
    {
        return base.GetRotation();
    }

    public override void SetRotation(float value)
    {
        base.SetRotation(value);
    }
}
