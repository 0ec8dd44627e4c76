/*
 * Holds a string id tagged with a PropertyAttribute and offers an Inspector context-menu entry
 * that empties it.
 */
using UnityEngine;

public class SerializeIDAttribute : PropertyAttribute
{
    public SerializeIDAttribute()
    {
    }
}

public class SerializeID : MonoBehaviour
{
    [SerializeIDAttribute]
    public string id;
    
    [ContextMenu("Reset SerializeID")]
    private void ResetPersistenceID()
    {
        this.id = "";
    }
}
