using UnityEngine;
using Cinemachine;

public class CameraManager : MonoBehaviour
{
    #region Singleton
    private static CameraManager _instance;
    public static CameraManager Instance
    {
        get
        {
            return _instance;
        }
    }
    #endregion

    [SerializeField]
    private CinemachineVirtualCamera startingVirtualCam;
    private CinemachineVirtualCamera currentVirtualCam;
    private CinemachineVirtualCamera nextVirtualCam;

    /// <summary>
    /// For global events
    /// </summary>
    public static System.Action OnVCamChange;

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            // Only this duplicate component is destroyed, not its GameObject.
            Destroy(this);
        }
    }

    private void Start()
    {
        if (startingVirtualCam != null)
        {
            currentVirtualCam = startingVirtualCam;
            TransitionCamera(currentVirtualCam);
        }
    }

    public CinemachineVirtualCamera GetVCam()
    {
        return currentVirtualCam;
    }

    /// <summary>
    /// Cinemachine shows the live virtual camera with the highest priority. Setting the new one to
    /// 1000 and the old one back to 10 blends to the new camera.
    /// </summary>
    public void TransitionCamera(CinemachineVirtualCamera vcam)
    {
        nextVirtualCam = vcam;

        // Set priority back to default; with no starting camera there is none to lower yet.
        if (currentVirtualCam != null)
            currentVirtualCam.m_Priority = 10;
        // Set new priority
        currentVirtualCam = nextVirtualCam;
        // Set vcam priority to transition to next cam
        nextVirtualCam.m_Priority = 1000;

        OnVCamChange?.Invoke();
    }

    public void SetStartingVirtualCam(CinemachineVirtualCamera vcam)
    {
        startingVirtualCam = vcam;
    }
}
