/*
 * Serializable generic holder for one key and one value.
 */
using UnityEngine;

[System.Serializable]
public class Pair<K, V>
{
    public Pair(K key, V value)
    {
        Key = key;
        Value = value;
    }

    public K Key { get; set; }
    public V Value { get; set; }
}
