/*
 * Toggles a menu whose child buttons slide out of the settings button and back into it. Start
 * records each child MoveObject's offset from the button, stacks the child on the button and hides
 * it. Each click flips the state, disables the settings button and the children, and starts
 * MoveObject slides. MoveEnd handles MOVE_OBJECT_END: it enables a child that has opened or hides
 * one that has closed, and re-enables the settings button once every child has arrived.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;
/// <summary>
/// Скрипт отображения меню игры
/// </summary>
public class Setting : MonoBehaviour
{
    [SerializeField] private Button settingButton;   // Кнопка вызова меню
    private MoveObject[] moveObjects;   // Объекты меню
    private Vector3[] endPositionMove;  // Конечные позиции объекта
    private bool isSetting; // Указатель типа действия с меню
    private HashSet<GameObject> movingObjects;  // Перемещаемые объекты

    void Start()
    {
        movingObjects = new HashSet<GameObject>();
        // Leaves out a MoveObject on this object itself, so only the children move.
        moveObjects = GetComponentsInChildren<MoveObject>().Where(mo => mo.gameObject != gameObject).ToArray();
        endPositionMove = new Vector3[moveObjects.Length];
        for (var i = 0; i < moveObjects.Length; i++)
        {
            // Offsets are taken from the button. A child at (0,200) with the button at (0,50) gets
            // (0,150), and StartMove with minus the offset brings it back.
            endPositionMove[i] = moveObjects[i].gameObject.transform.localPosition - settingButton.gameObject.transform.localPosition;
            moveObjects[i].gameObject.transform.localPosition = settingButton.gameObject.transform.localPosition;
            moveObjects[i].gameObject.SetActive(false);
        }
        settingButton.onClick.AddListener(SettingClick);

        Messenger<GameObject>.AddListener(MoveObject.MOVE_OBJECT_END, MoveEnd);
    }

    void OnDestroy()
    {
        Messenger<GameObject>.RemoveListener(MoveObject.MOVE_OBJECT_END, MoveEnd);
    }

    private void MoveEnd(GameObject go)
    {
        if (movingObjects.Contains(go))
        {
            if (isSetting)
            {
                go.GetComponent<Button>().interactable = true;
            }
            else
            {
                go.SetActive(false);
            }
            movingObjects.Remove(go);
            // The settings button comes back only after the last moving child has reported.
            settingButton.interactable = movingObjects.Count == 0;
        }
    }

    private void SettingClick()
    {
        GameSound.Instance.PlayButton();
        isSetting = !isSetting;
        // Blocks a second toggle while any child is still moving.
        settingButton.interactable = false;
        if (isSetting)
        {
            for (var i = 0; i < moveObjects.Length; i++)
            {
                // Activated before moving, since FixedUpdate, which drives MoveObject, does not
                // run on inactive objects.
                moveObjects[i].gameObject.SetActive(true);
                moveObjects[i].gameObject.GetComponent<Button>().interactable = false;
                moveObjects[i].StartMove(endPositionMove[i]);
                movingObjects.Add(moveObjects[i].gameObject);
            }
        }
        else
        {
            for (var i = 0; i < moveObjects.Length; i++)
            {
                moveObjects[i].gameObject.GetComponent<Button>().interactable = false;
                moveObjects[i].StartMove(-endPositionMove[i]);
                movingObjects.Add(moveObjects[i].gameObject);
            }
        }
    }
}
