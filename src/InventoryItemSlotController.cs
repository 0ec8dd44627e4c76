/*
 * Shows or hides one inventory slot by setting its CanvasGroup alpha when InventoryManager
 * announces an item added or removed. The slot reacts only when the announced item is its own
 * matchItem.
 */
using UnityEngine;

public class InventoryItemSlotController : MonoBehaviour
{
    public Item matchItem;
    public CanvasGroup itemInfo;

    private void OnEnable()
    {
        InventoryManager.updateAddItemSlotUI += DisplayItem;
        InventoryManager.updateRemoveItemSlotUI += HideItem;
    }

    private void OnDisable()
    {
       InventoryManager.updateAddItemSlotUI -= DisplayItem;
       InventoryManager.updateRemoveItemSlotUI -= HideItem;
    }

    private void Awake()
    {
        // Replaces any Inspector value of itemInfo with the CanvasGroup on this same object.
        itemInfo = GetComponent<CanvasGroup>();
    }

    public void DisplayItem(Item item)
    {
        if(item == matchItem)
        {
            itemInfo.alpha = 1f;
        }
    }

    public void HideItem(Item item)
    {
        if(item == matchItem)
        {
            itemInfo.alpha = 0f;
        }
    }
}
