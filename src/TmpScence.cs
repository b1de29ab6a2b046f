/*
 * Start-menu scene controller. Awake finds the play button, loading bar and bot animation by
 * object name and subscribes to BUY_COMPLETED. Start fills the labels, shows a version notice when
 * VersionController reports a changed version, and starts menu music. Pressing play hides the
 * button, shows the bar, runs the bot animation and chains two coroutines: music loading drives
 * the bar, and when it is done the next scene loads. A completed purchase opens a modal with the
 * product title.
 */
using System.Collections;
using UI.Model;
using UI.Modal;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TmpScence : MonoBehaviour
{
    private Button _playGame;
    private Scrollbar _progressBar;
    private AnimationBots _bots;
    private ModalDialogService _modalDialogService;
    
    [SerializeField] private GameObject _prefabBodyModal;
    
    private void Awake()
    {
        _modalDialogService = FindObjectOfType<ModalDialogService>();
            
        _playGame = GameObject.Find("ButtonGame").GetComponent<Button>();
        _playGame.onClick.AddListener(PlayGameClick);
        
        _progressBar = GameObject.Find("Progress").GetComponent<Scrollbar>();
        _bots = GameObject.Find("Bots").GetComponent<AnimationBots>();
        // The bar stays hidden until play is pressed, which is why InitLabel reaches its inactive
        // text with GetComponentInChildren(true).
        _progressBar.gameObject.SetActive(false);
        
        Messenger<Market.AbstractProduct>.AddListener("BUY_COMPLETED", BuyCompleted);
    }

    private void Start()
    {
        InitLabel();
        
        if (Update.VersionController.ChangeVersionGame())
        {
            ShowModalVersion();   
        }
        
        GameMusic.Instance.PlayMenu();
    }
    
    private void OnDestroy()
    {
        GameSound.Instance.Delete();
        Messenger<Market.AbstractProduct>.RemoveListener("BUY_COMPLETED", BuyCompleted);
    }
    
    private void InitLabel()
    {
        var labels = GameLabel.Instance.StartSceneLabel;
        GetComponentInChildren<Text>().text = labels.title;
        _playGame.GetComponentInChildren<Text>().text = labels.buttonPlay;
        _progressBar.GetComponentInChildren<Text>(true).text = labels.loading;
    }

    private void PlayGameClick()
    {
        GameSound.Instance.PlayButton();
        _progressBar.gameObject.SetActive(true);
        // Size restarts at 0 so the bar grows from empty as music progress arrives.
        _progressBar.size = 0;
        
        StartCoroutine(_bots.Run());
        StartCoroutine(LoadMusicScene());
        
        // Hiding the button stops a second press from starting another set of loading coroutines.
        _playGame.gameObject.SetActive(false);
    }

    private IEnumerator LoadMusicScene()
    {
        var music = GameMusic.Instance.AsyncLoadMusic();
        // Polls once per frame and copies load progress into the bar size. The level scene starts
        // loading only after music loading finishes.
        while (!music.isDone)
        {
            _progressBar.size = music.progress;
            yield return null;
        }

        StartCoroutine(LoadLevelScene());
    }

    private IEnumerator LoadLevelScene()
    {
        Debug.unityLogger.Log("TMP", string.Format("GetCountGames: {0}, IsBlock: {1}", GameData.Instance.GetCountGames(),
            Roulette.BlockTwist.IsBlock()));
        
        // A player with no recorded games, or with the roulette blocked, goes to the level-choice
        // scene, and everyone else goes to the roulette. Example: GetCountGames 0 gives
        // "ChoiseLevel" whatever the block state.
        AsyncOperation sync = SceneManager.LoadSceneAsync(GameData.Instance.GetCountGames() < 1 || Roulette.BlockTwist.IsBlock() ? "ChoiseLevel" : "RouletteFortune");
        while (!sync.isDone)
        {
            yield return null;
        }
    }

    private void ShowModalVersion()
    {
        // The start time is captured in the closure so the OK action can report how long the
        // notice stayed open.
        float timeStartShow = Time.time;
        
        ChangeVersion modal = GameLabel.Instance.ChangeVersion;
        
        Sprite icon = Resources.Load<Sprite>("Sprites/icon");
        Sprite spriteGood = Resources.Load<Sprite>("Sprites/Modal/good");
        ModalController.ButtonAction buttonOk = new ModalController.ButtonAction
        {
            Sprite = spriteGood,
            Message = modal.buttonGood,
            Action = () =>
            {
                _modalDialogService.Close();
                Update.VersionController.UpdateVersionGame();
                AppMetricaSend(timeStartShow);
            }
        };
        
        AppMetricaProxy.ReportEvent("ReadInfoVersion");

        // Players who have played before see the new-version text, and first-time players see the
        // first-start text. Both get the same OK button.
        if (GameData.Instance.GetCountGames() > 0)
        {
            // The body text is written into the prefab itself before Open receives it.
            _prefabBodyModal.GetComponent<Text>().text = modal.newVersionGame.body;
            _modalDialogService.Open(name, icon, modal.newVersionGame.title, _prefabBodyModal, false, buttonOk);
        }
        else
        {
            _prefabBodyModal.GetComponent<Text>().text = modal.firstStartGame.body;
            _modalDialogService.Open(name, icon, modal.firstStartGame.title, _prefabBodyModal, false, buttonOk);
        }
    }

    private void AppMetricaSend(float timeStartShow)
    {
        string appMessage = "ReadInfoVersion";
        var opts = new System.Collections.Generic.Dictionary<string, object>
        {
            {"StatusGame", GameData.Instance.GetCountGames() > 0 ? "UpgradeGame" : "NewGame"},
            {"Time", Intervals.Instance.GetTimeInterval((int) (Time.time - timeStartShow))}
        };
        
        AppMetricaProxy.ReportEvent(appMessage, opts);
    }
    
    private void BuyCompleted(Market.AbstractProduct product)
    {
        _prefabBodyModal.GetComponent<Text>().text = product.Title;
        // The modal is keyed by the product Id and has a single OK button that only closes it.
        _modalDialogService.Open(product.Id, product.Icon, GameLabel.Instance.ModalPanelsLabel.titleBuyCompleted, _prefabBodyModal, false, new ModalController.ButtonAction
        {
            Action = OnClickOk,
            Message = GameLabel.Instance.ModalPanelsLabel.buttonOk
        });
    }

    private void OnClickOk()
    {
        _modalDialogService.Close();
    }
}
