/*
 * Picks a random skybox material at start. Random.Range with int bounds excludes the upper one, so
 * any index from 0 to Length-1 can come up, and a null or empty list leaves the skybox unchanged.
 */
using UnityEngine;

public class SkyboxRandom : MonoBehaviour
{
    [SerializeField]
    private Material[] _materialsSkybox;
    [SerializeField]
    private Skybox _skybox;

    private void Start()
    {
        if (_materialsSkybox != null && _materialsSkybox.Length > 0)
        {
            _skybox.material = _materialsSkybox[Random.Range(0, _materialsSkybox.Length)];
        }
    }
}
