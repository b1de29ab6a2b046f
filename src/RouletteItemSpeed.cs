/*
 * Wheel item that grants _count speed_x2 uses. Action adds them only when the current count is not
 * negative. GetPrefab fills the dialog body with the count.
 */
using UI.Modal;
using UnityEngine;
using UnityEngine.UI;

public class RouletteItemSpeed : MonoBehaviour, Roulette.RouletteItem
{

    [SerializeField] private GameObject _bodyPrefab;
    [SerializeField] private int _count;

    void Awake()
    {

        GetComponentInChildren<Text>().text = _count.ToString();
    }

    public string GetName()
    {
        return name;
    }

    public void Action()
    {
        GameSound.Instance.PlayCoin();
        // infinity speed
        if (GameData.Instance.playerAchievement.speed_x2 >= 0)
        {
            GameData.Instance.playerAchievement.speed_x2 += _count;
        }
    }

    public GameObject GetPrefab()
    {
        _bodyPrefab.GetComponent<BodyPrize>().Init(_count, GameLabel.Instance.Prize.prizes.countSpeedX2);

        return _bodyPrefab;
    }

    public Roulette.RouletteItemType GetType()
    {
        return Roulette.RouletteItemType.SPEED;
    }
}
