using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Caches the string form of each damage value so the same number does not create a new string
/// every hit.
/// </summary>
public class HashDamage : MonoBehaviour
{
    private static HashDamage _instance;

    public static HashDamage GetInstance()
    {
        return _instance;
    }

    private Dictionary<int, string> _damagToString;

    void Awake()
    {
        // A second instance is destroyed; the first one keeps the cache.
        if (_instance == null)
            _instance = this;
        else if (_instance != this)
            Destroy(gameObject);
        _damagToString = new Dictionary<int, string>();
    }

    public string GetDamageSrting(int damage)
    {
        if (!_damagToString.ContainsKey(damage))
        {
            string damageStr = damage.ToString();
            _damagToString.Add(damage, damageStr);
            return damageStr;
        }
        return _damagToString[damage];
    }
}
