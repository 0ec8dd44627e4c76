/*
 * Collectible that saves whether it has been picked up under its SerializeID and removes itself on
 * load once taken. When the player enters its trigger, it adds its item to the inventory, fires
 * the collect event and saves its taken state. It then advances the game state by its jewel type
 * and destroys itself.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(SerializeID))]
public class Jewel : MonoBehaviour
{
    public JewelType jewelType;

    private SerializeID _jewelID;
    private GenericData _jewelData;

    public Item jewelItem;
    public UnityEvent jewelCollectEvent;

    private void Start()
    {
        _jewelID = GetComponent<SerializeID>();
        _jewelData = SerializationManager.Instance.GetGenericData(_jewelID.id);


        if (_jewelData != null)
        {
            // Data found

            if (_jewelData.isOperational == false)
                Destroy(gameObject);
        }
        else
        {
            // Data not found

            _jewelData = new GenericData();
            SerializationManager.Instance.UpdateGenericData(_jewelID.id, _jewelData);
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag.Equals("Player"))
        {
            InventoryManager.Instance.AddItem(_jewelID.id, jewelItem);
            jewelCollectEvent?.Invoke();

            _jewelData.isOperational = false;
            SerializationManager.Instance.UpdateGenericData(_jewelID.id, _jewelData);

            // UpdateGameState saves the game, so it runs after this jewel's record is updated.
            GameManager.Instance.UpdateGameState(jewelType);
            Destroy(gameObject);
        }
    }
}
