using System.Collections;
using UnityEngine;

public class PlayerAnimationController : MonoBehaviour
{
    [Header("Configuration")] 
    [Header("Aim Config")]

    [SerializeField] 
    [Range(0.05f, 0.95f)]
    private float _animationDeadzone = 0.075f;

    [SerializeField] 
    [Range(0.3f, 1f)]
    private float _aimMagnitudeLimit = 0.95f;

    [SerializeField] 
    [Range(0f, 0.3f)]
    private float _aimMagnitudeDeadzone = 0.05f;

    
    [Header("Pistol Animation Config")]
    
    [SerializeField] 
    private AnimationCurve _aimMagnitudeCurve;

    private PlayerCore core;
    private PlayerMovement playerMovement;
    private Animator playerAnimator;

    private void OnEnable()
    {
        InputManager.OnJumpCommand += StartJump;
    }

    private void OnDisable()
    {
        InputManager.OnJumpCommand -= StartJump;
    }

    private void Start()
    {
        core = GetComponentInParent<PlayerCore>();
        playerMovement = GetComponentInParent<PlayerMovement>();
        playerAnimator = GetComponentInChildren<Animator>();
    }

    private void Update()
    {
        playerAnimator.SetFloat("JumpVelocity", playerMovement.PlayerVelocity.y);

        UpdateGunStatus(core.RelativeAim.magnitude);

        // Below the deadzone the blend value is forced to 0 so tiny stick drift does not play a
        // walk cycle.
        if (core.RelativeMovement.magnitude >= _animationDeadzone)
        {
            playerAnimator.SetFloat("MovementMagnitude", core.RelativeMovement.magnitude);
        }
        else
        {
            playerAnimator.SetFloat("MovementMagnitude", 0f);
        }
    }

    //Turns the player over a period of time towards their direction of movement. Makes use of Spherical Linear Interpolation to do so nicely. Should be called fixedUpdate()
    public void TurnPlayerModelTo(Vector3 normalizedDirection, float rotationSpeed)
    {
        // LookRotation of a zero vector has no direction, so the turn is skipped and the model
        // keeps its last facing.
        if (normalizedDirection != Vector3.zero)
        {
            // Calculate the target rotation based on the moveDirection
            Quaternion targetRotation = Quaternion.LookRotation(normalizedDirection);

            // Smoothly rotate towards the target rotation
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
        }
    }
    
     //warning: cannot use events because FixedUpdate function of PlayerAim is slower than the Update() function of the PlayerInputManager
    public void UpdateGunStatus(float magnitude)
    {
        //magnitude clamping
        if (magnitude < _aimMagnitudeDeadzone)
        {
            // Outside the two limits the value snaps to 0 or 1, so a stick that never quite
            // reaches full tilt still gives full aim; between them it passes through unchanged.
            magnitude = 0;
        } else if (magnitude > _aimMagnitudeLimit)
        {
            magnitude = 1f;
        }
        
        //update raw aimlayer weight
        playerAnimator.SetLayerWeight(1, _aimMagnitudeCurve.Evaluate(magnitude));
               
        //update aimlayer magnitude
        playerAnimator.SetFloat("AimMagnitude", magnitude);
    }

    public void StartJump()
    {
        // PlayerMovement.DoJump refuses a press in mid-air, so the animation does too.
        if (!core.IsGrounded)
            return;

        // Both triggers are cleared first so a stale JumpLand from an earlier jump cannot fire
        // right after the new start.
        ResetAllTriggers();
        playerAnimator.SetTrigger("JumpStart");
        StartCoroutine(WaitForGroundedPlayer());
    }

    public void ResetAllTriggers()
    {
        playerAnimator.ResetTrigger("JumpStart");
        playerAnimator.ResetTrigger("JumpLand");
    }

    private IEnumerator WaitForGroundedPlayer()
    {
        // Waiting for HasLeftGround too stops the landing trigger from firing on the frame of
        // take-off, while the player still counts as grounded.
        while(!core.IsGrounded || !playerMovement.HasLeftGround)
        {
            yield return null;
        }
        
        ResetAllTriggers();
        playerAnimator.SetTrigger("JumpLand");
        // Clearing the flag readies the next jump's leave-ground check.
        playerMovement.ResetHasLeftGround();
    }
}
