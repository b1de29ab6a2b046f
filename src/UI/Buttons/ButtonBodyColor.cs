/*
 * Button that does more than the usual transition: it also tints every Image and Text under it
 * with the color for the new state. The colors come from the BodyColor of the ColorBlockComponent
 * on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Buttons
{
    [RequireComponent(typeof(ColorBlockComponent))]
    [AddComponentMenu("UI/ButtonBodyColor", 100)]
    public class ButtonBodyColor : Button
    {
        private ColorBlockComponent _blockComponent;

        protected ButtonBodyColor()
        {
        }

        private void Awake()
        {
            _blockComponent = GetComponent<ColorBlockComponent>();
        }

        /// <summary>
        /// GetComponentsInChildren includes the button's own object but skips inactive children.
        /// Hidden graphics therefore keep their old color until a later transition.
        /// </summary>
        private void SetColorBody<T>(Color color) where T : Graphic
        {
            var images = GetComponentsInChildren<T>();
            for (var i = 0; i < images.Length; i++)
            {
                images[i].color = color;
            }
        }

        protected override void DoStateTransition(SelectionState state, bool instant)
        {
            // States without a case leave the colors as they are. The base transition still runs
            // afterwards for every state.
            switch (state)
            {
                case SelectionState.Normal:
                    SetColorBody<Image>(_blockComponent.BodyColor.normalColor);
                    SetColorBody<Text>(_blockComponent.BodyColor.normalColor);
                    break;

                case SelectionState.Highlighted:
                    SetColorBody<Image>(_blockComponent.BodyColor.highlightedColor);
                    SetColorBody<Text>(_blockComponent.BodyColor.highlightedColor);
                    break;

                case SelectionState.Pressed:
                    SetColorBody<Image>(_blockComponent.BodyColor.pressedColor);
                    SetColorBody<Text>(_blockComponent.BodyColor.pressedColor);
                    break;

                case SelectionState.Disabled:
                    SetColorBody<Image>(_blockComponent.BodyColor.disabledColor);
                    SetColorBody<Text>(_blockComponent.BodyColor.disabledColor);
                    break;
            }

            base.DoStateTransition(state, instant);
        }
    }
}
