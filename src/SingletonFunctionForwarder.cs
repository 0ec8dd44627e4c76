using UnityEngine;

//A class to forward the function calls to the singletons to allow for UI events
//Because you cannot call singletons on the UI, because the UI gets loaded before the singletons, which results in the singletons being null objects at the UI loading point
public class SingletonFunctionForwarder : MonoBehaviour
{
    /// <summary>
    /// UI events can only pass an int, so it is cast to the enum; the int must match the enum's
    /// order.
    /// </summary>
    public void CanvasManager_SwitchToScreen(int screenTypeIndex)
    {
        // The singleton is looked up at click time, not at load, so it exists by then.
        CanvasManager.Instance.SwitchToScreen((ScreenType)screenTypeIndex);
    }

    public void CanvasManager_SwitchToControls(int controlsTypeIndex)
    {
        CanvasManager.Instance.SwitchToControls((ControlsType)controlsTypeIndex);
    }

    public void GameManager_LoadMainMenuScene()
    {
        GameManager.Instance.LoadMainMenuScene();
    }
    
    public void GameManager_LoadGameScene()
    {
        GameManager.Instance.LoadGameScene();
    }

    public void GameManager_LoadNewGameScene()
    {
        GameManager.Instance.LoadNewGameScene();
    }

    public void GameManager_LoadVictoryScene()
    {
        GameManager.Instance.LoadVictoryScene();
    }

    public void GameManager_QuitGame()
    {
        GameManager.Instance.QuitGame();
    }

    public void InputManager_SwitchToGameplayControls()
    {
        InputManager.Instance.SwitchToGameplayControls();
    }

    public void InputManager_SwitchToMenuControls()
    {
        InputManager.Instance.SwitchToMenuControls();
    }

    public void SerializationManager_NewGameReset()
    {
        SerializationManager.Instance.NewGameReset();
    }
}
