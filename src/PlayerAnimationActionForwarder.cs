/*
 * Relays animation-event calls to PlayerAim's static actions, and does nothing when no handler is
 * subscribed.
 */
using UnityEngine;

public class PlayerAnimationActionForwarder : MonoBehaviour
{
    public void FirePistol()
    {
        PlayerAim.firePistol?.Invoke();
    }

    public void TriggerPistolEffects()
    {
        PlayerAim.triggerPistolEffects?.Invoke();
    }
}
