using System;
using System.Collections.Generic;
using UnityEngine;

//This class is needed in order for us to be able to serialize Dictionary type variables.
//This works by serializing two Lists, which store the Keys and Values. The Keys and Values are related to each other by their index in these lists. The first pair is the key [keys[0]] and value [values[0]], the second pair is the key [keys[1]] and value is [values[1]], etc.
//A most likely much more optimized, but also a more complicated Serializable Dictionary implementation can be seen at https://answers.unity.com/questions/460727/how-to-serialize-dictionary-with-unity-serializati.html, but I am assuming this way of doing it will be simple and non-performance hindering enough.
//Dictionaries just end up being especially important because of how the way the Save Load implementation works (storing values by a string key)
[System.Serializable]
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
{
    [SerializeField]
    private List<TKey> keys = new List<TKey>();
    
    [SerializeField]
    private List<TValue> values = new List<TValue>();

    // load dictionary from lists
    public void OnAfterDeserialize()
    {
        // Cleared first so a repeated deserialize does not keep entries from before.
        this.Clear();

        if(keys.Count != values.Count)
        {
            // Lists of different lengths would break the pairing by index, so loading fails
            // outright rather than mismatching pairs.
            throw new System.Exception("Number of keys and values does not match!");
        }
        
        for(int i = 0; i < keys.Count; i++)
        {
            // The indexer is used instead of Add, so a duplicate key keeps the last value instead
            // of throwing.
            this[keys[i]] = values[i];
        }
    }

    // save the dictionary to lists
    public void OnBeforeSerialize()
    {
        // Rebuilt from scratch each time so removed entries do not linger in the lists.
        keys.Clear();
        values.Clear();

        foreach (KeyValuePair<TKey, TValue> pair in this)
        {
            keys.Add(pair.Key);
            values.Add(pair.Value);
        }
    }
}
