/*
 * Passes the chosen level, the chosen player units and an opened unit between scenes as JSON
 * strings in PlayerPrefs. Each public Read and Write pair wraps one key. Reading an empty or
 * absent key throws EmptyStoreException, except for the opened unit, which reads as null.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace Store
{
	public class StorageBetweenScenes
	{
		private const string CHOISE_INFO_LEVEL = "CHOISE_INFO_LEVEL";
		private const string CHOISE_PLAYER_UNITS = "CHOISE_PLAYER_UNITS";
		private const string OPEN_UNIT = "OPEN_UNIT";

		private static R ReadStore<R> (string key)
		{
			var body = PlayerPrefs.GetString (key);
			if (string.IsNullOrEmpty (body))
				throw new EmptyStoreException (key);
			return JsonConvert.DeserializeObject<R> (body);
		}

		private static void WriteStore<T> (string key, T body)
		{
			// ReadStore treats the empty string as missing, so writing null in effect clears the
			// key.
			var str = body == null ? string.Empty : JsonConvert.SerializeObject (body);
			PlayerPrefs.SetString (key, str);
		}

		public static InfoLevel ReadStoreInfoLevel ()
		{
			return ReadStore<InfoLevel> (CHOISE_INFO_LEVEL);
		}

		public static void WriteStoreInfoLevel (InfoLevel infoLevel)
		{
			WriteStore (CHOISE_INFO_LEVEL, infoLevel);
		}

		public static LevelUnit[] ReadStoreLevelUnits ()
		{
			return ReadStore<LevelUnit[]> (CHOISE_PLAYER_UNITS);
		}

		public static void WriteStoreLevelUnits (LevelUnit[] levelUnits)
		{
			WriteStore (CHOISE_PLAYER_UNITS, levelUnits);
		}

		public static LevelUnit ReadStoreOpenLevelUnit ()
		{
			try {
				return ReadStore<LevelUnit> (OPEN_UNIT);
			} catch (EmptyStoreException) {
				return null;
			}
		}

		public static void WriteStoreOpenLevelUnit (LevelUnit levelUnits)
		{
			WriteStore (OPEN_UNIT, levelUnits);
		}
	}
}
