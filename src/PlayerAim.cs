/*
 * Turns the player model toward the camera-relative aim each physics step, or toward the movement
 * direction when there is no aim. It also spawns pistol projectiles at the fire point. Firing
 * arrives through the static firePistol and triggerPistolEffects actions, which
 * PlayerAnimationActionForwarder invokes, so every enabled PlayerAim reacts.
 */
using UnityEngine;

public class PlayerAim : MonoBehaviour
{
    [Header("Config")] 
    
    [SerializeField] 
    private float _rotationSpeed = 10f;
    
    [SerializeField] 
    private GameObject firePoint;

    [SerializeField] 
    private GameObject pistolProjectile;

    private PlayerAnimationController playerAnimationController;

    private PlayerCore core;
    
    public static System.Action firePistol;

    public static System.Action triggerPistolEffects;

    private void OnEnable()
    {
        firePistol += FirePistol;
        triggerPistolEffects += TriggerPistolEffects;
    }

    private void OnDisable()
    {
        firePistol -= FirePistol;
        triggerPistolEffects -= TriggerPistolEffects;
    }

    private void Start()
    {
        // Both lookups also search this object itself. FixedUpdate and FirePistol depend on both
        // components being found here.
        core = GetComponentInChildren<PlayerCore>();
        playerAnimationController = GetComponentInChildren<PlayerAnimationController>();
    }

    private void FixedUpdate()
    {
        if (core.RelativeAim != Vector3.zero)
        {
            playerAnimationController.TurnPlayerModelTo(core.RelativeAim, _rotationSpeed);
        }
        else
        {
            playerAnimationController.TurnPlayerModelTo(core.RelativeMovement, _rotationSpeed);
        }
    }

    public void FirePistol()
    {
        if (firePoint != null)
        {
            if (pistolProjectile != null)
            {
                // The projectile is oriented along RelativeAim as it stands at the moment of the
                // call.
                Instantiate(pistolProjectile, firePoint.transform.position, Quaternion.LookRotation(core.RelativeAim));
            }
            else
            {
                Debug.Log("pistolProjectile is not set in the inspector!");
            }
        }
        else
        {
            Debug.Log("firePoint is not set in the inspector!");
        }
    }

    public void TriggerPistolEffects()
    {
    }
}
