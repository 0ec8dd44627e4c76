/*
 * Singleton that holds the current game progress state. Awake reads it from the save data, and
 * Start places the player at the spawnpoint matching it. Jewel pickups and direct calls update the
 * state and save the game, and the scene loaders switch scenes by build index. Awake requires
 * SerializationManager.Instance to already exist.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public const float GRAVITY_VALUE = -25f;

    #region Singleton
    private static GameManager _instance;
    public static GameManager Instance
    {
        get { return _instance; }
    }
    #endregion

    [SerializeField]
    private Spawnpoint spawnpoint;

    private GameObject _playerReference;
    public GameObject GetPlayer
    {
        get
        {
            return _playerReference;
        }
    }

    [SerializeField]
    private GameState _currentGameState;
    public GameState CurrentGameState
    {
        get
        {
            return _currentGameState;
        }
    }

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            // Reading the save here sets the state before any Start runs, including this
            // component's spawnpoint lookup.
            _currentGameState = SerializationManager.Instance.SaveFileData.GameStateSaveData;
        }
        else
        {
            Destroy(this);
            return;
        }

        // Only the first PlayerCore found is used; with none, GetPlayer stays null and no teleport
        // happens.
        PlayerCore playerCore = FindFirstObjectByType<PlayerCore>();
        if ( playerCore != null ) 
        {
            _playerReference = playerCore.gameObject;
        }
    }

    private void Start()
    {
        spawnpoint = FindSpawnpointOfGameStateType(_currentGameState);

        if (_playerReference != null && spawnpoint != null)
        {
            _playerReference.GetComponent<PlayerCore>().TeleportToSpawnpoint(spawnpoint.gameObject);
            // The starting camera is set during this Start, so CameraManager's own Start applies
            // it only if it runs after this one.
            CameraManager.Instance.SetStartingVirtualCam(spawnpoint.startingVirtualCam);
        }
    }

    public void LoadMainMenuScene()
    {
        SceneManager.LoadScene(0);
    }
    public void LoadNewGameScene()
    {
        SerializationManager.Instance.NewGameReset();
        SceneManager.LoadScene(1);
    }
    public void LoadGameScene()
    {
        SceneManager.LoadScene(1);
    }
    public void LoadVictoryScene()
    {
        SceneManager.LoadScene(2);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void UpdateGameState(GameState gameState)
    {
        _currentGameState = gameState;
        SerializationManager.Instance.SaveTheGame();
    }

    /// <summary>
    /// Any other jewel type leaves the state unchanged but still saves.
    /// </summary>
    public void UpdateGameState(JewelType collectedJewelType)
    {
        if (collectedJewelType == JewelType.Red)
        {
            _currentGameState = GameState.PuzzleRoom1;
        }
        else if (collectedJewelType == JewelType.Blue)
        {
            _currentGameState = GameState.PuzzleRoom2;
        }
        else if (collectedJewelType == JewelType.Cursed)
        {
            _currentGameState = GameState.CursedRoom;
        }

        SerializationManager.Instance.SaveTheGame();
    }

    public Spawnpoint FindSpawnpointOfGameStateType(GameState gameState)
    {
        // Returns the first spawnpoint whose state matches, or null if none does.
        foreach (Spawnpoint spawnpoint in FindObjectsOfType<Spawnpoint>())
        {
            if (spawnpoint.gameState == gameState)
                return spawnpoint;
        }
        return null;
    }
}
