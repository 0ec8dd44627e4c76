/*
 * Checks rules that the scene tests do not reach: the pillar colour order stopping at its last
 * entry, the enemy's hit cooldown, the canvas warnings and None controls. Each test starts from
 * the fresh save folder and main menu that the base constructor sets up, and loads scene 1 when it
 * needs the game's objects.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and error paths under the game's parts that the scene tests do not reach.
/// </summary>
public class RuleTests : Play
{
    [Fact]
    public void ColourIndexStopsAtTheLastColourInsteadOfWrapping()
    {
        Load(1);
        ColorPillarController controller = Object.FindFirstObjectByType<ColorPillarController>();
        // Going through all six colours in order moves the controller's index to the last one, so
        // the next checks test what happens past the end.
        foreach (ColorOption color in new[] { ColorOption.Red, ColorOption.Yellow, ColorOption.Blue, ColorOption.Green, ColorOption.Pink, ColorOption.Purple })
            Assert.True(controller.EvaluateColor(color));

        // Purple is accepted a second time because the index stays at the last colour, and Red is
        // refused because the index does not go back to the start.
        Assert.True(controller.EvaluateColor(ColorOption.Purple));
        Assert.False(controller.EvaluateColor(ColorOption.Red));
    }

    [Fact]
    public void EnemyTakesOneHitPerTenthOfASecond()
    {
        Load(1);
        Enemy enemy = Find<Enemy>("Enemy");
        enemy.TriggerTakeDamage(10f);
        // This second hit comes in the same frame, so only one point is lost: 6 becomes 5.
        enemy.TriggerTakeDamage(10f);
        Assert.Equal(5, enemy.Health);

        // Four frames is 0.08 s at 0.02 s a frame, which is still inside the cooldown, so the hit
        // is ignored.
        Do("wait 4");
        enemy.TriggerTakeDamage(10f);
        Assert.Equal(5, enemy.Health);

        // One more frame brings the total to 0.1 s, so the next hit counts and health drops from 5
        // to 4.
        Do("wait 1");
        enemy.TriggerTakeDamage(10f);
        Assert.Equal(4, enemy.Health);
    }

    [Fact]
    public void CanvasWarnsOfAMissingScreenAndOfNoneControls()
    {
        string output = Output(() => CanvasManager.Instance.SwitchToScreen(ScreenType.GameInventory));
        Assert.Contains("No screen of ScreenType GameInventory found!", output);
        // Only the main menu is loaded, so it has no inventory screen. After the failed switch, no
        // screen is left showing.
        Assert.Empty(Shown());

        output = Output(() => CanvasManager.Instance.SwitchToControls(ControlsType.None));
        Assert.Contains("Cannot switch to ControlType of None!", output);
        Assert.Equal(ControlsType.Menu, InputManager.Instance.GetControlsType());
    }

    [Fact]
    public void NoneControlsTurnBothMapsOffAndToggleFromNoneGoesToMenu()
    {
        Load(1);
        InputManager.Instance.SetControls(ControlsType.None);
        Do("stick left 0 1");
        Assert.Equal(ControlsType.None, InputManager.Instance.GetControlsType());
        // With both input maps off, the held stick produces no movement.
        Assert.Equal(default(Vector2), InputManager.Instance.GetMovement());

        InputManager.Instance.ToggleControls();
        Assert.Equal(ControlsType.Menu, InputManager.Instance.GetControlsType());
    }
}
