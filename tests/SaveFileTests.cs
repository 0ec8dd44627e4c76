/*
 * Checks the save file through SerializationManager: values survive a scene reload, a missing or
 * empty file gives default data, and bad input is refused. Each test has its own temporary data
 * folder from the base constructor, so the file starts out absent. MiscTests checks the layer-mask
 * helper and needs no scene.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveFileTests : Play
{
    [Fact]
    public void SaveIsReadBackByANewScenesManager()
    {
        Load(1);
        SerializationManager.Instance.UpdateEnemyData("Ghoul", new EnemyData(false, 3));
        SerializationManager.Instance.UpdateGenericData("Lever", new GenericData(false));
        InventoryManager.Instance.AddItem("Gem", Scenes.BlueJewel);
        // The game state is updated after the other records, so that this update writes all of
        // them to the file before the reload.
        GameManager.Instance.UpdateGameState(GameState.PuzzleRoom2);

        // Loading the scene again gives a new SerializationManager, which has to read its data
        // back from the file.
        Load(1);

        SaveFileData data = SerializationManager.Instance.SaveFileData;
        Assert.Equal(GameState.PuzzleRoom2, data.GameStateSaveData);
        Assert.Equal(3, SerializationManager.Instance.GetEnemyData("Ghoul").health);
        Assert.False(SerializationManager.Instance.GetGenericData("Lever").isOperational);
        // The item read back is the same jewel object that was added, not a copy of it.
        Assert.Same(Scenes.BlueJewel, data.InventorySaveData["Gem"]);
    }

    [Fact]
    public void MissingOrEmptyFileGivesDefaults()
    {
        // The folder was created new for this test, so no save exists yet and the manager starts
        // with defaults.
        Assert.False(File.Exists(SaveFile));
        AssertDefaults();

        File.WriteAllText(SaveFile, "");
        // An empty file is read on the restart and gives the same defaults as a missing one.
        Load(0);
        AssertDefaults();
    }

    [Fact]
    public void UnequalKeysAndValuesAreRefused()
    {
        // The JSON lists two keys but only one value. The dictionary's deserialization checks that
        // the counts match and throws.
        const string json = "{\"_enemySaveData\":{\"keys\":[\"a\",\"b\"],\"values\":[{\"isDestroyed\":false,\"health\":6}]}}";
        Exception refused = Assert.Throws<Exception>(() => JsonUtility.FromJson<SaveFileData>(json));
        Assert.Equal("Number of keys and values does not match!", refused.Message);
    }

    [Fact]
    public void NullOrEmptyIdsAreRefused()
    {
        // Both a null id and an empty id are refused by both getters.
        foreach (string id in new[] { null, "" })
        {
            Assert.Throws<Exception>(() => SerializationManager.Instance.GetEnemyData(id));
            Assert.Throws<Exception>(() => SerializationManager.Instance.GetGenericData(id));
        }
    }

    [Fact]
    public void UpdatingWithNullRemovesTheRecord()
    {
        SerializationManager manager = SerializationManager.Instance;
        manager.UpdateEnemyData("Ghoul", new EnemyData());
        manager.UpdateGenericData("Lever", new GenericData());

        // Passing null removes the record instead of storing null, so the getters below return
        // null for an absent id.
        manager.UpdateEnemyData("Ghoul", null);
        manager.UpdateGenericData("Lever", null);

        Assert.Null(manager.GetEnemyData("Ghoul"));
        Assert.Null(manager.GetGenericData("Lever"));
    }

    private static void AssertDefaults()
    {
        SaveFileData data = SerializationManager.Instance.SaveFileData;
        Assert.Equal(GameState.NoSave, data.GameStateSaveData);
        Assert.Empty(data.InventorySaveData);
        Assert.Empty(data.EnemySaveData);
        Assert.Empty(data.GenericSaveData);
    }
}

public class MiscTests
{
    [Fact]
    public void LayerIsInMaskOnlyWhenItsBitIsSet()
    {
        // The mask has only the blocking layer's bit set. The ground layer is a different layer,
        // so it falls outside the mask.
        LayerMask blocking = 1 << Scenes.BLOCKING_LAYER;
        Assert.True(Scenes.BLOCKING_LAYER.IsInLayerMask(blocking));
        Assert.False(Scenes.GROUND_LAYER.IsInLayerMask(blocking));
    }
}
