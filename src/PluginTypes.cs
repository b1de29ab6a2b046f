using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;
using Characters.CharacterPerson;
namespace Characters.CharacterPerson
{
	public interface ICalculatePersonCharacterService
	{
		PersonCharacter CalculatePersonCharacterLevel(InitInfoPersonCharacter initInfo, int level);
	}
}
namespace Characters.Controller
{
	public interface IUnitController
	{
		void SetPersonCharacter(PersonCharacter personCharacter);
		PersonCharacter GetPersonCharacter();
		void SetSide(bool side);
		bool GetSide();
		void SetCombat(bool combat);
		bool IsLive();
		int Attack();
		Vector3 GetPosition();
		int Defence(int damage, Vector3 explosionPos, int idunitAttack, float radius = 2f);
		void Stop();
		float Move(Vector3 move, bool isOnlyRotation = false);
	}
}
namespace Ballistics
{
	public interface IBallistics
	{
		ParamsShotShell Calculate(Vector3 positionUnit, bool side, Vector3 positionTarget, float mass, float forceMax);
	}
}
namespace Battle.ArtificialIntelligence
{
	public interface IArtificialIntelligence
	{
		void Init(PersonCharacter[] characterEnemyUnits, PersonCharacter[] characterPlayerUnits);
		void Add(PersonCharacter person, bool isPlayer);
		void Remove(PersonCharacter person, bool isPlayer);
		int NextEnemy();
	}
}
namespace Market
{
	public enum ProductTarget
	{
		MONEY,
		SPEED_X2,
		NO_ADS
	}
}
namespace Roulette
{
	public enum RouletteItemType
	{
		SPEED,
		CONST_COIN,
		PERCENT_COIN
	}
	public interface RouletteItem
	{
		string GetName ();
		void Action ();
		GameObject GetPrefab ();
		RouletteItemType GetType ();
	}
}
namespace Update
{
	public interface Version
	{
		Rentemex.PlayerAchievement Update ();
	}
}
namespace YMMJSONUtils
{
  public enum JObjectKind
	{
		Object,
		Array,
		String,
		Number,
		Boolean,
		Null
	}
  public enum FloatSize
	{
		Double,
		Single
	}
}
public enum MessengerMode
{
	DONT_REQUIRE_LISTENER,
	REQUIRE_LISTENER
}
public enum YandexAppMetricaRequestDeviceIDError
{
	UNKNOWN,
	NETWORK,
	INVALID_RESPONSE
}
public delegate void ConfigUpdateHandler (YandexAppMetricaConfig config);
public interface IYandexMetricaPush
{
	void Initialize ();
	string Token {
		get;
	}
}
namespace UnityEngine.AI
{
	public enum CollectObjects
	{
		All,
		Volume,
		Children
	}
}
public class Carousel : MonoBehaviour
{
	/// <summary>
	/// Parenting the unit to the platform makes it follow the platform's motion while it stays
	/// inside the trigger.
	/// </summary>
	private void OnTriggerEnter (Collider other)
	{
		Transform unit = UnitHelper.GetUnit (other);
		if (unit != null)
			unit.parent = transform;
	}

	/// <summary>
	/// Clearing the parent returns the unit to the scene root, so it stops being carried once it
	/// leaves the trigger.
	/// </summary>
	private void OnTriggerExit (Collider other)
	{
		Transform unit = UnitHelper.GetUnit (other);
		if (unit != null)
			unit.parent = null;
	}
}

public class Back : MonoBehaviour
{
	private void Start ()
	{
		if (Application.platform == RuntimePlatform.Android)
			StartCoroutine (AndroidRlatformButton ());
	}

	/// <summary>
	/// Polled once per frame for the lifetime of this object; Escape is what the Android back key
	/// reports.
	/// </summary>
	IEnumerator AndroidRlatformButton()
	{
        	while (true)
        	{
             		if(Input.GetKeyDown(KeyCode.Escape))
             			SceneManager.LoadScene(0);
             				
             		yield return null;
        	}
    	}
}

public class SwitchScenes : MonoBehaviour
{
	private void Start ()
	{
		// Relies on child order: at least three Buttons are required, and the first three map to
		// the three scenes in hierarchy order.
		var button = GetComponentsInChildren<Button> ();
		button [0].onClick.AddListener (() => SceneManager.LoadScene ("TestMap"));
		button [1].onClick.AddListener (() => SceneManager.LoadScene ("BossTmpScence"));
		button [2].onClick.AddListener (() => SceneManager.LoadScene ("BossTmpScence2"));
	}
}

namespace Store
{
	public class StorageBetweenScenes
	{
		private const string CHOISE_INFO_LEVEL = "CHOISE_INFO_LEVEL";
		private const string CHOISE_PLAYER_UNITS = "CHOISE_PLAYER_UNITS";
		private const string OPEN_UNIT = "OPEN_UNIT";

		/// <summary>
		/// Throws EmptyStoreException when the key is missing or holds an empty string, so "nothing
		/// saved" is told apart from a saved value that deserializes to null.
		/// </summary>
		private static R ReadStore<R> (string key)
		{
			var body = PlayerPrefs.GetString (key);
			if (string.IsNullOrEmpty (body))
				throw new EmptyStoreException (key);
			return JsonConvert.DeserializeObject<R> (body);
		}

		private static void WriteStore<T> (string key, T body)
		{
			// A null body is stored as an empty string rather than the JSON text "null", so a
			// later read of that key throws EmptyStoreException instead of returning null.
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

		/// <summary>
		/// Unlike the other readers, a missing or cleared open unit is not an error here: the
		/// exception is swallowed and null is returned.
		/// </summary>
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

	public class EmptyStoreException : System.Exception
	{
		public EmptyStoreException (string message) : base (message)
		{
		}
	}
}
