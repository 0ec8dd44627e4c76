/*
 * Moves the CharacterController each physics step by PlayerCore's camera-relative movement plus a
 * vertical velocity. Gravity pulls that velocity down and a grounded jump pushes it up. A jump
 * also clears HasLeftGround and sets it once the ground check first fails, and
 * PlayerAnimationController waits on that before playing the landing.
 */
using System.Collections;
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    [Header("Config")]
    [SerializeField] 
    private float _playerSpeed = 2.0f;
    
    [SerializeField] 
    private float _jumpHeight = 0.5f;

    private PlayerCore core;

    private CharacterController controller;

    private Vector3 _playerVelocity;

    private bool _hasLeftGround;
   
    public Vector3 PlayerVelocity => _playerVelocity;

    public bool HasLeftGround => _hasLeftGround;

    private void OnEnable()
    {
        InputManager.OnJumpCommand += DoJump;
    }

    private void OnDisable()
    {
        InputManager.OnJumpCommand -= DoJump;
    }
    
    private void Start()
    {
        core = GetComponent<PlayerCore>();
        controller = GetComponent<CharacterController>();
    }

    private void FixedUpdate()
    {
        //reset gravity on ground
        if (core.IsGrounded && _playerVelocity.y < 0)
        {
            // Zeroing only downward speed stops fall speed from building up while grounded, yet
            // leaves a fresh jump's upward speed intact.
            _playerVelocity.y = 0;
        }

        //Fetch abritary movement in 3D with controller.move
        controller.Move(core.RelativeMovement * Time.deltaTime * _playerSpeed);
        
        //player gravity acceleration
        _playerVelocity.y += PlayerCore.PLAYER_GRAVITY_VALUE * Time.deltaTime;
        controller.Move(_playerVelocity * Time.deltaTime);
    }

    public void DoJump()
    {
        if (core.IsGrounded)
        {
            // Launch speed is sqrt(h * -3 * g): a height of 0.5 with gravity -25 gives sqrt(37.5),
            // about 6.12 units per second.
            _playerVelocity.y += Mathf.Sqrt(_jumpHeight * -3f * PlayerCore.PLAYER_GRAVITY_VALUE);
            ResetHasLeftGround();
            StartCoroutine(WaitForPlayerLeavingGround());
        }
    }

    private IEnumerator WaitForPlayerLeavingGround()
    {
        while(core.IsGrounded)
        {
            yield return null;
        }

        _hasLeftGround = true;
    }
    
    public void ResetHasLeftGround()
    {
        _hasLeftGround = false;
    }
}
