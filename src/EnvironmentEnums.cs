/*
 * Holds the enums for environment item types and material types; the MonoBehaviour adds no
 * behaviour of its own.
 */
using UnityEngine;

public class EnvironmentEnums : MonoBehaviour
{
	public enum eItemType
    {
        NONE = 0,
        TREASURE = 1,
        BOSS = 2,
        ENTRANCE = 3,
        EXIT = 4,
        WALL = 5,
        DOOR = 6,
        TRAP_DOOR = 7,
        SPIKES = 8,
        SPIKES_TIMED = 9,
        PENDULUM = 10,
        ARCH = 11,
        WATER = 12,
        PROJECTILE = 13,
        CHAINS = 14,
        VOID = 15,
        DOOR_LOCKED = 16,
        KEY  = 17,
        FLOOR = 18,
        CEALING = 19,
    }
	
	/// <summary>
	/// Values do not line up with eItemType: FLOOR is 0 here but 18 there, and PENDULUM is 9 here
	/// but 10 there, so casting between the enums mismatches.
	/// </summary>
	public enum eMaterialType
    {
        FLOOR = 0,
        TREASURE = 1,
        BOSS = 2,
        ENTRANCE = 3,
        EXIT = 4,
        WALL = 5,
        DOOR = 6,
        TRAP_DOOR = 7,
        SPIKES = 8,
        PENDULUM = 9,
        WATER = 10,
        CHAINS = 11,
        VOID = 12,
        KEY = 13,
        GENERIC = 14,
        PROJECTILE_TURRET = 15,
        CEALING = 16,
        SHADOW_RECT = 17,
        EXTRA_WALL = 18,
        ARCH = 19 
    }
}
