/*
 * Wraps a spawn point: its transform, a MeshRenderer on it or its children, and a position read
 * once that doesn't follow later moves.
 */
using UnityEngine;

namespace Battle
{
    public class Targer
    {
        public Targer(Transform transform)
        {
            this.transform = transform;
            meshRenderer = transform.GetComponentInChildren<MeshRenderer>();
            position = transform.position;
        }

        public Transform transform { get; private set; }
        public MeshRenderer meshRenderer { get; private set; }
        public Vector3 position { get; private set; }
    }
}
