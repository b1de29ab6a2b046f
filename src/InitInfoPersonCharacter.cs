using UnityEngine;

[System.Serializable]
public class Defence
{

    /// <summary>
    /// Id of the attacking unit type that this reduction applies to.
    /// </summary>
    public int id;
    /// <summary>
    /// Fraction taken off incoming damage, so 0.25 removes a quarter.
    /// </summary>
    public float defence; // защита 
}

[System.Serializable]
public class InitInfoPersonCharacter
{
    public int id;
    public string type;
    public string name;
    public float speed;// скорость
    public float kHealth;
    public float timeWaitAttack;// значение в секундах //время ожидания в период войны
    public int countVictim;// количество жертв 
    public float timeCreate;// значение в секундах
    public float deltaTime;
    public Color color;
    public Defence[] defences;
}
