/*
 * Moves a projectile sphere along its local right axis every frame. It destroys the sphere 20
 * seconds after Start or on a collision, unless the item it hit lets it pass. On contact it first
 * stops any further collision with that collider. It then looks for a MapItem on the hit object or
 * its parents: some item types let the sphere pass, and an arch lets it pass only when the arch is
 * rotated perpendicular to the projectile. Anything without a MapItem destroys it.
 */
using UnityEngine;

public class MapItemProjectileSphere : MonoBehaviour
{
    /// <summary>
    /// World units per second; over the 20 second lifetime a sphere at speed 2 travels 40 units.
    /// </summary>
    private float speed = 2f;

    // Use this for initialization
    void Start()
    {
        // Invoke finds the method by its name string, so renaming inv_DestroyAfter stops this
        // timer without a compile error.
        Invoke("inv_DestroyAfter", 20f);
    }

    // Update is called once per frame
    void Update()
    {
        transform.position += Time.deltaTime * speed * transform.right;
    }

    void OnCollisionEnter(Collision collision)
    {
        // A sphere that survives this contact keeps overlapping the same collider, so it must
        // never be tested against that collider again.
        Physics.IgnoreCollision(GetComponent<Collider>(), collision.collider);

        var mapItem = collision.gameObject.GetComponentInParent<MapItem>();
        if(mapItem != null)
        {
            // Cases that return keep the sphere alive, cases that break fall through to Destroy,
            // and an enum value not listed here throws.
            switch (mapItem.Type)
            {
                case MapEnums.eItemType.NONE: break;
                case MapEnums.eItemType.TREASURE: return;
                case MapEnums.eItemType.BOSS: return;
                case MapEnums.eItemType.ENTRANCE: break;
                case MapEnums.eItemType.EXIT: break;
                case MapEnums.eItemType.WALL: break;
                case MapEnums.eItemType.DOOR: break;
                case MapEnums.eItemType.TRAP_DOOR: return;
                case MapEnums.eItemType.SPIKES: return;
                case MapEnums.eItemType.SPIKES_TIMED: break;
                case MapEnums.eItemType.PENDULUM: break;
                case MapEnums.eItemType.ARCH:
                    var projectile = GetComponentInParent<MapItemProjectile>();
                    // The cast throws InvalidCastException if an ARCH item is not a
                    // MapItemRotatable.
                    var arch = (MapItemRotatable)mapItem;

                    // Rotations are compared exactly. Projectile 0 with arch 90 returns and the
                    // sphere passes; projectile 90 with arch 90 reaches Destroy. Angles such as
                    // 360 or 89.9 match neither test, so the sphere is destroyed.
                    if (projectile.GetRotation() == 0f || projectile.GetRotation() == 180f)
                    {
                        if (arch.GetRotation() == 90f || arch.GetRotation() == 270f) return;
                    }
                    if (projectile.GetRotation() == 90f || projectile.GetRotation() == 270f)
                    {
                        if (arch.GetRotation() == 0f || arch.GetRotation() == 180f) return;
                    }
                    break;
                case MapEnums.eItemType.WATER: return;
                case MapEnums.eItemType.PROJECTILE: break;
                case MapEnums.eItemType.CHAINS: return;
                case MapEnums.eItemType.VOID: return;
                case MapEnums.eItemType.DOOR_LOCKED: break;
                case MapEnums.eItemType.KEY: return;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }
        
        Destroy(gameObject);
    }

    void inv_DestroyAfter()
    {
        Destroy(gameObject);
    }
}
