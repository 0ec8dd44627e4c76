/*
 * Serializable on/off flag for a saved object; a new instance starts operational unless told
 * otherwise.
 */
using UnityEngine;

[System.Serializable]
public class GenericData
{
    public bool isOperational;

    public GenericData()
    {
        this.isOperational = true;
    }

    public GenericData(bool operational)
    {
        this.isOperational = operational;
    }
}
