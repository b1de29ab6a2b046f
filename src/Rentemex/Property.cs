/*
 * Loads JSON text assets from the Configurations folder under Resources and turns them into
 * objects. The ...Property variants first build a language-specific path. The cast to TextAsset
 * needs the loaded asset to be a text asset.
 */
using UnityEngine;

namespace Rentemex
{
    public class Property
    {
        public static T[] ReadArray<T>(string configFile)
        {
            string json = ((TextAsset)Resources.Load(Path.CONFIGURATIONS + configFile)).text;
            return JsonHelper.FromJson<T>(json);
        }

        public static T Read<T>(string configFile)
        {
            string json = ((TextAsset)Resources.Load(Path.CONFIGURATIONS + configFile)).text;
            return JsonUtility.FromJson<T>(json);
        }
               
        public static T ReadProperty<T>(string configFile, string language)
        {
            // With language en and configFile units, this yields en/units_en, loaded from
            // Configurations/en/units_en.
            string pathFile = string.Format("{0}/{1}_{0}", language, configFile);
            return Read<T>(pathFile);
        }

        public static T[] ReadArrayProperty<T>(string configFile, string language)
        {
            string pathFile = string.Format("{0}/{1}_{0}", language, configFile);
            return ReadArray<T>(pathFile);
        }
    }
}
