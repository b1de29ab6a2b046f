/*
 * Button that opens the RouletteFortune scene and hides itself when that scene is already active.
 */
using Roulette;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UI.Buttons
{
    public class ButtonTwist : MonoBehaviour
    {
        void Awake()
        {
            gameObject.SetActive(!SceneManager.GetActiveScene().name.Equals("RouletteFortune"));
        }

        void Start()
        {
            GetComponent<Button>().onClick.AddListener(
                delegate
                {
                    GameSound.Instance.PlayButton();
                    // Records the current scene name and sets isNotAutoTransfer before loading;
                    // being static fields, both keep their values across the scene load.
                    RouletteFortuneController.sceneParent = SceneManager.GetActiveScene().name;
                    RouletteFortuneController.isNotAutoTransfer = true;
                    SceneManager.LoadSceneAsync("RouletteFortune");
                });
        }
    }
}
