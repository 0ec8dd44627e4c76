using UnityEngine;

/// <summary>
/// Manages how audio (music, SFX, ambiance) is played and persists between levels (scenes).
/// </summary>
public class AudioManager : MonoBehaviour
{  
    private static AudioManager _instance;
    public static AudioManager Instance => _instance;

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            // Only the component is destroyed, so a second AudioManager leaves its GameObject in
            // the scene and the first instance stays the one returned by Instance.
            Destroy(this);
        }
    }
}
