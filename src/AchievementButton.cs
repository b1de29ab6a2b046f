/*
 * A click sets the spin flag, so Update rotates the button by the serialized shift every frame
 * while the Achievement scene loads asynchronously.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AchievementButton : MonoBehaviour {
    [SerializeField]
    private Vector3 _shiftRotation;

    private bool _isRotation;

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(OpenAchievementScene);
    }
    private void OpenAchievementScene()
    {
        _isRotation = true;
        SceneManager.LoadSceneAsync("Achievement");
    }
    // Update is called once per frame
    void Update () {
        if (_isRotation) transform.Rotate(_shiftRotation);
    }
}
