/*
 * Rate-the-game dialog. Awake decides whether to show it. Start wires the Cancel, Submit and five
 * star buttons, found by scene object name, and then fills the labels. Every choice goes through
 * RateGame, which reports the rating and hides the panel. A real rating also stores a flag in
 * PlayerPrefs and opens the store link, so the panel is not shown again.
 */
using UI.Buttons;
using UI.Model;
using UnityEngine;
using UnityEngine.UI;

public class RatePanel : MonoBehaviour
{
    public const string SHOW_RATE = "SHOW_RATE";
    
    [SerializeField] private bool hasStars = true;
    [SerializeField] private string urlMarket = "https://redirect.appmetrica.yandex.com/serve/APPMETRICA_TRACKING_ID";

    private ButtonBack _buttonBack;
    private Button _submit;
    private Button[] _stars;
    /// <summary>
    /// This is static, so it outlives the instance: once any RatePanel has been destroyed, later
    /// instances in the same run stay hidden.
    /// </summary>
    private static bool _isBack;
    private void Awake()
    {
        // The panel shows only when no rating was saved, the current group level is not 0, and no
        // earlier panel was destroyed. The back listener is registered in every case.
        if (PlayerPrefs.GetInt(SHOW_RATE, 0) == 0) {
            if (GameData.Instance.playerAchievement.currentGroupLevel == 0 || _isBack)
            {
                gameObject.SetActive(false);
            }
            else
            {
                AppMetricaProxy.ReportEvent("RateGame");
            }
        }
        else
        {
            
            gameObject.SetActive(false);
        }

        Messenger<ButtonBack>.AddListener("BUTTON_BACK_CLICK", OnClickBack);
    }
    
    

    private void Start()
    {
        _buttonBack = GameObject.Find("Cancel").GetComponent<ButtonBack>();
        
        _submit = GameObject.Find("Submit").GetComponent<Button>();
        // Submit counts as rating 0, which still marks the game as rated.
        _submit.onClick.AddListener(OnStar0);

        if (hasStars)
        {
            _stars = GameObject.Find("Stars").GetComponentsInChildren<Button>();
            
            // Star buttons bind in hierarchy order under "Stars", so the first button found is 1
            // star and the fifth is 5.
            _stars[0].onClick.AddListener(OnStar1);
            _stars[1].onClick.AddListener(OnStar2);
            _stars[2].onClick.AddListener(OnStar3);
            _stars[3].onClick.AddListener(OnStar4);
            _stars[4].onClick.AddListener(OnStar5);    
        }
        else
        {
            // Without stars, the panel shrinks to 700 by 650 and the star row is hidden.
            GetComponent<RectTransform>().sizeDelta = new Vector2(700, 650);
            GameObject.Find("Stars").SetActive(false);
        }
        
        InitLabel();
    }

    private void InitLabel()
    {
        DialogLabel labels = GameLabel.Instance.AppraisalPanelLabel;
        _buttonBack.GetComponentInChildren<Text>().text = labels.buttons[0];
        _submit.GetComponentInChildren<Text>().text = labels.buttons[1];
        GetComponentInChildren<Text>().text = labels.body;
    }

    private void OnStar0()
    {
        RateGame(0);
    }
    private void OnStar1()
    {
        RateGame(1);
    }   
    private void OnStar2()
    {
        RateGame(2);
    }
    private void OnStar3()
    {
        RateGame(3);
    }   
    private void OnStar4()
    {
        RateGame(4);
    }
    private void OnStar5()
    {
        RateGame(5);
    }

    private void OnClickBack(ButtonBack buttonBack)
    {
        // The back event is shared, so only this panel's own Cancel button counts.
        if (_buttonBack != buttonBack) return;
        
        // -1 means the panel was dismissed. It is reported but does not set SHOW_RATE.
        RateGame(-1);
    }

    private void RateGame(int star)
    {
        GameSound.Instance.PlayButton();
        AppMetricaSend(star);
        gameObject.SetActive(false);
        // Any value of 0 or above, including Submit's 0, is treated as a rating.
        if (star >= 0)
        {
            PlayerPrefs.SetInt(SHOW_RATE, 1);
            Application.OpenURL(urlMarket);
        }
    }

    private void OnDestroy()
    {
        _isBack = true;
        Messenger<ButtonBack>.RemoveListener("BUTTON_BACK_CLICK", OnClickBack);
    }
    
    private void AppMetricaSend(int star)
    {
        string appMessage = "RateGame";
        var opts = new System.Collections.Generic.Dictionary<string, object>
        {
            {"Rate", star}
        };
        
        AppMetricaProxy.ReportEvent(appMessage, opts);
    }
}
