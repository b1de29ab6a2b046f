/*
 * Builds and resolves a prize wheel. Start subscribes to the rotation-end message and finds the
 * scene's rotating object, modal service and arrow. It then fills the wheel with exactly
 * _countSegent item prefabs, spaced evenly on a circle. TwistRun starts a rotation. When the
 * matching RotationObject reports its end, the item under the arrow is shown in a modal. That
 * modal's OK button applies the prize, closes the dialog and broadcasts TAKE_PRIZE.
 */
using System.Collections.Generic;
using UI.Modal;
using UnityEngine;
using UnityEngine.UI;

namespace Roulette
{
    public class RouletteController : MonoBehaviour
    {
        /// <summary>
        /// Broadcast after a prize is taken; RouletteFortuneController listens for it to update the
        /// back button.
        /// </summary>
        public const string TAKE_PRIZE = "TAKE_PRIZE";

        /// <summary>
        /// Number of wheel segments. TwistRun turns by multiples of 60 degrees, which matches the
        /// default of 6.
        /// </summary>
        [SerializeField] private int _countSegent = 6;
        [SerializeField] private GameObject[] _itemRoulettePrefabs;
        /// <summary>
        /// Distance from the wheel centre at which items are placed, in the rotating object's local
        /// space.
        /// </summary>
        [SerializeField] private int _radiusInsertItems;

        private RotationObject _rotationObject;
        private ArrowRoulette _arrow;
        private ModalDialogService _modalDialogService;

        // Use this for initialization
        void Start()
        {
            Messenger<RotationObject>.AddListener(RotationObject.ROTATION_OBJECT_END, RotationEnd);
            _rotationObject = GameObject.FindObjectOfType<RotationObject>();
            _modalDialogService = GameObject.FindObjectOfType<ModalDialogService>();
            _arrow = GameObject.FindObjectOfType<ArrowRoulette>();

            // Filtering runs first, so the circle layout uses the final item count.
            GameObject[] filterItemRoulettePrefabs = FilterInputItemRoulettePrefab(_itemRoulettePrefabs);

            InitCircleRoulette(filterItemRoulettePrefabs);
        }

        private GameObject[] FilterInputItemRoulettePrefab(GameObject[] itemRoulettePrefabs)
        {
            List<GameObject> prefabs = new List<GameObject>();
            for (int i = 0; i < itemRoulettePrefabs.Length; i++)
            {
                RouletteItem item = itemRoulettePrefabs[i].GetComponent<RouletteItem>();
                // A negative speed_x2 drops every speed item; RouletteItemSpeed adds nothing to a
                // negative count.
                if (GameData.Instance.playerAchievement.speed_x2 < 0 && item.GetType() == RouletteItemType.SPEED)
                {
                    continue;
                }
                prefabs.Add(itemRoulettePrefabs[i]);
            }

            // An empty list after filtering never terminates: Random.Range(0, 0) returns 0 and
            // prefabs[0] throws once more items are needed.
            while (prefabs.Count != _countSegent)
            {
                // Trims or pads the list to exactly _countSegent. Extra entries are removed at
                // random positions, and missing ones are filled with random duplicates. For
                // example, 4 items for 6 segments gain two copies of existing prefabs.
                int randomIndex = Random.Range(0, prefabs.Count);
                if (prefabs.Count > _countSegent)
                {
                    prefabs.RemoveAt(randomIndex);
                }
                else
                {
                    prefabs.Add(prefabs[randomIndex]);
                }
            }

            return prefabs.ToArray();

        }

        private void InitCircleRoulette(GameObject[] itemRoulettePrefabs)
        {

            // With no prefabs there is nothing to lay out, and the angle step would have a zero
            // divisor.
            if (itemRoulettePrefabs.Length == 0)
            {
                return;
            }

            // Even spacing in radians, starting at angle 0 on the +x axis; 6 items are placed π/3
            // (60°) apart.
            float step = 2 * Mathf.PI / itemRoulettePrefabs.Length;
            float curAngle = 0;
            Transform parentRotationObject = _rotationObject.transform;
            for (int i = 0; i < itemRoulettePrefabs.Length; i++)
            {
                var position = _radiusInsertItems * new Vector2(Mathf.Cos(curAngle), Mathf.Sin(curAngle));
                // Each item is rotated by its angle about z, so its local x axis points away from
                // the centre.
                GameObject itemRoulette = Instantiate(
                                                            itemRoulettePrefabs[i],
                                                            position,
                                                            Quaternion.AngleAxis(Mathf.Rad2Deg * curAngle, Vector3.forward),
                                                            parentRotationObject
                );
                // Instantiate with a parent treats the given position as world space, so it is set
                // again as the local position.
                itemRoulette.transform.localPosition = position;
                curAngle += step;
            }
        }

        private void RotationEnd(RotationObject rotationObject)
        {
            // Ignores end messages from other rotating objects.
            if (this._rotationObject == rotationObject)
            {
                // The selected item is read from the arrow at the moment the rotation ends.
                RouletteItem selectedItem = _arrow.Checked();

                _modalDialogService.Open(
                    selectedItem.GetName(),
                    Resources.Load<Sprite>("Sprites/" + Rentemex.Game.SpriteNameConstant.TWIST),
                    GameLabel.Instance.Prize.title,
                    selectedItem.GetPrefab(),
                    false,
                    new ModalController.ButtonAction
                    {
                        Action = () =>
                        {
                            // The prize is applied only when OK is pressed, not when the dialog
                            // opens.
                            selectedItem.Action();
                            _modalDialogService.Close();
                            Messenger.Broadcast(TAKE_PRIZE);
                        },
                        Message = GameLabel.Instance.ModalPanelsLabel.buttonOk,
                        Sprite = Resources.Load<Sprite>("Sprites/Modal/" + Rentemex.Game.SpriteNameConstant.GOOD)
                    }
                );

            }
        }

        private void OnDestroy()
        {
            // Pairs with the AddListener in Start, so a destroyed controller receives no more
            // messages.
            Messenger<RotationObject>.RemoveListener(RotationObject.ROTATION_OBJECT_END, RotationEnd);
        }


        public void TwistRun()
        {
            // A whole multiple of 60° (600–900°, since Random.Range with ints excludes 16), so the
            // wheel always stops with a segment aligned.
            float toAngles = 60f * UnityEngine.Random.Range(10, 16);

            _rotationObject.StartMove(new Vector3(0,0, toAngles));
        }
    }
}
