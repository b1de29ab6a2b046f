/// <summary>
/// Serializable unit text: an id with its name and description.
/// </summary>
[System.Serializable]
public class UnitDescription {
    public int id;
    public string name;
    public string description;
}
