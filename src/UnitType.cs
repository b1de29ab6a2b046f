/// <summary>
/// Serializable pair of a unit's type string and its name.
/// </summary>
[System.Serializable]
public class UnitType {
    public string type;
    public string name;
}
