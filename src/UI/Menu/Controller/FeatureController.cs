/*
 * Empty component; MenuBattle finds it to show or hide its GameObject.
 */
using UnityEngine;

namespace UI.Menu.Controller
{
    public class FeatureController : MonoBehaviour
    {
    }
}
