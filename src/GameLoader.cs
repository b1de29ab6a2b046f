/*
 * Bootstraps the managers that survive scene loads: on Awake, each assigned prefab is instantiated
 * only while its singleton Instance is still null. This lets the loader sit in several scenes and
 * still create each manager once.
 */
using UnityEngine;

public class GameLoader : MonoBehaviour {
    [SerializeField]
    private GameObject _gameManager;
    [SerializeField]
    private GameObject _musicManager;
    [SerializeField]
    private GameObject _soundManager;
    [SerializeField]
    private GameObject _ads;
    [SerializeField]
    private GameObject _labels;
    [SerializeField]
    private GameObject _inApp;
    [SerializeField]
    private GameObject _atchievement;

    private void Awake()
    {
        // Order matters: the label prefab is instantiated before the purchase prefab, whose Awake
        // reads GameLabel.Instance.
        if (_gameManager != null && GameData.Instance == null)
        {
            Instantiate(_gameManager);
        }

        if (_musicManager != null && GameMusic.Instance == null)
        {
            Instantiate(_musicManager);
        }

        if (_soundManager != null && GameSound.Instance == null)
        {
            Instantiate(_soundManager);
        }

        if (_ads != null && GameAds.Instance == null)
        {
            Instantiate(_ads);
        }

        if (_labels != null && GameLabel.Instance == null)
        {
            Instantiate(_labels);
        }

        if (_inApp != null && GameInApp.Instance == null)
        {
            Instantiate(_inApp);
        }

        if (_atchievement != null && GameAchievement.Instance == null)
        {
            Instantiate(_atchievement);
        }
    }
}
