/*
 * Holds tuning values set in the Unity inspector and read through the singleton by other code.
 */
using UnityEngine;

public class GameBalancing : Singleton<GameBalancing> {
    [Header("Projectile")]
    public float ProjectileSpeed = 5;
    public float ProjectileFrequencyMin = 2;
    public float ProjectileFrequencyMax = 4;

    [Header("Spikes")]
    public float SpikesMoveDownSpeed = 10f;
    public float SpikesMoveUpSpeed = 0.5f;

    [Header("Timed Spikes")]
    public float SpikesFallFrequencyMin = 3f;
    public float SpikesFallFrequencyMax = 6f;
    public float SpikesWaitMin = 3f;
    public float SpikesWaitMax = 6f;

    [Header("Pendulum")]
    public float PendulumMoveSpeed = 5f;
    public float PendulumFallFrequencyMin = 3f;
    public float PendulumFallFrequencyMax = 6f;
    public float PendulumWaitMin = 3f;
    public float PendulumWaitMax = 6f;

    [Header("Boss")]
    public float MaxViewAngle = 35f;
    public float MaxViewDistance = 10f;
    /// <summary>
    /// AIManager lets the boss see the player up to twice this distance, 16 units by default.
    /// </summary>
    public float AttackDistance = 8f;
}
