using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Manages the saving, loading, and saving of data to file for the game.
/// </summary>
public class SerializationManager : MonoBehaviour
{
    private static SerializationManager _instance;
    public static SerializationManager Instance
    {
        get
        {
            return _instance;
        }
    }

    [SerializeField]
    private SaveFileData _saveFileData;
    public SaveFileData SaveFileData => _saveFileData;

    // Cannot serialize static, internally protected variables.
    public static string FILENAME = "savedata";
    public static string FILE_EXTENSION = ".json";

    // Action to trigger the Persistence icon animation.
    public static Action triggerSaveIconAnimation;

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Destroy(this);
            return;
        }

        // Loading happens in Awake because InventoryManager reads SaveFileData in its own Awake;
        // this manager must therefore wake first.
        DeserializeData();
    }

    public void NewGameReset()
    {
        // A fresh SaveFileData is created here and again in DeleteSerializedFile, so the data seen
        // afterwards is the one made there.
        _saveFileData = new SaveFileData();
        // Removes the 'NewestGame' state if the user is currently on it.
        GameManager.Instance.UpdateGameState(GameState.NoSave);
        // Removes all items in the player's inventory.
        InventoryManager.Instance.ClearInventory();
        // Removes the save data file from the game's data folder.
        DeleteSerializedFile();
    }

    /// <summary>
    /// Writes the save data file and places it within the game's data folder.
    /// </summary>
    private void SerializeData()
    {
        var serializedData = JsonUtility.ToJson(_saveFileData);
        // The file lives under Application.dataPath, e.g. <dataPath>/savedata.json.
        File.WriteAllText(Application.dataPath + "/" + FILENAME + FILE_EXTENSION, serializedData);
    }

    /// <summary>
    /// Loads the save file data from the game's data folder.
    /// </summary>
    private void DeserializeData()
    {
        string readData = "";
        if (File.Exists(Application.dataPath + "/" + FILENAME + FILE_EXTENSION))
        {
            readData = File.ReadAllText(Application.dataPath + "/" + FILENAME + FILE_EXTENSION);
        }

        // When the file is missing or empty this default is overwritten at once, because FromJson
        // on an empty string returns null, which leads to the second fallback below.
        if (string.IsNullOrEmpty(readData))
        {
            _saveFileData = new SaveFileData();
            Debug.LogWarning("The save file is invalid! _saveFileData is now defaulted!");
        }

        // A file whose JSON cannot be parsed throws here rather than falling back to the defaults.
        _saveFileData = JsonUtility.FromJson<SaveFileData>(readData);
        if (_saveFileData != null)
        {
            Debug.Log("The save file is valid. _saveFileData has been loaded successfully!");
            return;
        }

        _saveFileData = new SaveFileData();
        Debug.LogWarning("The save file is invalid! _saveFileData is now defaulted!");
    }

    /// <summary>
    /// Updates the save file data and writes its data to file.
    /// </summary>
    public void SaveTheGame()
    {
        // State is copied into the save data before writing, so the file always holds current
        // inventory and game state.
        UpdateSaveFileData();
        SerializeData();
        // The icon animation is triggered only after the write returns; a failed write throws
        // first and skips it.
        triggerSaveIconAnimation?.Invoke();
    }

    /// <summary>
    /// Deletes the save file data from the game's data folder.
    /// </summary>
    public void DeleteSerializedFile()
    {
        if (File.Exists(Application.dataPath + "/" + FILENAME + FILE_EXTENSION))
        {
            File.Delete(Application.dataPath + "/" + FILENAME + FILE_EXTENSION);
        }
        // Deleting also resets the in-memory data, so a later save without UpdateSaveFileData
        // would write empty progress.
        _saveFileData = new SaveFileData();
    }

    /// <summary>
    /// Updates all of the save data within the save file that is stored within the game.
    /// </summary>
    public void UpdateSaveFileData()
    {
        _saveFileData.GameStateSaveData = GameManager.Instance.CurrentGameState;
        // This stores the reference, not a copy, so the save data and the inventory share one
        // dictionary.
        _saveFileData.InventorySaveData = InventoryManager.Instance.Inventory;
    }

    /// <summary>
    /// Updates the data on an enemy that is to be stored within the save file.
    /// </summary>
    /// <param name="id"> ID is a unique key for the enemy object for storing their data separately. </param>
    /// <param name="enemyData"> EnemyData is the enemy data for a specific enemy. </param>
    public void UpdateEnemyData(string id, EnemyData enemyData)
    {
        if (_saveFileData.EnemySaveData.ContainsKey(id))
        {
            if (enemyData != null)
            {
                // Replacing an existing entry is done by remove then add; passing null removes the
                // entry instead of storing null.
                _saveFileData.EnemySaveData.Remove(id);
                _saveFileData.EnemySaveData.Add(id, enemyData);
            }
            else
            {
                _saveFileData.EnemySaveData.Remove(id);
            }
        }
        else
        {
            if (enemyData != null)
            {
                _saveFileData.EnemySaveData.Add(id, enemyData);
            }
        }
    }

    /// <summary>
    /// Gets the data for a specific enemy being stored within the save file.
    /// </summary>
    /// <param name="id"> ID is a unique key for the enemy object for storing their data separately. </param>
    /// <returns> Returns an EnemyData object that corresponds to their potentially saved data. Else, returns a null object. </returns>
    /// <exception cref="Exception"> Throws an exception when the provided ID is either null or empty. </exception>
    public EnemyData GetEnemyData(string id)
    {
        // Update methods apply no such check, but lookups reject null or empty IDs with an
        // exception.
        if (id == null || id == string.Empty)
        {
            throw new Exception("ID is invalid! ID was null/empty!");
        }

        if (_saveFileData.EnemySaveData.TryGetValue(id, out EnemyData enemyData))
        {
            return enemyData;
        }

        return null;
    }

    /// <summary>
    /// Updates the data on a generic object that is to be stored within the save file.
    /// </summary>
    /// <param name="id"> ID is a unique key for the generic object for storing its data separately. </param>
    /// <param name="genericData"> GenericData is the generic object data for a specific generic object. </param>
    public void UpdateGenericData(string id, GenericData genericData)
    {
        // Same rules as UpdateEnemyData: null deletes, otherwise the entry is replaced or added.
        if (_saveFileData.GenericSaveData.ContainsKey(id))
        {
            if (genericData != null)
            {
                _saveFileData.GenericSaveData.Remove(id);
                _saveFileData.GenericSaveData.Add(id, genericData);
            }
            else
            {
                _saveFileData.GenericSaveData.Remove(id);
            }
        }
        else
        {
            if (genericData != null)
            {
                _saveFileData.GenericSaveData.Add(id, genericData);
            }
        }
    }

    /// <summary>
    /// Gets the data for a specific generic object being stored within the save file.
    /// </summary>
    /// <param name="id"> ID is a unique key for the generic object for storing its data separately. </param>
    /// <returns> Returns a GenericData object that corresponds to their potentially saved data. Else, returns a null object. </returns>
    /// <exception cref="Exception"> Throws an exception when the provided ID is either null or empty. </exception>
    public GenericData GetGenericData(string id)
    {
        if (id == null || id == string.Empty)
        {
            throw new Exception("ID is invalid! ID was null/empty!");
        }

        if (_saveFileData.GenericSaveData.TryGetValue(id, out GenericData genericData))
        {
            return genericData;
        }

        return null;
    }
}
