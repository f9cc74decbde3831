/*
 * Empty marker component that BlinkEffect finds to place the boss during its attack sequence.
 */
using UnityEngine;

public class DeathTarget : MonoBehaviour
{
}
