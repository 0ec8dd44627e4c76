/*
 * Marks a spawn location with its game state and starting virtual camera.
 */
using Cinemachine;
using UnityEngine;

public class Spawnpoint : MonoBehaviour
{
    public GameState gameState;
    public CinemachineVirtualCamera startingVirtualCam;
}
