/*
 * Serializable save-file contents: the game state plus string-keyed dictionaries for inventory
 * items, enemy records and generic object flags. The dictionaries are SerializableDictionary so
 * that Unity's serializer can store them. The parameterless constructor yields a fresh NoSave file
 * with empty dictionaries. The other constructor keeps the given dictionaries by reference, nulls
 * included.
 */
using UnityEngine;

[System.Serializable]
public class SaveFileData
{
    /// <summary>
    /// The fields are private but marked SerializeField so that Unity's serializer writes them,
    /// while the properties expose them to code.
    /// </summary>
    [SerializeField] private GameState _gameStateSaveData;
    [SerializeField] private SerializableDictionary<string, Item> _inventorySaveData;
    [SerializeField] private SerializableDictionary<string, EnemyData> _enemySaveData;
    [SerializeField] private SerializableDictionary<string, GenericData> _genericSaveData;
    
    public GameState GameStateSaveData
    {
        get { return _gameStateSaveData; }
        set { _gameStateSaveData = value; }       
    }

    public SerializableDictionary<string, Item> InventorySaveData
    {
        get { return _inventorySaveData; }
        set { _inventorySaveData = value; }
    }

    public SerializableDictionary<string, EnemyData> EnemySaveData
    {
        get { return _enemySaveData; }
        set { _enemySaveData = value; }
    }

    public SerializableDictionary<string, GenericData> GenericSaveData
    {
        get { return _genericSaveData; }
        set { _genericSaveData = value; }
    }

    public SaveFileData()
    {
        // NoSave is the state that ContinueButtonDisabler treats as having no game to continue.
        _gameStateSaveData = GameState.NoSave;
        _inventorySaveData = new SerializableDictionary<string, Item>();
        _enemySaveData = new SerializableDictionary<string, EnemyData>();
        _genericSaveData = new SerializableDictionary<string, GenericData>();
    }
    
    public SaveFileData(GameState gameStateSaveData, SerializableDictionary<string, Item> inventory, SerializableDictionary<string, EnemyData> enemySaveData, SerializableDictionary<string, GenericData> genericSaveData)
    {
        this._gameStateSaveData = gameStateSaveData;
        this._inventorySaveData = inventory;
        this._enemySaveData = enemySaveData;
        this._genericSaveData = genericSaveData;
    }

    public override string ToString()
    {
        // A null dictionary prints as empty text; the others print their type name rather than
        // their entries.
        return "(" + this._gameStateSaveData.ToString() + ", " + this._inventorySaveData?.ToString() + ", " + this._enemySaveData?.ToString() + ", " + this._genericSaveData?.ToString() + ")";
    }
}
