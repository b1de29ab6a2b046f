/*
 * Wraps rewarded video ads in a singleton that survives scene loads. Callers check readiness and
 * request a show. The result callback counts finished views in PlayerPrefs and broadcasts a
 * finished or a not-finished message through Messenger. A separate PlayerPrefs flag records
 * whether ads are turned off; this component only stores and reads that flag.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class GameAds : MonoBehaviour
{
    private static GameAds _instance;
    public static GameAds Instance
    {
        get
        {
            return _instance;
        }
    }
    public const string ADS_VIDEO_FINISH = "ADS_VIDEO_FINISH";
    public const string ADS_VIDEO_NO_FINISH = "ADS_VIDEO_NO_FINISH";
    public const string COUNT_LOOKED_ADS = "COUNT_LOOKED_ADS";
    public const string NO_ADS = "NO_ADS";
    private string _gameId = "YOUR_UNITY_ADS_GAME_ID";

    /// <summary>
    /// The first instance becomes the shared one, and later copies destroy their own GameObject.
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    public bool IsReadyFullVideo()
    {
        string placementId = "rewardedVideo";
        return Advertisement.IsReady(placementId);
    }

    public void ShowFullVideo()
    {
        string placementId = "rewardedVideo";
        if (Advertisement.IsReady(placementId))
        {
            ShowAd(placementId);
        }
    }

    void ShowAd(string placementId)
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show(placementId, options);
    }

    /// <summary>
    /// Only Finished and Skipped broadcast a message; any other result, such as Failed, sends
    /// nothing, so listeners receive neither event.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            IncrementCountLookedAds();
            Messenger.Broadcast(ADS_VIDEO_FINISH);
        }
        else if (result == ShowResult.Skipped)
        {
            Messenger.Broadcast(ADS_VIDEO_NO_FINISH);
        }
    }

    private void IncrementCountLookedAds()
    {
        // Read-modify-write on the saved count: with 4 stored, this writes 5.
        PlayerPrefs.SetInt(COUNT_LOOKED_ADS, GetCountLookedAds() + 1);
    }

    public int GetCountLookedAds()
    {
        return PlayerPrefs.GetInt(COUNT_LOOKED_ADS, 0);
    }

    public void DisableAds()
    {
        PlayerPrefs.SetInt(NO_ADS, 1);
    }

    public bool IsDisableAds()
    {
        // Any positive stored value means ads are disabled; an absent key reads as 0, so ads stay
        // on.
        return PlayerPrefs.GetInt(NO_ADS, 0) > 0;
    }
}
