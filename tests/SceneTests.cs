/*
 * Plays the example scenes through Program's typed commands and checks what the player would see
 * and what gets saved. Each "wait n" command advances n frames of 0.02 s; the code's own notes on
 * 1.6 s and 2 units a second bear this out. Several tests reach the same places the same way.
 * Holding the left stick at 0 -1 for 60 frames from scene 1's start collects the red jewel and
 * writes the save. Reloading scene 0 stands for a restart, as described in Play, and "click
 * Continue" or "click NewGame" then goes back into the game.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Plays each part of the game through the example's scenes, driven by typed commands.
/// </summary>
public class SceneTests : Play
{
    [Fact]
    public void MainMenuLinksAroundContinueSwitchesScreensAndYesQuits()
    {
        // Continue starts disabled because the new save folder has no save file. The NewGame and
        // Credits buttons are linked to each other so that navigation skips it.
        Assert.False(Find<Button>("Continue").interactable);
        Assert.Same(Find<Button>("Credits"), Find<Button>("NewGame").navigation.selectOnDown);
        Assert.Same(Find<Button>("NewGame"), Find<Button>("Credits").navigation.selectOnUp);

        Do("click Credits");
        Assert.Equal(["MainMenuCredits"], Shown());
        Do("click Back", "click Quit");
        Assert.Equal(["MainMenuQuit"], Shown());
        Do("click No");
        Assert.Equal(["MainMenuTitle"], Shown());

        // The program ends at Yes, so the No after it is never read.
        Do("click Quit", "click Yes", "click No");
        Assert.Equal(["MainMenuQuit"], Shown());
    }

    [Fact]
    public void NewGameDeletesTheSaveAndStartsAtNoSave()
    {
        Load(1);
        // Walking south for 60 frames collects the red jewel, which writes the save file that
        // NewGame must delete.
        Do("stick left 0 -1", "wait 60", "stick left 0 0");
        Load(0);
        Assert.True(File.Exists(SaveFile));

        Do("click NewGame", "wait 1");

        Assert.False(File.Exists(SaveFile));
        Assert.Empty(InventoryManager.Instance.Inventory);
        Assert.Equal(1, ActiveScene);
        Assert.Equal(GameState.NoSave, GameManager.Instance.CurrentGameState);
    }

    [Fact]
    public void ContinueRestoresTheSpawnpointCameraAndWorld()
    {
        Load(1);
        // Six hits, 0.1 s apart so that each gets past the cooldown, bring the enemy's health down
        // to zero.
        for (int hit = 0; hit < 6; hit++)
        {
            Find<Enemy>("Enemy").TriggerTakeDamage(1f);
            Do("wait 5");
        }
        Find<ColorPillar>("RedPillar").TriggerBulletHit();
        // After collecting the red jewel, the 30 extra frames go past the 20 frames the gate takes
        // to disappear.
        Do("stick left 0 -1", "wait 60", "stick left 0 0", "wait 30");

        Load(0);
        Do("click Continue", "wait 1");

        Spawnpoint spawnpoint = GameManager.Instance.FindSpawnpointOfGameStateType(GameState.PuzzleRoom1);
        AssertNear(spawnpoint.transform.position, GameManager.Instance.GetPlayer.transform.position);
        Assert.Same(spawnpoint.startingVirtualCam, Program.LiveCamera());
        Assert.Null(Find<Jewel>("RedJewel"));
        Assert.Null(Find<Gate>("Gate1"));
        Assert.Null(Find<Enemy>("Enemy"));
        // A restored pillar gets GoToDown rather than Drop, so it is set down without playing the
        // dropping animation.
        Assert.Equal(["GoToDown"], Triggers("RedPillar"));
    }

    [Fact]
    public void LeftStickMovesAlongTheCameraOnTheGroundAndSouthJumps()
    {
        Load(1);
        Transform player = GameManager.Instance.GetPlayer.transform;

        // CamA looks north, so up on the stick is +z, at 2 units a second.
        Do("stick left 0 1", "wait 25", "stick left 0 0", "wait 5");
        AssertNear(new Vector3(0f, 0f, 1f), player.position);

        Do("press south", "wait 5");
        Assert.Equal(["JumpStart"], Triggers("Player"));
        // Five frames after the press, the player is already more than 0.3 units above the ground.
        Assert.True(player.position.y > 0.3f);

        // The start clip has taken its trigger; a press in mid-air does not replay it.
        Find<Animator>("PlayerModel").ResetTrigger("JumpStart");
        Do("press south");
        Assert.Empty(Triggers("Player"));

        Do("wait 40");
        // Forty frames later the player has landed at the same spot, because no stick input moved
        // them sideways.
        Assert.Equal(["JumpLand"], Triggers("Player"));
        AssertNear(new Vector3(0f, 0f, 1f), player.position);
    }

    [Fact]
    public void RightStickTurnsTheModelAndBulletsFlyAlongTheAimToTheWall()
    {
        Load(1);

        // The lane between the Blue and Green pillars, toward the east wall.
        Do("stick right 0.866 0.5", "wait 26", "stick right 0 0");

        AssertNear(new Vector3(0.866f, 0f, 0.5f), Find<Transform>("PlayerModel").forward, 0.01f);
        Bullet bullet = Object.FindFirstObjectByType<Bullet>();
        // The velocity is the aim direction times 10, which is (8.66, 0, 5).
        AssertNear(new Vector3(8.66f, 0f, 5f), bullet.GetComponent<Rigidbody>().velocity, 0.01f);

        // 1.6 s later, long before its 7.5 s despawn, the wall has destroyed it.
        Do("wait 80");
        // The destroyed bullet compares as false through Unity's object comparison.
        Assert.False(bullet);
    }

    [Fact]
    public void EnemyChasesWithinAggroRangeAndIsGoneFiveSecondsAfterTheSixthHit()
    {
        Load(1);
        Transform enemy = Find<Transform>("Enemy");
        Do("wait 10");
        // After 10 frames the enemy is still at z = 11, so it does not move while the player is
        // outside its aggro range.
        Assert.Equal(11f, enemy.position.z);

        // 40 frames north moves the player 1.6 units, which brings the enemy into range, and it
        // moves below z = 10.5.
        Do("stick left 0 1", "wait 40", "stick left 0 0", "wait 10");
        Assert.True(enemy.position.z < 10.5f);

        Do("stick right 0 1");
        // Firing north continues frame by frame until the enemy's death trigger appears. The loop
        // stops at 600 frames so that the test cannot run forever.
        for (int frame = 0; frame < 600 && !Triggers("Enemy").Contains("DeathZombie"); frame++)
            Do("wait 1");
        Do("stick right 0 0");
        Assert.Equal(0, Find<Enemy>("Enemy").Health);

        // 249 frames is 4.98 s, so the enemy is still there. The 250th frame reaches the 5 s
        // removal time.
        Do("wait 249");
        Assert.NotNull(Find<Enemy>("Enemy"));
        Do("wait 1");
        Assert.Null(Find<Enemy>("Enemy"));
    }

    [Fact]
    public void PillarsDropInOrderAndAWrongColourRaisesThemAndStartsOver()
    {
        Load(1);
        // Each Shoot aims at one pillar: west is the red one, and (-0.5, 0.866) is the yellow one.
        Shoot("-1 0");
        Shoot("-0.5 0.866");
        Assert.Equal(["Drop"], Triggers("RedPillar"));
        Assert.Equal(["Drop"], Triggers("YellowPillar"));

        // This shot hits a pillar out of order. Both dropped pillars are raised, and no pillar is
        // dropped.
        Shoot("0.5 -0.866");
        Assert.Equal(["Raise"], Triggers("RedPillar"));
        Assert.Equal(["Raise"], Triggers("YellowPillar"));
        Assert.Empty(Triggers("PinkPillar"));

        // Red is accepted again, which shows that the sequence started over from the beginning.
        Shoot("-1 0");
        Assert.Equal(["Drop"], Triggers("RedPillar"));
    }

    [Fact]
    public void JewelsFillTheInventoryOpenTheGatesSaveAndTheCursedOneWins()
    {
        Load(1);
        // The stick stays held south for the rest of the test, so the later waits carry the player
        // on to the next jewels.
        Do("stick left 0 -1", "wait 60");
        Assert.Same(Scenes.RedJewel, InventoryManager.Instance.Inventory["RedJewel"]);
        Assert.Equal(GameState.PuzzleRoom1, GameManager.Instance.CurrentGameState);
        Assert.True(File.Exists(SaveFile));
        Assert.Equal(["PlaySaveAnimation"], Triggers("SaveIcon"));
        Assert.NotNull(Find<Gate>("Gate1"));
        // Twenty more frames, 0.4 s, let Gate1 open and be removed.
        Do("wait 20");
        Assert.Null(Find<Gate>("Gate1"));

        // Another 150 frames along the same path collect the blue jewel and open Gate2.
        Do("wait 150");
        Assert.Same(Scenes.BlueJewel, InventoryManager.Instance.Inventory["BlueJewel"]);
        Assert.Equal(GameState.PuzzleRoom2, GameManager.Instance.CurrentGameState);
        Assert.Null(Find<Gate>("Gate2"));

        // The last 120 frames reach the cursed jewel, which loads scene 2 and sets the final
        // state.
        Do("wait 120");
        Assert.Equal(2, ActiveScene);
        Assert.Equal(GameState.CursedRoom, GameManager.Instance.CurrentGameState);
    }

    [Fact]
    public void AJewelIsCollectedWhileNoSlotListens()
    {
        Load(1);
        foreach (InventoryItemSlotController slot in Object.FindObjectsOfType<InventoryItemSlotController>())
            slot.enabled = false;

        Do("stick left 0 -1", "wait 60");
        Assert.Null(Find<Jewel>("RedJewel"));
        Assert.Equal(GameState.PuzzleRoom1, GameManager.Instance.CurrentGameState);
    }

    [Fact]
    public void StartOpensTheInventoryWithTheHeldJewelAndStartAgainCloses()
    {
        Load(1);
        Do("stick left 0 -1", "wait 60", "stick left 0 0", "press start");
        Assert.Equal(["GameInventory"], Shown());
        Assert.Equal(ControlsType.Menu, InputManager.Instance.GetControlsType());
        // Only the red slot has a visible item, because the red jewel is the only one held.
        Assert.Equal(["RedSlot"], Object.FindObjectsOfType<InventoryItemSlotController>().Where(s => s.itemInfo.alpha > 0f).Select(s => s.name));

        Do("press start");
        Assert.Equal(["GameFixedAngle"], Shown());
        Assert.Equal(ControlsType.Gameplay, InputManager.Instance.GetControlsType());
    }

    [Fact]
    public void CameraZoneMakesItsCameraLiveAndMovementFollowsItOnceTheStickIsReleased()
    {
        Load(1);
        Transform player = GameManager.Instance.GetPlayer.transform;
        // 285 frames south takes the player into the camera zone, and its camera goes live while
        // the stick is still held.
        Do("stick left 0 -1", "wait 285");
        Assert.Equal("CamB", Program.LiveCamera().name);

        Vector3 before = player.position;
        Do("wait 5");
        // While the stick stays held, movement still follows the old camera: 5 frames at 2 units a
        // second gives 0.2 units along -z.
        AssertNear(before + new Vector3(0f, 0f, -0.2f), player.position);

        // CamB looks east; a stick resting with drift below the deadzone counts as released.
        Do("stick left 0.05 0", "wait 1");
        before = player.position;
        Do("stick left 0 1", "wait 5");
        // Up on the stick now moves 0.2 units along +x, because CamB looks east.
        AssertNear(before + new Vector3(0.2f, 0f, 0f), player.position);
    }

    [Fact]
    public void CameraZoneMakesItsCameraLiveWhenNoCameraStartedTheScene()
    {
        // The game scene has no spawnpoint for a saved Death, so no starting camera is set.
        GameManager.Instance.UpdateGameState(GameState.Death);
        Load(1);
        // The teleport puts the player inside the camera zone, so the zone, not a spawnpoint, has
        // to make its camera live.
        GameManager.Instance.GetPlayer.GetComponent<PlayerCore>().TeleportToSpawnpoint(Find<Transform>("CameraZone").gameObject);

        Do("wait 1");
        Assert.Equal("CamB", Program.LiveCamera().name);
    }

    [Fact]
    public void VictoryMainMenuButtonLoadsTheMainMenu()
    {
        Load(2);
        // One frame lets the scene load finish before the build index is read.
        Do("click MainMenu", "wait 1");
        Assert.Equal(0, ActiveScene);
    }

    /// <summary>
    /// One shot at the pillar in the stick's direction; the first aim event comes after 0.5 s.
    /// </summary>
    private static void Shoot(string aim) => Do("stick right " + aim, "wait 26", "stick right 0 0", "wait 30");
}
