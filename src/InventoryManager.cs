using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manages the size of the inventory and what items exist within the inventory.
/// </summary>
public class InventoryManager : MonoBehaviour
{
    private static InventoryManager _instance;
    public static InventoryManager Instance => _instance;

    // An inventory class with a serialization data and a specified key-value pair in SerializableDictionary.cs.
    private SerializableDictionary<string, Item> _inventory;
    public SerializableDictionary<string, Item> Inventory { get { return _inventory; } set { _inventory = value; } }

    // Actions to update the graphics on the item slots based on whether an item has been added or removed.
    public static System.Action<Item> updateAddItemSlotUI;
    public static System.Action<Item> updateRemoveItemSlotUI;

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            // The inventory is the same dictionary object held in the save data, so changes here
            // are seen by it until NewGameReset or DeleteSerializedFile replaces the save data.
            // This needs SerializationManager's Awake to have run first.
            _inventory = SerializationManager.Instance.SaveFileData.InventorySaveData;
        }
        else
        {
            Destroy(this);
        }
    }

    private void Start()
    {
        // Runs in Start so slot UI listeners that subscribe in their own Awake or OnEnable receive
        // every loaded item.
        foreach (KeyValuePair<string, Item> kvp in _inventory)
        {
            updateAddItemSlotUI?.Invoke(kvp.Value);
        }
    }

    /// <summary>
    /// Adds an item to the player's inventory.
    /// </summary>
    /// <param name="id"> ID is the unique ID for that item which is used as the key in the inventory. </param>
    /// <param name="item"> Item is the item object that can be placed in the inventory. </param>
    public void AddItem(string id, Item item)
    {
        // A duplicate ID is ignored, so an item is never added twice and the UI is not updated
        // again.
        if (!_inventory.ContainsKey(id))
        {
            _inventory.Add(id, item);
            // No slot UI may be listening, e.g. while the slot objects are inactive.
            updateAddItemSlotUI?.Invoke(item);
        }
    }

    /// <summary>
    /// Removes an item from the player's inventory based on the specified ID.
    /// </summary>
    /// <param name="id"> ID is the unique ID for that item which is used as the key to be removed. </param>
    public void RemoveItem(string id)
    {
        if (_inventory.TryGetValue(id, out Item item))
        {
            _inventory.Remove(id);
            updateRemoveItemSlotUI?.Invoke(item);
        }
    }

    /// <summary>
    /// Clears the entire inventory.
    /// </summary>
    public void ClearInventory()
    {
        // Clearing raises no remove events, so slot UI has to be reset by other means.
        _inventory?.Clear();
    }
}
