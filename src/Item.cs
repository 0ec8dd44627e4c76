/*
 * Inventory item asset, creatable from the asset menu, holding only a display name.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Generic Item", menuName = "Inventory/Generic item")]
public class Item : ScriptableObject
{
    public string displayName;
}
