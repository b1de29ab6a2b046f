/*
 * Caches the string form of each damage value, so a repeated value returns the same string instead
 * of a new one. The cache grows by one entry per distinct value and is reached through
 * GetInstance.
 */
using System.Collections.Generic;
using UnityEngine;

public class HashDamage : MonoBehaviour
{
    private static HashDamage _instance;

    public static HashDamage GetInstance()
    {
        return _instance;
    }

    private Dictionary<int, string> _damageToString;

    void Awake()
    {
        // A second instance is destroyed; the first one keeps the cache.
        if (_instance == null)
            _instance = this;
        else if (_instance != this)
            Destroy(gameObject);
        _damageToString = new Dictionary<int, string>();
    }

    public string GetDamageString(int damage)
    {
        if (!_damageToString.ContainsKey(damage))
        {
            string damageStr = damage.ToString();
            _damageToString.Add(damage, damageStr);
            return damageStr;
        }
        return _damageToString[damage];
    }
}
