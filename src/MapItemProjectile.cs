/*
 * Rotatable turret item that clones a projectile under its turret every two seconds, starting
 * after two seconds. Rotating or pre-destroying it first destroys every child of the turret.
 */
using UnityEngine;

public class MapItemProjectile : MapItemRotatable
{
    [SerializeField]
    private GameObject m_Turret;
    [SerializeField]
    private MapItemProjectileSphere m_Projectile_prefab;

    #region Init

    protected override void Init()
    {
        base.Init();
        SetRotation(GetRotation());

        // Cancelling first keeps a repeated Init from stacking a second firing timer.
        CancelInvoke("inv_FireProjectile");
        InvokeRepeating("inv_FireProjectile", 2f, 2f);
    }

    public override void PreDestroy()
    {
        // The timer stops before clearing, so no projectile is cloned after the turret is emptied.
        CancelInvoke("inv_FireProjectile");
        ClearProjectiles();
        base.PreDestroy();
    }

    #endregion

    #region Rotation

    public override float GetRotation()
    {
        return base.GetRotation();
    }

    public override void SetRotation(float value)
    {
        ClearProjectiles();
        base.SetRotation(value);
    }

    #endregion

    #region Projectiles

    void inv_FireProjectile()
    {
        CloneTool.Clone(m_Projectile_prefab, m_Turret.transform);
    }

    private void ClearProjectiles()
    {
        //  Has to be before any new projectiles are fired, destroy all that are in the turret
        foreach (Transform element in m_Turret.transform)
        {
            // Destroy is deferred to the end of the frame, so removing children while enumerating
            // the transform does not disturb the loop.
            Destroy(element.gameObject);
        }
    }

    #endregion
}
