/*
 * Turns raw movement and aim input into camera-relative horizontal vectors each physics step and
 * refreshes a grounded flag. PlayerMovement, PlayerAim and PlayerAnimationController read these
 * through its properties. Directions come from a movement orientation point that copies the
 * current virtual camera only while movement input sits inside the deadzone, so while the stick
 * stays held, a camera switch keeps the old heading. The camera point itself is refreshed on start
 * and on each CameraManager camera-change event. It also teleports the player to a spawnpoint.
 */
using UnityEngine;
using Cinemachine;

public class PlayerCore : MonoBehaviour
{
    /// <summary>
    /// An input shorter than the deadzone counts as idle and lets the movement orientation re-align
    /// with the camera; for example, 0.05 against the default 0.075.
    /// </summary>
    [Header("Config")]
    [SerializeField] [Range(0.05f, 0.95f)]
    private float _movementCameraDeadzone = 0.075f;
    
    /// <summary>
    /// Radius of the sphere tested around _groundTouchingPoint; ground within 0.1 units of that
    /// point counts as touching.
    /// </summary>
    [SerializeField]
    private float _groundTouchingDistance = 0.1f;
    
    //All variables that whenever initialized in the inspector, the CharacterController starts glitching out (disabling gravity and the CharacterController enabling the trigger function)
    [SerializeField] 
    private GameObject _groundTouchingPoint;
    [SerializeField]
    private LayerMask _groundMask;
    
    //These orientation points are never assigned in the inspector, and are found on start!
    private Transform _movementOrientationPoint;
    private Transform _cameraOrientationPoint;

    /// <summary>
    /// Shared downward acceleration in units per second squared, which PlayerMovement also uses for
    /// falling and for jump speed.
    /// </summary>
    public const float PLAYER_GRAVITY_VALUE = -25f;

    private Vector3 _relativeMovement;
    private Vector3 _relativeAim;
    private bool _isGrounded;
    
    private bool _inMovementCameraDeadzone;
    private bool _inAimCameraDeadzone;

    public static System.Action<Vector3> updateRelativeMovement;
    public static System.Action<Vector3> updateRelativeAim;

    public Vector3 RelativeMovement => _relativeMovement;
    public Vector3 RelativeAim => _relativeAim;

    public bool IsGrounded => _isGrounded;

    public bool InMovementCameraDeadzone => _inMovementCameraDeadzone;
    
    public bool InAimCameraDeadzone => _inAimCameraDeadzone;

    private void OnEnable()
    {
        CameraManager.OnVCamChange += UpdateOrientationPoint;
    }

    private void OnDisable()
    {
        CameraManager.OnVCamChange -= UpdateOrientationPoint;
    }
    private void Awake()
    {
        _relativeMovement = Vector3.zero;
        _relativeAim = Vector3.zero;
        
        if (_groundTouchingPoint == null) Debug.LogError("GroundTouchingPoint GameObject not set!");
    }
    
    private void Start()
    {
        // The camera point has to be fetched before the movement point copies it; in the other
        // order the movement point stays null.
        UpdateOrientationPoint();
        ResetMovementOrientationPoint();

        if (_movementOrientationPoint == null)
        {
            Debug.Log("currentVirtualCam is null in CameraManager, probably... You should just need to assign the starting camera in the CameraManager.");
            Debug.Log(_movementOrientationPoint);
        }
    }

    private void FixedUpdate()
    {
        _isGrounded = RaycastGroundCheck();

        //Movement input
        Vector2 movementInput = InputManager.Instance.GetMovement();
        Vector3 movement = new Vector3(movementInput.x, 0, movementInput.y);
        
        //Aim input
        Vector2 aimInput = InputManager.Instance.GetAim();
        Vector3 aim = new Vector3(aimInput.x, 0, aimInput.y);
        
        //Update Orientation Point if input in camera deadzone
        _inMovementCameraDeadzone = movement.magnitude < _movementCameraDeadzone;
        if (_inMovementCameraDeadzone)
        {
            ResetMovementOrientationPoint();
        }
        
        //camera up, right orientations
        Vector3 cameraCamUp = _movementOrientationPoint.forward;
        Vector3 cameraCamRight = _movementOrientationPoint.right;

        // Flattening and then renormalising keeps speed independent of camera pitch: a camera
        // looking 45 degrees down has forward (0, -0.71, 0.71), which becomes (0, 0, 1).
        cameraCamUp.y = 0f;
        cameraCamRight.y = 0f;
        
        cameraCamUp = cameraCamUp.normalized;
        cameraCamRight = cameraCamRight.normalized;

        //update values
        _relativeMovement = movement.z * cameraCamUp + movement.x * cameraCamRight;
        // Aim uses the same flattened camera axes as movement, so stick input (1, 0) under a
        // camera facing +z gives (1, 0, 0).
        _relativeAim = aim.z * cameraCamUp + aim.x * cameraCamRight;
    }

    //doesn't need event, only gets called when camera switch event activated
    public void UpdateOrientationPoint()
    {
        CinemachineVirtualCamera currentVirtualCam = CameraManager.Instance.GetVCam();

        if (currentVirtualCam != null)
        {
            _cameraOrientationPoint = currentVirtualCam.transform;
        }
        else 
        {
            Debug.LogWarning("CameraManager.Instance.GetVCam() is null!");
        }
    }

    public void ResetMovementOrientationPoint()
    {
        // Stores the camera's Transform itself, so the movement axes follow that camera's live
        // rotation until a new camera takes over and input next drops into the deadzone.
        _movementOrientationPoint = _cameraOrientationPoint;
    }

    public bool RaycastGroundCheck()
    {
        // An overlap-sphere test rather than a ray: true when any collider on _groundMask lies
        // within _groundTouchingDistance of the point.
        return Physics.CheckSphere(_groundTouchingPoint.transform.position, _groundTouchingDistance, _groundMask);
    }

    public void TeleportToSpawnpoint(GameObject spawnpoint)
    {
        //disable the controller so as to allow for teleporting without problems
        //get rid of jiggles when teleporting
        CharacterController characterController = GetComponent<CharacterController>();
        characterController.enabled = false;
        
        this.transform.position = spawnpoint.transform.position;
        
        PlayerAnimationController playerModel = this.gameObject.GetComponentInChildren<PlayerAnimationController>();
        
        if (playerModel != null)
        {
            // Only the child model takes the spawnpoint's rotation, because the model's transform
            // is what TurnPlayerModelTo rotates.
            playerModel.gameObject.transform.rotation = spawnpoint.transform.rotation;
        }

        characterController.enabled = true;
    }
}
