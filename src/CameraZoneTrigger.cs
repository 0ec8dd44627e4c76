/*
 * When a collider tagged Player enters this trigger, asks the CameraManager singleton to switch to
 * the assigned virtual camera.
 */
using UnityEngine;
using Cinemachine;

public class CameraZoneTrigger : MonoBehaviour
{
    public CinemachineVirtualCamera targetVCamera;

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag.Equals("Player"))
        {
            CameraManager.Instance.TransitionCamera(targetVCamera);
        }
    }
}
