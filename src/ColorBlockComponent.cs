/*
 * Holds a ColorBlock that can be edited in the Inspector, starting from Unity's default, and
 * exposes it read-only as BodyColor.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("ColorBlock")]
public class ColorBlockComponent: MonoBehaviour
{
    [SerializeField, Header("BodyColor")]
    private ColorBlock _bodyColor = ColorBlock.defaultColorBlock;
    
    public ColorBlock BodyColor => _bodyColor;
}
