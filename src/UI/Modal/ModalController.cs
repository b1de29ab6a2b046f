/*
 * Shows one modal window whose content is a stack of named steps. Open hides the current step's
 * body, builds or reuses the named step and pushes it. Close pops back to the previous step, or
 * hides the window when none remain. Step bodies are instantiated once under the ModalBody child
 * and afterwards only toggled, while action buttons are destroyed and rebuilt on every open.
 */
namespace UI.Modal {
    using UnityEngine;
    using System.Collections.Generic;
    using UnityEngine.UI;
    using UnityEngine.Events;


    public class ModalController : MonoBehaviour {
        [SerializeField]
        private GameObject _prefabButtonAction;
        private Stack<string> _storeSteps = new Stack<string>();
        /// <summary>
        /// Cache keyed by step name; the first Open with a given name fixes its icon, title, body
        /// and buttons.
        /// </summary>
        private Dictionary<string, Step> _hashMapSteps = new Dictionary<string, Step>();

        private Image _icon;
        private Text _title;

        private Transform _body;
        private Button _buttonClose;
        private List<GameObject> _buttonsAction;

        private void Awake() {
            // Takes the first Button as the close button, the first Text as the title and the
            // third Image as the icon, so these lookups depend on child order.
            _buttonClose = GetComponentInChildren<Button>();
            _buttonClose.onClick.AddListener(OnClickClose);

            _icon = GetComponentsInChildren<Image>()[2];
            _title = GetComponentInChildren<Text>();
            _body = GetComponentInChildren<ModalBody>().transform;
            _buttonsAction = new List<GameObject>();  
        }

        public void Open(string nameStep, string title, GameObject prefabBody, bool includeClose, params ButtonAction[] buttonsAction) {
            Open(nameStep, null, title, prefabBody, includeClose, buttonsAction);
        }

        public void Open(string nameStep, Sprite iconSprite, string title, GameObject prefabBody, bool includeClose, params ButtonAction[] buttonsAction) {
            Clear();

            Step step = GetStep(nameStep, iconSprite, title, prefabBody, includeClose, buttonsAction);
            _storeSteps.Push(nameStep);

            step.prefabBody.SetActive(true);
            
            gameObject.SetActive(true);
            _icon.gameObject.SetActive(step.iconSprite != null);
            _icon.sprite = step.iconSprite;
            _title.text = step.title;
            _buttonClose.gameObject.SetActive(step.includeClose);

            for (int i = 0; i < step.buttonsAction.Length; i++) {
                _buttonsAction.Add(CreateButton(step.buttonsAction[i])); 
            }   
        }

        private Step GetStep(string nameStep, Sprite iconSprite, string title, GameObject prefabBody, bool includeClose, params ButtonAction[] buttonsAction) {
            Step step;
            // A cached step ignores the arguments passed now, so reopening a name shows what was
            // given the first time.
            if (_hashMapSteps.ContainsKey(nameStep)) {
                step = _hashMapSteps[nameStep];
            } else {
                step = new Step(nameStep, iconSprite, title, prefabBody, includeClose, buttonsAction);
                // The prefab passed in is replaced by its instance under _body, and later opens
                // toggle that instance.
                step.prefabBody = Instantiate(prefabBody, _body);
                _hashMapSteps.Add(nameStep, step);
            }
            return step;
        }

        private GameObject CreateButton(ButtonAction buttonAction) {
            // Buttons are placed under the third child of the first child; a ButtonAction with no
            // Action closes the current step when clicked.
            GameObject buttonObject = Instantiate(_prefabButtonAction, transform.GetChild(0).GetChild(2));
            buttonObject.GetComponent<Button>().onClick.AddListener(buttonAction.Action ?? Close);
            buttonObject.GetComponentInChildren<Text>().text = buttonAction.Message;
            // The second Image in the button serves as its icon and is hidden when no sprite is
            // given.
            Image imageButton = buttonObject.GetComponentsInChildren<Image>()[1];
            imageButton.sprite = buttonAction.Sprite;
            imageButton.gameObject.SetActive(buttonAction.Sprite != null);
            return buttonObject;
        }

        public class ButtonAction {
            public Sprite Sprite;
            public UnityAction Action;
            public string Message;
        }

        private void OnClickClose() {
            GameSound.Instance.PlayButton();
            Close();
        }

        private void Clear() {
            if (_storeSteps.Count == 0) {
                return;
            }
            // Only the top step is visible, so hiding it is enough.
            Step step = _hashMapSteps[_storeSteps.Peek()];
            step.prefabBody.SetActive(false);

            for (int i = _buttonsAction.Count - 1; i >= 0; i--) {
                Destroy(_buttonsAction[i]);
            }
            _buttonsAction.Clear();
        }

        public void Close() {
            if (_storeSteps.Count == 0) {
                return;
            }
            Clear();
            // With steps A then B open, Close clears B and pops it, then pops A and calls Open for
            // A, which pushes A again, leaving only A on the stack and on screen.
            _storeSteps.Pop();

            if (_storeSteps.Count > 0) {
                Step oldStep = _hashMapSteps[_storeSteps.Pop()];
                Open(oldStep.nameStep, oldStep.iconSprite, oldStep.title, oldStep.prefabBody, oldStep.includeClose, oldStep.buttonsAction);
            }
            else {
                gameObject.SetActive(false);
                Clear();
            }
        }

        private class Step {
            public string nameStep;
            public Sprite iconSprite;
            public string title;
            public GameObject prefabBody;
            public bool includeClose;
            public ButtonAction[] buttonsAction;
            
            public Step(string nameStep, Sprite iconSprite, string title, GameObject prefabBody, bool includeClose, ButtonAction[] buttonsAction) {
                this.nameStep = nameStep;
                this.iconSprite = iconSprite;
                this.title = title;
                this.prefabBody = prefabBody;
                this.includeClose = includeClose;
                this.buttonsAction = buttonsAction;
            }
        }
    }
}
