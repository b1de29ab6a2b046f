/*
 * Runs the final credits scene: it plays the final music, fills the localized texts, fades a
 * header and each friend name in turn, then slides the final panel and enables the back button.
 * The movingObjects set drives the progress. Each animation started adds its object, and the
 * ALPHA_SHIFT and MOVE_OBJECT_END messages remove it, so the next step starts only once the set is
 * empty. After the last name, StartMove begins the panel move whose end EndMove handles.
 */
using System.Collections;
using System.Collections.Generic;
using UI.Buttons;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FinalScence : MonoBehaviour
{
	[SerializeField]
	private AudioClip finalClip;
	ButtonBack _buttonBack;
	private MoveObject finalPanel;
	private ShiftAlphaColorText[] alphaShiftTexts;
	private HashSet<GameObject> movingObjects;
	private string[] friends;
	private int currentFriend;
	private Text friendName;
	private bool currentDirection;

	private void Awake()
	{
		// Keeps the screen on for the whole sequence; EndMove restores the system setting once the
		// panel stops.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		alphaShiftTexts = GetComponentsInChildren<ShiftAlphaColorText>();

		// The name Text sits on the second fading object, so friendName.gameObject and
		// alphaShiftTexts[1].gameObject are one movingObjects entry; at least two
		// ShiftAlphaColorText children are required.
		friendName = alphaShiftTexts[1].transform.GetComponent<Text>();

		movingObjects = new HashSet<GameObject>();

		var canvasFinal = GameObject.Find("FinalPanel");

		finalPanel = canvasFinal.GetComponent<MoveObject>();

		_buttonBack = canvasFinal.GetComponentInChildren<ButtonBack>();

		// Stays disabled until EndMove sees the last tracked move end.
		_buttonBack.GetButton().interactable = false;

		Messenger<GameObject>.AddListener(MoveObject.MOVE_OBJECT_END, EndMove);

		Messenger<GameObject>.AddListener(GameMessages.ALPHA_SHIFT, AlphaShiftEnd);

		Messenger<ButtonBack>.AddListener(ButtonBack.BUTTON_BACK_CLICK, Exit);
	}

	private void InitLabel()
	{
		var label = GameLabel.Instance.FinalSceneLabel;

		friends = label.titrBody;

		var header = GameObject.Find("HeaderPanel");

		header.GetComponent<Text>().text = label.finalPanelHeader;

		var body = GameObject.Find("BodyPanel");

		body.GetComponent<Text>().text = label.finalPanelBody;

		var titrHeader = GameObject.Find("TitrHeader");

		titrHeader.GetComponent<Text>().text = label.titrHeader;
	}

	private void EndMove(GameObject go)
	{
		// Remove returns false for objects this scene did not add, so their messages are ignored.
		if (movingObjects.Remove(go))
		{
			if (movingObjects.Count == 0)
			{
				_buttonBack.GetButton().interactable = true;

				Screen.sleepTimeout = SleepTimeout.SystemSetting;
			}
		}
	}

	private void AlphaShiftEnd(GameObject go)
	{
		if (movingObjects.Remove(go))
		{
			if (movingObjects.Count == 0)
			{
				// Each name gets two passes: a direction-true pass after one frame, then a
				// direction-false pass after 3.5 seconds that advances currentFriend. With two
				// friends the order is true 0, false 0, true 1, false 1, and then currentFriend
				// equals 2, so the panel move starts.
				if (currentFriend < friends.Length)
				{
					currentDirection = !currentDirection;

					StartCoroutine(StartShowFriend(currentDirection));
				}
				else
				{
					StartMove();
				}
			}
		}
	}

	private void InitFriend()
	{
		movingObjects.Add(alphaShiftTexts[0].gameObject);

		movingObjects.Add(friendName.gameObject);

		alphaShiftTexts[0].StartShiftAlpha();

		alphaShiftTexts[1].StartShiftAlpha();

		currentDirection = false;
	}

	private IEnumerator StartShowFriend(bool direction)
	{
		if (!direction)
		{
			yield return new WaitForSeconds(3.5f);
		}
		else
		{
			yield return null;
		}

		if (currentFriend < friends.Length)
		{
			movingObjects.Add(friendName.gameObject);

			// The header shift joins only the first friend's true pass and the last friend's false
			// pass.
			if ((currentFriend == 0 && direction) || (currentFriend == friends.Length - 1 && !direction))
			{
				movingObjects.Add(alphaShiftTexts[0].gameObject);

				alphaShiftTexts[0].speed = 0.03f;

				alphaShiftTexts[0].StartShiftAlpha(direction);
			}

			friendName.text = friends[currentFriend];

			alphaShiftTexts[1].speed = 0.03f;

			alphaShiftTexts[1].StartShiftAlpha(direction);

			if (!direction)
			{
				currentFriend++;
			}
		}
	}

	private void StartMove()
	{
		movingObjects.Add(finalPanel.gameObject);

		finalPanel.StartMove(new Vector3(0, -280), true);
	}

	public void Exit(ButtonBack buttonBack)
	{
		SceneManager.LoadScene("ChoiseLevel");
	}

	private void Start()
	{
		GameMusic.Instance.PlayFinal(finalClip);

		InitLabel();

		InitFriend();

		// Only status 2 sends the report, and setting 3 keeps later visits from sending it again.
		if (GameData.Instance.GetStatusGame() == 2)
		{
			AppMetricaSend();

			GameData.Instance.SetStatusGame(3);
		}
	}

	private void OnDestroy()
	{
		Messenger<GameObject>.RemoveListener(MoveObject.MOVE_OBJECT_END, EndMove);

		Messenger<GameObject>.RemoveListener(GameMessages.ALPHA_SHIFT, AlphaShiftEnd);

		Messenger<ButtonBack>.RemoveListener(ButtonBack.BUTTON_BACK_CLICK, Exit);
	}

	private void AppMetricaSend()
	{
		var info = new Dictionary<string, object>();

		foreach (var openUnit in GameData.Instance.playerAchievement.openUnits)
		{
			// Dictionary.Add throws on a repeated key, so each idUnit may appear only once in
			// openUnits.
			info.Add("id " + openUnit.idUnit, ("lvl " + openUnit.level));

		}

		var nameEvent = "FinalSceneFirst";

		var parametres = new Dictionary<string, object>();
		parametres.Add("CountRunGame",
			GameData.Instance.GetCountGames());
		parametres.Add("Coin", GameData.Instance.playerAchievement.Coin);
		parametres.Add("UnitsLevels", info);
		parametres.Add(
			"Time",
			System.TimeSpan.FromSeconds(Time.time - GameData.Instance
				.GetTimeStart()).ToString());

		AppMetricaProxy.ReportEvent(nameEvent, parametres);
	}
}
