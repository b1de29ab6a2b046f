/*
 * Shows this button only when the stored game status is nonzero, and a click then loads the Final
 * scene asynchronously. Status 1 also starts the spin at once and stores status 2, so later starts
 * skip that spin.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AboutButton : MonoBehaviour {
    
    [SerializeField]    private Vector3 _shiftRotation;

    private bool _isRotation;
    private int _status;

    private void Start()
    {
        _status = GameData.Instance.GetStatusGame();
        if(_status == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            GetComponent<Button>().onClick.AddListener(StartAbout);
            if (_status == 1)
            {
                _isRotation = true;
                GameData.Instance.SetStatusGame(2);
            }
        }
    }
    private void StartAbout()
    {
        _isRotation = true;
        // Negating the shift makes a click spin the button the opposite way.
        _shiftRotation = _shiftRotation * -1;
        SceneManager.LoadSceneAsync("Final");
    }
    // Update is called once per frame
    void Update () {
		if(_isRotation) transform.Rotate(_shiftRotation);	
	}
}
