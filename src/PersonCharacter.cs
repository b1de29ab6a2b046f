using System;
using UnityEngine;

/// <summary>
/// Two characters are equal when they share an id, whatever their level or stats.
/// </summary>
public class PersonCharacter : ICloneable
{
    public int id;
    public string type;
    public int damage; // урон который наносит за раз 
    public float speed;// скорость
    public int health;
    public float timeCreate;// значение в секундах
    public int pointKill;
    public int price;
    public int level;
    public string name;
    public int power;// Сила оценочный коэффициет, время ожидания напрямую влияет на силу
    public float waitSecondAttack;//время ожидания в период войны
    public Color color;
    public Defence[] defences;


    public object Clone()
    {
        // Shallow copy: the clone shares the defences array with the original.
        return MemberwiseClone();
    }
    public override bool Equals(object obj)
    {
        var other = obj as PersonCharacter;
        if (other == null)
        {
            return false;
        }
        return id == other.id;
    }
    public override int GetHashCode()
    {
        return id;
    }
}
