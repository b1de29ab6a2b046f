/*
 * Serializable level record; GetGroupLevel joins group and id, so group 2, id 5 gives "2_5".
 */
using System;

[Serializable]
public class InfoLevel
{
    public int id;
    public int group;
    public string map;
    public LevelUnit[] units;
    public LevelUnit boss;

    public string GetGroupLevel()
    {
        return string.Format("{0}_{1}", group, id);
    }
}
