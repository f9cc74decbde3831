/*
 * Groups the enumerations the editor shares: placeable item kinds, info popup message kinds,
 * material kinds, camera views, the three grid sizes and the keys used to look up prices.
 */
using UnityEngine;

public class MapEnums : MonoBehaviour
{
	/// <summary>
	/// ITEM_NULL shares the value 0 with NONE, so the two compare equal.
	/// </summary>
	public enum eItemType { NONE, TREASURE, BOSS, ENTRANCE, EXIT, WALL, DOOR, TRAP_DOOR, SPIKES, SPIKES_TIMED, PENDULUM, ARCH, WATER, PROJECTILE, CHAINS, VOID, DOOR_LOCKED, KEY, ITEM_NULL = NONE };
	public enum eMessageType { NONE, DELETE_DEPENDANCY, NOT_ENOUGH_COINS, BOSS_UPGRADE_REQUIRED, CONFIRM_SHARE, MUST_COMPLETE };
	public enum eMaterialType { FLOOR, TREASURE, BOSS, ENTRANCE, EXIT, WALL, DOOR, TRAP_DOOR, SPIKES, PENDULUM, WATER, CHAINS, VOID, KEY, GENERIC, PROJECTILE_WALL, ARCH };
	public enum eCameraView { SIDE, TOP };
	public enum eGridSize { TEN, TWENTY, THIRTY };
	public enum ePriceType { NONE, WALL, DOOR, TRAP_DOOR, SPIKES, SPIKES_TIMED, PENDULUM, ARCH, WATER, PROJECTILE, CHAINS, VOID, DOOR_KEY, GRID_20x20, GRID_30x30, BOSS_ABILITY_BAR };
}
