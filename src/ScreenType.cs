/// <summary>
/// Twelve screen identifiers grouped by name prefix; None is zero.
/// </summary>
public enum ScreenType
{
    None,
    MainMenuTitle,
    MainMenuQuit,
    MainMenuCredits,
    GameFixedAngle,
    GameGunPOV,
    GameInventory,
    GameOptions,
    GameQuitToMenu,
    EndEnemyDeath,
    EndFogDeath,
    EndVictory
}
