using UnityEngine;

public static class Misc
{
    /// <summary>
    /// Checks if a GameObject is within the given layer mask.
    /// Provides an easier way to assign layer masks from the Unity inspector.
    /// </summary>
    /// <param name="obj"> Object to check if it is within the layer mask. </param>
    /// <param name="mask"> Layer mask to check if the object is within. </param>
    /// <returns> Returns a boolean depending on if the object is inside the layer mask or no. </returns>
    public static bool IsInLayerMask(GameObject obj, LayerMask mask)
    {
        // Each bit in a mask stands for one layer index, so layer 3 tests bit value 8; a mask of 8
        // matches only objects on layer 3.
        return ((mask.value & (1 << obj.layer)) != 0);
    }

    /// <summary>
    /// Checks if a GameObject is within the given layer mask.
    /// Provides an easier way to assign layer masks from the Unity inspector.
    /// </summary>
    /// <param name="layer"> Index of the layer of an object to check. </param>
    /// <param name="mask"> Layer mask to check if the object is within. </param>
    /// <returns> Returns a boolean depending on if the object is inside the layer mask or no. </returns>
    public static bool IsInLayerMask(this int layer, LayerMask mask)
    {
        // The layer must be in the range 0 to 31; C# masks an int shift count to its low five
        // bits, so 32 would test bit 0.
        return ((mask.value & (1 << layer)) != 0);
    }
}
