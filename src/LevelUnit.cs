/// <summary>
/// Serializable pair of a unit id and that unit's level.
/// </summary>
[System.Serializable]
public class LevelUnit {
	public int idUnit;
	public int level;
}
