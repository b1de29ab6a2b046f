/*
 * Walks a first-time player through tapping each progress bar, and then the double-speed button if
 * speed_x2 is nonzero, one target at a time. A "TUTORIAL_BANNER" message starts the current step
 * and spawns a cursor on the target that bobs while it waits. A click on the target removes the
 * cursor and runs the next step four seconds later. A trace of the visited steps is reported to
 * AppMetrica when the object is destroyed.
 */
using UI.Menu.Banner;
using UnityEngine;
using System.Collections;
using UI.Buttons;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;

public class TutorialController : MonoBehaviour {
    [SerializeField]
    private GameObject _cursorPrefab;
    [SerializeField]
    private Vector3 _shiftCursor = new Vector3(0,150);

    private GameObject[] _targetObjects;
    public GameObject[] TargetObjects {
        get {
            // Targets are found lazily on first use, so they must be in the scene when the first
            // step runs; progress bars come in the order FindObjectsOfType returns them.
            return _targetObjects ?? (_targetObjects = GetTargets());
        }
    }
    private int _currentIndexStep;
    private MoveObject _cursor;
    private Vector3 _shiftMovedCursor;
    private bool _isPassedTutorial;
    /// <summary>
    /// With two targets, this grows to "START-&gt;step 0-&gt;step 1-&gt;FINISH", and a repeated
    /// banner message appends the same step again.
    /// </summary>
    private readonly StringBuilder _steps = new StringBuilder("START->");

    void Start () {
        _isPassedTutorial = IsPassedTutorial();
        if (_isPassedTutorial) {
            // A passed tutorial registers no listeners, which is why OnDestroy skips removal in
            // that case.
            this.enabled = false;
            return;
        }
        Messenger.AddListener("TUTORIAL_BANNER", Check);
        Messenger<GameObject>.AddListener("MOVE_OBJECT_END", MoveEnd);
        
    }

    private GameObject[] GetTargets() {
        ProgressBar[] progressBars = FindObjectsOfType<ProgressBar>();
        List<GameObject> listTargetObject = new List<GameObject>();
        for (int i = 0; i < progressBars.Length; i++) {
            listTargetObject.Add(progressBars[i].gameObject);
        }
        
        ButtonSpeedX2 buttonX2 = FindObjectOfType<ButtonSpeedX2>();
        if (buttonX2 != null && GameData.Instance.playerAchievement.speed_x2 != 0) {
            listTargetObject.Add(buttonX2.gameObject);
        }
        return listTargetObject.ToArray();
    }


    private bool IsPassedTutorial() {
        return BannerTutorialController.IsHidingBanner();
    }

    public void Check() {
        // Once every target is done, the index equals the length and further banner messages do
        // nothing.
        if (TargetObjects.Length == _currentIndexStep) {
            return;
        }
        _steps.Append("step ").Append(_currentIndexStep).Append("->");
        CursorStartMovedOnTargetObject(TargetObjects[_currentIndexStep]);
    }

    private void CursorStartMovedOnTargetObject(GameObject targetObject) {
        // Each target must carry a Button component.
        targetObject.GetComponent<Button>().onClick.AddListener(ClickTargetObject);
        _shiftMovedCursor = new Vector3(0,50);
        _cursor = Instantiate(_cursorPrefab, targetObject.transform).GetComponent<MoveObject>();
        // The cursor starts _shiftCursor below the target's centre and first moves 50 units up.
        _cursor.transform.localPosition = -_shiftCursor;
        _cursor.StartMove(_shiftMovedCursor, true);
    }

    private void ClickTargetObject() {
        // The listener is removed before NextStep advances the index, so the index still points at
        // the clicked target.
        TargetObjects[_currentIndexStep].GetComponent<Button>().onClick.RemoveListener(ClickTargetObject);
        Destroy(_cursor.gameObject);
        StartCoroutine(NextStep());
    }

    private IEnumerator NextStep() {
        _currentIndexStep++;
        if (TargetObjects.Length == _currentIndexStep) {
            PassedTutorial();
        }
        yield return new WaitForSeconds(4);
        Check();
    }
    void MoveEnd(GameObject moveObject) {
        if (_cursor != null && moveObject == _cursor.gameObject) {
            // Reversing the offset each time a move ends makes the cursor swing back and forth
            // between two points.
            _shiftMovedCursor = -_shiftMovedCursor;
            _cursor.StartMove(_shiftMovedCursor, true);
        }
    }

    private void PassedTutorial() {
        _steps.Append("FINISH");
    }

    private void OnDestroy() {
        if (_isPassedTutorial) {
            return;
        }
        Messenger.RemoveListener("TUTORIAL_BANNER", Check);
        Messenger<GameObject>.RemoveListener("MOVE_OBJECT_END", MoveEnd);
        AppMetricaSend();
    }

    private void AppMetricaSend() {
        const string nameEvent = "Tutorial";
        var attributes = new Dictionary<string, object>();
        attributes.Add("Steps", _steps.ToString());
        AppMetricaProxy.ReportEvent(nameEvent, attributes);
    }
}
